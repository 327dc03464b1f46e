/*
 * Shows the end-of-fight ranking. On entry it fills the scroll view's pre-built rows, one per
 * entry of GameManager's sorted fighter list. It then reveals the rows one at a time with a
 * DOTween sequence whose final step opens the coin reward panel. The rows are collected once in
 * Awake, so their order in the hierarchy is the rank order. OnExit kills the sequence, so leaving
 * early skips any rows not yet shown and the coin step.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AliveSettlementPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;

    private Button continueBtn;
    private Transform infoListItemParent;
    /// <summary>
    /// Children of the scroll content in hierarchy order; row i shows place i + 1.
    /// </summary>
    private List<Transform> infoItemList;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        infoListItemParent = rootObj.transform.Find("ScrollView/Viewport/Content");
        infoItemList = new List<Transform>();
        for (int i = 0; i < infoListItemParent.childCount; i++)
        {
            infoItemList.Add(infoListItemParent.GetChild(i));
        }
    
        continueBtn = rootObj.transform.Find("continueBtn").GetComponent<Button>();
        continueBtn.onClick.AddListener(OnContinueBtnClick);
    }

    void updateInfo()
    {
        var fightRankList = GameManager.Instance.GetSortFightPlayerList(true);
        // The row count must equal the fighter count. On a mismatch it logs and returns without
        // filling or hiding any row, and ShowAnim still runs afterwards.
        if (fightRankList.Count != infoItemList.Count)
        {
            Debug.Log("AliveSettlementPanel.updateInfo 数据异常");
            return;
        }
        for (int i = 0; i < fightRankList.Count; i++)
        {
            var playerInfo = fightRankList[i];
            var item = infoItemList[i];
            var fishIconImg = item.Find("info/fishIcon").GetComponent<Image>();
            // Fish levels start at 1, so level 1 uses sprite index 0.
            fishIconImg.sprite = GameRoot.Instance.fishSprites[playerInfo.selectFishLevel - 1];

            var smallFishCountText = item.Find("info/smallFishCountText").GetComponent<Text>();
            smallFishCountText.text = playerInfo.smallFishCount.ToString();

            var nameText = item.Find("info/nameText").GetComponent<Text>();
            nameText.text = playerInfo.name;

            var normalFrameObj = item.Find("normalFrame").gameObject;
            var myFrameObj = item.Find("myFrame").gameObject;
            // Id 0 is the local player, as Utils.InitFightPlayerInfoList assigns it, so only that
            // row shows myFrame.
            if (playerInfo.id == 0)
            {
                myFrameObj.SetActive(true);
                normalFrameObj.SetActive(false);
            }
            else
            {
                myFrameObj.SetActive(false);
                normalFrameObj.SetActive(true);
            }

            var rankIconObjClose = item.Find("info/icon/rankIcon").gameObject;//排行榜前三
            var rankIconObjOpen = item.Find("info/icon/rankIcon2").gameObject;//排行榜其余名次
            var rankText = rankIconObjOpen.transform.Find("Text").GetComponent<Text>();
            // The number is written for every row but is only visible from fourth place on: index
            // 4 shows "5".
            rankText.text = (i + 1).ToString();
            var iconDeathObj = item.Find("info/icon/deathIcon").gameObject;//失败
            if (i < 3)
            {
                rankIconObjClose.SetActive(true);
                rankIconObjOpen.SetActive(false);
                iconDeathObj.SetActive(false);
            }
            else
            {
                rankIconObjClose.SetActive(false);
                rankIconObjOpen.SetActive(true);
                iconDeathObj.SetActive(false);
            }
            // A non-zero death time overrides the placement icon chosen above, whatever the place.
            if (playerInfo.deathTime != 0)
            {
                rankIconObjClose.SetActive(false);
                rankIconObjOpen.SetActive(false);
                iconDeathObj.SetActive(true);
            }
            // Rows start hidden so ShowAnim can reveal them in order.
            item.gameObject.SetActive(false);
        }
    }

    Sequence mSequence;
    void ShowAnim()
    {
        mSequence = DOTween.Sequence();

        // itemObj is declared inside the loop so each callback captures its own row; with ten
        // rows, 10 × 0.05 s puts the last one at 0.5 s.
        for (int i = 0; i < infoItemList.Count; i++)
        {
            var itemObj = infoItemList[i].gameObject;
            mSequence.AppendInterval(0.05f);
            mSequence.AppendCallback(() =>
            {
                itemObj.SetActive(true);
            });
        }

        // Runs once after every row is shown. The coin count is cleared even when nothing was
        // earned, so a later settlement does not show the same coins again.
        mSequence.AppendCallback(() =>
        {
            var myCoinCount = GameManager.Instance.fightGetCoinsCount;
            if (myCoinCount > 0)
            {
                var gameOverPanel = UIManager.Instance.PushPanel(UIPanelType.GameOverGetCoinPanel) as GameOverGetCoinPanel;
                gameOverPanel.updateInfo(myCoinCount);
            }
            GameManager.Instance.fightGetCoinsCount = 0;
        });
    }

    void OnContinueBtnClick()
    {
        // The scene load completes on a later frame, while the panel stack is cleared and the main
        // panel pushed right away.
        SceneManager.LoadScene(1);
        UIManager.Instance.PopAllPanel();
        UIManager.Instance.PushPanel(UIPanelType.MainPanel);
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);

        updateInfo();
        ShowAnim();
    }
    public override void OnExit()
    {
        mCanvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);
        // Killing without completing means callbacks not yet reached, including the coin panel
        // push and the coin reset, do not run.
        if (mSequence != null)
        {
            mSequence.Kill(false);
        }
    }
    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;
    }
    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;

        GameManager.Instance.SetAnimInfoRootCanvas(true);
    }
}
