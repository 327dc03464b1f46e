/*
 * Runs a lucky wheel popup: a spin is paid for by a watched ad (up to three free spins a day) or
 * by 150 diamonds. RandomIndex picks a weighted slot, and that index selects both the landing
 * angle from anglesList and the prize from rewardList. During a spin, a looping DOTween sequence
 * flashes the ring images. A second sequence rotates the wheel, shows the sector highlight, and
 * then pushes CommonRewardPanel with the chosen reward. OnEnter and OnExit pair up the ad callback
 * registration and kill any running tweens.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckyTurntablePanel : BasePanel
{
    /// <summary>
    /// Its blocksRaycasts flag is the only input gate here. It is turned off during a spin and on
    /// pause, and turned back on only in OnEnter and OnResume.
    /// </summary>
    private CanvasGroup mCanvasGroup;
    GameObject rootObj;

    /// <summary>
    /// Filled from the children of yuanpan in child order. The flashing pattern depends on each
    /// image's index parity.
    /// </summary>
    List<Image> lightImgList;
    Sprite lightSprite;
    Sprite darkSprite;

    private Transform turntableItem;
    private GameObject sectorObj;//扇形


    private Text residueText;
    private Text costDiamondText;

    /// <summary>
    /// Kept in fields so that OnExit and the end-of-spin callback can kill them mid-run.
    /// </summary>
    Sequence mLightAnimSequence;
    Sequence mTurntableSequence;
    /// <summary>
    /// Slot i of anglesList and rewardList[i] must describe the same wheel segment, because
    /// starTurntable uses one index for both.
    /// </summary>
    List<float> anglesList;
    List<Reward> rewardList;

    void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;

        Transform panelRootT = rootObj.transform.Find("turntablePanel");

        Button closeBtn = panelRootT.Find("btnClose").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);

        Transform turntableT = panelRootT.Find("turntable");
        Transform yuanpanT = turntableT.Find("yuanpan");//同心圆
        lightImgList = new List<Image>();
        for (int i = 0; i < yuanpanT.childCount; i++)
        {
            Transform trans = yuanpanT.GetChild(i);
            lightImgList.Add(trans.GetComponent<Image>());
        }
        // Takes the two sprites from whatever the first two ring images show in the scene, so
        // yuanpan needs at least two children.
        lightSprite = lightImgList[1].sprite;
        darkSprite = lightImgList[0].sprite;
        
        turntableItem = turntableT.Find("turntableItem");

        Button watchADbtn = panelRootT.Find("watchADbtn").GetComponent<Button>();
        watchADbtn.onClick.AddListener(OnWatchADbtnClick);

        Button costDiamondBtn = panelRootT.Find("costDiamondBtn").GetComponent<Button>();
        costDiamondBtn.onClick.AddListener(OnCostDiamondBtnClick);


        costDiamondText = costDiamondBtn.transform.Find("Text").GetComponent<Text>();
        // Matches the hard-coded 150 that OnCostDiamondBtnClick checks and deducts.
        costDiamondText.text = 150.ToString();

        sectorObj = turntableT.Find("sector").gameObject;

        residueText = panelRootT.Find("residueText").GetComponent<Text>();

        initAnglesList();
    }
    /// <summary>
    /// Gives each turntableItem child a 45-degree step. With eight children the list is 0, 45, …,
    /// 315, and index 3 maps to 135.
    /// </summary>
    void initAnglesList()
    {
        anglesList = new List<float>();
        float startAngles = 0;
        for (int i = 0; i < turntableItem.childCount; i++)
        {
            anglesList.Add(startAngles);
            startAngles += 45;
        }
    }
    /// <summary>
    /// Rebuilt on every enter and every spin, so the random diamond amounts are rerolled each time.
    /// The list order is the slot order that RandomIndex weights, eight entries in all. JinBi
    /// amounts scale with the current GameManager.Instance.SecondProfit.
    /// </summary>
    void initRewardList()
    {
        rewardList = new List<Reward>();

        int randomDiamond = UnityEngine.Random.Range(4000, 5000);
        Reward diamond1 = new Reward(RewardType.Diamond, randomDiamond, 0, null);
        rewardList.Add(diamond1);

        Reward rocket1 = new Reward(RewardType.Rocket, 0, 120, null);
        rewardList.Add(rocket1);

        Reward jinBi1 = new Reward(RewardType.JinBi, 14400 * GameManager.Instance.SecondProfit, 0, null);
        rewardList.Add(jinBi1);

        int randomDiamond2 = UnityEngine.Random.Range(2000, 3000);
        Reward diamond2 = new Reward(RewardType.Diamond, randomDiamond2, 0, null);
        rewardList.Add(diamond2);
        
        Reward jinBi2 = new Reward(RewardType.JinBi,3600* GameManager.Instance.SecondProfit, 0, null);
        rewardList.Add(jinBi2);

        Reward giftBag = new Reward(RewardType.GiftBag, 4, 0, null);
        rewardList.Add(giftBag);

        Reward fiveMultipleProfit = new Reward(RewardType.FiveMultipleProfit, 0, 150, null);
        rewardList.Add(fiveMultipleProfit);

        Reward giftBag2 = new Reward(RewardType.GiftBag, 6, 0, null);
        rewardList.Add(giftBag2);
    }

    /// <summary>
    /// Resets the panel on each OnEnter: hides the sector, rerolls rewards, darkens all ring images
    /// and refreshes the free-spin text.
    /// </summary>
    private void init()
    {
        sectorObj.SetActive(false);
        initRewardList();
        setLigthDark();
        setResidueText();
    }  

    /// <summary>
    /// Creates a new infinite loop on each call. Every 0.1 s it swaps which parity of ring images
    /// is lit. Only the end-of-spin callback or OnExit stops it.
    /// </summary>
    void lightAnim()
    {
        mLightAnimSequence = DOTween.Sequence();
        mLightAnimSequence.AppendCallback(() =>
        {
            changeSprite2();
        });
        mLightAnimSequence.AppendInterval(0.1f);
        mLightAnimSequence.AppendCallback(() =>
        {
            changeSprite();
        });
        mLightAnimSequence.AppendInterval(0.1f);
        mLightAnimSequence.SetLoops(-1);

    }
    void changeSprite()//亮
    {
        for (int i = 0; i < lightImgList.Count; i++)
        {
            Image img = lightImgList[i];
            if (i % 2 == 0)
            {
                img.sprite = darkSprite;
            }
            else
            {
                img.sprite = lightSprite;
            }
            img.SetNativeSize();
        }
    } 
    void changeSprite2()//暗
    {
        for (int i = 0; i < lightImgList.Count; i++)
        {
            Image img = lightImgList[i];
            if (i % 2 == 0)
            {
                img.sprite = lightSprite;
            }
            else
            {
                img.sprite = darkSprite;
            }
            img.SetNativeSize();
        }
    }
    void setLigthDark()
    {
        for (int i = 0; i < lightImgList.Count; i++)
        {
            Image img = lightImgList[i];
            img.sprite = darkSprite;
            img.SetNativeSize();
        }
    }




    void enterAnim() 
    {
        rootObj.transform.localScale = Vector3.zero;
        rootObj.transform.DOScale(Vector3.one, 0.2f);
    }


    /// <summary>
    /// Registers the ad callback here, and OnExit removes it, so watchADresult fires only while the
    /// panel is open.
    /// </summary>
    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);
        GameManager.Instance.SetAnimInfoRootCanvas(true);
        init();
        enterAnim();  
        ADManager.Instance.AddWatchADCallback(WatchADSource.LuckyTurntable, watchADresult);//添加广告观看回调


    }

    public override void OnExit()
    {
        mCanvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);

        if (mLightAnimSequence != null)
        {
            mLightAnimSequence.Kill();
        }
        if (mTurntableSequence != null)
        {
            mTurntableSequence.Kill();
        }
        GameManager.Instance.SetAnimInfoRootCanvas(false);
        ADManager.Instance.RemoveWatchADCallback(WatchADSource.LuckyTurntable);
    }


    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;
        GameManager.Instance.SetAnimInfoRootCanvas(true);
    }



    /// <summary>
    /// 设置剩余免费次数
    /// </summary>
    void setResidueText()
    {
        // Shows the remaining free spins over the fixed daily limit of 3. For example, one spin
        // used today shows 2/3.
        int count = getResidueFreeTurntableCount();
        residueText.text = string.Format("免费次数：{0}/{1}", count, 3);
    }
    void OnCloseBtnClick()
    {
        UIManager.Instance.PopPanel();
    }
    void OnWatchADbtnClick()//点击领取之后 转盘开始旋转
    {
        // Checks the count before showing the ad. The count is only consumed in watchADresult,
        // after the ad reports back.
        int count=getResidueFreeTurntableCount();
        if (count <= 0)
        {
            GameManager.Instance.ShowTips("今日次数已消耗完，请明日再来！");
            return;
        }
        ADManager.Instance.BuryPoints(108, "-1");//上报数据统计
        ADManager.Instance.WatchADs(WatchADSource.LuckyTurntable, 0);
    }

    void watchADresult() 
    {
        // Stamping the time together with the count means the next same-day check compares against
        // today, so the count is not reset.
        Utils.CurPlayerInfo.todayFreeTurntableCount += 1;
        Utils.CurPlayerInfo.lastFreeTurntableTime = Utils.GetCurTimeStamp();
       
        setResidueText();
        starTurntable();
    }


    void OnCostDiamondBtnClick()
    {
        // The check and the deduction use the same 150, so the spin starts only after the diamonds
        // are taken.
        if (Utils.CurPlayerInfo.diamondsNum < 150)
        {
            GameManager.Instance.ShowTips("钻石数量不足！");
            return;
        }
        GameManager.Instance.ChangeDiamond(-150);
        ADManager.Instance.BuryPoints(109, "-1");//上报数据统计

        starTurntable();
    }

    void starTurntable() 
    {
        initRewardList();

        int index = 4;
        index = RandomIndex();

        // Guards against the wheel having fewer children than the eight slots RandomIndex can
        // return.
        if (index >= anglesList.Count)
        {
            Debug.LogError("LuckyTurntablePanel.starTurntable index 数据异常！");
            return;
        }

        // Blocks clicks so that a second spin or close cannot start while the sequences run.
        mCanvasGroup.blocksRaycasts = false;


        float angles = anglesList[index];
        mTurntableSequence = DOTween.Sequence();
        lightAnim();
        // The target is the slot angle minus three full turns. For index 3 that is 135 − 1080 =
        // −945 degrees, and FastBeyond360 makes the wheel actually spin through the extra turns
        // instead of taking the short path.
        mTurntableSequence.Append(turntableItem.DOLocalRotate(new Vector3(0, 0, angles - 360 * 3), 1.5f, RotateMode.FastBeyond360).SetEase(Ease.InQuad));
        mTurntableSequence.Append(turntableItem.DOLocalRotate(new Vector3(0, 0, angles - 360 * 3), 1.5f, RotateMode.FastBeyond360).SetEase(Ease.OutQuad));
        // Once rotation ends, stops the flashing, leaves all lights dark and shows the sector
        // highlight.
        mTurntableSequence.AppendCallback(() =>
        {
            if (mLightAnimSequence!=null)
            {
                mLightAnimSequence.Kill();
            }
            setLigthDark();



            sectorObj.SetActive(true);
        });

        // Holds the highlight for 1.5 s before the prize panel appears.
        mTurntableSequence.AppendInterval(1.5f);
        mTurntableSequence.AppendCallback(() =>
        {
            sectorObj.SetActive(false);
            //发放奖励面板
            CommonRewardPanel commonRewardPanel = UIManager.Instance.PushPanel(UIPanelType.CommonRewardPanel) as CommonRewardPanel;
            // The lambda captures index, so the reward shown is the one at the slot the wheel
            // landed on.
            commonRewardPanel.Show(new Reward[] { rewardList[index] });
        });


    }
    /// <summary>
    /// 随机抽取概率0-99
    /// </summary>
    /// <returns></returns>
    private int RandomIndex()
    {
        // The roll is 0–99, and the branches cover every value. The slot weights are 2, 15, 8, 20,
        // 20, 10, 20 and 5 percent, which sum to 100, so the initial 4 is always overwritten. For
        // example, a roll of 30 falls in 25–44 and gives index 3.
        int index = 4;
        int radompIndex = UnityEngine.Random.Range(0, 100);
        if (radompIndex < 2)//0-2
        {
            index = 0;
        }
        else if (radompIndex >= 2 && radompIndex < 17)//2-17
        {
            index = 1;
        }
        else if (radompIndex >= 17 && radompIndex < 25)
        {
            index = 2;
        }
        else if (radompIndex >= 25 && radompIndex < 45)
        {
            index = 3;
        }
        else if (radompIndex >= 45 && radompIndex < 65)
        {
            index = 4;
        }
        else if (radompIndex >= 65 && radompIndex < 75)
        {
            index = 5;//礼包1
        }
        else if (radompIndex >= 75 && radompIndex < 95)
        {
            index = 6;//5倍收益
        }
        else if (radompIndex >= 95 && radompIndex < 100)
        {
            index = 7;//礼包2
        }

        return index;
    }


    /// <summary>
    /// Returns the free spins left today, from 0 to 3. On a new day it also resets
    /// todayFreeTurntableCount to 0 as a side effect, so it must run before watchADresult
    /// increments the count.
    /// </summary>
    int getResidueFreeTurntableCount() 
    {
        int count = 0;
        int isSameday = Utils.isSameDay(Utils.CurPlayerInfo.lastFreeTurntableTime);
        // A return of 0 from isSameDay is treated as the same day. If three or more spins were
        // used, count stays 0. With one spin used, the result is 3 − 1 = 2.
        if (isSameday == 0)
        {
            if (Utils.CurPlayerInfo.todayFreeTurntableCount<3)
            {
                count = 3 - Utils.CurPlayerInfo.todayFreeTurntableCount;
            }
        }
        else //双方不是同一天
        { 
            count = 3;
            Utils.CurPlayerInfo.todayFreeTurntableCount = 0;
        }

        return count;
    }
}
