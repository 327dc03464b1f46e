/*
 * Creates one BuyFishItem row per entry in ExternalDataManager.FishDataInfo when first built.
 * While the panel is open it listens to GameManager.OnBuyFishSuccessEvent, so each successful
 * purchase makes every row reload by level. itemList index i holds level i + 1.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店：每个鱼等级一行 BuyFishItem，每次购买后刷新各行价格
/// </summary>
public class ShopPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;

    private List<BuyFishItem> itemList = new List<BuyFishItem>();

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);

        // 行以等级命名，从隐藏的模板复制
        Transform content = rootObj.transform.Find("Content");
        GameObject itemTemplate = rootObj.transform.Find("BuyFishItem").gameObject;
        // Levels run from 1 to Count, so the rows expect fish levels numbered in sequence from 1;
        // for example, 30 entries give rows "1" to "30".
        for (int lv = 1; lv <= ExternalDataManager.FishDataInfo.Count; lv++)
        {
            GameObject itemObj = Instantiate(itemTemplate, content);
            itemObj.name = lv.ToString();
            itemObj.SetActive(true);
            itemList.Add(itemObj.GetComponent<BuyFishItem>());
        }
    }

    private void updateInfo()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetInfo(i + 1);
        }
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);
        updateInfo();
        // Subscribed here and removed in OnExit, so a closed panel does not refresh. Each OnEnter
        // adds exactly one handler, matching the one OnExit removes.
        GameManager.Instance.OnBuyFishSuccessEvent += updateInfo;

        rootObj.transform.localScale = Vector3.zero;
        rootObj.transform.DOScale(Vector3.one, 0.2f);
    }

    public override void OnExit()
    {
        mCanvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);
        GameManager.Instance.OnBuyFishSuccessEvent -= updateInfo;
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
