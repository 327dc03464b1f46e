/*
 * Shows the coin reward at game over with three choices: watch an ad for triple coins, take the
 * plain amount, or close. OnEnter registers OnWatchAdCallback for the GameOverGetCoins ad source,
 * and OnExit removes it and kills the entry sequence. The amount and the entry animation come only
 * from updateInfo, which OnEnter does not call. Claiming closes this panel and pushes
 * CommonRewardPanel with the coin reward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameOverGetCoinPanel : BasePanel
{
    CanvasGroup mCanvasGroup;
    private GameObject rootObj;
    private Transform titleTrans;
    private Transform rewardItemTrans;
    private Transform useDiamondeGetBtnTrans;
    private Transform watchADsGetBtnTrans;
    private Text normalGetBtnText;
    private Text closeBtnText;
    private double jinbiCount;
    private Text jinbiCountText;
    private Sequence mSequence;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        titleTrans = rootObj.transform.Find("Title");

        rewardItemTrans = rootObj.transform.Find("rewardItem");

        watchADsGetBtnTrans = rootObj.transform.Find("watchADsGetBtn");
        Button watchADsGetBtn = watchADsGetBtnTrans.GetComponent<Button>();
        watchADsGetBtn.onClick.AddListener(OnWatchAdClick);

        normalGetBtnText = rootObj.transform.Find("normalGetBtn").GetComponent<Text>();
        Button normalGetBtn = normalGetBtnText.GetComponent<Button>();
        normalGetBtn.onClick.AddListener(OnNormalGetBtnClick);

        closeBtnText = rootObj.transform.Find("closeBtn").GetComponent<Text>();
        Button closeBtn = closeBtnText.GetComponent<Button>();
        closeBtn.onClick.AddListener(OnClose);

        jinbiCountText = rewardItemTrans.Find("countText").GetComponent<Text>();
        // jinbiCount is still 0 here, so the label shows the converted zero until updateInfo sets
        // the amount.
        jinbiCountText.text = "+" + Utils.ConverNum(jinbiCount);
    }

    /// <summary>
    /// Stores the coin amount, refreshes the label and replays the entry animation. Both claim
    /// paths pay out from this stored amount.
    /// </summary>
    public void updateInfo(double count)
    {
        jinbiCount = count;
        jinbiCountText.text = "+" + Utils.ConverNum(jinbiCount);

        enterAnim();
    }

    private void enterAnim()
    {
        titleTrans.localScale = Vector3.zero;
        rewardItemTrans.localScale = Vector3.zero;
        watchADsGetBtnTrans.localScale = Vector3.zero;
        normalGetBtnText.color = new Color(normalGetBtnText.color.r, normalGetBtnText.color.g, normalGetBtnText.color.b, 0);
        closeBtnText.color = new Color(closeBtnText.color.r, closeBtnText.color.g, closeBtnText.color.b, 0);

        mSequence = DOTween.Sequence();
        // The title is appended at 0 s, and the ad button and reward item join at 0.05 and 0.1 s.
        // The plain-claim and close texts fade in from 1.2 s to 2.2 s, after the ad button has
        // finished growing.
        mSequence.Append(titleTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        mSequence.Insert(0.1f, rewardItemTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        mSequence.Insert(0.05f,  watchADsGetBtnTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        mSequence.Insert(1.2f, normalGetBtnText.DOFade(1, 1f).SetEase(Ease.InQuad));
        mSequence.Insert(1.2f, closeBtnText.DOFade(1, 1f).SetEase(Ease.InQuad));
    }

    private void OnWatchAdClick()
    {
        ADManager.Instance.WatchADs(WatchADSource.GameOverGetCoins);
    }

    private void OnWatchAdCallback()
    {
        // Pays three times the stored amount, so 500 becomes 1500. This runs only when the ad
        // source calls back, not on the click.
        getRewardJinbi(3);
    }


    private void OnNormalGetBtnClick()
    {
        getRewardJinbi();
    }

    private void getRewardJinbi(int multiple = 1, Action callback = null)
    {
        // Closes this panel before pushing the reward panel. jinbiCount keeps its value, so the
        // reward still uses it.
        OnClose();
        CommonRewardPanel tempPanel = UIManager.Instance.PushPanel(UIPanelType.CommonRewardPanel) as CommonRewardPanel;
        Reward[] rewards = new Reward[] { new Reward(RewardType.JinBi, jinbiCount * multiple, 0, callback) };
        tempPanel.Show(rewards);

    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;

        gameObject.SetActive(true);

        ADManager.Instance.AddWatchADCallback(WatchADSource.GameOverGetCoins, OnWatchAdCallback);

        transform.SetAsLastSibling();
    }

    public override void OnExit()
    {
        mCanvasGroup.blocksRaycasts = false;

        gameObject.SetActive(false);
        if (mSequence != null)
        {
            // Kill(false) stops the entry midway without completing it, and enterAnim resets every
            // element on the next updateInfo.
            mSequence.Kill(false);
        }

        ADManager.Instance.RemoveWatchADCallback(WatchADSource.GameOverGetCoins);
    }

    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;
    }

    private void OnClose()
    {
        UIManager.Instance.PopPanel();
    }
}
