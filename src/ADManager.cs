/*
 * Bridges the Unity game to an Android activity for startup permission, splash handling and ads,
 * and keeps itself as one persistent instance. Start waits 0.3 seconds, then init asks the
 * activity to hide the splash and request permission. The activity answers through
 * permissionCallback; on "1" it starts the stream ad, runs the daily clear and loads scene 1 once
 * isStartAnimOver is set. Rewarded ads go through WatchADs, which records the source, and
 * OnWatchADCallback, which runs the callback that AddWatchADCallback registered for that source
 * and then updates watch-ad counters. The jc and jo handles are fetched in Awake, so every Android
 * call depends on Awake having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using LitJson;
/// <summary>
/// 广告管理类
/// </summary>
public class ADManager : MonoBehaviour
{
    /// <summary>
    /// The single live instance, set by Awake of the first ADManager or by the Instance getter.
    /// </summary>
    private static ADManager instance = null;
    private static GameObject _container;
    /// <summary>
    /// Set by OnDestroy of any ADManager. Once true, Instance no longer creates a holder and
    /// returns whatever instance holds, possibly null.
    /// </summary>
    private static bool _applicationIsQuit = false;
    private static object syncRoot = new object();
    //记录激励广告调用源
    [HideInInspector]
    public WatchADSource mWatchADSource;//记录激励广告来源
    /// <summary>
    /// Holds one callback per WatchADSource. It is created lazily by AddWatchADCallback or
    /// RemoveWatchADCallback.
    /// </summary>
    private Dictionary<WatchADSource, Action> WatchADCallbackDict;
    AndroidJavaClass jc;
    /// <summary>
    /// The current Android activity, used as the target of every jo.Call.
    /// </summary>
    AndroidJavaObject jo;
    [HideInInspector]
    public bool isStartAnimOver;
    [HideInInspector]
    public bool isRequestPermissionSucess = false;
    public static ADManager Instance
    {
        get
        {
            // A new holder is built only when none is cached and no ADManager has been destroyed
            // yet.
            if (instance == null && !_applicationIsQuit)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        // Any ADManager already in the scene is destroyed, so the new holder is
                        // the only one.
                        ADManager[] instances = FindObjectsOfType<ADManager>();
                        if (instances != null)
                            for (int i = 0; i < instances.Length; i++)
                                Destroy(instances[i].gameObject);
                    }
                }
                var holder = new GameObject(typeof(ADManager).Name);
                _container = holder;
                DontDestroyOnLoad(holder);

                // AddComponent runs Awake at once, and that Awake already sets instance to this
                // component before this assignment repeats it.
                instance = holder.AddComponent<ADManager>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        // Finds this or another ADManager on the same object; the AddComponent branch only runs if
        // none is found.
        ADManager instances = this.gameObject.GetComponent<ADManager>();
        if (instances == null)
        {
            instances = this.gameObject.AddComponent<ADManager>();
        }
        // The first ADManager to wake becomes the instance and survives scene loads.
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = instances;
        }
        // For a later duplicate, only the component is removed when the object holds other
        // behaviours; otherwise the whole object goes.
        if (instance != instances)
        {
            MonoBehaviour[] sussMonoBehaviours = this.gameObject.GetComponents<MonoBehaviour>();
            if (sussMonoBehaviours.Length > 1)
            {
                Destroy(instances);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        // Shows the Reporter child only in debug mode, as the external config says.
        Instance.SetReporter(ExternalDataManager.Config.isDebugMode);
        Application.runInBackground = true;
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Debug.Log("Config.isDebugMode : " + ExternalDataManager.Config.isDebugMode);
        Debug.Log("Config.isMoneyMode : " + ExternalDataManager.Config.isMoneyMode);
        // jc and jo are cached so later calls reuse the same Java handles.
        if (jc == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        if (jo == null)
        {
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
    IEnumerator Start()
    {
        // Delay before asking the activity to hide the splash and request permission.
        yield return new WaitForSeconds(0.3f);
        init();
    }
    public void SetReporter(bool isActive)
    {
        // A holder made by Instance has no Reporter child.
        Transform reporter = transform.Find("Reporter");
        if (reporter != null)
            reporter.gameObject.SetActive(isActive);
    }
    private void OnDestroy()
    {
        _applicationIsQuit = true;
    }
    private void init()
    {
        //请求权限后回调permissionCallback
        jo.Call("hideSplash");
        jo.Call("showBottomWhite");
        jo.Call("requestPermission");
    }
    /// <summary>
    /// Only "1" counts as granted. Any other result just logs, and the game stays on the current
    /// scene.
    /// </summary>
    public void permissionCallback(string result)
    {
        if (result == "1")
        {
            initStreamAd();
            isRequestPermissionSucess = true;
            Debug.Log("请求权限成功！！");
            // Runs the daily clear before the scene switch.
            CallClear();
            StartCoroutine(enterMainScene());
        }
        else
        {
            Debug.Log("请求权限异常！！");
        }
    }
    private IEnumerator enterMainScene()
    {
        // Holds the scene change until the start animation reports finished, then loads build
        // index 1.
        yield return new WaitUntil(() => Instance.isStartAnimOver);
        SceneManager.LoadScene(1);
    }
    private void initStreamAd()
    {
        jo.Call("initStreamAd");
    }
    /// <summary>
    /// adTpye is passed to showAd together with a fixed -1. mWatchADSource decides which callback
    /// OnWatchADCallback will run.
    /// </summary>
    public void WatchADs(WatchADSource adSource, int adTpye = 0)
    {
        jo.Call("showAd", new System.Object[] { adTpye, -1 });
        mWatchADSource = adSource;
    }
    public void HideStreamAd()
    {
        jo.Call("hideStreamAd");
    }
    /// <summary>
    /// A result of "1" means the reward is due: the registered callback runs first, then unlocked
    /// money-watch entries and the watch-ad task advance. A null dictionary, a missing source or a
    /// null callback only logs, and no counters change.
    /// </summary>
    public void OnWatchADCallback(string result)
    {
        if (result == "1")
        {
            if (WatchADCallbackDict == null)
            {
                Debug.Log("GameManager.OnWatchADCallback WatchADCallbackDict is null!");
                return;
            }
            if (WatchADCallbackDict.ContainsKey(mWatchADSource))
            {
                if (WatchADCallbackDict[mWatchADSource] != null)
                {
                    WatchADCallbackDict[mWatchADSource]();
                    updateMoneyWatchAdCount();
                    TaskDataManager.OnTaskWatchAD(1);
                }
                else Debug.Log(string.Format("GameManager.OnWatchADCallback WatchADCallbackDict[{0}] is null!", mWatchADSource));
            }
            else Debug.Log(string.Format("GameManager.OnWatchADCallback WatchADCallbackDict {0} 不存在！", mWatchADSource));
        }
        else Debug.Log("激励广告回调异常： result : " + result);
    }
    /// <summary>
    /// Registering again for the same source replaces the earlier callback rather than chaining it.
    /// </summary>
    public void AddWatchADCallback(WatchADSource adSource, Action callback)
    {
        if (WatchADCallbackDict == null)
        {
            WatchADCallbackDict = new Dictionary<WatchADSource, Action>();
        }
        if (WatchADCallbackDict.ContainsKey(adSource))
        {
            WatchADCallbackDict[adSource] = callback;
        }
        else
        {
            WatchADCallbackDict.Add(adSource, callback);
        }
    }
    /// <summary>
    /// With no dictionary yet, this only creates an empty one. An unknown source is logged.
    /// </summary>
    public void RemoveWatchADCallback(WatchADSource adSource)
    {
        if (WatchADCallbackDict == null)
        {
            WatchADCallbackDict = new Dictionary<WatchADSource, Action>();
            return;
        }

        if (WatchADCallbackDict.ContainsKey(adSource))
        {
            WatchADCallbackDict.Remove(adSource);
        }
        else
        {
            Debug.Log("GameManager.RemoveWatchADCallback 不存在" + adSource);
        }
    }
    /// <summary>
    /// Forwards an event code and an optional string, "-1" by default, to the activity's
    /// buryPoints.
    /// </summary>
    public void BuryPoints(int eventType, string strData = "-1")
    {
        jo.Call("buryPoints", new object[] { eventType, strData });
    }
    /// <summary>
    /// 当天没有调用过清理则调用清理功能
    /// </summary>
    private void CallClear()
    {

        // On the first run nothing is cleared; the current time is stamped so that a call on a
        // later day clears.
        if (Utils.CurPlayerInfo.lastClearTime <= 0)
        {
            Utils.CurPlayerInfo.lastClearTime = Utils.GetCurTimeStamp();
        }
        else
        {
            // A result of 0 skips the clear. Any other result calls the activity's clear and
            // restamps lastClearTime.
            int isSameDay = Utils.isSameDay(Utils.CurPlayerInfo.lastClearTime);
            if (isSameDay == 0) return;
            Debug.Log("Call Android Function clear");
            jo.Call("clear");
            Utils.CurPlayerInfo.lastClearTime = Utils.GetCurTimeStamp();
        }
    }
    /// <summary>
    /// 更新需要观看广告解锁的鱼缸的观看次数
    /// </summary>
    private void updateMoneyWatchAdCount()
    {
        // Only entries with isUnlock set are advanced.
        for (int i = 0; i < Utils.CurPlayerInfo.moneyWatchAdInfoList.Count; i++)
        {
            MoneyWatchAdnfo info = Utils.CurPlayerInfo.moneyWatchAdInfoList[i];
            if (info.isUnlock)
                info.watchAdCount++;
        }
    }
}
