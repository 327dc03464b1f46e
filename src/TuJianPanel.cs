/*
 * Builds one FishToggleItem per entry in ExternalDataManager.FishDataInfo when first created,
 * naming each by its dictionary key and giving it showFishInfo as its selection callback. Each
 * OnEnter refreshes every item's lock state, turns on the first item's toggle, fills the info area
 * with level 1, then plays the scale-in tween.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图鉴：每种鱼一个 FishToggleItem，未解锁的是黑色且不能选；选中的鱼显示名字、图标和描述
/// </summary>
public class TuJianPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;

    private List<FishToggleItem> fishItemList = new List<FishToggleItem>();

    private Image infoIcon;
    private Text infoNameText;
    private Text infoDescribeText;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);

        infoIcon = rootObj.transform.Find("info/icon").GetComponent<Image>();
        infoNameText = rootObj.transform.Find("info/nameText").GetComponent<Text>();
        infoDescribeText = rootObj.transform.Find("info/describeText").GetComponent<Text>();

        // 每种鱼一个，从隐藏的模板复制
        Transform contentTrans = rootObj.transform.Find("Content");
        GameObject fishItemPrefab = rootObj.transform.Find("fishItem").gameObject;
        foreach (KeyValuePair<string, FishData> item in ExternalDataManager.FishDataInfo)
        {
            GameObject ui = Instantiate(fishItemPrefab, contentTrans);
            ui.name = item.Key;
            ui.SetActive(true);
            FishToggleItem toggleItem = ui.GetComponent<FishToggleItem>();
            toggleItem.lv = item.Value.level;
            toggleItem.SetNameAndIcon();
            // Assigned with = rather than +=, so this replaces any handler already set on the
            // item.
            toggleItem.OnToggleSecletEvent = showFishInfo;
            fishItemList.Add(toggleItem);
        }
    }

    void showFishInfo(int lv)
    {
        FishData fd = ExternalDataManager.FishDataInfo[lv.ToString()];
        // Level 1 maps to fishSprites[0], while the data lookup uses the key "1", so lv must exist
        // in both the sprite array and the data.
        infoIcon.sprite = GameRoot.Instance.fishSprites[lv - 1];
        infoNameText.text = fd.name;
        infoDescribeText.text = fd.describe;
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);

        foreach (FishToggleItem item in fishItemList)
        {
            item.updateLockInfo();
        }
        // 打开时选中第一条鱼（1级总是解锁的）
        fishItemList[0].mToggle.isOn = true;
        showFishInfo(1);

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
