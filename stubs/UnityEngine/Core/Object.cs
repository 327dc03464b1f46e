// Stands in for UnityEngine.Object: a destroyed object compares equal to null; Instantiate, Destroy,
// DontDestroyOnLoad and FindObjectsOfType.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && Dead(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // the game only copies GameObjects
        public static GameObject Instantiate(GameObject original) { return Clone(original, null, null, default(Quaternion)); }
        public static GameObject Instantiate(GameObject original, Transform parent) { return Clone(original, parent, null, default(Quaternion)); }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) { return Clone(original, null, position, rotation); }

        static GameObject Clone(GameObject src, Transform parent, Vector3? pos, Quaternion rot)
        {
            // A null original gives back null here, whereas Unity throws an ArgumentException
            // saying the object to instantiate is null.
            if (src == null) return src;
            GameObject go = Engine.CloneTree(src);
            go.name = src.name + "(Clone)";
            if (parent != null) go.transform.SetParent(parent, false);
            if (pos.HasValue) { go.transform.position = pos.Value; go.transform.rotation = rot; }
            Engine.GoLive(go);
            return go;
        }

        // at the end of the frame
        public static void Destroy(Object obj)
        {
            if (!Dead(obj)) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Any object, a child included, gets the flag, but Engine's scene change only looks at
            // it on root objects; Unity warns that DontDestroyOnLoad works only for root
            // GameObjects.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.dontDestroy = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in Engine.All())
                if (go.activeInHierarchy)
                    foreach (Component c in go.comps) if (c is T t) list.Add(t);
            return list.ToArray();
        }
    }
}
