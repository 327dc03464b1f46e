/*
 * Builds one TaskItem per daily task and one per achievement task from TaskDataManager when the
 * panel is first created. The two kinds go into separate content areas, and each item is named by
 * its task id. Each opening only shows the panel and replays the scale-in tween. Activating the
 * panel re-enables the items, so their own refresh runs at that point rather than here.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务：每日任务和成就任务各一个 TaskItem；TaskItem 在 OnEnable 时按自己的任务刷新
/// </summary>
public class TaskPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;

    private GameObject itemTemplate;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);

        itemTemplate = rootObj.transform.Find("TaskItem").gameObject;
        Transform dailyContent = rootObj.transform.Find("DailyContent");
        // Both lists reach addItem as the base type Task, so one hidden template serves daily and
        // achievement items alike.
        foreach (DailyTask task in TaskDataManager.DailyTaskInfoList)
        {
            addItem(dailyContent, task);
        }
        Transform achievementContent = rootObj.transform.Find("AchievementContent");
        foreach (AchievementTask task in TaskDataManager.AchievementTaskInfoList)
        {
            addItem(achievementContent, task);
        }
    }

    /// <summary>
    /// 模板是隐藏的，先给任务再显示，OnEnable 才有任务可刷新
    /// </summary>
    private void addItem(Transform content, Task task)
    {
        GameObject itemObj = Instantiate(itemTemplate, content);
        // Daily and achievement items sit under different parents, so equal ids in the two lists
        // give same-named objects only in separate containers.
        itemObj.name = task.id.ToString();
        itemObj.GetComponent<TaskItem>().mTask = task;
        itemObj.SetActive(true);
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);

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
