/*
 * Shows a popup with the sprite last passed to updateIcon, and closes it through the UIManager
 * stack. The panel object is reused between openings, so the image keeps that sprite until
 * updateIcon is called again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 解锁新鱼坑时弹出，显示新鱼坑的图标
/// </summary>
public class GetNewPitPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;
    private Image iconImg;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        iconImg = rootObj.transform.Find("icon").GetComponent<Image>();
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);
    }

    public void updateIcon(Sprite sprite)
    {
        iconImg.sprite = sprite;
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);
        transform.SetAsLastSibling();

        // Resetting the scale to zero first makes the 0.2 second pop-in play on every opening, not
        // only the first.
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
