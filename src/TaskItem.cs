/*
 * Shows one row of a task list for mTask. Awake finds the child widgets by path, OnEnable fills
 * them from the task, and the get button claims the reward. mTask must be assigned before the
 * object is enabled, because OnEnable is where the display is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
public class TaskItem : MonoBehaviour
{
    [HideInInspector]
    public Task mTask;

    Text taskNameText;
    Text taskDescText;
    Image taskFilledImg;
    Text taskProgressText;
    GameObject rewardObj;
    Image rewardIcon;
    Text rewardCountText;
    Button getBtn;
    GameObject finishImg;
    GameObject alreadyGetObj;
    private void Awake()
    {
        taskNameText = transform.Find("taskName").GetComponent<Text>();
        taskDescText = transform.Find("taskDesc").GetComponent<Text>();
        taskFilledImg = transform.Find("taskSlider/taskFilled").GetComponent<Image>();
        taskProgressText = transform.Find("taskSlider/taskProgressText").GetComponent<Text>();
        rewardObj = transform.Find("reward").gameObject;
        rewardIcon = transform.Find("reward/icon").GetComponent<Image>();
        rewardCountText = transform.Find("reward/count").GetComponent<Text>();
        getBtn = transform.Find("getBtn").GetComponent<Button>();
        finishImg = transform.Find("finishedImg").gameObject;
        alreadyGetObj = transform.Find("AlreadyGet").gameObject;
    }
    
    private void updateInfo()
    {
        if (mTask == null)
        {
            return;
        }
        // Exact type match, so subclasses of DailyTask are not included. The day's reset comes
        // first, so the button and progress below show the reset state.
        if (mTask.GetType()==typeof(DailyTask))
        {
            mTask.initInfo();
        }
        taskNameText.text = mTask.taskName;
        taskDescText.text = mTask.taskDesc;
        //进度
        float progress = (mTask.curCount * 1.0f) / (mTask.conditionCount * 1f);
        if (progress > 1)
        {
            progress = 1;
        }
        taskFilledImg.fillAmount = progress;

        taskProgressText.text = string.Format("({0}/{1})", mTask.curCount, mTask.conditionCount);
        // rewardType serves both as the sprite index here and as the RewardType value when the
        // reward is claimed.
        rewardIcon.sprite = GameRoot.Instance.taskRewardSprites[mTask.rewardType];
        rewardCountText.text = "+" + Utils.ConverNum(mTask.rewardCount);
        alreadyGetObj.SetActive(mTask.isGetReward);
        // Condition type 4 hides the counter text, and nothing in this class turns it back on.
        if (mTask.conditionType == 4) {
            taskProgressText.gameObject.SetActive(false);
        }
        // The claim button shows only for a finished, unclaimed task. Its listener is added on
        // each refresh and cleared in OnDisable, so each enable adds at most one.
        if (mTask.isFinish && !mTask.isGetReward)
        {
            getBtn.gameObject.SetActive(true);
            getBtn.onClick.AddListener(OnGetRewardBtnClick);
        }
        else {
            getBtn.gameObject.SetActive(false);
        }
    
        // Once the reward is claimed, the reward preview and the finished mark are hidden and the
        // already-claimed marker shows.
        rewardObj.SetActive(!mTask.isGetReward);
        finishImg.SetActive(mTask.isFinish && !mTask.isGetReward);
    }
    private void OnEnable()
    {
        updateInfo();
    }
    private void OnDisable()
    {
        // Removes the listener added in updateInfo, so re-enabling does not stack click handlers.
        getBtn.onClick.RemoveAllListeners();
    }
    //领取任务奖励
    private void OnGetRewardBtnClick()
    {
        Debug.Log("领取任务奖励");
        //修改任务为已领取奖励状态
        mTask.isGetReward = true;
        //相应UI修改
        getBtn.gameObject.SetActive(false);
        // The claimed state is applied to the widgets directly, matching what updateInfo would
        // show for isGetReward true.
        alreadyGetObj.SetActive(true);
        rewardObj.SetActive(!mTask.isGetReward);
        finishImg.SetActive(mTask.isFinish && !mTask.isGetReward);

        // With as, rp is null if the pushed panel is not a CommonRewardPanel. Show receives a
        // single reward built from the task's reward type and count.
        CommonRewardPanel rp =  UIManager.Instance.PushPanel(UIPanelType.CommonRewardPanel) as CommonRewardPanel;
        rp.Show(new Reward[] { new Reward((RewardType)mTask.rewardType, mTask.rewardCount) });
    }

}
