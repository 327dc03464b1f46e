/*
 * Shows a matchmaking-style panel with one card per fight player, reveals the cards over five
 * seconds, and then closes itself. Awake builds the cards once from the infoItem template. OnEnter
 * fills them from GameManager's fight player list and builds a DOTween sequence that fades each
 * card in and hides its wait marker. OnExit kills that sequence. The card at index 0 appears at
 * once, three random cards appear late, the rest appear early, and at 5 seconds the sequence pops
 * the panel and sets isFindOver.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class FindPlayersPanel : BasePanel
{
    CanvasGroup mCanvasGroup;
    private GameObject rootObj;
    private Text titleText;

    private GameObject infoItem;
    private List<GameObject> playerInfoList;

    private Sequence mSequence;
    /// <summary>
    /// Each OnEnter sets this to false, and only the 5 second callback sets it to true, after the
    /// panel has been popped. It stays false if OnExit kills the sequence before then.
    /// </summary>
    public bool isFindOver = false;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();

        rootObj = transform.Find("root").gameObject;
        titleText = rootObj.transform.Find("Title/TitleText").GetComponent<Text>();

        Transform PlayerInfoGroup = rootObj.transform.Find("PlayerInfoGroup");
        infoItem = rootObj.transform.Find("infoItem").gameObject;
        // The template stays hidden, and only its clones are shown.
        infoItem.SetActive(false);
        playerInfoList = new List<GameObject>();

        // The card count is fixed from the list size at Awake, and later OnEnter calls reuse these
        // cards, so initPlayerData expects the list to hold at least as many entries each time.
        for (int i = 0; i < GameManager.Instance.GetFightPlayerList().Count; i++)
        {
            GameObject tempObj = GameObject.Instantiate(infoItem);
            tempObj.SetActive(true);
            tempObj.transform.SetParent(PlayerInfoGroup, false);

            GameObject infoObj = tempObj.transform.Find("info").gameObject;
            GameObject waitObj = tempObj.transform.Find("WaitObj").gameObject;
            infoObj.SetActive(true);
            waitObj.SetActive(true);

            CanvasGroup canvasGroup = infoObj.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0;

            playerInfoList.Add(tempObj);
        }



    }

    private void initPlayerData()
    {
        List<FightPlayerInfo> playerList = GameManager.Instance.GetFightPlayerList();
        for (int i = 0; i < playerInfoList.Count; i++)
        {
            FightPlayerInfo tempInfo = playerList[i];

            GameObject infoObj = playerInfoList[i].transform.Find("info").gameObject;
            CanvasGroup canvasGroup = infoObj.GetComponent<CanvasGroup>();
            GameObject waitObj = playerInfoList[i].transform.Find("WaitObj").gameObject;

            // Puts the card back into its hidden, waiting state, so a repeated OnEnter replays the
            // reveal from the start.
            canvasGroup.alpha = 0;
            waitObj.SetActive(true);

            RankData rankData = Utils.GetRankData(tempInfo.rankDataIndex);
            Image rankIcon = infoObj.transform.Find("rankIcon").GetComponent<Image>();
            Text rankText = rankIcon.transform.Find("Text").GetComponent<Text>();
            rankIcon.sprite = GameRoot.Instance.smallRankIconSprites[rankData.spriteIndex];
            string rankName = rankData.rankName;
            string rankText01 = string.Empty;
            // The first two characters of the rank name are dropped, so a four character name
            // keeps its last two. A name of exactly two characters gives an empty label, and
            // shorter names also leave it empty.
            if(rankName.Length>=2)
                rankText01 = rankName.Substring(2, rankName.Length - 2);
            rankText.text = rankText01;

            Text starText = infoObj.transform.Find("Star/starText").GetComponent<Text>();
            starText.text = tempInfo.starNum.ToString();

            Text nameText = infoObj.transform.Find("nameText").GetComponent<Text>();
            nameText.text = tempInfo.name;
        }
    }

    private void ShowPlayerInfo()
    {
        // Three distinct indices are drawn from 1 to Count-2, so at least five cards are needed.
        // With four cards only indices 1 and 2 exist, and the redraw loop for index3 could never
        // end.
        if(playerInfoList.Count<5)
        {
            Debug.LogError("FindPlayersPanel.playerInfoList.Count有误");
            return;
        }

        mSequence = DOTween.Sequence();
        //出现的顺序
        int index1 = Random.Range(1, playerInfoList.Count - 1);
        // Integer Random.Range excludes its upper bound, so the last card is never one of the
        // three late cards. index2 and index3 are redrawn until all three differ.
        int index2 = Random.Range(1, playerInfoList.Count - 1);
        while (index1 == index2)
        {
            index2 = Random.Range(1, playerInfoList.Count - 1);
        }
        int index3 = Random.Range(1, playerInfoList.Count - 1);
        while (index3 == index1 || index3 == index2)
        {
            index3 = Random.Range(1, playerInfoList.Count - 1);
        }

        for (int i = 0; i < playerInfoList.Count; i++)
        {
            GameObject infoObj = playerInfoList[i].transform.Find("info").gameObject;
            CanvasGroup canvasGroup = infoObj.GetComponent<CanvasGroup>();
            GameObject WaitObj = playerInfoList[i].transform.Find("WaitObj").gameObject;

            if (i== 0)//自己
            {
                canvasGroup.alpha = 1;
                WaitObj.SetActive(false);
            }
            else if(i==index1)
            {
                // The three random cards appear at 2.5, 3 and 4 seconds in the order index3,
                // index1, index2, and each fades in over 0.3 s.
                mSequence.InsertCallback(3, delegate ()
                {
                    WaitObj.SetActive(false);
                });
                mSequence.Insert(3, canvasGroup.DOFade(1, 0.3f));
            }
            else if (i == index2)
            {
                mSequence.InsertCallback(4, delegate ()
                {
                    WaitObj.SetActive(false);
                });
                mSequence.Insert(4, canvasGroup.DOFade(1, 0.3f));
            }
            else if(i == index3)
            {
                mSequence.InsertCallback(2.5f, delegate ()
                {
                    WaitObj.SetActive(false);
                });
                mSequence.Insert(2.5f, canvasGroup.DOFade(1, 0.3f));
            }
            else
            {
                // Early cards appear at 1 + i/10 seconds, so card 4 appears at 1.4 s. With five
                // cards the three random picks take all of 1 to 3, which leaves only card 4 for
                // this branch.
                mSequence.InsertCallback(1+ (i * 1f) / 10, delegate ()
                {
                    WaitObj.SetActive(false);
                });
                mSequence.Insert(1 + (i * 1f) / 10, canvasGroup.DOFade(1, 0.3f));
            }
        }
        // Ends the reveal after the last late card, which starts at 4 s and fades for 0.3 s. This
        // callback does not run if OnExit kills the sequence first.
        mSequence.InsertCallback(5, delegate ()
        {
            UIManager.Instance.PopPanel();
            isFindOver = true;
        });
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;

        gameObject.SetActive(true);
        isFindOver = false;
        initPlayerData();
        ShowPlayerInfo();
    }

    public override void OnExit()
    {
        mCanvasGroup.blocksRaycasts = false;
        if (mSequence != null)
        {
            // Kill(false) stops without jumping to the end, so pending callbacks, including the 5
            // second pop, are skipped.
            mSequence.Kill(false);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pausing only stops the panel from taking input, and the reveal sequence keeps running.
    /// </summary>
    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;
    }


}
