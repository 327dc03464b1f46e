/*
 * Drives the main game screen. Awake finds each child widget by path and wires its click handler.
 * The panel-stack callbacks OnEnter, OnExit, OnPause and OnResume turn input on and off, subscribe
 * to GameManager events and refresh the shown values. While the panel is entered, the coin,
 * diamond, profit, fish and timer widgets update through those events, and the gold text pulses on
 * a repeating invoke. Most buttons push other panels through UIManager, and two coroutine-driven
 * features run alongside: a free-diamond button on a 120-unit cooldown and a floating treasure
 * button that hides itself 30 seconds after appearing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : BasePanel
{
    /// <summary>
    /// Toggled through blocksRaycasts by the lifecycle methods, so the panel stops taking clicks
    /// while paused or exited but stays visible when paused.
    /// </summary>
    private CanvasGroup mCanvasGroup;

    private Transform rootObj;

    private GameObject zhuanPanBtn;
    private GameObject zhuanPanRedPoint;

    private GameObject taskBtn;
    private GameObject taskRedPoint;

    private GameObject rankBtn;
    private GameObject segmentBtn;
    private Image segmentIcon;
    private Text segmentText;

    private Text starText;

    private GameObject fightBtn;

    private GameObject accelerateBtn;
    private Text alCountText;

    private GameObject buyFishBtn;
    private Text buyFishLevelText;
    private Text buyFishPriceText;

    private GameObject shopBtn;
    private GameObject deleteFishBtn;
    private SkeletonGraphic deleteFishBtnSpAnim;

    private GameObject animInfosRoot;
    private Canvas animInfosRootCanvas;

    private ProfitAnim JinBiAnim;
    private ProfitAnim DiamondAnim;

    private GameObject jinBiInfo;
    private Text jinBiInfoText;
    private Text profitInfoText;

    private GameObject diamondInfo;
    private Text diamondInfoText;

    private Image currentFishIicon;
    private FishSpineUIAnim curFishAnim;
    private GameObject switchFishBtn;

    private GameObject menuBtn;

    private RectTransform menuRectTrans;
    private GameObject menuMask;

    /// <summary>
    /// Closed position of the menu, off to the left. OnMenuClick tweens its x to 0, and
    /// OnCloseMenuClick tweens it back here. OnExit snaps it back without a tween, so the menu
    /// always starts closed.
    /// </summary>
    private Vector2 menuInitPos = new Vector2(-188, 0);

    private GameObject qianDaoBtn;
    private GameObject gaiMingBtn;
    private GameObject tuJianBtn;
    private GameObject soundBtn;
    private GameObject soundOpenIcon;
    private GameObject soundCloseIcon;
    private GameObject fanKuiBtn;

    private GameObject freeQucikenTimer;
    private Text freeQuickenTimerText;

    private GameObject fiveMultipleProfitTimer;
    private Text fiveMultipleProfitTimerText;

    private Button tixianBtn;

    private Button fenhongBtn;
    private Text fenhongText;

    private GameObject guideArea;//引导区域

    private GameObject zhuanpanTips;
    private GameObject taskTips;
    private GameObject jiasuTips;
    private GameObject curFishTips;

    private GameObject freeDiamondBtnObj;
    private Text freeDiamondText;
    private SkeletonGraphic freeDiamondAnim;

    private GameObject floatingTreasureBtnObj;
    private Button floatingTreasureBtn;
    private SkeletonGraphic floatingTreasureAnim;

    /// <summary>
    /// initView must run before initMode, because initMode reads tixianBtn and fenhongBtn, which
    /// initView assigns.
    /// </summary>
    private void Awake()
    {

        Debug.Log("MainPanel Awake");
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        initView();
        initMode();
    }

    /// <summary>
    /// Every path here must match the prefab hierarchy. A missing child makes Find return null, and
    /// the following GetComponent or gameObject access then throws, which stops the rest of Awake.
    /// </summary>
    void initView()
    {
        rootObj = transform.Find("root");

        Transform buttons = rootObj.Find("Buttons");

        zhuanPanBtn = buttons.Find("ZhuanPanBtn").gameObject;
        zhuanPanBtn.GetComponent<Button>().onClick.AddListener(OnZhuanPanClick);
        zhuanPanRedPoint = zhuanPanBtn.transform.Find("RedPoint").gameObject;
        zhuanpanTips = zhuanPanBtn.transform.Find("tips").gameObject;
        zhuanpanTips.SetActive(false);

        taskBtn = buttons.Find("TaskBtn").gameObject;
        taskBtn.GetComponent<Button>().onClick.AddListener(OnTaskClick);
        taskRedPoint = taskBtn.transform.Find("RedPoint").gameObject;
        taskTips = taskBtn.transform.Find("tips").gameObject;
        taskTips.SetActive(false);

        rankBtn = buttons.Find("RankBtn").gameObject;
        rankBtn.GetComponent<Button>().onClick.AddListener(OnRankClick);

        segmentBtn = buttons.Find("SegmentBtn").gameObject;
        segmentIcon = segmentBtn.transform.Find("Icon").GetComponent<Image>();
        segmentBtn.GetComponent<Button>().onClick.AddListener(OnSegmentClick);
        segmentText = segmentBtn.transform.Find("Text").GetComponent<Text>();
        starText = segmentBtn.transform.Find("Star/Text").GetComponent<Text>();

        fightBtn = buttons.Find("FightBtn").gameObject;
        fightBtn.GetComponent<Button>().onClick.AddListener(OnFightClick);

        accelerateBtn = buttons.Find("AccelerateBtn").gameObject;
        accelerateBtn.GetComponent<Button>().onClick.AddListener(OnAccelerateClick);
        alCountText = accelerateBtn.transform.Find("Text").GetComponent<Text>();

        jiasuTips = accelerateBtn.transform.Find("tips").gameObject;
        jiasuTips.SetActive(false);

        buyFishBtn = buttons.Find("BuyFishBtn").gameObject;
        buyFishBtn.GetComponent<Button>().onClick.AddListener(OnBuyFishClick);
        buyFishLevelText = buyFishBtn.transform.Find("levelText").GetComponent<Text>();
        buyFishPriceText = buyFishBtn.transform.Find("priceText").GetComponent<Text>();

        shopBtn = buttons.Find("ShopBtn").gameObject;
        shopBtn.GetComponent<Button>().onClick.AddListener(OnShopBtnClick);

        deleteFishBtn = buttons.Find("DeleteFishBtn").gameObject;
        deleteFishBtn.GetComponent<Button>().onClick.AddListener(OnDeleteFishClick);
        deleteFishBtnSpAnim = deleteFishBtn.transform.Find("anim").GetComponent<SkeletonGraphic>();


        // The static icon is hidden for good; the current fish is shown by the spine animation
        // instead, though SetCurrentFishIicon still updates the icon's sprite.
        currentFishIicon = buttons.Find("CurrentFish/FishIcon").GetComponent<Image>();
        currentFishIicon.gameObject.SetActive(false);
        curFishAnim = buttons.Find("CurrentFish/animObj").GetComponent<FishSpineUIAnim>();
        switchFishBtn = buttons.Find("CurrentFish/SwitchFishBtn").gameObject;
        switchFishBtn.GetComponent<Button>().onClick.AddListener(OnSwitchCurFish);
        curFishTips = buttons.Find("CurrentFish/tips").gameObject;
        curFishTips.SetActive(false);

        animInfosRoot = transform.Find("AnimInfosRoot").gameObject;
        animInfosRootCanvas = animInfosRoot.GetComponent<Canvas>();
        JinBiAnim = animInfosRoot.transform.Find("JinBiAnim").GetComponent<ProfitAnim>();
        DiamondAnim = animInfosRoot.transform.Find("DiamondAnim").GetComponent<ProfitAnim>();

        jinBiInfo = animInfosRoot.transform.Find("JinBiInfo").gameObject;
        jinBiInfoText = jinBiInfo.transform.Find("Text").GetComponent<Text>();
        profitInfoText = jinBiInfo.transform.Find("Text/profitText").GetComponent<Text>();

        diamondInfo = animInfosRoot.transform.Find("DiamondInfo").gameObject;
        diamondInfoText = diamondInfo.transform.Find("Text").GetComponent<Text>();

        GameObject menu = rootObj.Find("Menu").gameObject;
        menuRectTrans = menu.GetComponent<RectTransform>();

        menuBtn = menu.transform.Find("MenuBtn").gameObject;
        menuBtn.GetComponent<Button>().onClick.AddListener(OnMenuClick);

        menuMask = rootObj.Find("menuMask").gameObject;
        menuMask.SetActive(false);
        menuMask.GetComponent<Button>().onClick.AddListener(OnCloseMenuClick);

        menuRectTrans.anchoredPosition = menuInitPos;

        qianDaoBtn = menu.transform.Find("QianDaoBtn").gameObject;
        qianDaoBtn.GetComponent<Button>().onClick.AddListener(OnQianDaoBtnClick);
        gaiMingBtn = menu.transform.Find("GaiMingBtn").gameObject;
        gaiMingBtn.GetComponent<Button>().onClick.AddListener(OnGaiMingBtnClick);

        tuJianBtn = menu.transform.Find("TuJianBtn").gameObject;
        tuJianBtn.GetComponent<Button>().onClick.AddListener(OnTuJianBtnClick);
        soundBtn = menu.transform.Find("SoundBtn").gameObject;
        soundBtn.GetComponent<Button>().onClick.AddListener(OnSoundBtnClick);
        soundOpenIcon = soundBtn.transform.Find("iconOpen").gameObject;
        soundCloseIcon = soundBtn.transform.Find("iconClose").gameObject;
        // Both sound icons are set from the same state, so exactly one of them is visible.
        // OnSoundBtnClick keeps that rule using the value ChangeSoundOpen returns.
        soundOpenIcon.SetActive(SoundManager.Instance.SoundIsOpen());
        soundCloseIcon.SetActive(!SoundManager.Instance.SoundIsOpen());

        fanKuiBtn = menu.transform.Find("fanKuiBtn").gameObject;
        fanKuiBtn.GetComponent<Button>().onClick.AddListener(OnfanKuiBtnClick);


        freeQucikenTimer = rootObj.transform.Find("freeQucikenTimer").gameObject;
        freeQucikenTimer.SetActive(false);
        freeQuickenTimerText = freeQucikenTimer.transform.Find("Text").GetComponent<Text>();

        fiveMultipleProfitTimer = rootObj.transform.Find("FiveMultipleProfitTimer").gameObject;
        fiveMultipleProfitTimer.SetActive(false);

        fiveMultipleProfitTimerText = fiveMultipleProfitTimer.transform.Find("Text").GetComponent<Text>();



        tixianBtn = buttons.Find("TiXianBtn").GetComponent<Button>();
        tixianBtn.onClick.AddListener(OnTiXianBtnClick);

        fenhongBtn = buttons.Find("FenHongBtn").GetComponent<Button>();
        fenhongText = buttons.Find("FenHongBtn/Text").GetComponent<Text>();
        fenhongBtn.onClick.AddListener(OnFenHongBtnClick);

        // Only used as the target for guide step 2 in initGuide; it stays hidden here.
        guideArea = rootObj.transform.Find("FishGrids/1/GuideArea").gameObject;
        guideArea.SetActive(false);

        freeDiamondBtnObj = buttons.Find("FreeDiamondBtn").gameObject;
        freeDiamondBtnObj.GetComponent<Button>().onClick.AddListener(OnGetFreeDiamondClick);
        freeDiamondText = freeDiamondBtnObj.transform.Find("Anim/SkeletonRoot/root/shou/Text").GetComponent<Text>();
        freeDiamondAnim = freeDiamondBtnObj.transform.Find("Anim").GetComponent<SkeletonGraphic>();

        floatingTreasureBtnObj = rootObj.transform.Find("FloatingTreasure/FloatingTreasureBtn").gameObject;
        floatingTreasureBtn = floatingTreasureBtnObj.GetComponent<Button>();
        floatingTreasureBtn.onClick.AddListener(OnFloatingTreasureBtnClick);
        // Hidden until GameManager raises OnFloatingTreasureCountDownOver, which calls
        // showFloatingTreasureBtnObj.
        floatingTreasureBtnObj.SetActive(false);
        floatingTreasureAnim = floatingTreasureBtnObj.transform.Find("Anim").GetComponent<SkeletonGraphic>();
    }

    void initMode()
    {
        // Both buttons are shown or hidden together, once at Awake, from the external config flag.
        tixianBtn.gameObject.SetActive(ExternalDataManager.Config.isMoneyMode);
        fenhongBtn.gameObject.SetActive(ExternalDataManager.Config.isMoneyMode);
    }

    /// <summary>
    /// Called from every OnEnter, so each entry starts a new repeating invoke, a new guide
    /// coroutine and possibly a new diamond countdown. OnExit cancels the invoke, and deactivating
    /// the GameObject stops the coroutines.
    /// </summary>
    void Initlogic()
    {
        rootObj.gameObject.SetActive(true);

        SetBuyFishLvAndPriceText();
        SetJinBiInfoText();
        SetDiamondInfoText();
        SetProfitInfoText();
        SetCurrentFishIicon();
        // Runs by string name, first after 2 seconds and then every 2 seconds. Renaming
        // JinBiInfoTextAnim would silently stop the pulse.
        InvokeRepeating("JinBiInfoTextAnim", 2, 2);

        SetSegmentText();
        SetStarText();
        SetSegmentIcon();

        setFenhongText();
        setZhuanPanRedPoint();
        setTaskRedPoint();

        StartCoroutine(initGuide());
        SetGetDiamondInfo();
    }

    //-------------引导-----------------

    private IEnumerator initGuide()
    {
        // Waits until the end of the current frame before registering the three guide targets with
        // GuideManagers.
        yield return new WaitForEndOfFrame();

        // Registers guide 1 on the buy button, guide 2 on guideArea and guide 3 on curFishTips,
        // each shown right after it is added. The ShowGuide flag values differ per step and are
        // passed through unchanged.
        GuideInfo info_buyfish = new GuideInfo(buyFishBtn);
        GuideManagers.Instance.AddGuideInfo(1, info_buyfish);
        GuideManagers.Instance.ShowGuide(1, 1, true, false, true, false);


        GuideInfo info_compose = new GuideInfo(guideArea);
        GuideManagers.Instance.AddGuideInfo(2, info_compose);
        GuideManagers.Instance.ShowGuide(2, 2, true, false, false, false);

        GuideInfo info_CurFish = new GuideInfo(curFishTips);
        GuideManagers.Instance.AddGuideInfo(3, info_CurFish);
        GuideManagers.Instance.ShowGuide(3, 1, true, true, false, true);
    }

    private void StartShowFightGuide()
    {
        // A finished guide means nothing to show; otherwise guide 3 is re-shown after returning
        // from another panel.
        if (Utils.CurPlayerInfo.isFinishGuide)
        {
            return;
        }
        // Started by string so that the string-based StopCoroutine inside it can match.
        StartCoroutine("showFightGuide");
    }

    private IEnumerator showFightGuide()
    {
        yield return new WaitForEndOfFrame();
        // Only shows the guide if this panel is on top when the frame ends, so it is skipped if
        // another panel was pushed in the meantime.
        if (UIManager.Instance.isCurPanel(this))
        {
            GuideManagers.Instance.ShowGuide(3, 1, true, true, false, true);
        }
        StopCoroutine("showFightGuide");
    }

    private void Start()
    {
        // Clears the sort override once at startup; OnEnter and OnResume clear it again each time.
        SetAnimInfosRootCanvas(false);

    }

    public void hideRootObj()
    {
        rootObj.gameObject.SetActive(false);
    }

    private void showJiaSuTips()
    {
        // A tip shows only after the guide is finished and before the player has dismissed it. The
        // dismiss flag is set in OnAccelerateClick, so the tip stops appearing after the first
        // click while it is visible.
        if (!Utils.CurPlayerInfo.isFinishGuide)
        {
            return;
        }

        if (Utils.CurPlayerInfo.isShowJiaSuTips)
        {
            return;
        }

        if (!jiasuTips.activeInHierarchy)
        {
            jiasuTips.SetActive(true);
        }

    }

    private void showZhuanPanTips()
    {
        if (!Utils.CurPlayerInfo.isFinishGuide)
        {
            return;
        }

        if (Utils.CurPlayerInfo.isShowZhuanPanTips)
        {
            return;
        }

        if (!zhuanpanTips.activeInHierarchy)
        {
            zhuanpanTips.SetActive(true);
        }
    }

    private void showTaskTips()
    {
        if (!Utils.CurPlayerInfo.isFinishGuide)
        {
            return;
        }

        if (Utils.CurPlayerInfo.isShowTaskTips)
        {
            return;
        }

        // Unlike the other two tips, this one also requires the task red point to be on.
        if (taskTips.activeInHierarchy)
        {
            return;
        }

        if (RedPointManager.Instance.TaskRedPoint())
        {
            taskTips.SetActive(true);
        }
    }

    //--------------按钮响应事件-------------
    private void OnZhuanPanClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.LuckyTurntablePanel, null);

        // Records the tip as seen only if it was visible at click time. A click while it is hidden
        // leaves the flag unset, so the tip can still appear later.
        if (zhuanpanTips.activeInHierarchy)
        {
            zhuanpanTips.SetActive(false);
            Utils.CurPlayerInfo.isShowZhuanPanTips = true;
        }
    }

    private void OnTaskClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.TaskPanel, null);
        if (taskTips.activeInHierarchy)
        {
            taskTips.SetActive(false);
            Utils.CurPlayerInfo.isShowTaskTips = true;
        }
    }

    private void OnRankClick()
    {
    }

    private void OnSegmentClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.RankPanel, null);
    }

    private void OnFightClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.GetInitFishsFtPanel, null);
    }

    private void OnAccelerateClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.FreeQuickenPanel, null);

        if (jiasuTips.activeInHierarchy)
        {
            jiasuTips.SetActive(false);
            Utils.CurPlayerInfo.isShowJiaSuTips = true;
        }

    }

    private void OnBuyFishClick()
    {
        QuickBuyFish();
    }

    private void OnShopBtnClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.ShopPanel, null);
    }

    private void OnDeleteFishClick()
    {
        // Shows a hint; fish are removed by dragging them onto this button, not by clicking it.
        GameManager.Instance.ShowTips("把鱼拖到此处即可回收！");
        // Looks the animation up by name first. If the skeleton lacks it, the animation is skipped
        // instead of passing null to SetAnimation, and it plays once on track 0.
        Spine.Animation anim = deleteFishBtnSpAnim.AnimationState.Data.SkeletonData.FindAnimation("lajitongdianji");
        if (anim != null)
        {
            deleteFishBtnSpAnim.AnimationState.SetAnimation(0, anim, false);
        }

    }

    private void OnMenuClick()
    {
        // The mask's active state marks the menu as open, so a second click while it is open does
        // not restart the tween.
        if (!menuMask.activeInHierarchy)
        {
            menuMask.SetActive(true);
            menuRectTrans.DOAnchorPosX(0, 0.2f).SetEase(Ease.InQuad);
        }
    }

    /// <summary>
    /// The mask is hidden at once while the menu slides out over 0.2 seconds, so clicks reach the
    /// screen again before the slide finishes.
    /// </summary>
    private void OnCloseMenuClick()
    {
        menuRectTrans.DOAnchorPosX(menuInitPos.x, 0.2f).SetEase(Ease.InQuad);
        menuMask.SetActive(false);
    }

    private void OnSwitchCurFish()
    {
        UIManager.Instance.PushPanel(UIPanelType.SelectFishPanel, null);
    }

    private void OnQianDaoBtnClick()
    {
        OnCloseMenuClick();
        UIManager.Instance.PushPanel(UIPanelType.QianDaoPanel, null);
    }


    private void OnGaiMingBtnClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.ChangeNamePanel, null);
        OnCloseMenuClick();
    }

    private void OnTuJianBtnClick()
    {
        OnCloseMenuClick();
        UIManager.Instance.PushPanel(UIPanelType.TuJianPanel, null);
    }

    private void OnSoundBtnClick()
    {
        // ChangeSoundOpen returns the new state after toggling, and both icons are set from it.
        bool isOpen = SoundManager.Instance.ChangeSoundOpen();
        soundOpenIcon.SetActive(isOpen);
        soundCloseIcon.SetActive(!isOpen);

        OnCloseMenuClick();
    }

    private void OnfanKuiBtnClick()
    {
        OnCloseMenuClick();
    }

    private void OnTiXianBtnClick()
    {
        ADManager.Instance.BuryPoints(123, "-1");

        UIManager.Instance.PushPanel(UIPanelType.TiXianPanel, null);
    }

    private void OnFenHongBtnClick()
    {
        ADManager.Instance.BuryPoints(120, "-1");
        UIManager.Instance.PushPanel(UIPanelType.FenHongPanel, null);
    }

    private void setFenhongText()
    {
        // "f0" rounds to a whole number, so 12.6 becomes "13" before the 元 suffix is added.
        fenhongText.text = Utils.CurPlayerInfo.myYestodayFenhongShouYi.ToString("f0") + "元";
    }

    private void SetSegmentText()
    {
        segmentText.text = Utils.GetCurRankName();
    }

    private void SetStarText()
    {
        starText.text = (Utils.CurPlayerInfo.rankStarNum).ToString();
    }

    private void SetSegmentIcon()
    {
        RankData data = Utils.GetCurRankData();
        // Indexes the shared sprite array by the rank data's spriteIndex; an index outside the
        // array throws.
        segmentIcon.sprite = GameRoot.Instance.smallRankIconSprites[data.spriteIndex];
    }

    private void SetAlCountText(string count)
    {
        alCountText.text = count;
    }

    private void SetBuyFishLvAndPriceText()
    {
        double cheapFishPrice;
        // GetCheapFishLevel returns the level and fills the price through the out parameter.
        // QuickBuyFish uses the same call, so the label matches what a click would buy.
        int cheapFishLevel = GameManager.Instance.GetCheapFishLevel(out cheapFishPrice);
        buyFishLevelText.text = "LV" + cheapFishLevel;
        buyFishPriceText.text = Utils.ConverNum(cheapFishPrice, false);
    }

    private void SetJinBiInfoText()
    {
        jinBiInfoText.text = Utils.ConverNum(Utils.CurPlayerInfo.jinBiNum, false);
    }

    private void SetDiamondInfoText()
    {
        diamondInfoText.text = Utils.ConverNum(Utils.CurPlayerInfo.diamondsNum, false);
    }

    private void JinBiInfoTextAnim()
    {
        // Resets the scale first, so a pulse that is still running cannot leave the text enlarged.
        // It then scales up to 1.1 over 0.2 seconds and back to 1 over the next 0.2 seconds, using
        // a delay instead of a sequence.
        jinBiInfoText.transform.localScale = Vector3.one;
        jinBiInfoText.transform.DOScale(Vector3.one * 1.1f, 0.2f);
        jinBiInfoText.transform.DOScale(Vector3.one, 0.2f).SetDelay(0.2f); ;
    }

    private void SetProfitInfoText()
    {
        profitInfoText.text = Utils.ConverNum(GameManager.Instance.SecondProfit, false) + "/S";
    }

    private void SetCurrentFishIicon()
    {
        // Fish levels start at 1 while the sprite array starts at 0, so level 1 uses sprite 0. A
        // level of 0, or one above the array length, throws.
        currentFishIicon.sprite = GameRoot.Instance.fishSprites[Utils.CurPlayerInfo.selectFishLevel - 1];
        curFishAnim.fishLv = Utils.CurPlayerInfo.selectFishLevel;
        curFishAnim.playAnim();
    }

    private void showFreeQucikenTimer()
    {
        freeQucikenTimer.SetActive(true);
    }

    private void hideFreeQucikenTimer()
    {
        freeQucikenTimer.SetActive(false);
    }

    private void setfreeQuickenTimerText(int timer)
    {
        // Splits seconds into a quotient and remainder by 60 and pads each to two digits; for
        // example, 125 becomes "02:05".
        int sec = timer / 60;
        int min = timer % 60;
        string str = string.Format("{0}:{1}", sec.ToString("00"), min.ToString("00"));
        freeQuickenTimerText.text = str;
    }

    private void showFiveMultipleProfitTimer()
    {
        fiveMultipleProfitTimer.SetActive(true);
    }
    private void hideFiveMultipleProfitTimer()
    {
        fiveMultipleProfitTimer.SetActive(false);
    }

    private void setFiveMultipleProfitTimerText(int timer)
    {
        // Same split as the free-quicken timer: 61 becomes "01:01".
        int sec = timer / 60;
        int min = timer % 60;
        string str = string.Format("{0}:{1}", sec.ToString("00"), min.ToString("00"));
        fiveMultipleProfitTimerText.text = str;
    }

    private void setZhuanPanRedPoint()
    {
        zhuanPanRedPoint.SetActive(RedPointManager.Instance.LuckyTurntableRedPoint());
    }


    private void setTaskRedPoint()
    {
        taskRedPoint.SetActive(RedPointManager.Instance.TaskRedPoint());
    }

    //-----------生命周期-------------------


    public override void OnEnter()
    {
        // Shows the panel and re-enables clicks. Every GameManager event subscribed below has a
        // matching removal in OnExit, so add any new handler to both places, or it will fire on a
        // hidden panel or be added again on each entry.
        gameObject.SetActive(true);
        mCanvasGroup.blocksRaycasts = true;

        SetAnimInfosRootCanvas(false);

        GameManager.Instance.isComposeing = false;

        GameManager.Instance.OnJinBiChangeEvent += SetJinBiInfoText;
        GameManager.Instance.OnDiamondChangeEvent += SetDiamondInfoText;
        GameManager.Instance.OnProfitChangeEvent += SetProfitInfoText;
        GameManager.Instance.OnBuyFishSuccessEvent += SetBuyFishLvAndPriceText;
        GameManager.Instance.OnBreachMaxLvEvent += SetBuyFishLvAndPriceText;
        GameManager.Instance.OnSelectFishEvent += SetCurrentFishIicon;

        GameManager.Instance.OnStartFreeQuickEvent += showFreeQucikenTimer;
        GameManager.Instance.OnStopFreeQuickEvent += hideFreeQucikenTimer;
        GameManager.Instance.OnFreeQuickCountDownEvent += setfreeQuickenTimerText;
        GameManager.Instance.OnHideFreeQuickenIcon += hideFreeQucikenTimer;

        GameManager.Instance.OnStartFiveMultipleProfitEvent += showFiveMultipleProfitTimer;
        GameManager.Instance.OnStopFiveMultipleProfitEvent += hideFiveMultipleProfitTimer;
        GameManager.Instance.OnFiveMultipleProfitCountDownEvent += setFiveMultipleProfitTimerText;
        GameManager.Instance.OnHideFiveMultipleProfitIcon += hideFiveMultipleProfitTimer;

        GameManager.Instance.OnFloatingTreasureCountDownOver += showFloatingTreasureBtnObj;
        // The free-diamond ad reward is delivered through this callback, registered for the
        // ShopGetDiamonds source only while the panel is entered.
        ADManager.Instance.AddWatchADCallback(WatchADSource.ShopGetDiamonds, OnWatchAdGetFreeDiamondCallback);
        Initlogic();

        // Tips are checked after Initlogic has refreshed the red points, which showTaskTips
        // depends on.
        showJiaSuTips();
        showTaskTips();
        showZhuanPanTips();
    }

    public override void OnExit()
    {
        // Deactivating the GameObject also stops every coroutine this component started, including
        // the diamond countdown and the floating treasure hide timer.
        gameObject.SetActive(false);
        mCanvasGroup.blocksRaycasts = false;

        GameManager.Instance.isComposeing = false;
        menuRectTrans.anchoredPosition = menuInitPos;
        // Stops the repeating gold pulse; without this, each re-entry would add another
        // InvokeRepeating.
        CancelInvoke();


        GameManager.Instance.OnJinBiChangeEvent -= SetJinBiInfoText;
        GameManager.Instance.OnDiamondChangeEvent -= SetDiamondInfoText;
        GameManager.Instance.OnProfitChangeEvent -= SetProfitInfoText;
        GameManager.Instance.OnBuyFishSuccessEvent -= SetBuyFishLvAndPriceText;
        GameManager.Instance.OnBreachMaxLvEvent -= SetBuyFishLvAndPriceText;
        GameManager.Instance.OnSelectFishEvent -= SetCurrentFishIicon;

        GameManager.Instance.OnStartFreeQuickEvent -= showFreeQucikenTimer;
        GameManager.Instance.OnStopFreeQuickEvent -= hideFreeQucikenTimer;
        GameManager.Instance.OnFreeQuickCountDownEvent -= setfreeQuickenTimerText;
        GameManager.Instance.OnHideFreeQuickenIcon -= hideFreeQucikenTimer;

        GameManager.Instance.OnStartFiveMultipleProfitEvent -= showFiveMultipleProfitTimer;
        GameManager.Instance.OnStopFiveMultipleProfitEvent -= hideFiveMultipleProfitTimer;
        GameManager.Instance.OnFiveMultipleProfitCountDownEvent -= setFiveMultipleProfitTimerText;
        GameManager.Instance.OnHideFiveMultipleProfitIcon -= hideFiveMultipleProfitTimer;

        GameManager.Instance.OnFloatingTreasureCountDownOver -= showFloatingTreasureBtnObj;

        ADManager.Instance.RemoveWatchADCallback(WatchADSource.ShopGetDiamonds);
    }

    public override void OnPause()
    {
        // Only input is blocked; subscriptions and timers keep running while another panel is on
        // top.
        mCanvasGroup.blocksRaycasts = false;
        GameManager.Instance.isComposeing = false;
    }

    public override void OnResume()
    {
        GameManager.Instance.isComposeing = false;
        mCanvasGroup.blocksRaycasts = true;

        // Returning from a panel that set the sort override puts it back, and the red points are
        // refreshed because the pushed panel may have changed task or turntable state.
        SetAnimInfosRootCanvas(false);
        setZhuanPanRedPoint();
        setTaskRedPoint();

        StartShowFightGuide();

        showJiaSuTips();
        showZhuanPanTips();
        showTaskTips();
    }

    //--------功能相关---------
    public void QuickBuyFish()
    {
        double cheapFishPrice;
        int cheapFishLevel = GameManager.Instance.GetCheapFishLevel(out cheapFishPrice);
        // Not enough gold opens a panel offering five minutes of income: with a SecondProfit of 10
        // that is 10 * 5 * 60 = 3000 coins.
        if (cheapFishPrice > Utils.CurPlayerInfo.jinBiNum)
        {
            //显示领取5分钟收益的UI
            GetCoinsPanel panel = UIManager.Instance.PushPanel(UIPanelType.GetCoinsPanel, null) as GetCoinsPanel;
            double rewardCoins = GameManager.Instance.SecondProfit * 5 * 60;
            panel.SetInfo(rewardCoins);
        }
        else
        {
            // A negative index means every pit is full. BuyFishSuccess takes a 1-based pit number,
            // so pit index 0 is passed as 1.
            int idx = GameManager.Instance.GetEmptyPitIndex();
            if (idx >= 0)
            {
                GameManager.Instance.BuyFishSuccess(idx + 1, cheapFishLevel, cheapFishPrice, 0);
                ADManager.Instance.BuryPoints(119, "-1");
            }
            else
            {
                GameManager.Instance.ShowTips("鱼槽已满！");
            }
        }
    }
    //--------动画相关------------
    public void SetAnimInfosRootCanvas(bool isOverride)
    {
        // With the override on, the gold and diamond animation canvas sorts by its own order
        // instead of its parent's; the lifecycle methods turn it back off.
        animInfosRootCanvas.overrideSorting = isOverride;
    }


    public void PlayJinBiAnim(Action callBack = null)
    {
        JinBiAnim.PlayAnim(callBack);
    }

    public void PlayDaimondAnim(Action callBack = null)
    {
        DiamondAnim.PlayAnim(callBack);
    }
    //-----------商店页的领钻石--------
    private bool isCanGetDiamond()
    {
        bool state = false;
        // Available once 120 units of Utils.GetCurTimeStamp have passed since the last ad reward,
        // the same units the countdown shows as minutes and seconds.
        double timeOffset = Utils.GetCurTimeStamp() - Utils.CurPlayerInfo.lastGetDiamondOnShopTime;
        if (timeOffset >= 120)
        {
            state = true;
        }
        return state;
    }

    private void SetGetDiamondInfo()
    {
        bool isCanGetDiamond = this.isCanGetDiamond();
        if (!isCanGetDiamond)
        {
            // While on cooldown, the animation gets false and a countdown coroutine takes over the
            // text. Once available, it gets true and the text shows the free label.
            GameManager.Instance.PlaySpineAnim(freeDiamondAnim, "huodezuanshi", false);
            StartCoroutine("getDiamondCountDown");
        }
        else
        {
            GameManager.Instance.PlaySpineAnim(freeDiamondAnim, "huodezuanshi", true);
            freeDiamondText.text = "免费钻石";
        }
    }

    IEnumerator getDiamondCountDown()
    {
        // Counted down from the last reward time, not from a local counter, so the display stays
        // right after pauses. If the first value is 0 or less, the loop is skipped and the state
        // is re-evaluated at once.
        int count = (int)(120 - (Utils.GetCurTimeStamp() - Utils.CurPlayerInfo.lastGetDiamondOnShopTime));
        while (count > 0)
        {
            count = (int)(120 - (Utils.GetCurTimeStamp() - Utils.CurPlayerInfo.lastGetDiamondOnShopTime));
            // Shows minutes and seconds, for example 75 remaining becomes "01:15", and refreshes
            // once a second.
            int min = count / 60;
            int sec = count % 60;
            string str = string.Format("{0}:{1}", min.ToString("00"), sec.ToString("00"));
            freeDiamondText.text = str;
            yield return new WaitForSeconds(1);
        }
        StopCoroutine("getDiamondCountDown");
        // Re-checks availability when the loop ends, which switches the button to its available
        // state.
        SetGetDiamondInfo();
    }

    private void OnGetFreeDiamondClick()
    {
        // Clicks during the cooldown do nothing; the reward comes later through
        // OnWatchAdGetFreeDiamondCallback, not here.
        if (isCanGetDiamond())
        {
            ADManager.Instance.BuryPoints(107, "-1");
            ADManager.Instance.WatchADs(WatchADSource.ShopGetDiamonds, 0);


        }
    }

    private void OnWatchAdGetFreeDiamondCallback()
    {
        // The time is stamped before SetGetDiamondInfo, so the button switches straight back to
        // its cooldown state and a new countdown starts.
        Utils.CurPlayerInfo.lastGetDiamondOnShopTime =
            Utils.GetCurTimeStamp();
        SetGetDiamondInfo();

        CommonRewardPanel panel = UIManager.Instance.PushPanel(UIPanelType.CommonRewardPanel, null) as CommonRewardPanel;
        Reward[] rewards = new Reward[1];
        // Unity's integer Random.Range excludes the upper bound, so the reward is 2000 to 2999
        // diamonds, stored as a double.
        double diamond = UnityEngine.Random.Range(2000, 3000);
        rewards[0] = new Reward(RewardType.Diamond, diamond, 0, null);
        panel.Show(rewards);
    }

    //-------------浮动宝箱---------
    private void OnFloatingTreasureBtnClick()
    {
        // Hides the button and restarts GameManager's countdown, then stops the auto-hide
        // coroutine so it cannot hide the button or start the countdown a second time.
        hideFloatingTreasureBtnObj();
        UIManager.Instance.PushPanel(UIPanelType.FloatingTreasurePanel, null);
        //开始倒计时
        GameManager.Instance.StartFloatingTreasureCountDown();
        StopCoroutine("hideFloatingTreasureCountDown");
    }

    private void showFloatingTreasureBtnObj()
    {
        floatingTreasureBtnObj.SetActive(true);
        GameManager.Instance.PlaySpineAnim(floatingTreasureAnim, "baoxianyundong", true);
        // Started by string name so that OnFloatingTreasureBtnClick can stop it by the same name.
        StartCoroutine("hideFloatingTreasureCountDown");
    }
    //消失倒计时
    private IEnumerator hideFloatingTreasureCountDown()
    {
        // The button stays for 25 seconds, switches to its disappearing animation, then is hidden
        // 5 seconds later, when the next GameManager countdown starts.
        yield return new WaitForSeconds(25);
        GameManager.Instance.PlaySpineAnim(floatingTreasureAnim, "baoxianxiaoshi", true);
        yield return new WaitForSeconds(5);
        hideFloatingTreasureBtnObj();
        //开始倒计时
        GameManager.Instance.StartFloatingTreasureCountDown();
    }

    private void hideFloatingTreasureBtnObj()
    {
        floatingTreasureBtnObj.SetActive(false);
    }
}
