/*
 * Holds the running game's shared state and raises events when it changes: coin and diamond
 * totals, fish pits and their prices, the rocket quicken and five-times profit boosts, gift bags,
 * the floating treasure timer and fight state. Most of the state lives in Utils.CurPlayerInfo;
 * methods change it, save where needed, then invoke events that UI code subscribes to. The two
 * boosts set curSecondProfitMultiple and curFiveMultipleProfitCount, which SecondProfit multiplies
 * into income; their remaining seconds are saved on pause or quit and resumed by ContinueQuicken
 * and ContinueFiveMultipleProfit. Setting initFishFightCount starts a new fight, and OnGameOver
 * ends it once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// 游戏管理：金币钻石、鱼槽、加速、礼包、浮动宝箱和战斗的状态与事件。Persistent singleton in the
/// pattern of UpdateManager.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake for the first GameManager, or by the Instance getter when it creates one.
    /// </summary>
    private static GameManager instance = null;
    /// <summary>
    /// Set by OnDestroy; after that, the getter no longer creates a GameManager and returns the
    /// stored instance as it is.
    /// </summary>
    private static bool _applicationIsQuit = false;
    private static GameObject _container;
    private static object syncRoot = new object();
    public static GameManager Instance
    {
        get
        {
            if (instance == null && !_applicationIsQuit)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        GameManager[] ts = FindObjectsOfType<GameManager>();
                        if (ts != null)
                        {
                            for (int i = 0; i < ts.Length; i++)
                            {
                                Destroy(ts[i].gameObject);
                            }
                        }
                    }
                }

                // The new object is named after the type and kept across scene loads.
                _container = new GameObject(typeof(GameManager).Name);

                DontDestroyOnLoad(_container);

                // AddComponent runs Awake at once, which finds instance still null and stores this
                // same component, so the assignment stores it again.
                instance = _container.AddComponent<GameManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// 特殊礼包出现的间隔（秒）
    /// </summary>
    private const float specialGiftBagInterval = 120f;
    /// <summary>
    /// 五倍收益的倍数
    /// </summary>
    private const int fiveMultipleProfitCount = 5;
    /// <summary>
    /// 敌方鱼死亡动画播放多久后回收（秒）
    /// </summary>
    private const float enemyDeathAnimTime = 1f;

    /// <summary>
    /// Keeps the first GameManager and removes later ones: if a different instance is already
    /// stored, only this component is destroyed when the object carries other scripts, and
    /// otherwise the whole object is destroyed.
    /// </summary>
    private void Awake()
    {
        GameManager thisGameObject = this.gameObject.GetComponent<GameManager>();
        if (thisGameObject == null)
        {
            thisGameObject = this.gameObject.AddComponent<GameManager>();
        }

        if (instance == null)
        {
            GameObject.DontDestroyOnLoad(this.gameObject);
            instance = thisGameObject;
        }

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

    private void Start()
    {
        // 浮动宝箱的第一次倒计时随游戏开始；特殊礼包按固定间隔出现
        StartFloatingTreasureCountDown();
        // SpecialGiftBagCountDownOver fires every 120 seconds, the first time 120 seconds after
        // Start.
        InvokeRepeating("SpecialGiftBagCountDownOver", specialGiftBagInterval, specialGiftBagInterval);
        // 每天第一次启动，提现的登录天数加一
        if (Utils.isSameDay(Utils.CurPlayerInfo.lastLoginTime) != 0)
        {
            Utils.CurPlayerInfo.tixianLoginDays++;
        }
        Utils.CurPlayerInfo.lastLoginTime = Utils.GetCurTimeStamp();
    }

    private void OnDestroy()
    {
        _applicationIsQuit = true;
    }

    //-------------状态-------------
    [HideInInspector]
    public bool isFight = false;
    [HideInInspector]
    public bool isComposeing = false;
    /// <summary>
    /// 秒产倍数（火箭加速时为 Utils.RocketAccelerateMultiple）
    /// </summary>
    [HideInInspector]
    public float curSecondProfitMultiple = 1;
    /// <summary>
    /// 收益倍数（五倍收益时为 5）
    /// </summary>
    [HideInInspector]
    public int curFiveMultipleProfitCount = 1;

    /// <summary>
    /// 所有鱼槽里的鱼每秒的收益：每条鱼每 3 / curSecondProfitMultiple 秒产出 profit × curFiveMultipleProfitCount
    /// </summary>
    public double SecondProfit
    {
        get
        {
            double profit = 0;
            foreach (int level in Utils.CurPlayerInfo.curFishsInPit)
            {
                // Empty pits (0) and gift-bag markers (negative) add nothing.
                if (level > 0)
                {
                    profit += ExternalDataManager.FishDataInfo[level.ToString()].profit;
                }
            }
            // Example: fish with profit 10 and 20, curFiveMultipleProfitCount 5 and multiplier 1
            // give 30 × 5 × 1 / 3 = 50 per second.
            return profit * curFiveMultipleProfitCount * curSecondProfitMultiple / 3;
        }
    }

    public event Action OnJinBiChangeEvent;
    public event Action OnDiamondChangeEvent;
    public event Action OnProfitChangeEvent;
    public event Action<int> OnBuyFishEvent;
    public event Action OnBuyFishSuccessEvent;
    public event Action OnBreachMaxLvEvent;
    public event Action OnUnlockPitEvent;
    public event Action OnSelectFishEvent;
    public event Action OnGetNormalGiftGagEvent;
    public event Action OnSpecialGiftBagCountDownOver;
    public event Action OnFloatingTreasureCountDownOver;

    //-------------金币 钻石-------------
    /// <summary>
    /// second: 是否立即存档（鱼的秒产传 false）
    /// </summary>
    public void ChangeJinBi(double add, bool second = true)
    {
        Utils.CurPlayerInfo.jinBiNum += add;
        // The total is already changed, and OnJinBiChangeEvent fires whether or not the save
        // happens.
        if (second)
        {
            Utils.SaveCurPlayerInfo();
        }
        OnJinBiChangeEvent?.Invoke();
    }

    public void ChangeDiamond(double add)
    {
        Utils.CurPlayerInfo.diamondsNum += add;
        // Every diamond change is saved at once; unlike ChangeJinBi, there is no option to defer
        // the save.
        Utils.SaveCurPlayerInfo();
        OnDiamondChangeEvent?.Invoke();
    }

    //-------------鱼槽-------------
    /// <summary>
    /// 当前价格 = priceInit × priceRate ^ 该等级已用金币购买的次数
    /// </summary>
    public double GetFishPrice(int lv)
    {
        FishData data = ExternalDataManager.FishDataInfo[lv.ToString()];
        // buyFishCountList is indexed by level − 1. Example: priceInit 100, priceRate 1.2, bought
        // twice gives 100 × 1.2² = 144.
        return data.priceInit * Math.Pow(data.priceRate, Utils.CurPlayerInfo.buyFishCountList[lv - 1]);
    }

    /// <summary>
    /// 金币可买的等级中当前最便宜的
    /// </summary>
    public int GetCheapFishLevel(out double price)
    {
        int level = 1;
        price = GetFishPrice(1);
        // Only levels 1 to coinUnlockMaxLv are compared; on a tie the lower level stays, because
        // only a strictly lower price replaces it.
        for (int lv = 2; lv <= Utils.CurPlayerInfo.coinUnlockMaxLv; lv++)
        {
            double tmpPrice = GetFishPrice(lv);
            if (tmpPrice < price)
            {
                price = tmpPrice;
                level = lv;
            }
        }
        return level;
    }

    /// <summary>
    /// 第一个空鱼槽的下标（从 0 开始），没有返回 -1
    /// </summary>
    public int GetEmptyPitIndex()
    {
        // Only the first pitCount entries are searched, and negative gift-bag markers count as
        // occupied.
        for (int i = 0; i < Utils.CurPlayerInfo.pitCount; i++)
        {
            if (Utils.CurPlayerInfo.curFishsInPit[i] == 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// pitNum 从 1 开始；coins / diamonds 为要支付的价格
    /// </summary>
    public void BuyFishSuccess(int pitNum, int level, double coins = 0, double diamonds = 0)
    {
        // The pit is filled before payment. buyFishCountList grows only for coin purchases, so
        // buying with diamonds leaves the coin price unchanged.
        Utils.CurPlayerInfo.curFishsInPit[pitNum - 1] = level;
        if (coins > 0)
        {
            Utils.CurPlayerInfo.buyFishCountList[level - 1]++;
            // ChangeJinBi saves by default, so a coin purchase is saved at once; the events then
            // carry the 1-based pit number.
            ChangeJinBi(-coins);
        }
        if (diamonds > 0)
        {
            ChangeDiamond(-diamonds);
        }
        OnBuyFishEvent?.Invoke(pitNum);
        OnBuyFishSuccessEvent?.Invoke();
        OnProfitChangeEvent?.Invoke();
    }

    /// <summary>
    /// pitNum 从 1 开始；value：鱼的等级，0 空，-1 / -2 礼包
    /// </summary>
    public void SetCurFishsInPit(int pitNum, int value)
    {
        Utils.CurPlayerInfo.curFishsInPit[pitNum - 1] = value;
        OnProfitChangeEvent?.Invoke();
    }

    /// <summary>
    /// 同等级鱼所在的鱼槽下标（从 0 开始）
    /// </summary>
    public List<int> GetSameLvPitIndexList(int level)
    {
        List<int> indexList = new List<int>();
        // Scans every entry of curFishsInPit, not only the first pitCount, and returns 0-based
        // indices.
        for (int i = 0; i < Utils.CurPlayerInfo.curFishsInPit.Count; i++)
        {
            if (Utils.CurPlayerInfo.curFishsInPit[i] == level)
            {
                indexList.Add(i);
            }
        }
        return indexList;
    }

    /// <summary>
    /// 回收鱼：清空鱼槽并得到回收价
    /// </summary>
    public void RecoveryFishCuccess(int pitNum, double price)
    {
        // Emptying the pit raises OnProfitChangeEvent before the coins are added and saved.
        SetCurFishsInPit(pitNum, 0);
        ChangeJinBi(price);
    }

    /// <summary>
    /// 每次合成后调用：突破最高等级时解锁金币购买等级和一个新鱼槽
    /// </summary>
    public void BreachMaxLv(int level)
    {
        PlayerInfo info = Utils.CurPlayerInfo;
        // Every compose counts toward the compose task, even when it does not raise maxFishLv.
        TaskDataManager.OnTaskComposeFish(1);
        if (level <= info.maxFishLv)
        {
            return;
        }
        info.maxFishLv = level;
        TaskDataManager.OnTaskFishLevelUp(1);
        // Coin purchase unlocks levels up to four below the new maximum, and at least level 1.
        // Example: reaching level 7 sets coinUnlockMaxLv to 3; reaching level 3 sets it to 1.
        info.coinUnlockMaxLv = Mathf.Max(1, level - 4);
        // Each new maximum level opens one more pit until Utils.MaxPitCount is reached.
        if (info.pitCount < Utils.MaxPitCount)
        {
            // FishGrids reads pitCount as the index of the grid to open, so the event comes first.
            OnUnlockPitEvent?.Invoke();
            info.pitCount++;
            TaskDataManager.OnTaskUnlockFishTrough(1);
        }
        OnBreachMaxLvEvent?.Invoke();
    }

    public void SetSelectFishLv(int lv)
    {
        Utils.CurPlayerInfo.selectFishLevel = lv;
        OnSelectFishEvent?.Invoke();
    }

    //-------------礼包-------------
    /// <summary>
    /// 不在队列里的礼包加入队列（奖励），已在队列里的移出（已放进鱼槽）
    /// </summary>
    public void SetNormalGiftBagCount(GiftBagInfo info)
    {
        List<GiftBagInfo> giftBagList = Utils.CurPlayerInfo.giftBagList;
        // Remove returns false when info is not in the list, which marks it as new, so the same
        // call either adds or removes info; normalGiftBagCount then equals the list length.
        bool isNew = !giftBagList.Remove(info);
        if (isNew)
        {
            giftBagList.Add(info);
        }
        Utils.CurPlayerInfo.normalGiftBagCount = giftBagList.Count;
        if (isNew)
        {
            // Only additions raise OnGetNormalGiftGagEvent; removals only update the count.
            OnGetNormalGiftGagEvent?.Invoke();
        }
    }

    private void SpecialGiftBagCountDownOver()
    {
        OnSpecialGiftBagCountDownOver?.Invoke();
    }

    //-------------浮动宝箱-------------
    public void StartFloatingTreasureCountDown()
    {
        // Cancelling first keeps a restart from leaving two countdowns pending; the next one fires
        // Utils.floatingTreasureInterval seconds from now.
        CancelInvoke("FloatingTreasureCountDownOver");
        Invoke("FloatingTreasureCountDownOver", Utils.floatingTreasureInterval);
    }

    private void FloatingTreasureCountDownOver()
    {
        // 主界面退出时（战斗中）没人显示宝箱：重新倒计时，回到主界面后宝箱照常出现
        if (OnFloatingTreasureCountDownOver == null)
        {
            StartFloatingTreasureCountDown();
        }
        // When there are subscribers, this method does not start another countdown.
        OnFloatingTreasureCountDownOver?.Invoke();
    }

    //-------------火箭加速-------------
    public event Action OnStartFreeQuickEvent;
    public event Action OnStopFreeQuickEvent;
    public event Action<int> OnFreeQuickCountDownEvent;
    public event Action OnHideFreeQuickenIcon;
    /// <summary>
    /// Remaining quicken seconds: positive while a quicken runs, and stored by SaveGame.
    /// </summary>
    private int quickenTimer = 0;

    /// <summary>
    /// 加速 seconds 秒（正在加速则累加）。isFree：每天免费 Utils.freeQucikenCount 次，用完返回 false
    /// </summary>
    public bool StarFreeQuciken(int seconds, bool isFree = false)
    {
        PlayerInfo info = Utils.CurPlayerInfo;
        if (isFree)
        {
            // The daily count resets on the first free use of a day that isSameDay judges new, so
            // the limit counts per day.
            if (Utils.isSameDay(info.lastFreeQuickenTime) != 0)
            {
                info.theDayFreeQuickenCount = 0;
            }
            // A refused free use changes nothing and returns false; paid uses (isFree false) skip
            // the limit and return true.
            if (info.theDayFreeQuickenCount >= Utils.freeQucikenCount)
            {
                return false;
            }
            info.theDayFreeQuickenCount++;
            info.lastFreeQuickenTime = Utils.GetCurTimeStamp();
        }
        // Only a start from idle sets the multiplier and starts the coroutine; while a quicken
        // runs, added seconds extend the same countdown. Example: 60 seconds left plus 30 gives
        // 90, with no second coroutine.
        bool isIdle = quickenTimer <= 0;
        quickenTimer += seconds;
        if (isIdle)
        {
            curSecondProfitMultiple = Utils.RocketAccelerateMultiple;
            OnStartFreeQuickEvent?.Invoke();
            OnProfitChangeEvent?.Invoke();
            StartCoroutine("QuickenCountDown");
        }
        return true;
    }

    private IEnumerator QuickenCountDown()
    {
        // Remaining seconds are reported before each one-second wait, so subscribers see the
        // starting value down to 1 and never 0; the stop events follow.
        while (quickenTimer > 0)
        {
            OnFreeQuickCountDownEvent?.Invoke(quickenTimer);
            yield return new WaitForSeconds(1);
            quickenTimer--;
        }
        curSecondProfitMultiple = 1;
        OnStopFreeQuickEvent?.Invoke();
        OnProfitChangeEvent?.Invoke();
    }

    /// <summary>
    /// 启动时继续上次剩下的加速（减去离开的时间）
    /// </summary>
    public void ContinueQuicken()
    {
        PlayerInfo info = Utils.CurPlayerInfo;
        // Saved seconds minus the whole seconds since the save. Example: 100 saved and 40 seconds
        // away resumes 60; 150 seconds away gives −50, and only the icon is hidden.
        int residue = info.lastFreeQuickResidueTimer - (int)(Utils.GetCurTimeStamp() - info.lastStopFreeQuickTime);
        // Cleared first so that a second call does not resume the same time again.
        info.lastFreeQuickResidueTimer = 0;
        if (residue > 0)
        {
            // Resumed as a paid quicken, so it does not count against the daily free limit.
            StarFreeQuciken(residue);
        }
        else
        {
            OnHideFreeQuickenIcon?.Invoke();
        }
    }

    //-------------五倍收益-------------
    public event Action OnStartFiveMultipleProfitEvent;
    public event Action OnStopFiveMultipleProfitEvent;
    public event Action<int> OnFiveMultipleProfitCountDownEvent;
    public event Action OnHideFiveMultipleProfitIcon;
    private int fiveMultipleProfitTimer = 0;

    public void StartFiveMultipleProfit(int seconds)
    {
        // Same scheme as StarFreeQuciken: seconds accumulate while the boost runs, and only an
        // idle start sets the multiple to 5 and starts the coroutine.
        bool isIdle = fiveMultipleProfitTimer <= 0;
        fiveMultipleProfitTimer += seconds;
        if (isIdle)
        {
            curFiveMultipleProfitCount = fiveMultipleProfitCount;
            OnStartFiveMultipleProfitEvent?.Invoke();
            OnProfitChangeEvent?.Invoke();
            StartCoroutine("FiveMultipleProfitCountDown");
        }
    }

    private IEnumerator FiveMultipleProfitCountDown()
    {
        while (fiveMultipleProfitTimer > 0)
        {
            // As in QuickenCountDown, subscribers see the remaining seconds from the starting
            // value down to 1.
            OnFiveMultipleProfitCountDownEvent?.Invoke(fiveMultipleProfitTimer);
            yield return new WaitForSeconds(1);
            fiveMultipleProfitTimer--;
        }
        curFiveMultipleProfitCount = 1;
        OnStopFiveMultipleProfitEvent?.Invoke();
        OnProfitChangeEvent?.Invoke();
    }

    public void ContinueFiveMultipleProfit()
    {
        PlayerInfo info = Utils.CurPlayerInfo;
        // Same rule as ContinueQuicken: saved seconds minus the time away, and nothing resumes at
        // zero or below.
        int residue = info.lastFiveMultipleProfitResidueTimer - (int)(Utils.GetCurTimeStamp() - info.lastStopFiveMultipleProfitTime);
        info.lastFiveMultipleProfitResidueTimer = 0;
        if (residue > 0)
        {
            StartFiveMultipleProfit(residue);
        }
        else
        {
            OnHideFiveMultipleProfitIcon?.Invoke();
        }
    }

    //-------------界面 动画-------------
    public void ShowTips(string tips)
    {
        GameRoot.Instance.ShowTips(tips);
    }

    public void SetAnimInfoRootCanvas(bool isOverride)
    {
        GameRoot.Instance.curMainPanel.SetAnimInfosRootCanvas(isOverride);
    }

    public void PlayJinBiAnim(Action callBack)
    {
        GameRoot.Instance.curMainPanel.PlayJinBiAnim(callBack);
    }

    public void PlayDaimondAnim(Action callBack)
    {
        GameRoot.Instance.curMainPanel.PlayDaimondAnim(callBack);
    }

    /// <summary>
    /// 在 0 轨播放骨骼动画（骨骼里有这个动画时）
    /// </summary>
    public void PlaySpineAnim(SkeletonGraphic skeletonGraphic, string animName, bool isLoop)
    {
        // FindAnimation returns null for a name the skeleton lacks, so an unknown name leaves the
        // current animation playing.
        Spine.Animation anim = skeletonGraphic.AnimationState.Data.SkeletonData.FindAnimation(animName);
        if (anim != null)
        {
            skeletonGraphic.AnimationState.SetAnimation(0, anim, isLoop);
        }
    }

    public void PlaySpineAnim(SkeletonAnimation skeletonAnimation, string animName, bool isLoop)
    {
        Spine.Animation anim = skeletonAnimation.AnimationState.Data.SkeletonData.FindAnimation(animName);
        if (anim != null)
        {
            skeletonAnimation.AnimationState.SetAnimation(0, anim, isLoop);
        }
    }

    //-------------战斗-------------
    [HideInInspector]
    public double fightGetCoinsCount = 0;
    /// <summary>
    /// Each Enqueue into these queues is followed by its event; both queues are cleared when a new
    /// fight's player list is built.
    /// </summary>
    public Queue<KillNameInfo> KillNameInfoQueue = new Queue<KillNameInfo>();
    public Queue<int> MyKillCountQueue = new Queue<int>();

    public event Action OnGameOverEvent;
    public event Action OnFightRankChangeEvent;
    public event Action<int> OnFightGameCountDownEvent;
    public event Action<int> OnPlayerKillEnemyEvent;
    public event Action<double> OnFigthAddJinBiEvent;
    public event Action OnKilledEvent;
    public event Action OnMyKilledEvent;

    private List<FightPlayerInfo> fightPlayerList;
    private List<GameObject> foodFishList = new List<GameObject>();
    private List<GameObject> enemyList = new List<GameObject>();

    private int _initFishFightCount = 0;
    /// <summary>
    /// 进入战斗时带的小鱼数；设置它表示新的一场战斗，玩家列表下次取用时重新生成
    /// </summary>
    public int initFishFightCount
    {
        get { return _initFishFightCount; }
        set
        {
            _initFishFightCount = value;
            // Nulling the list marks a new fight: the next GetFightPlayerList call rebuilds it and
            // clears the per-fight lists, queues and coin count.
            fightPlayerList = null;
        }
    }

    /// <summary>
    /// 本场战斗的玩家（0 是自己），保留到下一场战斗，结算面板还要读
    /// </summary>
    public List<FightPlayerInfo> GetFightPlayerList()
    {
        // Built on first access, so the per-fight reset happens when the list is first read after
        // initFishFightCount is set, not at the set itself.
        if (fightPlayerList == null)
        {
            fightPlayerList = Utils.InitFightPlayerInfoList();
            foodFishList.Clear();
            enemyList.Clear();
            KillNameInfoQueue.Clear();
            MyKillCountQueue.Clear();
            fightGetCoinsCount = 0;
        }
        return fightPlayerList;
    }

    /// <summary>
    /// isAll：包括已死亡的玩家（调用者都传 true）
    /// </summary>
    public List<FightPlayerInfo> GetSortFightPlayerList(bool isAll)
    {
        return Utils.SortFightPlayerInfoListBySmallFishCount(GetFightPlayerList());
    }

    public void PushEnemyToList(GameObject enemy)
    {
        enemyList.Add(enemy);
    }

    public void DestroyEnemy(GameObject enemy)
    {
        enemyList.Remove(enemy);
        // The death animation is a child of the fish, so it is pooled after the animation.
        StartCoroutine(ObjectPools.GetInstance().IEDestory2(enemy, enemyDeathAnimTime));
    }

    public void PushFoodFish(GameObject foodFish)
    {
        foodFishList.Add(foodFish);
    }

    /// <summary>
    /// 当前活着的食物鱼
    /// </summary>
    public List<GameObject> GetFoodFishList()
    {
        return foodFishList;
    }

    /// <summary>
    /// 立即移出列表，delay 秒后放回对象池
    /// </summary>
    public void DestroyFoodFish(GameObject foodFish, float delay)
    {
        // Removed from the list at once, so GetFoodFishList no longer returns it during the delay
        // before pooling.
        foodFishList.Remove(foodFish);
        StartCoroutine(ObjectPools.GetInstance().IEDestory2(foodFish, delay));
    }

    public void StartFightGameCountDown()
    {
        // Started by name so that OnGameOver can stop it with StopCoroutine using the same name.
        StartCoroutine("FightGameCountDown");
    }

    private IEnumerator FightGameCountDown()
    {
        // After each one-second wait, subscribers get the remaining seconds, so a value of 60
        // gives 59 down to 0; the timeout then ends the fight with the alive settlement panel.
        int timer = Utils.fightGameTimer;
        while (timer > 0)
        {
            yield return new WaitForSeconds(1);
            timer--;
            OnFightGameCountDownEvent?.Invoke(timer);
        }
        SoundManager.Instance.PlaySound("timeOver");
        OnGameOver(false);
    }

    /// <summary>
    /// 战斗结束（每场一次）：按名次加段位积分，弹出结算面板
    /// </summary>
    public void OnGameOver(bool playerDead)
    {
        // isFight ensures only the first end call counts, for example when the player dies and the
        // timer also runs out.
        if (!isFight)
        {
            return;
        }
        isFight = false;
        StopCoroutine("FightGameCountDown");
        OnGameOverEvent?.Invoke();
        SoundManager.Instance.StopFightBgm();

        List<FightPlayerInfo> rankList = GetSortFightPlayerList(true);
        // The player has id 0; place is the player's 0-based index in the sorted list and selects
        // the rankScoreList entry, so second place reads index 1.
        int place = rankList.FindIndex(info => info.id == 0);
        Utils.CurPlayerInfo.rankScore += Utils.rankScoreList[place];
        Utils.SetStarNum();

        UIManager.Instance.PushPanel(playerDead ? UIPanelType.FailedSettlementPanel : UIPanelType.AliveSettlementPanel);
    }

    public void OnFightSmallFishCountChange()
    {
        OnFightRankChangeEvent?.Invoke();
    }

    /// <summary>
    /// 玩家每吃一条鱼得到一秒的收益
    /// </summary>
    public void OnFightAddJinBi()
    {
        // Adds the current SecondProfit, so boosts active at the moment of eating raise the
        // reward; the event carries the running total, not the increment.
        fightGetCoinsCount += SecondProfit;
        OnFigthAddJinBiEvent?.Invoke(fightGetCoinsCount);
    }

    public void OnKilledEnemy(int killedCount)
    {
        OnPlayerKillEnemyEvent?.Invoke(killedCount);
    }

    public void AddKillNameInfoQueue(KillNameInfo info)
    {
        KillNameInfoQueue.Enqueue(info);
        OnKilledEvent?.Invoke();
    }

    public void AddMyKillCountQueue(int killedCount)
    {
        MyKillCountQueue.Enqueue(killedCount);
        OnMyKilledEvent?.Invoke();
    }

    //-------------存档-------------
    private void OnApplicationPause(bool pause)
    {
        // Only pausing saves; resuming does nothing here.
        if (pause)
        {
            SaveGame();
        }
    }

    private void OnApplicationQuit()
    {
        SaveGame();
    }

    /// <summary>
    /// 记下加速剩余时间，保存玩家和任务数据
    /// </summary>
    private void SaveGame()
    {
        PlayerInfo info = Utils.CurPlayerInfo;
        double now = Utils.GetCurTimeStamp();
        // Both boosts' remaining seconds are stored with the same time stamp, so the Continue
        // methods can subtract the time away.
        info.lastFreeQuickResidueTimer = quickenTimer;
        info.lastStopFreeQuickTime = now;
        info.lastFiveMultipleProfitResidueTimer = fiveMultipleProfitTimer;
        info.lastStopFiveMultipleProfitTime = now;
        Utils.SaveCurPlayerInfo();
        TaskDataManager.SaveDailyTaskInfolist();
        TaskDataManager.SaveAchievementTaskInfoList();
    }
}
