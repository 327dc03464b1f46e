/*
 * Records task progress. Task holds the definition, the progress fields and a reset.
 * AchievementTask accumulates progress, while DailyTask resets when its last update fell on
 * another day. updateInfo adds progress and sets isFinish once curCount reaches conditionCount.
 */
using UnityEngine;

#region 成就任务信息
[System.Serializable]
public class AchievementTask : Task {

    public override void updateInfo(int addCount) {
        curCount += addCount;
        // Progress is not capped, so curCount can pass conditionCount, and isFinish stays true
        // once set.
        if (curCount >= conditionCount) {
            isFinish = true;
        }
    }

    public override string ToString() {

        return base.ToString();
    }
}
#endregion

#region 每日任务信息
[System.Serializable]
public class DailyTask:Task {
    /// <summary>
    /// 上次完成该任务的时间时间戳
    /// </summary>
    public double lastFinishTime;

    public override void updateInfo(int addCount) {
        //先初始化一下看是否是隔天
        initInfo();
        curCount += addCount;
        lastFinishTime = Utils.GetCurTimeStamp();
        if (curCount >= conditionCount) {
            isFinish = true;
        }
    }
    /// <summary>
    /// 重写初始化信息
    /// </summary>
    public override void initInfo() {
        //上次任务完成的时间和当前时间不是同一天
        int isSameDay = Utils.isSameDay(lastFinishTime);
        // Any non-zero result from Utils.isSameDay triggers the base reset.
        if (isSameDay != 0) {
            base.initInfo();
        }
    }
    public override string ToString() {

        return base.ToString();
    }

}
#endregion

#region 普通任务信息
[System.Serializable]
public class Task {

    /// <summary>
    /// 任务ID
    /// </summary>
    public int id;
    /// <summary>
    /// 任务名
    /// </summary>
    public string taskName;
    /// <summary>
    /// 任务描述
    /// </summary>
    public string taskDesc;
    /// <summary>
    /// 任务条件类别
    /// </summary>
    public int conditionType;
    /// <summary>
    /// 任务条件数量
    /// </summary>
    public int conditionCount;
    /// <summary>
    /// 任务奖励类别
    /// </summary>
    public int rewardType;
    /// <summary>
    /// 任务奖励数量
    /// </summary>
    public double rewardCount;
    /// <summary>
    /// 任务当前的进度
    /// </summary>
    public int curCount;
    /// <summary>
    /// 是否完成
    /// </summary>
    public bool isFinish;
    /// <summary>
    /// 是否领取奖励
    /// </summary>
    public bool isGetReward;

    /// <summary>
    /// The base task ignores progress; only the subclasses count it.
    /// </summary>
    public virtual void updateInfo(int addCount) { }

    public virtual void initInfo() {
        // Condition type 3 restarts at 4 and type 5 restarts at 1; every other type restarts at 0.
        if (conditionType == 3) {
            curCount = 4;
        } else if(conditionType==5) {
            curCount = 1;
        }  else {
            curCount = 0;
        }

        isFinish = false;
        isGetReward = false;
    }
}
#endregion
