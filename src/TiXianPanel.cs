/*
 * Builds one row per entry in Utils.CurPlayerInfo.moneyWatchAdInfoList when first created. Every
 * row is refreshed on OnEnter and after each unlock, from that list, Utils.tixianMoneyArray and
 * the player's login day count. An unlock checks the diamond balance, passes the negated cost to
 * GameManager.ChangeDiamond, marks the entry unlocked and refreshes the rows.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现档位：每档用钻石解锁，解锁后 ADManager 记观看的激励广告数；同时显示登录天数。
/// 这里只显示进度，不发钱。
/// </summary>
public class TiXianPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;

    private List<Transform> itemList;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);

        Transform contentTrans = rootObj.transform.Find("Content");
        GameObject itemPrefab = rootObj.transform.Find("item").gameObject;
        itemPrefab.SetActive(false);
        itemList = new List<Transform>();
        // The row count is fixed here from the list length. updateInfo then indexes both the list
        // and tixianMoneyArray by row, so both must be at least this long.
        for (int i = 0; i < Utils.CurPlayerInfo.moneyWatchAdInfoList.Count; i++)
        {
            GameObject ui = Instantiate(itemPrefab, contentTrans);
            ui.name = (i + 1).ToString();
            ui.SetActive(true);
            // Copying i into index gives each listener its own value; a lambda capturing the loop
            // variable itself would see its final value, the list count.
            int index = i;
            ui.transform.Find("unlockBtn").GetComponent<Button>().onClick.AddListener(() => OnUnlockBtnClick(index));
            itemList.Add(ui.transform);
        }
    }

    private void updateInfo()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            MoneyWatchAdnfo info = Utils.CurPlayerInfo.moneyWatchAdInfoList[i];
            Transform item = itemList[i];
            item.Find("moneyText").GetComponent<Text>().text = Utils.tixianMoneyArray[i] + "元";
            // The "f0" format prints the cost with no decimal places.
            item.Find("costText").GetComponent<Text>().text = info.needDiamondCount.ToString("f0");
            item.Find("adText").GetComponent<Text>().text = string.Format("观看广告:{0}/{1}", info.watchAdCount, info.targetWatchAdCount);
            item.Find("dayText").GetComponent<Text>().text = string.Format("登录天数:{0}/{1}", Utils.CurPlayerInfo.tixianLoginDays, info.needDaysCount);
            // The unlock button is shown only while the entry is locked, so a tier cannot be
            // unlocked twice from this panel.
            item.Find("unlockBtn").gameObject.SetActive(!info.isUnlock);
        }
    }

    private void OnUnlockBtnClick(int index)
    {
        MoneyWatchAdnfo info = Utils.CurPlayerInfo.moneyWatchAdInfoList[index];
        // When the balance is too low, the method returns before anything changes. Otherwise the
        // cost is deducted and the flag set, in that order.
        if (Utils.CurPlayerInfo.diamondsNum < info.needDiamondCount)
        {
            GameManager.Instance.ShowTips("钻石数量不足！");
            return;
        }
        GameManager.Instance.ChangeDiamond(-info.needDiamondCount);
        info.isUnlock = true;
        updateInfo();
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
