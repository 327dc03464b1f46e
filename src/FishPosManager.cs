/*
 * Finds random spawn points on the map, for food fish and for player or enemy fish. Awake caches
 * the BoxCollider2Ds on this object and its children, and uses the children of fishInitPosParent
 * as anchors. Each Get method adds a random offset of up to 5 units to a random anchor and retries
 * until its check passes. A point passes if it lies inside this object's own boxes and outside
 * every other box. For the first 100 tries it must also be clear of nearby fish with the matching
 * tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class FishPosManager : MonoBehaviour
{
    private BoxCollider2D[] collider2ds;
    public Transform fishInitPosParent;
    private List<Transform> transformList;


    void Awake()
    {
        collider2ds = GetComponentsInChildren<BoxCollider2D>();

        transformList = new List<Transform>();
        for (int i = 0; i < fishInitPosParent.childCount; i++)
        {
            // Only direct children become anchors. With none, Random.Range(0, 0) returns 0 and
            // indexing the empty list throws.
            transformList.Add(fishInitPosParent.GetChild(i));
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Random.Range with ints excludes the max, so any spawn anchor may be chosen.
    /// </summary>
    public Vector3 GetFoodFishPos(bool isFoodFish = true)
    {
        int index = UnityEngine.Random.Range(0, transformList.Count);
        // insideUnitSphere is 3D, but the cast to Vector2 drops z, so the offset's length is at
        // most the random radius of 0 to 5.
        Vector2 randPos = (Vector2)(UnityEngine.Random.insideUnitSphere * UnityEngine.Random.Range(0, 5f) +
                                    transformList[index].position);
        
        // The loop has no upper bound. After 100 tries the tag check is dropped, and it ends once
        // a point inside the allowed boxes is drawn.
        for (int i = 0; !CheckFoodFishPos(randPos, i); i++)
        {
            index = UnityEngine.Random.Range(0, transformList.Count);
            randPos = (Vector2)(UnityEngine.Random.insideUnitSphere * UnityEngine.Random.Range(0, 5f) +
                                transformList[index].position);
        }

        return randPos;
    }

    bool CheckFoodFishPos(Vector3 pos, int count)
    {
        bool isFind = true;
        for (int i = 0; i < collider2ds.Length; i++)
        {
            Collider2D col = collider2ds[i];
            if (col.gameObject.Equals(this.gameObject))
            {
                if (!col.bounds.Contains(pos))
                {
                    return false;
                }
            }
            else
            {
                if (col.bounds.Contains(pos))
                {
                    return false;
                }
            }
        }

        // A food-fish point is rejected if a FoodFish-tagged collider lies within 3 units. The
        // rule is relaxed after 100 tries so a crowded map still yields a point.
        if (count < 100)
        {
            Collider2D[] cols = Physics2D.OverlapCircleAll(pos, 3f);
            foreach (Collider2D col in cols)
            {
                if (col != null)
                {
                    if (col.gameObject.tag == Tags.FoodFish.ToString())
                    {
                        return false;
                    }
                }
            }
        }

        return isFind;
    }

    /// <summary>
    /// 鱼玩家 出生时 位置
    /// </summary>
    public Vector3 GetFishPos()
    {
        int index = UnityEngine.Random.Range(0, transformList.Count);
        Vector2 randPos = (Vector2)(UnityEngine.Random.insideUnitSphere * UnityEngine.Random.Range(0, 5f) +
                                    transformList[index].position);
        // Same retry scheme as GetFoodFishPos, judged by CheckFishPos.
        for (int i = 0; !CheckFishPos(randPos, i); i++)
        {
            index = UnityEngine.Random.Range(0, transformList.Count);
            randPos = (Vector2)(UnityEngine.Random.insideUnitSphere * UnityEngine.Random.Range(0, 5f) +
                                transformList[index].position);
        }

        return randPos;
    }

    bool CheckFishPos(Vector3 pos, int count)
    {
        bool isFind = true;
        for (int i = 0; i < collider2ds.Length; i++)
        {
            Collider2D col = collider2ds[i];
            if (col.gameObject.Equals(this.gameObject))
            {
                if (!col.bounds.Contains(pos))
                {
                    return false;
                }
            }
            else
            {
                if (col.bounds.Contains(pos))
                {
                    return false;
                }
            }
        }

        if (count < 100)
        {
            // Fish spawns use a wider 5-unit radius and reject only PlayerFish or EnemyFish tags.
            Collider2D[] cols = Physics2D.OverlapCircleAll(pos, 5f);
            foreach (Collider2D col in cols)
            {
                if (col != null)
                {
                    if (col.gameObject.tag == Tags.PlayerFish.ToString() ||
                        col.gameObject.tag == Tags.EnemyFish.ToString())
                    {
                        return false;
                    }
                }
            }
        }

        return isFind;
    }
}
