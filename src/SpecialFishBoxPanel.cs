/*
 * Offers a free fish of a chosen level. SetInfo stores the level and fills the icon, level and
 * name. Both the get and close buttons call OnGetBtnClick, which gives the fish to the first empty
 * pit through GameManager.BuyFishSuccess, or shows a "full" tip when GetEmptyPitIndex is negative.
 * The panel pops in either case.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特殊宝箱开启后弹出：免费领取一条指定等级的鱼，放入宝箱刚刚空出的鱼坑
/// </summary>
public class SpecialFishBoxPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;
    private Image fishIcon;
    private Text levelText;
    private Text nameText;

    /// <summary>
    /// Defaults to 1, so opening without SetInfo offers a level-1 fish.
    /// </summary>
    private int mLevel = 1;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        fishIcon = rootObj.transform.Find("fishIcon").GetComponent<Image>();
        levelText = rootObj.transform.Find("levelText").GetComponent<Text>();
        nameText = rootObj.transform.Find("nameText").GetComponent<Text>();
        Button getBtn = rootObj.transform.Find("getBtn").GetComponent<Button>();
        getBtn.onClick.AddListener(OnGetBtnClick);
        // 宝箱已经开启，关闭也会领取这条鱼
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnGetBtnClick);
    }

    public void SetInfo(int level)
    {
        mLevel = level;
        // Sprites are indexed from 0 and levels from 1, so level 3 uses fishSprites[2], while the
        // fish data is looked up by the string key "3".
        fishIcon.sprite = GameRoot.Instance.fishSprites[mLevel - 1];
        levelText.text = "Lv." + mLevel;
        nameText.text = ExternalDataManager.FishDataInfo[mLevel.ToString()].name;
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);
        transform.SetAsLastSibling();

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

    private void OnGetBtnClick()
    {
        // 宝箱所在的鱼坑已被清空，免费放入这条鱼
        int emptyIndex = GameManager.Instance.GetEmptyPitIndex();
        if (emptyIndex >= 0)
        {
            // GetEmptyPitIndex is 0-based and BuyFishSuccess is passed the index plus one; for
            // example, index 4 becomes 5.
            GameManager.Instance.BuyFishSuccess(emptyIndex + 1, mLevel);
        }
        else
        {
            GameManager.Instance.ShowTips("鱼槽已满！");
        }
        UIManager.Instance.PopPanel();
    }
}
