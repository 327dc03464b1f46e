/*
 * Lets the player choose how to enter a fight: watching a rewarded ad starts it with
 * Utils.fightInitCanGetFishCount small fish, the start button starts it with none, and the close
 * button pops the panel. OnEnter registers OnWatchADCallback with ADManager under
 * WatchADSource.GetInitFishs, and OnExit removes it, so the callback is only registered while the
 * panel is on the stack. Both ways of starting go through StartFight.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 进入战斗前：看激励广告带 Utils.fightInitCanGetFishCount 条小鱼入场，或直接开始（不带小鱼）
/// </summary>
public class GetInitFishsFtPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        // The count text is written once here, and UIManager reuses the panel object, so later
        // openings do not refresh it.
        rootObj.transform.Find("countText").GetComponent<Text>().text = Utils.fightInitCanGetFishCount.ToString();
        rootObj.transform.Find("watchADBtn").GetComponent<Button>().onClick.AddListener(OnWatchADBtnClick);
        rootObj.transform.Find("startBtn").GetComponent<Button>().onClick.AddListener(OnStartBtnClick);
        rootObj.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(OnCloseBtnClick);
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);
        // Making the panel the last sibling draws it above the other panels under UIRoot, since
        // cached panels otherwise keep their creation order.
        transform.SetAsLastSibling();

        ADManager.Instance.AddWatchADCallback(WatchADSource.GetInitFishs, OnWatchADCallback);
    }

    public override void OnExit()
    {
        mCanvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);

        ADManager.Instance.RemoveWatchADCallback(WatchADSource.GetInitFishs);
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
        ADManager.Instance.WatchADs(WatchADSource.GetInitFishs);
    }

    private void OnWatchADCallback()
    {
        StartFight(Utils.fightInitCanGetFishCount);
    }

    private void OnStartBtnClick()
    {
        StartFight(0);
    }

    /// <summary>
    /// 设置入场小鱼数（新的一场战斗，玩家列表重新生成），进入战斗场景；面板由 FightManager 全部关闭
    /// </summary>
    private void StartFight(int initFishCount)
    {
        GameManager.Instance.initFishFightCount = initFishCount;
        // The count is stored on the GameManager singleton before LoadScene, because this panel
        // does not carry over into the new scene; 2 is a build index.
        SceneManager.LoadScene(2);
    }

    private void OnCloseBtnClick()
    {
        UIManager.Instance.PopPanel();
    }
}
