using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved player progress; the constructor defines the state of a brand-new save.
/// </summary>
[System.Serializable]
public class PlayerInfo {

	/// <summary>
	/// 名字
	/// </summary>
	public string name;

    /// <summary>
    /// 选择鱼等级
    /// </summary>
    public int selectFishLevel; 

	/// <summary>
	/// 金币
	/// </summary>
	public double jinBiNum;
	/// <summary>
	/// 钻石
	/// </summary>
	public double diamondsNum;

	/// <summary>
	/// 当前游戏内背包大小
	/// </summary>
	public int pitCount;

    /// <summary>
    /// 记录目前背包内的鱼的信息
    /// </summary>
    public List<int> curFishsInPit;

    /// <summary>
    /// 当前最大可以购买的鱼的等级
    /// </summary>
    public int maxFishLv;
    /// <summary>
    /// 金币解锁的最大等级的鱼
    /// </summary>
    public int coinUnlockMaxLv;
    /// <summary>
    /// 钻石解锁的最大等级的鱼
    /// </summary>
    public int diamondUnlockMaxLv;
    /// <summary>
    /// 记录每种鱼总共购买购买了多少次
    /// </summary>
    public List<int> buyFishCountList;

    #region 签到
    /// <summary>
    /// 上次签到的日期
    /// </summary>
    public double lastSignInTime;
    /// <summary>
    /// 当前签到天数
    /// </summary>
    public int continuityDays;
    #endregion

    #region 排位
    /// <summary>
    /// 星星数
    /// </summary>
    public int rankStarNum;
    /// <summary>
    /// 跨天时对应的分数（用于判断）
    /// </summary>
    public int rankScore;

    #endregion

    #region 看广告
    /// <summary>
    /// 今天已经看了多少次免费加速的广告
    /// </summary>
    public int theDayFreeQuickenCount;
    /// <summary>
    /// 上次免费加速的时间，用于计算恢复时间
    /// </summary>
    public double lastFreeQuickenTime;
    /// <summary>
    /// 上次免费加速时的剩余时间
    /// </summary>
    public int lastFreeQuickResidueTimer;
    /// <summary>
    /// 上次免费加速剩余时间的记录
    /// </summary>
    public double lastStopFreeQuickTime;
    /// <summary>
    /// 今天已经免费玩过的转盘次数
    /// </summary>
    public int todayFreeTurntableCount;
    /// <summary>
    /// 上次免费玩转盘的时间，用于计算恢复时间
    /// </summary>
    public double lastFreeTurntableTime;
    /// <summary>
    /// 上次免费的5倍收益加速剩余时间
    /// </summary>
    public int lastFiveMultipleProfitResidueTimer;
    /// <summary>
    /// 上次免费5倍收益加速剩余时间的记录
    /// </summary>
    public double lastStopFiveMultipleProfitTime;

    #endregion

    #region 离线收益
    /// <summary>
    /// 上次在线的时间
    /// </summary>
    public double lastOnLineTime;

    #endregion

    #region 商店
    /// <summary>
    /// 普通的礼包数量
    /// </summary>
    public int normalGiftBagCount;
    /// <summary>
    /// 记录每个礼包的信息
    /// </summary>
    public List<GiftBagInfo> giftBagList;

    /// <summary>
    /// 上次获取钻石大放送的时间
    /// </summary>
    public double lastGetDiamondOnShopTime;
    #endregion

    #region 提现
    /// <summary>
    /// 上次更新红包任务更新数据后刷新的时间
    /// </summary>
    public double lastUpdateFenghongInfoTime;
    /// <summary>
    /// 玩家今天的分红任务进度
    /// </summary>
    public double myFenHongProgress;
    /// <summary>
    /// 昨天我的分红收益
    /// </summary>
    public double yestodayFenhongShouYi;
    /// <summary>
    /// 我的历史分红收益
    /// </summary>
    public double historyFenHongShouYi;
    /// <summary>
    /// 昨天我的分红进度
    /// </summary>
    public double myYestodayFenhongShouYi;
    /// <summary>
    /// 累计获得分红余额
    /// </summary>
    public int alreadyGetFenHonYu;
    /// <summary>
    /// 分红玩家头像索引
    /// </summary>
    public int fenhongHeadIndex;
    /// <summary>
    /// 分红玩家名字索引
    /// </summary>
    public int fenhongNameIndex;
    /// <summary>
    /// 分红玩家等级索引
    /// </summary>
    public int fenhongRankDataIndex;
    /// <summary>
    /// 粉红提现观看广告解锁的登录天数
    /// </summary>
    public int tixianLoginDays;
    /// <summary>
    /// 上次登录游戏的时间
    /// </summary>
    public double lastLoginTime;

    #endregion
    #region 新手引导
    /// <summary>
    /// 引导是否完成
    /// </summary>
    public bool isFinishGuide;
    /// <summary>
    /// 引导步骤索引
    /// </summary>
    public int guideID;
    #endregion
    #region 红点提示
    /// <summary>
    /// 是否显示转盘提示红点
    /// </summary>
    public bool isShowZhuanPanTips;
    /// <summary>
    /// 是否显示任务提示红点
    /// </summary>
    public bool isShowTaskTips;
    #endregion
    #region 第一次进入游戏
    public bool isShowJiaSuTips;
    #endregion

    #region 是否是第一次进入战斗
    /// <summary>
    /// 是否是第一次进入战斗
    /// </summary>
    public bool isFirstFight;
    #endregion
    #region 金币收益广告的信息
    /// <summary>
    /// 记录收益广告信息
    /// </summary>
    public List<MoneyWatchAdnfo> moneyWatchAdInfoList;
    #endregion

    #region 升级领奖励钻石信息
    /// <summary>
    /// 上一次刷新的时间
    /// </summary>
    public double lastClearTime;
    #endregion


    /// <summary>
    /// Reads FishDataInfo and the Utils tixian arrays, so those must be loadable before a new save
    /// is created.
    /// </summary>
    public PlayerInfo() {

        // Fully qualified because System is imported too. The integer Range excludes 30000, so
        // names end in 10000 to 29999.
        int temId = UnityEngine.Random.Range(10000, 30000);
        name = "玩家" + temId;
        selectFishLevel = 1;
        jinBiNum = 25220;
        diamondsNum = 100;

        // Only four of the twelve stored slots start usable. curFishsInPit always has 12 entries;
        // index 0 holds level 1 and the rest hold 0.
        pitCount = 4;
        curFishsInPit = new List<int>();
        for (int i = 0; i < 12; i++) {
            curFishsInPit.Add(0);
        }
        curFishsInPit[0] = 1;
        maxFishLv = 1;
        coinUnlockMaxLv = 1;
        diamondUnlockMaxLv = 0;
        buyFishCountList = new List<int>();
        // Has one counter per fish table entry, sized from FishDataInfo.Count at creation.
        for (int i = 0; i < ExternalDataManager.FishDataInfo.Count; i++) {
            buyFishCountList.Add(0);
        }

        #region 签到
        // 上次签到的日期
        lastSignInTime = 0;
        // 当前签到天数
        continuityDays = 0;
        #endregion

        #region 排位
        // 星星数
        rankStarNum = 0;
        // 跨天时对应的分数（用于判断）
        rankScore = 0;

        #endregion

        #region 看广告
        // 今天已经看了多少次免费加速的广告
        theDayFreeQuickenCount = 0;
        // 上次免费加速的时间
        lastFreeQuickenTime = 0;
        // The five-times-profit timers are not assigned here and start at the default of 0.
        lastFreeQuickResidueTimer = 0;
        lastStopFreeQuickTime = 0;
        // 今天已经免费玩过的转盘次数
        todayFreeTurntableCount = 0;
        // 上次免费玩转盘的时间
        lastFreeTurntableTime = 0;
        #endregion

        #region 离线收益
        // 上次在线的时间
        lastOnLineTime=0;

        #endregion

        #region 商店
        normalGiftBagCount = 0;
        // Starts empty, matching a normalGiftBagCount of 0.
        giftBagList = new List<GiftBagInfo>();

        lastGetDiamondOnShopTime = 0;
        #endregion

        #region 提现
        lastUpdateFenghongInfoTime = 0;
        // Fixed starting values written directly, not read from any table.
        myFenHongProgress = 0.3725;
        yestodayFenhongShouYi = 0;
        historyFenHongShouYi = 34587962.65;
        myYestodayFenhongShouYi = 0;
        alreadyGetFenHonYu = 208;
        fenhongHeadIndex = 0;
        fenhongNameIndex = 0;
        fenhongRankDataIndex = 9;
        tixianLoginDays = 0;
        lastLoginTime = 0;
        #endregion

        #region 新手引导
        isFinishGuide = false;
        guideID = 0;
        #endregion

        #region 红点提示
        isShowZhuanPanTips = false;
        isShowTaskTips = false;
        #endregion
        #region 第一次进入游戏
        isShowJiaSuTips = false;
        #endregion
        #region 是否是第一次进入战斗
        // New saves start with the first-fight flag set, while the guide and tip flags start
        // cleared.
        isFirstFight = true;
        #endregion
        #region 金币收益广告的信息

        moneyWatchAdInfoList = new List<MoneyWatchAdnfo>();
        // Creates six entries with ad targets of 20 + 10·i, i.e. 20, 30, 40, 50, 60, 70.
        // Utils.tixianDays and Utils.tixianMoneyArray need at least six items.
        for (int i = 0; i < 6; i++) {
            MoneyWatchAdnfo tem = new MoneyWatchAdnfo();
            tem.isUnlock = false;
            tem.watchAdCount = 0;
            tem.targetWatchAdCount = 20 + i * 10;
            tem.needDaysCount = Utils.tixianDays[i];
            // The diamond cost is the money array value times 10000, e.g. 3 gives 30000.
            tem.needDiamondCount = Utils.tixianMoneyArray[i] * 10000f;
            moneyWatchAdInfoList.Add(tem);
        }

        #endregion

        #region 升级领奖钻石信息
        lastClearTime = 0;

        #endregion
    }

}
