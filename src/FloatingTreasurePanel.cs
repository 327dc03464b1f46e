/*
 * Offers a random reward of either coins or diamonds, which the player can claim by watching an ad
 * or decline. OnEnter rolls the reward in SetInfo, plays the pop-in and Spine icon animation, and
 * registers OnWatchADcallback for the GetFloatingTreasure ad source. OnExit stops the animation
 * coroutine and removes that callback. The get button only starts the ad. The reward is granted in
 * the callback, which closes this panel and passes the reward to CommonRewardPanel.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FloatingTreasurePanel : BasePanel
{
    CanvasGroup mCanvasGroup;
    private GameObject rootObj;
    private Text rewardCountText;
    private Button getBtn;
    private Button noThanksBtn;
    private Text noThanksText;
    private SkeletonGraphic iconAnim;
    private RewardType mRewardType;
    private double mRewardCount;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        rewardCountText = rootObj.transform.Find("rewardCountText").GetComponent<Text>();
        getBtn = rootObj.transform.Find("getBtn").GetComponent<Button>();
        getBtn.onClick.AddListener(OnGetBtnClick);
        noThanksBtn = rootObj.transform.Find("NoThanksBtn").GetComponent<Button>();
        noThanksBtn.onClick.AddListener(OnCloseBtnClick);
        noThanksText = noThanksBtn.GetComponent<Text>();

        iconAnim = rootObj.transform.Find("rewardIcon/iconAnim").GetComponent<SkeletonGraphic>();
    }

    private void SetInfo()
    {
        mRewardType = RewardType.JinBi;
        // Coins default to 600 times SecondProfit, so a SecondProfit of 5 gives 3000.
        mRewardCount = GameManager.Instance.SecondProfit * 10 * 60;

        // Integer Random.Range excludes 2, so index is 0 or 1 and each reward type comes up half
        // the time. Diamonds then range from 1000 to 1999.
        int index = Random.Range(0, 2);

        if (index == 1)
        {
            mRewardType = RewardType.Diamond;
            mRewardCount = Random.Range(1000, 2000);
        }

        rewardCountText.text = Utils.ConverNum(mRewardCount);

        rootObj.transform.localScale = Vector3.zero;
        rootObj.transform.DOScale(new Vector3(1, 1, 1), 0.2f);

        // The decline text starts fully transparent and fades in over 2 s, while the panel scales
        // in over 0.2 s.
        noThanksText.color = new Color(noThanksText.color.r, noThanksText.color.g, noThanksText.color.b, 0);
        noThanksText.DOFade(1, 2f).SetEase(Ease.InQuad);

        // The coroutine is started by name so that OnExit can stop it with StopCoroutine using the
        // same name.
        StartCoroutine("playAnim");
    }

    /// <summary>
    /// Plays the opening animation once, then after 2.76 s switches to the looping animation for
    /// the chosen reward type.
    /// </summary>
    IEnumerator playAnim()
    {
        string animName = "jinbikaiqi";
        string animName2 = "jinbichixu";
        if (mRewardType == RewardType.Diamond)
        {
            animName = "zuanshikaiqi";
            animName2 = "zuanshichixu";
        }
        GameManager.Instance.PlaySpineAnim(iconAnim, animName, false);
        yield return new WaitForSeconds(2.76f);
        GameManager.Instance.PlaySpineAnim(iconAnim, animName2, true);
    }

    public override void OnEnter()
    {
        ADManager.Instance.WatchADs(WatchADSource.none, 2);
        mCanvasGroup.blocksRaycasts = true;

        gameObject.SetActive(true);

        SetInfo();
        // Moves the panel to the end of its parent's children so that it draws above its siblings.
        transform.SetAsLastSibling();
        ADManager.Instance.AddWatchADCallback(WatchADSource.GetFloatingTreasure, OnWatchADcallback);
    }

    public override void OnExit()
    {
        ADManager.Instance.HideStreamAd();
        mCanvasGroup.blocksRaycasts = false;

        StopCoroutine("playAnim");
        gameObject.SetActive(false);

        ADManager.Instance.RemoveWatchADCallback(WatchADSource.GetFloatingTreasure);
    }

    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;
    }

    private void OnGetBtnClick()
    {
        ADManager.Instance.WatchADs(WatchADSource.GetFloatingTreasure);
    }

    private void OnWatchADcallback()
    {

        // Uses the reward rolled by the last SetInfo. This panel is popped before the reward panel
        // is pushed.
        UIManager.Instance.PopPanel();

        CommonRewardPanel tempPanel = UIManager.Instance.PushPanel(UIPanelType.CommonRewardPanel) as CommonRewardPanel;
        Reward[] rewards = new Reward[] { new Reward(mRewardType, mRewardCount) };
        tempPanel.Show(rewards);
    }

    private void OnCloseBtnClick()
    {

        UIManager.Instance.PopPanel();
    }

}
