/*
 * Lazily created singleton that decides whether two UI badges show: the free lucky turntable, and
 * unclaimed task rewards. Instance destroys any scene copies and builds a persistent container
 * when no instance is set; Awake keeps the first component and removes later duplicates.
 * LuckyTurntableRedPoint reads the player's last free spin time and today's spin count, and resets
 * that count on a new day. TaskRedPoint scans daily tasks, then achievements, for one that is
 * finished but unclaimed.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedPointManager : MonoBehaviour
{
    private static RedPointManager instance = null;
    private static bool _applicationIsQuit = false;
    private static GameObject _container;
    private static object syncRoot = new object();

  
    public static RedPointManager Instance
    {
        get
        {
            if (instance == null && !_applicationIsQuit)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        // Scene copies are destroyed with their whole GameObjects; Destroy takes
                        // effect at the end of the frame, so they still exist while the new
                        // container is built.
                        RedPointManager[] ts = FindObjectsOfType<RedPointManager>();

                        if (ts != null)
                        {
                            for (int i = 0; i < ts.Length; i++)
                            {
                                Destroy(ts[i].gameObject);
                            }
                        }
                    }
                }

                _container = new GameObject(typeof(RedPointManager).Name);

                DontDestroyOnLoad(_container);

                // AddComponent runs Awake at once, which sets instance and marks the container
                // persistent before this line stores the same component.
                instance = _container.AddComponent<RedPointManager>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        RedPointManager thisGameObject = this.gameObject.GetComponent<RedPointManager>();
        if (thisGameObject == null)
        {
            thisGameObject = this.gameObject.AddComponent<RedPointManager>();
        }

        if (instance == null)
        {
            GameObject.DontDestroyOnLoad(this.gameObject);
            instance = thisGameObject;
        }

        // allMono includes this component, so a duplicate removes only itself when its object
        // carries other scripts, and the whole object otherwise.
        if (instance != thisGameObject)
        {
            MonoBehaviour[] allMono = this.gameObject.GetComponents<MonoBehaviour>();
            if (allMono.Length > 1)
            {
                Destroy(thisGameObject);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

   
    //检测幸运小火轮红点
    public bool LuckyTurntableRedPoint()
    {
        bool isShowRedPoint = true;
        int tmpLeftTime = 0;
        // A result of 0 is treated as the same day as the last free spin; any other value starts a
        // new day with three free spins. Example: 1 spin used today leaves 2 and shows the point;
        // 3 or more used leaves 0 and hides it.
        int tmpIsSameDay = Utils.isSameDay(Utils.CurPlayerInfo.lastFreeTurntableTime);
        if (tmpIsSameDay == 0)
        {
            if (Utils.CurPlayerInfo.todayFreeTurntableCount < 3)
            {
                tmpLeftTime = 3 - Utils.CurPlayerInfo.todayFreeTurntableCount;
            }
        }
        else
        {
            tmpLeftTime = 3;
            // This query has a side effect: on a new day it writes zero into the player's count
            // even if the badge is never shown.
            Utils.CurPlayerInfo.todayFreeTurntableCount = 0;
        }

        if(tmpLeftTime <= 0)
        {
            isShowRedPoint = false;
        }
        return isShowRedPoint;
    }
    //检测任务红点
    public bool TaskRedPoint()
    {
        bool isShowRedPoint = false;
        List<DailyTask> list = TaskDataManager.DailyTaskInfoList;
        for (int i = 0; i < list.Count; i++)
        {
            DailyTask task = list[i];
            // Returns on the first finished, unclaimed daily task, before achievements are
            // checked; two empty lists give false.
            if (task.isFinish && !task.isGetReward)
            {
                return true;
            }
        }

        List<AchievementTask> achievementList = TaskDataManager.AchievementTaskInfoList;
        for (int i = 0; i < achievementList.Count; i++)
        {
            AchievementTask task = achievementList[i];
            if (task.isFinish && !task.isGetReward)
            {
                return true;
            }
        }
        return isShowRedPoint;
    }
}
