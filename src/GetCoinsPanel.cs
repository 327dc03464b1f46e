/*
 * A popup run by UIManager's panel stack. OnEnter shows it with a scale-in animation and registers
 * OnWatchADCallback for the GetCoins ad source, and OnExit hides it and removes that callback.
 * Pause and resume only switch blocksRaycasts. SetInfo stores the amount that is both displayed
 * and paid out; when the ad callback fires, this panel is popped and a CommonRewardPanel is pushed
 * with that amount.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币不足时弹出：看完激励广告领取5分钟的收益，通过通用奖励面板发放
/// </summary>
public class GetCoinsPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;
    private Text coinsText;

    private double mCoins;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        coinsText = rootObj.transform.Find("coinsText").GetComponent<Text>();
        Button watchADBtn = rootObj.transform.Find("watchADBtn").GetComponent<Button>();
        watchADBtn.onClick.AddListener(OnWatchADBtnClick);
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);
    }

    /// <summary>
    /// 设置可领取的金币数（5分钟收益）
    /// </summary>
    public void SetInfo(double coins)
    {
        mCoins = coins;
        coinsText.text = Utils.ConverNum(mCoins);
    }

    public override void OnEnter()
    {
        // blocksRaycasts is off while another panel sits on top and on again in OnResume, so
        // clicks reach only the top panel.
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);
        // Moved last among its siblings so it draws above the panels under the same parent.
        transform.SetAsLastSibling();

        rootObj.transform.localScale = Vector3.zero;
        rootObj.transform.DOScale(Vector3.one, 0.2f);

        ADManager.Instance.AddWatchADCallback(WatchADSource.GetCoins, OnWatchADCallback);
        ADManager.Instance.WatchADs(WatchADSource.none, 2);
    }

    public override void OnExit()
    {
        ADManager.Instance.HideStreamAd();
        mCanvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);

        ADManager.Instance.RemoveWatchADCallback(WatchADSource.GetCoins);
    }

    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;
    }

    private void OnWatchADBtnClick()
    {
        ADManager.Instance.WatchADs(WatchADSource.GetCoins);
    }

    private void OnWatchADCallback()
    {
        // 先关闭本面板，再弹出奖励面板
        UIManager.Instance.PopPanel();

        CommonRewardPanel tempPanel = UIManager.Instance.PushPanel(UIPanelType.CommonRewardPanel) as CommonRewardPanel;
        Reward[] rewards = new Reward[] { new Reward(RewardType.JinBi, mCoins) };
        // The reward is mCoins as last set by SetInfo, or 0 if SetInfo was never called.
        tempPanel.Show(rewards);
    }

    private void OnCloseBtnClick()
    {
        UIManager.Instance.PopPanel();
    }
}
