/*
 * Shows and hides the fish selection panel, scaling its root in over 0.2 seconds on each OnEnter.
 * Being covered by another panel turns off its raycasts, and resuming turns them back on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择出战的鱼：root/fishScroll 上的 SelectFishDrag 负责鱼的轮播、信息和选择按钮
/// </summary>
public class SelectFishPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        // 激活时 SelectFishDrag.OnEnable 刷新解锁状态并居中当前出战的鱼
        gameObject.SetActive(true);

        // The reset to zero scale makes the pop-in replay on every opening of the reused panel.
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
