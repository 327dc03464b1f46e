/*
 * Steers an enemy fish through a PolyNavAgent during a fight. Start waits until GameManager
 * reports isFight, then MoveRandom picks a goal. MoveRandom is also bound to the agent's reached
 * and invalid events, so each arrival or failed path chains into a new goal: usually a random food
 * fish, otherwise a spawn point from FishPosManager. CalForce runs only when isAgent is false, and
 * sums directions pointing away from nearby enemy fish. Game over, or death reported by FightFish,
 * unbinds the chain and stops the agent.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyFishMove : MonoBehaviour {
    private PolyNavAgent agent;
    private FishPosManager fishPosManager;
    private Rigidbody2D mRigidbody;
    private float rotateSpeed = 15f;
    [HideInInspector]
    public float moveSpeed = 4f;
    private FightFish fightFish;

    /// <summary>
    /// Radius of the overlap search in CalForce; enemy-tagged fish inside it count as separation
    /// neighbours.
    /// </summary>
    private float separationDistance = 5f;  //和其他食人鱼的最小分离距离
    public List<GameObject> separationNeighbors = new List<GameObject>();
    public Vector2 separationDir = Vector2.zero;

    void Awake()
    {
        agent = GetComponent<PolyNavAgent>();
        mRigidbody = GetComponent<Rigidbody2D>();
        fightFish = transform.parent.GetComponent<FightFish>();
        // The map's spawn areas, for when no food fish is left to swim to.
        fishPosManager = GameObject.Find("FishPosManager").GetComponent<FishPosManager>();
    }
    /// <summary>
    /// Starts from a random unit direction, which is kept only when no neighbour is found.
    /// Otherwise the direction is reset to zero and each neighbour adds a unit vector from itself
    /// towards this fish, so two neighbours exactly left and right cancel out to zero. With no
    /// neighbours it calls MoveRandom.
    /// </summary>
    private void CalForce()
    {
        separationDir = UnityEngine.Random.insideUnitCircle.normalized;
        separationNeighbors.Clear();
        // The circle also returns this fish's own collider, hence the self check below.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll((Vector2)transform.position, separationDistance);
        foreach (var item in hitColliders) {
            if (item != null && !item.gameObject.Equals(gameObject))
            {
                if (item.gameObject.tag == Tags.EnemyFish.ToString())
                {
                    separationNeighbors.Add(item.gameObject);
                }
            }
        }
        if (separationNeighbors.Count > 0)
            separationDir = Vector2.zero;
        foreach (var neighbor in separationNeighbors)
        {
            Vector2 diff = (Vector2)(transform.position - neighbor.transform.position);
            separationDir += diff.normalized;
        }

        if (separationNeighbors.Count > 0)
        {
        }else
            MoveRandom();
    }
    /// <summary>
    /// No goal is set before isFight turns true; the first MoveRandom after that starts the
    /// reached/invalid chain.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitUntil(()=> GameManager.Instance.isFight);
        MoveRandom();
    }
    bool isAgent = true;
    /// <summary>
    /// Unbinds MoveRandom before stopping the agent so the chain of goals ends, then stops every
    /// coroutine here, including a Start that may still be waiting.
    /// </summary>
    public void StopAllCoru()
    {
        agent.OnDestinationReached -= MoveRandom;
        agent.OnDestinationInvalid -= MoveRandom;
        agent.Stop();
        StopAllCoroutines();
    }

    /// <summary>
    /// Uses the agent found in Awake; binding MoveRandom to both events keeps the fish moving after
    /// every arrival and every unreachable goal.
    /// </summary>
    void OnEnable()
    {  
        GameManager.Instance.OnGameOverEvent += StopAllCoru;
        agent.OnDestinationReached += MoveRandom;
        agent.OnDestinationInvalid += MoveRandom;
    }
    void OnDisable()
    {
        agent.OnDestinationReached -= MoveRandom;
        agent.OnDestinationInvalid -= MoveRandom;
        GameManager.Instance.OnGameOverEvent -= StopAllCoru;
    }
    /// <summary>
    /// Returns at once outside a fight, so agent events raised after the fight set no new goal.
    /// </summary>
    void MoveRandom()
    {
        if (!GameManager.Instance.isFight)
            return;
        if (isAgent)
            agent.SetDestination(GetTargetPos());
        else
        {
            CalForce();
        }
    }
    private float checkInterval = 1f;
    /// <summary>
    /// 获取可用的目标点
    /// </summary>
    private Vector2 GetTargetPos()
    {
        Vector2 nextPos = Vector2.zero;   
        List<GameObject> findObjList = GameManager.Instance.GetFoodFishList();
        if(findObjList.Count >0)
        {
            int randomNum = UnityEngine.Random.Range(0, findObjList.Count);
            // The Vector3 position converts implicitly to Vector2, dropping z.
            nextPos = findObjList[randomNum].transform.position;
        }
        else if(fishPosManager != null)
            nextPos = fishPosManager.GetFoodFishPos(true);
        return nextPos;
    }

}
