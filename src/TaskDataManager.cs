/*
 * Holds the daily and achievement task lists and routes game progress to them. Each list loads on
 * first access: from a saved copy under persistentDataPath if one exists, otherwise from default
 * JSON in StreamingAssets. Each task is then subscribed, by its condition type, to one of six
 * private static events. The OnTask methods raise the matching event with a count, reaching every
 * subscribed task of both lists. The Save methods write the current lists back as JSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.IO;
/// <summary>
/// 任务数据管理
/// </summary>
public static class TaskDataManager
{
    /// <summary>
    /// Folder of the default task data shipped with the build.
    /// </summary>
    private static string dataPath = Application.streamingAssetsPath + "/ExternalData/";
    /// <summary>
    /// Writable save folder; the Save methods create it if it does not exist.
    /// </summary>
    private static string path = Application.persistentDataPath + "/data/";
    private static List<DailyTask> _dailyTaskInfoList;
    /// <summary>
    /// The getter loads on first read. The setter only replaces the list and does not touch event
    /// subscriptions.
    /// </summary>
    public static List<DailyTask> DailyTaskInfoList
    {
        get
        {
            if (_dailyTaskInfoList == null)
                initDailyTaskInfoList();
            return _dailyTaskInfoList;
        }
        set
        {
            _dailyTaskInfoList = value;
        }
    }
    /// <summary>
    /// Assigns through the property, so the loop and AddDailyTaskEvent read the loaded list without
    /// re-entering this method. initInfo runs on every daily task, whether saved or default.
    /// </summary>
    private static void initDailyTaskInfoList()
    {
        string t_path = path + "DailyTaskInfo.json";
        if (File.Exists(t_path))
        {
            StreamReader streamReader = new StreamReader(t_path);
            string strs = streamReader.ReadToEnd();
            streamReader.Close();
            DailyTaskInfoList = JsonMapper.ToObject<List<DailyTask>>(strs);
        }
        else
        {
            string t_jsonPath = dataPath + "DailyTaskData.json";
            string json = ExternalDataManager.GetTextForStreamingAssets(t_jsonPath);
            DailyTaskInfoList = JsonMapper.ToObject<List<DailyTask>>(json);
        }

        for (int i = 0; i < DailyTaskInfoList.Count; i++)
        {
            DailyTaskInfoList[i].initInfo();
        }
        AddDailyTaskEvent();
    }
    /// <summary>
    /// Reads through the property, so saving before any read first loads the list and subscribes
    /// its tasks. The StreamWriter overwrites the file with the full list each time.
    /// </summary>
    public static void SaveDailyTaskInfolist()
    {
        string t_path = path + "DailyTaskInfo.json";
        if (!Directory.Exists(Path.GetDirectoryName(t_path)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(t_path));
        }
        string t_json = JsonMapper.ToJson(DailyTaskInfoList);
        StreamWriter streamWriter = new StreamWriter(t_path);
        streamWriter.Write(t_json);
        streamWriter.Close();
    }
    private static List<AchievementTask> _achievementTaskInfoList;
    /// <summary>
    /// Same lazy pattern as the daily list: the getter loads on first read, and the setter does not
    /// touch subscriptions.
    /// </summary>
    public static List<AchievementTask> AchievementTaskInfoList
    {
        get
        {
            if (_achievementTaskInfoList == null)
                initAchievementTaskInfoList();
            return _achievementTaskInfoList;
        }
        set
        {
            _achievementTaskInfoList = value;
        }
    }
    private static void initAchievementTaskInfoList()
    {
        string t_path = path + "AchievementTaskInfo.json";
        if (File.Exists(t_path))
        {
            StreamReader streamReader = new StreamReader(t_path);
            string strs = streamReader.ReadToEnd();
            streamReader.Close();
            AchievementTaskInfoList = JsonMapper.ToObject<List<AchievementTask>>(strs);
        }
        else
        {
            string t_jsonPath = dataPath + "AchievementTaskData.json";
            string json = ExternalDataManager.GetTextForStreamingAssets(t_jsonPath);
            AchievementTaskInfoList = JsonMapper.ToObject<List<AchievementTask>>(json);
            // Unlike daily tasks, initInfo runs only on freshly loaded defaults; saved achievement
            // tasks are used as stored.
            for (int i = 0; i < AchievementTaskInfoList.Count; i++)
            {
                AchievementTaskInfoList[i].initInfo();
            }
        }
        AddAchievementTaskEvent();
    }
    /// <summary>
    /// Same as the daily save: the file is fully rewritten, and calling this first forces a load.
    /// </summary>
    public static void SaveAchievementTaskInfoList()
    {
        string t_path = path + "AchievementTaskInfo.json";
        if (!Directory.Exists(Path.GetDirectoryName(t_path)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(t_path));
        }
        string t_json = JsonMapper.ToJson(AchievementTaskInfoList);
        StreamWriter streamWriter = new StreamWriter(t_path);
        streamWriter.Write(t_json);
        streamWriter.Close();
    }
    /// <summary>
    /// Each event is private and raised only by the OnTask method below it; the null check skips
    /// raising when no task of that type has subscribed.
    /// </summary>
    private static event Action<int> ComposeFishEvent;
    /// <summary>
    /// Tasks subscribe only while their list is loading, so progress reported before a list is
    /// first read reaches none of that list's tasks.
    /// </summary>
    public static void OnTaskComposeFish(int addCount)
    {
        if (ComposeFishEvent != null)
        {
            ComposeFishEvent(addCount);
        }
    }
    private static event Action<int> EnterFightGameEvent;
    public static void OnTaskEnterFightGame(int addCount)
    {
        if (EnterFightGameEvent != null)
        {
            EnterFightGameEvent(addCount);
        }
    }
    private static event Action<int> WatchADEvent;
    public static void OnTaskWatchAD(int addCount)
    {
        if (WatchADEvent != null)
        {
            WatchADEvent(addCount);
        }
    }
    private static event Action<int> UnlockFishTroughEvent;
    public static void OnTaskUnlockFishTrough(int addCount)
    {
        if (UnlockFishTroughEvent != null)
        {
            UnlockFishTroughEvent(addCount);
        }
    }
    private static event Action<int> RankUpEvent;
    public static void OnTaskRankUp(int addCount)
    {
        if (RankUpEvent != null)
        {
            RankUpEvent(addCount);
        }
    }
    private static event Action<int> FishLevelUpEvent;
    public static void OnTaskFishLevelUp(int addCount)
    {
        if (FishLevelUpEvent != null)
        {
            FishLevelUpEvent(addCount);
        }
    }
    /// <summary>
    /// conditionType is cast to TaskConditionType; a value matching none of the six cases leaves
    /// the task unsubscribed. Every call adds another subscription, so running it twice makes each
    /// report count twice for the same task.
    /// </summary>
    private static void AddDailyTaskEvent()
    {
        for (int i = 0; i < DailyTaskInfoList.Count; i++)
        {
            DailyTask task = DailyTaskInfoList[i];
            // One task joins exactly one event, chosen by its own condition type.
            switch ((TaskConditionType)task.conditionType)
            {
                case TaskConditionType.ComposeFishCount:
                    ComposeFishEvent += task.updateInfo;
                    break;
                case TaskConditionType.EnterFightGameCount:
                    EnterFightGameEvent += task.updateInfo;
                    break;
                case TaskConditionType.WatchADCount:
                    WatchADEvent += task.updateInfo;
                    break;
                case TaskConditionType.UnlockFishTroughCount:
                    UnlockFishTroughEvent += task.updateInfo;
                    break;
                case TaskConditionType.RankUp:
                    RankUpEvent += task.updateInfo;
                    break;
                case TaskConditionType.FishLevelUp:
                    FishLevelUpEvent += task.updateInfo;
                    break;
            }
        }
    }
    /// <summary>
    /// Mirrors the add switch case for case. A method-group delegate for the same task and method
    /// equals the one added earlier, so -= detaches it; removing a handler that was never added
    /// leaves the event unchanged.
    /// </summary>
    private static void RemoveDailyTaskEvent()
    {
        for (int i = 0; i < DailyTaskInfoList.Count; i++)
        {
            DailyTask task = DailyTaskInfoList[i];
            switch ((TaskConditionType)task.conditionType)
            {
                case TaskConditionType.ComposeFishCount:
                    ComposeFishEvent -= task.updateInfo;
                    break;
                case TaskConditionType.EnterFightGameCount:
                    EnterFightGameEvent -= task.updateInfo;
                    break;
                case TaskConditionType.WatchADCount:
                    WatchADEvent -= task.updateInfo;
                    break;
                case TaskConditionType.UnlockFishTroughCount:
                    UnlockFishTroughEvent -= task.updateInfo;
                    break;
                case TaskConditionType.RankUp:
                    RankUpEvent -= task.updateInfo;
                    break;
                case TaskConditionType.FishLevelUp:
                    FishLevelUpEvent -= task.updateInfo;
                    break;
            }
        }
    }
    /// <summary>
    /// Achievement tasks subscribe to the same six events as daily tasks, so a single report
    /// advances matching tasks in both lists.
    /// </summary>
    private static void AddAchievementTaskEvent()
    {
        for (int i = 0; i < AchievementTaskInfoList.Count; i++)
        {
            AchievementTask task = AchievementTaskInfoList[i];
            switch ((TaskConditionType)task.conditionType)
            {
                case TaskConditionType.ComposeFishCount:
                    ComposeFishEvent += task.updateInfo;
                    break;
                case TaskConditionType.EnterFightGameCount:
                    EnterFightGameEvent += task.updateInfo;
                    break;
                case TaskConditionType.WatchADCount:
                    WatchADEvent += task.updateInfo;
                    break;
                case TaskConditionType.UnlockFishTroughCount:
                    UnlockFishTroughEvent += task.updateInfo;
                    break;
                case TaskConditionType.RankUp:
                    RankUpEvent += task.updateInfo;
                    break;
                case TaskConditionType.FishLevelUp:
                    FishLevelUpEvent += task.updateInfo;
                    break;
            }
        }
    }
    /// <summary>
    /// Reads the list through the property; if the list is not loaded yet, the read loads and
    /// subscribes it before these removals run.
    /// </summary>
    private static void RemoveAchievementTaskEvent()
    {
        for (int i = 0; i < AchievementTaskInfoList.Count; i++)
        {
            AchievementTask task = AchievementTaskInfoList[i];
            switch ((TaskConditionType)task.conditionType)
            {
                case TaskConditionType.ComposeFishCount:
                    ComposeFishEvent -= task.updateInfo;
                    break;
                case TaskConditionType.EnterFightGameCount:
                    EnterFightGameEvent -= task.updateInfo;
                    break;
                case TaskConditionType.WatchADCount:
                    WatchADEvent -= task.updateInfo;
                    break;
                case TaskConditionType.UnlockFishTroughCount:
                    UnlockFishTroughEvent -= task.updateInfo;
                    break;
                case TaskConditionType.RankUp:
                    RankUpEvent -= task.updateInfo;
                    break;
                case TaskConditionType.FishLevelUp:
                    FishLevelUpEvent -= task.updateInfo;
                    break;
            }
        }
    }
}
