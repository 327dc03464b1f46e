/*
 * Shows the local player's final rank and who defeated them after a lost fight, and leads back to
 * the main scene. On entry, updateInfo finds the player in the sorted fight list. If coins were
 * earned during the fight, it pushes the coin panel over this one and then clears the stored coin
 * count. The continue button loads scene 1 and rebuilds the UI stack with only the main panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class FailedSettlementPanel : BasePanel
{

    private CanvasGroup mCanvasGroup;

    private GameObject rootObj;

    private Text paiMingText;

    private Text bykilledText1;

    private Text byKilledText;

    private Button continueBtn;

    void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        paiMingText = rootObj.transform.Find("PaiMing/Text").GetComponent<Text>();
        byKilledText = rootObj.transform.Find("ByKilled/Text").GetComponent<Text>();
        bykilledText1 = rootObj.transform.Find("bykilledText1").GetComponent<Text>();
        continueBtn = rootObj.transform.Find("continueBtn").GetComponent<Button>();
        continueBtn.onClick.AddListener(OnContinueBtnClick);
    }


    private void updateInfo()
    {
        var tempList = GameManager.Instance.GetSortFightPlayerList(true);

        for (int i = 0; i < tempList.Count; i++)
        {
            FightPlayerInfo info = tempList[i];

            // The local player is the entry with id 0, and the rank is its 1-based position: index
            // 2 shows "3". If no entry has id 0, the texts keep their previous values.
            if (info.id == 0)
            {
                paiMingText.text = (i + 1).ToString();
                bykilledText1.text = info.byKilledName;
                byKilledText.text = string.Format("被<color=#FF5D5D>{0}</color>打败",info.byKilledName);
                break;
            }
        }

        // The coin panel is pushed only for a positive amount, so a fight with no coins skips it.
        double addGetCount = GameManager.Instance.fightGetCoinsCount;
        if (addGetCount > 0)
        {
             GameOverGetCoinPanel panel= UIManager.Instance.PushPanel(UIPanelType.GameOverGetCoinPanel) as GameOverGetCoinPanel;
             panel.updateInfo(addGetCount);
        }

        // Cleared after reading so that entering the panel again does not show the same coins
        // twice.
        GameManager.Instance.fightGetCoinsCount = 0;
    }

    private void OnContinueBtnClick()
    {
        SceneManager.LoadScene(1);
        // The UI stack is reset right after the scene load is requested, leaving only the main
        // panel.
        UIManager.Instance.PopAllPanel();
        UIManager.Instance.PushPanel(UIPanelType.MainPanel);
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);

        updateInfo();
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
        GameManager.Instance.SetAnimInfoRootCanvas(true);
    }
}
