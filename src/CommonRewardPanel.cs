/*
 * Shows a list of rewards one at a time in a pop-up, animates each one in, and applies it when the
 * get button is pressed. Show stores the array and resets the index, then SetInfo fills the icon
 * and labels for the current reward and starts the scale-in sequence. OnGetReward pops the panel,
 * runs the reward's callback, applies the reward through GameManager, and then calls
 * nextRewardShow. nextRewardShow moves the index forward and pushes this panel again, so the panel
 * goes through the UI stack once per reward. For coins and diamonds, the next reward waits for the
 * fly animation's completion callback; the other types move on at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class CommonRewardPanel : BasePanel
{

    private CanvasGroup mCanvasGroup;

    private GameObject rootObj;

    private Transform titleTrans;

    private Transform rewardItemTrans;

    private Transform getBtnTrans;

    private Image iconImg;

    private GameObject countTextObj;

    private Text countText;


    private GameObject multipleTextObj;
    private Text multipleText;


    private GameObject minutesTextObj;

    private Text minutesText;


    /// <summary>
    /// The reward on screen. OnGetReward returns early while it is null, so the button does nothing
    /// until Show has succeeded.
    /// </summary>
    private Reward curReward;

    private Reward[] rewardArray;

    /// <summary>
    /// Position of curReward in rewardArray. Show resets it to 0 and only nextRewardShow moves it
    /// forward.
    /// </summary>
    private int rewardIndex;

    private Button getBtn;

    /// <summary>
    /// Caches child widgets by fixed hierarchy paths. If a child is renamed, Find returns null and
    /// the chained call throws.
    /// </summary>
    void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();

        rootObj = transform.Find("root").gameObject;

        titleTrans = rootObj.transform.Find("Title");
        rewardItemTrans = rootObj.transform.Find("rewardItem");
        iconImg = rewardItemTrans.Find("icon").GetComponent<Image>();
        countTextObj = rewardItemTrans.Find("countText").gameObject;
        countText = countTextObj.GetComponent<Text>();

        multipleTextObj = rewardItemTrans.Find("icon/multipleText").gameObject;
        multipleText = multipleTextObj.GetComponent<Text>();

        minutesTextObj = rewardItemTrans.Find("icon/minutesText").gameObject;
        minutesText = minutesTextObj.GetComponent<Text>();

        getBtnTrans = rootObj.transform.Find("getBtn");
        getBtn = getBtnTrans.GetComponent<Button>();
        // The listener is added once, here, so each click calls OnGetReward once however many
        // times the panel is shown.
        getBtn.onClick.AddListener(OnGetReward);
    }

    void Start()
    {

    }
    void Update()
    {

    }

    /// <summary>
    /// A null or empty array is ignored and the previous state is kept. Show only fills the panel;
    /// it does not push it.
    /// </summary>
    public void Show(Reward[] rewardArr)
    {
        if (rewardArr == null)
        {
            return;
        }

        if (rewardArr.Length <= 0)
        {
            return;
        }

        rewardArray = rewardArr;
        rewardIndex = 0;
        curReward = rewardArray[rewardIndex];

        // Only the first element is checked for null here; nextRewardShow takes later elements as
        // they are.
        if (curReward == null)
        {
            Debug.LogError("CommonRewardPanel:  curReward is null!!");
            return;
        }

        SetInfo();
    }

    private void SetInfo()
    {
        // The sprite index is the enum's integer value, so rewardSprites must follow the order of
        // RewardType.
        iconImg.sprite = GameRoot.Instance.rewardSprites[(int)curReward.mRewardType];
        // Rocket and FiveMultipleProfit are timed rewards shown with a seconds label; every other
        // type shows a formatted count.
        if (curReward.mRewardType == RewardType.Rocket)
        {
            countTextObj.SetActive(false);
            multipleTextObj.SetActive(false);
            minutesTextObj.SetActive(true);
            multipleText.text = "X" + 3;
            // For example, mTimes 30 shows "30s".
            minutesText.text = curReward.mTimes + "s";
        }
        else if (curReward.mRewardType == RewardType.FiveMultipleProfit)
        {
            countTextObj.SetActive(false);
            multipleTextObj.SetActive(false);
            minutesTextObj.SetActive(true);
            minutesText.text = curReward.mTimes + "s";
        }
        else
        {
            countTextObj.SetActive(true);
            multipleTextObj.SetActive(false);
            minutesTextObj.SetActive(false);

            countText.text = Utils.ConverNum(curReward.mCount, false);
        }

        if (curReward.mRewardType == RewardType.JinBi || curReward.mRewardType == RewardType.Diamond)
        {
            SoundManager.Instance.PlaySound("showCoinsPanel", false);
        }

        anim();
    }

    /// <summary>
    /// The latest entrance sequence. OnExit kills it so the tween does not keep running after the
    /// panel is hidden.
    /// </summary>
    private Sequence mSequence;


    private void anim()
    {

        // Scales are reset to zero first, so every reward animates in from nothing even when the
        // panel is reused.
        titleTrans.localScale = Vector3.zero;
        rewardItemTrans.localScale = Vector3.zero;
        getBtnTrans.localScale = Vector3.zero;

        mSequence = DOTween.Sequence();
        // Timeline: the title starts at 0s, the button at 0.05s and the item at 0.1s. Each grows
        // over 0.3s with overshoot, so the sequence ends at 0.4s.
        mSequence.Append(titleTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));
        mSequence.Insert(0.1f, rewardItemTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));
        mSequence.Insert(0.05f, getBtnTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));

    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);

        GameManager.Instance.SetAnimInfoRootCanvas(true);

        // Moved to the last sibling so it draws above the other panels under the same parent.
        transform.SetAsLastSibling();

        ADManager.Instance.WatchADs(WatchADSource.none, 2);

    }
    public override void OnExit()
    {
        ADManager.Instance.HideStreamAd();

        mCanvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);

        GameManager.Instance.SetAnimInfoRootCanvas(false);

        if (mSequence != null )
        {
            mSequence.Kill();
        }
    }
    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;
    }
    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// The panel is popped before the reward is applied, and the reward's callback runs before the
    /// type-specific handling.
    /// </summary>
    private void OnGetReward()
    {
        if (curReward == null)
        {
            return;
        }

        UIManager.Instance.PopPanel();

        if (curReward.getCallback != null)
        {
            curReward.getCallback();
        }

        if (curReward.mRewardType == RewardType.JinBi)
        {
            GameManager.Instance.ChangeJinBi(curReward.mCount);

            GameManager.Instance.PlayJinBiAnim(() => { nextRewardShow(); });
        }
        else if (curReward.mRewardType == RewardType.Diamond)
        {
            GameManager.Instance.ChangeDiamond(curReward.mCount);
            GameManager.Instance.PlayDaimondAnim(() => { nextRewardShow(); });
        }
        else if (curReward.mRewardType == RewardType.GiftBag)
        {
            // One gift bag is added per unit of mCount, and each bag rolls its own level.
            for (int i = 0; i < curReward.mCount; i++)
            {
                var info = new GiftBagInfo();
                int level = 1;
                if (Utils.CurPlayerInfo.maxFishLv <= 7)
                {
                    level = 1;
                }
                else
                {
                    // Integer Random.Range excludes the upper bound, so the level is from
                    // maxFishLv-7 to maxFishLv-5. For example, maxFishLv 10 gives 3, 4 or 5.
                    level = Random.Range(Utils.CurPlayerInfo.maxFishLv - 7, Utils.CurPlayerInfo.maxFishLv - 4);

                    if (level <= 0)
                    {
                        level = 1;
                    }
                }
                info.level = level;
                GameManager.Instance.SetNormalGiftBagCount(info);
            }

            nextRewardShow();
        }
        else if (curReward.mRewardType == RewardType.Rocket)
        {
            GameManager.Instance.StarFreeQuciken(curReward.mTimes);

            nextRewardShow();
        }
        else if (curReward.mRewardType == RewardType.FiveMultipleProfit)
        {
            GameManager.Instance.StartFiveMultipleProfit(curReward.mTimes);

            nextRewardShow();
        }
    }

    /// <summary>
    /// After the last reward the index runs past the end and the method returns without pushing, so
    /// the panel stays closed.
    /// </summary>
    private void nextRewardShow()
    {
        rewardIndex++;
        if (rewardIndex >= rewardArray.Length)
        {
            return;
        }

        curReward = rewardArray[rewardIndex];

        // Pushed again because OnGetReward has already popped it; SetInfo then refills it for the
        // new reward.
        UIManager.Instance.PushPanel(UIPanelType.CommonRewardPanel);
        SetInfo();
    }
}
