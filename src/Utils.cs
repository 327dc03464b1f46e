/*
 * Static helpers shared across the game: tuning constants, number formatting with K/M/B/T/aa/bb/cc
 * suffixes and scientific notation past them, the player save, local-time Unix timestamps and day
 * comparison, the fight roster builder and sorter, and rank lookups into ExternalDataManager's
 * star and rank tables. CurPlayerInfo loads the JSON save under
 * Application.persistentDataPath/data/ on first read and caches it. Later changes stay in memory
 * until SaveCurPlayerInfo writes the whole object back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

public static class Utils
{
    /// <summary>
    ///     坑位最大个数
    /// </summary>
    public const int MaxPitCount = 12;

    /// <summary>
    /// 火箭加速倍数
    /// </summary>
    public const int RocketAccelerateMultiple = 3;

    /// <summary>
    /// 扭蛋多少次能发次火箭
    /// </summary>
    public const int rewardRocketTimes = 900;
    /// <summary>
    /// 普通多少次能发次火箭
    /// </summary>
    public const int normalRocketTimes = 120;

    /// <summary>
    /// 购买鱼  这些倍数必中抽奖次数
    /// </summary>
    public const int FiveMultipleProfitTimes = 150;

    /// <summary>
    /// 战斗初始可以获取吃的小鱼个数
    /// </summary>
    public const int fightInitCanGetFishCount = 5;

    /// <summary>
    /// 玩家随机新人数
    /// </summary>
    public const int fightEnemyCount = 9;

    /// <summary>
    /// 战斗鱼的进攻时间
    /// </summary>
    public const int fightGameTimer = 60;

    /// <summary>
    /// 转盘消耗钻石数
    /// </summary>
    public const int luckyTurntableCostDiamondCount = 150;

    /// <summary>
    /// 转盘免费次数
    /// </summary>
    public const int luckyTurntableFreeCount = 3;

    /// <summary>
    /// 免费加速次数
    /// </summary>
    public const int freeQucikenCount = 3;
    /// <summary>
    /// 加速消耗砖石数
    /// </summary>
    public const int freeQucikenCostDiamondCount = 200;
    /// <summary>
    /// 离线宝箱领取奖励花费的钻石
    /// </summary>
    public const int outlineGetRewardCostDiamondCount = 300;

    /// <summary>
    /// 离线秒数
    /// </summary>
    public const double outlinetime = 300;
    /// <summary>
    /// 离线最大数 =7h
    /// </summary>
    public const double outlineMaxTime = 7200 * 3.5f;

    /// <summary>
    /// 鱼的初始速度
    /// </summary>
    public const float FishInitSpeed = 3f;

    /// <summary>
    /// 鱼速的系数
    /// </summary>
    public const float FishSpeedRate = 120;

    /// <summary>
    /// 商店报名奖励钻石个数
    /// </summary>
    public const int ShopGetDiamondCount = 50;
    /// <summary>
    /// 商店砖石奖励时间间隔
    /// </summary>
    public const double shopGetDiamondInterval = 120f;
    /// <summary>
    /// 增益池子分红消耗
    /// </summary>
    public const int fenHongYuCount = 20000;

    public static int[] tixianDays = new int[6] { 3, 5, 10, 15, 20, 25, };

    public static float[] tixianMoneyArray = new float[6] { 5f, 7, 10f, 15f, 50, 100 };

    /// <summary>
    /// 1块钱 = ？钻石 提现使用
    /// </summary>
    public const float oneMoneyNeedDiamondsCount = 10000;

    /// <summary>
    /// 浮动宝箱奖励间隔
    /// </summary>
    public const float floatingTreasureInterval = 30f;

    /// <summary>
    /// 星级积分表
    /// </summary>
    public static List<int> rankScoreList;

    /// <summary>
    /// Runs before the first use of any Utils member, so path is set before CurPlayerInfo can load.
    /// </summary>
    static Utils()
    {
        path = Application.persistentDataPath + "/data/";
        initRankScoreList();
    }

    private static void initRankScoreList()
    {
        rankScoreList = new List<int>();
        // Ten entries, the same count as the fighters InitFightPlayerInfoList builds; the first
        // reuses ShopGetDiamondCount, giving 50, 30, 20, 10, 10, 10, 5, 5, 5, 1.
        rankScoreList.Add(ShopGetDiamondCount);
        rankScoreList.Add(30);
        rankScoreList.Add(20);
        rankScoreList.Add(10);
        rankScoreList.Add(10);
        rankScoreList.Add(10);
        rankScoreList.Add(5);
        rankScoreList.Add(5);
        rankScoreList.Add(5);
        rankScoreList.Add(1);
    }

    /// <summary>
    /// Values from 1000 up are divided by the largest power of 1000 that fits and printed with two
    /// decimals plus a suffix: 1234.5 gives "1.23K". With isSub the two-decimal text is cut to
    /// three characters, plus one when the dot falls inside: 123456 gives "123.46", then "123K".
    /// Zero and negatives fall through to plain two decimals, so -5 gives "-5.00".
    /// </summary>
    public static string ConverNum(double number, bool isSub = false)
    {
        if (number > 0 && number < 1000)
        {
            // Whole numbers below 1000 print without decimals: 42 gives "42", while 12.5 gives
            // "12.50", or "12.5" with isSub.
            var numStr = number.ToString();
            if (!numStr.Contains("."))
                return number.ToString();

            return isSub ? SubNumString(numStr, isSub, 3) : number.ToString("f2");
        }
        if (number >= 1000 && number < 1000000)
        {
            var num = number / 1000f;
            return isSub ? SubNumString(num.ToString("f2"), isSub, 3) + "K" : num.ToString("f2") + "K";
        }
        if (number >= 1000000 && number < 1000000000)
        {
            var num = number / 1000000;
            return isSub ? SubNumString(num.ToString("f2"), isSub, 3) + "M" : num.ToString("f2") + "M";
        }
        if (number >= 1000000000 && number < 1000000000000)
        {
            var num = number / 1000000000;
            return isSub ? SubNumString(num.ToString("f2"), isSub, 3) + "B" : num.ToString("f2") + "B";
        }
        if (number >= 1000000000000 && number < 1000000000000000)
        {
            var num = number / 1000000000000;
            return isSub ? SubNumString(num.ToString("f2"), isSub, 3) + "T" : num.ToString("f2") + "T";
        }
        if (number >= 1000000000000000 && number < 1000000000000000000)
        {
            var num = number / 1000000000000000;
            return isSub ? SubNumString(num.ToString("f2"), isSub, 3) + "aa" : num.ToString("f2") + "aa";
        }
        if (number >= 1000000000000000000 && number < 1000000000000000000000d)
        {
            var num = number / 1000000000000000000;
            return isSub ? SubNumString(num.ToString("f2"), isSub, 3) + "bb" : num.ToString("f2") + "bb";
        }
        if (number >= 1000000000000000000000d && number < 1000000000000000000000000d)
        {
            var num = number / 1000000000000000000000d;
            return isSub ? SubNumString(num.ToString("f2"), isSub, 3) + "cc" : num.ToString("f2") + "cc";
        }
        // From 10^24 upwards the suffixes stop and KXJSF writes mantissa and exponent.
        if (number >= 1000000000000000000000000d)
        {
            return KXJSF(number);
        }
        return number.ToString("f2");
    }



    /// <summary>
    /// Keeps the first count characters, and one more when the dot falls inside them and the string
    /// has one, so the kept digit count stays the same: ("45.60", 3) gives "45.6", ("123.45", 3)
    /// gives "123", ("1.5", 3) gives "1.5".
    /// </summary>
    public static string SubNumString(string numString, bool isSub, int count)
    {
        String resStr = numString;
        if (count > numString.Length)
        {
            count = numString.Length - 1;
        }
        if (isSub)
        {
            string tempStr = numString.Substring(0, count);
            resStr = tempStr;
            if (tempStr.Contains(".") && count < numString.Length)
            {
                resStr = numString.Substring(0, count + 1);
            }
        }
        return resStr;
    }

    /// <summary>
    /// 当前的玩家数据
    /// </summary>
    public static PlayerInfo CurPlayerInfo
    {
        // Loads from disk only while the cached value is null; assigning null makes the next read
        // reload.
        get
        {
            if (_curPlayerInfo == null)
            {
                LoadCurPlayerInfo();
            }
            return _curPlayerInfo;
        }
        set
        {
            _curPlayerInfo = value;
        }
    }

    private static string path;
    private static PlayerInfo _curPlayerInfo = null;

    /// <summary>
    /// 读取本地保存的玩家数据
    /// </summary>
    private static void LoadCurPlayerInfo()
    {

        string playerInfoFilePath = path + "PlayerInfo.json";
        // A missing file yields a fresh PlayerInfo with default values, which is cached but not
        // written until SaveCurPlayerInfo runs.
        if (File.Exists(playerInfoFilePath))
        {
            StreamReader sr = new StreamReader(playerInfoFilePath);
            string str = sr.ReadToEnd();
            sr.Close();
            CurPlayerInfo = JsonMapper.ToObject<PlayerInfo>(str);
        }
        else
        {
            CurPlayerInfo = new PlayerInfo
            {
            };
        }
    }

    public static void SaveCurPlayerInfo()
    {
        string playerInfoFilePath = path + "PlayerInfo.json";
        // Creates the data folder on first save; the StreamWriter then overwrites any existing
        // file with the full JSON.
        if (!Directory.Exists(Path.GetDirectoryName(playerInfoFilePath)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(playerInfoFilePath));
        }
        string saveJsonData = JsonMapper.ToJson(CurPlayerInfo);
        StreamWriter sw = new StreamWriter(playerInfoFilePath);
        sw.Write(saveJsonData);
        sw.Close();
    }

    /// <summary>
    /// Scales the absolute value into [1, 10) by repeated division or multiplication by 10,
    /// counting the steps as the exponent. A mantissa of 2.5 after 25 divisions gives "2.50E+025".
    /// Zero skips the loop and gives "0.00E+000", and a negative input only adds a leading minus.
    /// </summary>
    public static string KXJSF(double num)
    {
        var str = Math.Abs(num);
        var time = 0;
        while (str >= 10 || (str < 1 && str != 0))
        {
            if (str >= 10)
            {
                str /= 10;
                time++;
            }
            else
            {
                str *= 10;
                time--;
            }
        }
        return (num < 0d ? "-" : string.Empty) + ReturnBef(str) + "E" + ReturnAft(time);
    }

    /// <summary>
    /// Expects a mantissa in [1, 10), so character 0 is the digit and character 1 the dot; the next
    /// two characters are copied without rounding: 2.567 gives "2.56", 2.5 gives "2.50", 7 gives
    /// "7.00".
    /// </summary>
    public static string ReturnBef(double bef)
    {
        if (bef.ToString() != null)
        {
            var beftostring = bef.ToString().ToCharArray();
            switch (beftostring.Length)
            {
                case 1:
                case 2:
                    return beftostring[0] + "." + "00";
                case 3:
                    return beftostring[0] + "." + beftostring[2] + "0";
                default:
                    return beftostring[0] + "." + beftostring[2] + beftostring[3];
            }
        }

        return "000";
    }

    /// <summary>
    /// Pads the absolute exponent to at least three digits and adds the sign: 5 gives "+005", -12
    /// gives "-012", 1234 gives "+1234".
    /// </summary>
    public static string ReturnAft(int aft)
    {

        if (aft.ToString() != null)
        {
            var aftCharArr = Math.Abs(aft).ToString().ToCharArray();

            var aftstring = string.Empty;
            switch (aftCharArr.Length)
            {
                case 1:
                    aftstring = "00" + aftCharArr[0];
                    break;
                case 2:
                    aftstring = "0" + aftCharArr[0] + aftCharArr[1];
                    break;
                default:
                    aftstring = Math.Abs(aft).ToString();
                    break;
            }
            return (aft >= 0d ? "+" : "-") + aftstring;
        }

        return "+000";
    }

    public static string DeleteSlash(string slashStr)
    {
        string str = slashStr;
        // Turns each two-character backslash-n sequence into a real line break.
        str = slashStr.Replace("\\n", "\n");

        return str;
    }

    /// <summary>
    /// 时间戳
    /// </summary>
    public static double GetCurTimeStamp()
    {
        // The epoch is converted to local time and subtracted from local DateTime.Now.
        // GetTimeStamp and GetDateTime use the same local epoch, so they invert each other.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        double res = (DateTime.Now - startTime).TotalSeconds;
        return res;
    }
    /// <summary>
    /// DateTime 转 时间戳
    /// </summary>
    /// <param name="dateTime"></param>
    /// <returns></returns>
    public static double GetTimeStamp(DateTime dateTime)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        double res = (dateTime - startTime).TotalSeconds;
        return res;
    }
    /// <summary>
    /// 时间戳 转 DateTime
    /// </summary>
    /// <param name="unixTimeStamp"></param>
    /// <returns></returns>
    public static DateTime GetDateTime(double unixTimeStamp)
    {
        DateTime utc = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        DateTime uti = utc.AddSeconds(unixTimeStamp);
        return uti;
    }

    /// <summary>
    /// 是否为同一天
    /// </summary>
    /// <param name="lastTimeStamp"></param>
    /// <returns></returns>
    public static int isSameDay(double lastTimeStamp)
    {
        int res = 0;
        // Rounds the last timestamp down to the start of its day, where day boundaries fall at
        // multiples of 86400 for t + 28800. Example: last = 100000 gives 128800 % 86400 = 42400,
        // so the day starts at 57600. A current time of 140000 gives diff 82400 and 0, while
        // 150000 gives diff 92400 and 1.
        double lastStartTimeStamp = lastTimeStamp - ((lastTimeStamp + 28800) % (86400));
        double curTimeStamp = GetCurTimeStamp();
        double diff = curTimeStamp - lastStartTimeStamp;
        // Results are 0 for the same day, 1 for the next day and 2 for two or more days later; a
        // current time at or before the last one also counts as the same day.
        if (curTimeStamp > lastTimeStamp)
        {
            if (diff < 86400)
            {
                res = 0;//同一天
            }
            else if (diff >= 86400 && diff < 86400 * 2)
            {
                res = 1;//昨天
            }
            else
            {
                res = 2;//其他  上次登录 至少大于 后天
            }
        }
        else if (curTimeStamp < lastTimeStamp)
        {
            res = 0;//同一天
        }
        else
        {
            res = 0;//同一天
        }
        return res;
    }

    private static void Test()
    {
        var dateTime = new DateTime(2020, 7, 17, 23, 59, 59);
        var timeStamp = Utils.GetTimeStamp(dateTime);

        isSameDay(timeStamp);

    }

    /// <summary>
    /// 初始化实时竞技数据
    /// </summary>
    /// <returns></returns>
    public static List<FightPlayerInfo> InitFightPlayerInfoList()
    {
        var resList = new List<FightPlayerInfo>();
        //玩家数据
        var myPlayerInfo = new FightPlayerInfo();
        myPlayerInfo.id = 0;
        myPlayerInfo.selectFishLevel = CurPlayerInfo.selectFishLevel;
        // The stored small-fish count is consumed here and reset to 0, so it seeds only one fight.
        myPlayerInfo.smallFishCount = GameManager.Instance.initFishFightCount;
        GameManager.Instance.initFishFightCount = 0;
        myPlayerInfo.name = CurPlayerInfo.name;
        myPlayerInfo.starNum = CurPlayerInfo.rankStarNum;
        myPlayerInfo.rankDataIndex = Utils.GetCurRankDataIndex();
        myPlayerInfo.deathTime = 0;
        resList.Add(myPlayerInfo);

        // GetRandomNum returns distinct indices strictly between 0 and Count - 1, so the first and
        // last names are never picked; it returns null when fewer than nine such indices exist.
        var nameList = Utils.GetRandomNum(fightEnemyCount, 0, ExternalDataManager.NameDataInfo.Count - 1);

        //敌对玩家数据
        for (int i = 1; i <= fightEnemyCount; i++)
        {
            var playerInfo = new FightPlayerInfo();
            playerInfo.id = i;
            var minSelectFishLevel = CurPlayerInfo.selectFishLevel - 4;
            if (minSelectFishLevel < 1)
            {
                minSelectFishLevel = 1;
            }
            var maxSelectFishLevel = CurPlayerInfo.selectFishLevel + 1;
            if (maxSelectFishLevel > ExternalDataManager.FishDataInfo.Count)
            {
                maxSelectFishLevel = ExternalDataManager.FishDataInfo.Count;
            }
            // Integer Random.Range excludes its upper bound. Enemies get levels from the player's
            // level - 4 (at least 1) up to the player's level, and never above FishDataInfo.Count
            // - 1: a level-3 player faces levels 1 to 3.
            playerInfo.selectFishLevel = UnityEngine.Random.Range(minSelectFishLevel, maxSelectFishLevel);


            // Range(0, 2) yields 0 or 1, so each enemy starts with 5 small fish or none at even
            // odds.
            int ranNum = UnityEngine.Random.Range(0, 2);
            if (ranNum == 1)
            {
                playerInfo.smallFishCount = fightInitCanGetFishCount;
            }
            else
            {
                playerInfo.smallFishCount = 0;
            }

            playerInfo.name = ExternalDataManager.NameDataInfo[nameList[i - 1]].name;
            // Star counts spread from 50 below to 49 above the player's, then are clamped into the
            // star table: 20 stars gives -30 to 69, with negatives becoming 0.
            var minStarNum = myPlayerInfo.starNum - ShopGetDiamondCount;
            var maxStarNum = myPlayerInfo.starNum + ShopGetDiamondCount;
            var starNum = UnityEngine.Random.Range(minStarNum, maxStarNum);
            if (starNum < 0)
            {
                starNum = 0;
            }
            else if (starNum >= ExternalDataManager.StarDataInfo.Count)
            {
                starNum = ExternalDataManager.StarDataInfo.Count - 1;
            }
            playerInfo.starNum = starNum;

            playerInfo.rankDataIndex = Utils.GetRankDataIndex(playerInfo.starNum);
            playerInfo.deathTime = 0;
            resList.Add(playerInfo);
        }

        return resList;
    }

    //存活者 按照 吃掉小鱼个数排序
    public static List<FightPlayerInfo> SortFightPlayerInfoListBySmallFishCount(List<FightPlayerInfo> infoList)
    {
        var resList = new List<FightPlayerInfo>();
        // Ranks by small fish eaten, then higher deathTime, then higher rankDataIndex. OrderBy is
        // stable, so full ties keep input order, and infoList itself is left unchanged.
        resList = infoList.OrderByDescending(info => info.smallFishCount).ThenByDescending(info => info.deathTime).ThenByDescending(info => info.rankDataIndex).ToList();
        return resList;
    }

    /// <summary>
    /// n 个随机数
    /// </summary>
    /// <param name="num"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static List<int> GetRandomNum(int num, int min, int max)
    {
        // rd.Next(min, max) excludes max and the loop also rejects min, leaving max - min - 1
        // candidates. The guard returns null when there are fewer than num, so the loop can
        // finish. Example: (9, 0, 20) draws from 1 to 19.
        if (Mathf.Abs(max - min) - 1 < num)
        {
            return null;
        }
        System.Random rd = new System.Random();
        List<int> mResultList = new List<int>();
        int count = 0;
        while (mResultList.Count < num)
        {
            var rNum = rd.Next(min, max);
            if (!mResultList.Contains(rNum) && rNum != min)
            {
                mResultList.Add(rNum);
            }
            count++;
        }
        return mResultList;
    }
    /// <summary>
    /// 获取用户当前段位
    /// </summary>
    /// <returns></returns>
    public static string GetCurRankName()
    {
        int starNum = CurPlayerInfo.rankStarNum;
        // Negative stars give an empty name; counts past the table use its last entry.
        if (starNum < 0)
            return string.Empty;

        var starCount = ExternalDataManager.StarDataInfo.Count;
        if (starNum >= starCount)
        {
            starNum = starCount - 1;
        }

        StarData starData = ExternalDataManager.StarDataInfo[starNum];
        string curRank = string.Empty;
        if (starData != null)
        {
            curRank = starData.rankName;
        }
        else
        {
            Debug.Log("Util.GetCurRankName starData is null!");
        }

        return curRank;
    }

    /// <summary>
    /// 获取用户当前段位
    /// </summary>
    /// <returns></returns>
    public static int GetCurRankDataIndex()
    {
        int starNum = CurPlayerInfo.rankStarNum;
        int rankDataIndex = 0;
        if (starNum < 0)
            return rankDataIndex;

        var starCount = ExternalDataManager.StarDataInfo.Count;
        if (starNum >= starCount)
        {
            starNum = starCount - 1;
        }

        StarData starData = ExternalDataManager.StarDataInfo[starNum];
        if (starData != null)
        {
            rankDataIndex = starData.rankDataIndex;
        }
        else
        {
            Debug.Log("Util.GetCurRankDataIndex starData is null!");
        }

        return rankDataIndex;
    }

    /// <summary>
    /// Same lookup as GetCurRankDataIndex for any star count: negative gives 0, and values past the
    /// table use its last entry.
    /// </summary>
    public static int GetRankDataIndex(int starCount)
    {
        int starNum = starCount;
        int rankDataIndex = 0;
        if (starNum < 0)
            return rankDataIndex;

        var starInfo = ExternalDataManager.StarDataInfo.Count;
        if (starNum >= starInfo)
        {
            starNum = starInfo - 1;
        }

        StarData starData = ExternalDataManager.StarDataInfo[starNum];
        if (starData != null)
        {
            rankDataIndex = starData.rankDataIndex;
        }
        else
        {
            Debug.Log("Util.GetCurRankDataIndex starData is null!");
        }

        return rankDataIndex;
    }

    public static RankData GetCurRankData()
    {
        var rankIndex = GetCurRankDataIndex();
        // Indexes RankDataInfo directly with the star table's rankDataIndex.
        RankData rankData = ExternalDataManager.RankDataInfo[rankIndex];
        if (rankData == null)
        {
            Debug.Log("Util.GetCurRankData rankData is null!");
        }

        return rankData;
    }

    public static RankData GetRankData(int index)
    {
        int rankIndex = index;
        // Clamps the index into [0, Count - 1] before reading.
        if (rankIndex < 0)
        {
            rankIndex = 0;
        }
        var dataCount = ExternalDataManager.RankDataInfo.Count;
        if (rankIndex >= dataCount)
        {
            rankIndex = dataCount - 1;
        }
        RankData rankData = ExternalDataManager.RankDataInfo[rankIndex];
        if (rankData == null)
        {
            Debug.Log("Utils.GetRankData rankData is null!");
        }

        return rankData;
    }

    /// <summary>
    /// Converts banked rank score into stars at 50 points each and keeps the remainder. 130 points
    /// add 2 stars, leave 30, report 2 to TaskDataManager.OnTaskRankUp and return 2. Below 50
    /// nothing changes and 0 is returned.
    /// </summary>
    public static int SetStarNum()
    {
        if (CurPlayerInfo.rankScore < ShopGetDiamondCount)
        {
            return 0;
        }

        int totolScore = CurPlayerInfo.rankScore;
        int count = totolScore / ShopGetDiamondCount;
        CurPlayerInfo.rankStarNum += count;
        CurPlayerInfo.rankScore = totolScore % ShopGetDiamondCount;
        TaskDataManager.OnTaskRankUp(count);
        return count;
    }
}
