// Stands in for PolyNav's binary heap (Heap<T>, IHeapItem<T>): the open list of src/AStar.cs,
// giving back first the item that compares lowest.
using System;

/// <summary>
/// A fixed-size array min-heap: each item keeps its slot in HeapIndex, which Contains checks and
/// Swap updates with every move.
/// </summary>
public interface IHeapItem<T> : IComparable<T>
{
    int HeapIndex { get; set; }
}

public class Heap<T> where T : class, IHeapItem<T>
{
    readonly T[] items;
    int count;

    public Heap(int maxHeapSize) { items = new T[maxHeapSize]; }

    public int Count => count;

    public void Add(T item)
    {
        item.HeapIndex = count;
        items[count++] = item;
        SortUp(item);
    }

    public T RemoveFirst()
    {
        T first = items[0];
        count--;
        if (count > 0)
        {
            items[0] = items[count];
            items[0].HeapIndex = 0;
            SortDown(items[0]);
        }
        items[count] = null;
        return first;
    }

    public void UpdateItem(T item) => SortUp(item);

    public bool Contains(T item)
    {
        int i = item.HeapIndex;
        return i >= 0 && i < count && items[i] == item;
    }

    void SortUp(T item)
    {
        while (item.HeapIndex > 0)
        {
            T parent = items[(item.HeapIndex - 1) / 2];
            if (item.CompareTo(parent) >= 0) break;
            Swap(item, parent);
        }
    }

    void SortDown(T item)
    {
        while (true)
        {
            int l = item.HeapIndex * 2 + 1, r = l + 1;
            if (l >= count) return;
            int c = r < count && items[r].CompareTo(items[l]) < 0 ? r : l;
            if (items[c].CompareTo(item) >= 0) return;
            Swap(item, items[c]);
        }
    }

    void Swap(T a, T b)
    {
        items[a.HeapIndex] = b;
        items[b.HeapIndex] = a;
        int i = a.HeapIndex;
        a.HeapIndex = b.HeapIndex;
        b.HeapIndex = i;
    }
}
