/*
 * Detects what the fish touches by distance each update tick, not by physics. The reach is half
 * the sprite's width times its x scale; for example, a width of 2 and a scale of 1.5 give a reach
 * of 1.5. Within that reach, the fish collects visible props and eats food fish. It can also eat
 * another fish's small followers or a bare fish of a lower level. The lists are public and filled
 * from outside. Eating small or big fish sets `time`, which throttles further eats to one per
 * `timeInterval`.
 */
using System.Collections.Generic;
using UnityEngine;
// 玩家碰撞检测类
public class MyCircleCollider : MonoBehaviour
{
    // 玩家鱼的 脚本
    [HideInInspector]
    public FightFish fightFish;

    // 上一次 玩家物体 撞击的时间  
    private float time;
    /// <summary>
    /// Minimum gap in seconds between eats of small or big fish. It is measured with
    /// `realtimeSinceStartup`, so `Time.timeScale` does not affect it. Food fish and props are not
    /// throttled.
    /// </summary>
    private float timeInterval = 0.1f;

    // 小鱼 集合
    [HideInInspector]
    public List<Transform> smallFishParentList;

    // 大鱼的 集合
    [HideInInspector]
    public List<Transform> bigFishTransList;

    // 道具的集合
    [HideInInspector]
    public List<Transform> daojuTransList;

    // 玩家的 长宽
    private SpriteRenderer sp;

    // 玩家 物体的 Transform 组建
    private Transform curTrans;

    // 初始化 赋初值
    void Awake()
    {
        // Cached so the per-tick distance checks do not keep reading `transform`.
        curTrans = transform;
        sp = GetComponent<SpriteRenderer>();
        // The owning `FightFish` must sit on the grandparent. The small-fish test below also
        // relies on `parent.parent` to tell its own followers from others.
        fightFish = curTrans.parent.parent.GetComponent<FightFish>();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in `OnDisable` keep exactly one `distanceCheck`
    /// registration while enabled. A disabled collider checks nothing.
    /// </summary>
    private void OnEnable()
    {
        UpdateManager.Instance.OnUpdate += distanceCheck;
    }

    private void OnDisable()
    {
        // Without this removal, re-enabling would register `distanceCheck` twice, and it would
        // then run twice per tick.
        UpdateManager.Instance.OnUpdate -= distanceCheck;

    }

    // 检测距离 以代替碰撞
    void distanceCheck()
    {
        // 当前玩家的长度
        float curLength = sp.size.x*sp.transform.localScale.x * 0.5f;
        // 0. 道具：碰到显示着的道具就拿走（隐藏），火箭加速，星星无敌
        foreach (Transform daoju in daojuTransList)
        {
            // The distance is taken on x and y only, and a distance equal to the reach still
            // counts as a hit.
            if (daoju.gameObject.activeInHierarchy && Vector2.Distance(curTrans.position, daoju.position) <= curLength)
            {
                // Hiding the prop first fails the `activeInHierarchy` test on later ticks, so the
                // buff is applied only once per pickup.
                daoju.gameObject.SetActive(false);
                // Any prop whose name is not exactly "AddSpeed" is treated as the invincibility
                // star.
                if (daoju.name == "AddSpeed")
                {
                    fightFish.StartAddSpeedBuff();
                }
                else
                {
                    // The coroutine is started by name on `fightFish`. It therefore belongs to
                    // that component and needs a coroutine method of that name there.
                    fightFish.StartCoroutine("InvincibleBuff");
                }
            }
        }
        // 1. 检测 小鱼
        if (smallFishParentList != null && smallFishParentList.Count > 0)
        {
            //1.1 循环遍历多个小鱼集合
            for (int i = 0; i < smallFishParentList.Count; i++)
            {
                //1.2 获取到小鱼父物体
                Transform parentTrans = smallFishParentList[i];

                //1.3 循环遍历 小鱼的子物体
                for (int j = 0; j < parentTrans.childCount; j++)
                {
                    //1.4 获取到小鱼游戏物体
                    GameObject smallObj = parentTrans.GetChild(j).gameObject;

                    // 1.5 如果小鱼的游戏物体处于激活状态
                    if (smallObj.activeInHierarchy)
                    {
                        // 1.6 两者之间的距离 <= 盒子的长度的时候   
                        if (Vector2.Distance(curTrans.position, smallObj.transform.position) <= curLength)
                        {
                            // 1.7  如果是 食物鱼 播放食物鱼的死亡动画
                            if (smallObj.gameObject.tag == Tags.FoodFish.ToString())
                            {
                                //1.8 获取食物鱼的脚本
                                FoodFish foodFishT = smallObj.gameObject.GetComponent<FoodFish>();

                                // 1.9 食物鱼不为null 并且 没有死亡
                                if (foodFishT != null && !foodFishT.isDeath)
                                {
                                    // 播放死亡动画
                                    foodFishT.PlayDeathAnim();
                                    // 延迟消失食物鱼
                                    GameManager.Instance.DestroyFoodFish(smallObj.gameObject, 0.73f);
                                    // 设置数量 
                                    fightFish.SetSmallFishCount(1, smallObj.transform.position);
                                    #region 音效
  
                                    // 如果是 玩家 才播放 音效
                                    if (fightFish.id == 0)
                                    {
                                        // 玩家鱼 播放 吃食物的音效
                                        SoundManager.Instance.PlaySound("eatSmallFish", false);
                                    }

                                    #endregion 
                                }
                            }

                            // 1.12 时间间隔 必须大于 timeInterval
                            if (Time.realtimeSinceStartup - time < timeInterval)
                            {
                                // This `return` leaves the whole `distanceCheck`, not just the
                                // loop. Inside the throttle window, the first in-range child stops
                                // the scan, so later food fish and every big fish wait for a later
                                // tick.
                                return;
                            }


                            // 1.13 如果是小鱼
                            if (smallObj.gameObject.tag == Tags.SmallFish.ToString()
                                && curTrans.parent.parent != smallObj.transform.parent.parent)
                            {
                                //1.14 获取到该物体的 脚本 鱼跟随脚本
                                FishFllowPro fishFllowProT = smallObj.GetComponent<FishFllowPro>();

                                // 1.15 脚本不为 null 并且 没有死亡
                                if (fishFllowProT != null && !fishFllowProT.isDeath)
                                {
                                    // 1.14.1 获取 这个小鱼所属的 鱼 FightFish
                                    FightFish targetFightFish = fishFllowProT.fightFish;

                                    // 1.14.2 吃掉小于自己体型的  
                                    if (fightFish.level > targetFightFish.level)
                                    {
                                        // 1.14.3 记录吃小鱼的时间
                                        time = Time.realtimeSinceStartup;
                                        // 1.14.4 播放死亡动画
                                        fishFllowProT.PlayDeathAnim();
                                        // 1.14.5 设置数量 增加
                                        fightFish.SetSmallFishCount(1, smallObj.transform.position);
                                        // 1.14.6 设置数量 减少
                                        targetFightFish.SetSmallFishCount(-1, Vector3.zero, smallObj.gameObject, fightFish);

                                        #region 音效
                                      
                                        // 如果是 玩家 才播放 音效
                                        if (fightFish.id == 0)
                                        {
                                            // 玩家鱼 播放 吃食物的音效
                                            SoundManager.Instance.PlaySound("eatSmallFish", false);
                                        }
                               
                                        #endregion 
                                    }

                                }

                            }


                        }

                    }
                }

            }
        }
        // Reached only when the small-fish scan did not return early.
        if (bigFishTransList != null && bigFishTransList.Count > 0)
        {
            // 1.12 时间间隔 必须大于 timeInterval
            if (Time.realtimeSinceStartup - time < timeInterval)
            {
                // The same throttle is checked again, so a fish that just ate a small fish cannot
                // also eat a big fish within 0.1 s. Among big fish, a target with the same level,
                // this fish's own entry included if it is listed, fails the strictly-greater level
                // test and is never eaten.
                return;
            }

            // 2.1 循环遍历多个大鱼集合
            for (int k = 0; k < bigFishTransList.Count; k++)
            {
                //2.2 单个大鱼的对象
                GameObject bigFishObj = bigFishTransList[k].gameObject;

                // 2.3 判断大鱼游戏物体
                if (bigFishObj.activeInHierarchy)
                {
                    // 2.4 判断跟玩家的位子
                    if (Vector2.Distance(curTrans.position, bigFishObj.transform.position) <= curLength)
                    {
                        // 判断是否是敌人
                        if (bigFishObj.gameObject.tag == Tags.EnemyFish.ToString() || bigFishObj.gameObject.tag == Tags.PlayerFish.ToString())
                        {
                            //2.5 获取 FightFish 脚本
                            FightFish targetFightFish = bigFishObj.transform.parent.GetComponent<FightFish>();

                            // 2.6 如果活着 并且 等级小于自己  并且 小鱼数量为0 并且 不是无敌
                            if (!targetFightFish.isDeath && fightFish.level > targetFightFish.level
                                && targetFightFish.SmallFishCount <= 0 && !targetFightFish.curFightPlayerInfo.isInvincible)
                            {
                                // 记录吃大鱼的时间
                                time = Time.realtimeSinceStartup;
                                // 设置数量 减少
                                targetFightFish.SetSmallFishCount(-1, Vector3.zero, null,fightFish);
                            }
                        }
                    }
                   
                  
                }
            }
        }

    }
}
