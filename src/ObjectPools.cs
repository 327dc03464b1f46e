/*
 * Hands out GameObjects per prefab. SwpanObject2 reuses the most recently returned hidden object
 * for that prefab or instantiates a new one. DestoryObject2 hides an object and puts it back into
 * its prefab's list. prefabDict records which prefab each pool-created object came from, so
 * objects the pool did not create are only deactivated and are never pooled. The single instance
 * is created on first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按预制体存放隐藏起来的对象，取用时优先复用
/// </summary>
public class ObjectPools
{
    private static ObjectPools instance;
    public static ObjectPools GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPools();
        }
        return instance;
    }

    // 预制体 -> 池中隐藏的对象
    private Dictionary<GameObject, List<GameObject>> poolDict = new Dictionary<GameObject, List<GameObject>>();
    // 对象 -> 它的预制体
    private Dictionary<GameObject, GameObject> prefabDict = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// 取出一个激活的对象，放在 pos / rot
    /// </summary>
    public GameObject SwpanObject(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        GameObject obj = SwpanObject2(prefab);
        obj.transform.position = pos;
        obj.transform.rotation = rot;
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// 取出一个未激活的对象，由调用者设置父节点后再激活
    /// </summary>
    public GameObject SwpanObject2(GameObject prefab)
    {
        List<GameObject> list;
        if (!poolDict.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            poolDict.Add(prefab, list);
        }
        // Pooled objects left in an unloaded scene are destroyed and equal null.
        list.RemoveAll(o => o == null);
        GameObject obj;
        if (list.Count > 0)
        {
            // Taking from the end avoids shifting the list, so the pool behaves as a stack: the
            // object returned last is handed out first.
            obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        else
        {
            obj = GameObject.Instantiate(prefab);
            obj.SetActive(false);
            // Only newly created objects are recorded, and each new object is a distinct key, so
            // this Add never meets a duplicate.
            prefabDict.Add(obj, prefab);
        }
        return obj;
    }

    /// <summary>
    /// 隐藏对象并放回池中
    /// </summary>
    public void DestoryObject2(GameObject obj)
    {
        obj.SetActive(false);
        GameObject prefab;
        if (prefabDict.TryGetValue(obj, out prefab))
        {
            // poolDict[prefab] always exists here, because SwpanObject2 adds that key before it
            // creates any object for the prefab.
            poolDict[prefab].Add(obj);
        }
    }

    /// <summary>
    /// 延迟 seconds 秒放回池中（调用者用 StartCoroutine 运行）
    /// </summary>
    public IEnumerator IEDestory2(GameObject obj, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        DestoryObject2(obj);
    }
}
