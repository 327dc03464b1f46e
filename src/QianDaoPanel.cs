/*
 * Handles the daily sign-in. OnSignInBtnClick asks Utils.isSameDay about the stored last sign-in
 * time and refuses a second sign-in on the same day. Otherwise it updates the streak and the
 * timestamp on Utils.CurPlayerInfo, refreshes the text and pushes a CommonRewardPanel showing
 * signInDiamondCount diamonds. The streak text is also refreshed on every OnEnter.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日签到：每个自然日签一次，昨天签过则连续天数加一，否则从1重新开始；奖励钻石
/// </summary>
public class QianDaoPanel : BasePanel
{
    /// <summary>
    /// 签到奖励钻石个数
    /// </summary>
    private const int signInDiamondCount = 50;

    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;
    private Text continuityDaysText;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);
        Button signInBtn = rootObj.transform.Find("signInBtn").GetComponent<Button>();
        signInBtn.onClick.AddListener(OnSignInBtnClick);
        continuityDaysText = rootObj.transform.Find("continuityDaysText").GetComponent<Text>();
    }

    private void updateInfo()
    {
        continuityDaysText.text = string.Format("已连续签到{0}天", Utils.CurPlayerInfo.continuityDays);
    }

    private void OnSignInBtnClick()
    {
        // 0 同一天，1 昨天，2 更早（从没签过的 0 也是 2）
        int isSameDayflag = Utils.isSameDay(Utils.CurPlayerInfo.lastSignInTime);
        if (isSameDayflag == 0)
        {
            GameManager.Instance.ShowTips("今日已签到，请明日再来！");
            return;
        }
        // For example, a streak of 3 with the last sign-in yesterday (flag 1) becomes 4, while a
        // gap of two or more days (flag 2) resets it to 1 whatever the old streak was.
        Utils.CurPlayerInfo.continuityDays = isSameDayflag == 1 ? Utils.CurPlayerInfo.continuityDays + 1 : 1;
        // The time is saved before the reward panel is pushed. Pushing calls OnPause here, which
        // stops this panel taking clicks until the reward panel is popped.
        Utils.CurPlayerInfo.lastSignInTime = Utils.GetCurTimeStamp();
        updateInfo();

        CommonRewardPanel rp = UIManager.Instance.PushPanel(UIPanelType.CommonRewardPanel) as CommonRewardPanel;
        rp.Show(new Reward[] { new Reward(RewardType.Diamond, signInDiamondCount) });
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);
        updateInfo();

        rootObj.transform.localScale = Vector3.zero;
        rootObj.transform.DOScale(Vector3.one, 0.2f);
    }

    public override void OnExit()
    {
        mCanvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);
    }

    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;
    }

    private void OnCloseBtnClick()
    {
        UIManager.Instance.PopPanel();
    }
}
