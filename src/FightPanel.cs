/*
 * Drives the in-fight HUD: a start countdown, a ranking board, the kill count, the match timer,
 * the coin total and two queued kill banners. OnEnter subscribes handlers to GameManager events
 * and resets the HUD through init, and OnExit unsubscribes them. Separately, OnEnable and
 * OnDisable tie StopAllCoroutines to the game-over event. The countdown coroutine sets
 * isCountDownOver when it finishes. Each kill banner shows one entry from a GameManager queue,
 * hides after a delay, and then calls its show method again to take the next entry, so at most one
 * of each banner is visible at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;


public class FightPanel : BasePanel
{

    private CanvasGroup mCanvasGroup;

    private GameObject rootObj;

    /// <summary>
    /// Frames that CountDown shows from the last index down to 0, one per second.
    /// </summary>
    public Sprite[] countDownSprites;

    private Image countDownImg;

    [HideInInspector]
    public bool isCountDownOver=false;


    /// <summary>
    /// One row per child of rankList. UpdateRankInfo fills rows 0–3.
    /// </summary>
    private List<RankInfo> rankInfoObjList;

    private Text killEnemyCountText;

    private Text gameCountDownText;

    private Text CoinsCountText;
    private GameObject fingerTipsAnimObj;
    private SkeletonGraphic fingerTipsAnim;



    private GameObject killTips;
    private Text killerNameText;
    private Text deathNameText;


    private GameObject myKillTips;
    private Text myKillTipsText;

    /// <summary>
    /// 倒计时
    /// </summary>
    private int second=3;


    void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();

        rootObj = transform.Find("root").gameObject;
        countDownImg = rootObj.transform.Find("countDown").GetComponent<Image>();
        Transform rankInfoTrans = rootObj.transform.Find("rankInfo/rankList");


        rankInfoObjList = new List<RankInfo>();
        for (int i = 0; i < rankInfoTrans.childCount; i++)
        {
            RankInfo info = new RankInfo();
            // Children must be named "1", "2" and so on up to childCount; otherwise Find returns
            // null and the chained call throws.
            GameObject infoItem = rankInfoTrans.transform.Find((i + 1).ToString()).gameObject;

            Image fishIcon = infoItem.transform.Find("fishIcon").GetComponent<Image>();

            Text smallFishCountText = infoItem.transform.Find("smallFishCountText").GetComponent<Text>();

            Text nameText = infoItem.transform.Find("nameText").GetComponent<Text>();

            info.infoItem = infoItem;
            info.fishIcon = fishIcon;
            info.smallFishCountText = smallFishCountText;
            info.nameText = nameText;

            rankInfoObjList.Add(info);
        }


        Transform playInfoTrans = rootObj.transform.Find("playerInfo");
        killEnemyCountText = playInfoTrans.Find("killEnemyCount/countText").GetComponent<Text>();
        gameCountDownText = playInfoTrans.Find("CountDown/countDownText").GetComponent<Text>();

        CoinsCountText = playInfoTrans.Find("CoinsCount/countText").GetComponent<Text>();

        fingerTipsAnimObj = rootObj.transform.Find("fingerTipsAnim").gameObject;
        fingerTipsAnim =fingerTipsAnimObj.GetComponent<SkeletonGraphic>();
        // Kept hidden until init shows it for the countdown.
        fingerTipsAnimObj.SetActive(false);

        killTips = rootObj.transform.Find("kiilTips").gameObject;
        killerNameText = killTips.transform.Find("killerName").GetComponent<Text>();
        deathNameText = killTips.transform.Find("killedName").GetComponent<Text>();

        myKillTips = rootObj.transform.Find("myKillTips").gameObject;
        myKillTipsText = myKillTips.transform.Find("Text").GetComponent<Text>();
    }

    private void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a game-over stops the countdown and
        // banner coroutines only while this object is active.
        GameManager.Instance.OnGameOverEvent += StopAllCoru;
      
    }

    private void OnDisable()
    {
        GameManager.Instance.OnGameOverEvent -= StopAllCoru;

    }
    private void StopAllCoru()
    {
        StopAllCoroutines();
    }

    void init()
    {
        // With 4 sprites, second starts at 3 and frames 3, 2, 1, 0 show for one second each, so
        // the countdown lasts 4 seconds.
        second = countDownSprites.Length - 1;
        isCountDownOver = false;
        countDownImg.gameObject.SetActive(true);
        killTips.SetActive(false);
        // init runs after OnEnter has activated the object, which StartCoroutine needs.
        StartCoroutine(CountDown());
        CoinsCountText.text = "0";
        fingerTipsAnimObj.SetActive(true);
        myKillTips.SetActive(false);
        GameManager.Instance.PlaySpineAnim(fingerTipsAnim, "tishiyindao", true);
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
    private IEnumerator CountDown()
    {
        while (second >= 0)
        {
            countDownImg.sprite = countDownSprites[second];
            countDownImg.SetNativeSize();
            second--;
            yield return new WaitForSeconds(1);
        }

        countDownImg.gameObject.SetActive(false);
        isCountDownOver = true;
        fingerTipsAnimObj.SetActive(false);
    }

    /// <summary>
    /// Fills the first three rows from the sorted list. Row 3 shows the local player, taken from
    /// GetFightPlayerList()[0], and is visible only when that player is not already in the top
    /// three. The loop stops at index 3, so with fewer than four fighters row 3 keeps its old
    /// state.
    /// </summary>
    void UpdateRankInfo()
    {
        var tempList = GameManager.Instance.GetSortFightPlayerList(true);

        bool isInRankList = false;
        for (int i = 0; i < tempList.Count; i++)
        {
            FightPlayerInfo info = tempList[i];
            if (i < 3)
            {
                RankInfo rankInfo = rankInfoObjList[i];
                // fishSprites is indexed by level minus one, so level 1 maps to the first sprite.
                rankInfo.fishIcon.sprite = GameRoot.Instance.fishSprites[info.selectFishLevel-1];
                rankInfo.smallFishCountText.text = info.smallFishCount.ToString();
                rankInfo.nameText.text = info.name;

                if (info.id==0)
                {
                    isInRankList = true;
                }
            }

            if (i == 3)
            {
                FightPlayerInfo playerinfo = GameManager.Instance.GetFightPlayerList()[0];
                RankInfo rankInfo = rankInfoObjList[i];
                rankInfo.fishIcon.sprite = GameRoot.Instance.fishSprites[playerinfo.selectFishLevel - 1];
                rankInfo.smallFishCountText.text = playerinfo.smallFishCount.ToString();
                rankInfo.nameText.text = playerinfo.name;

               if (isInRankList)
                {
                    rankInfo.infoItem.SetActive(false);
                    break;
                }
               else
                {
                    rankInfo.infoItem.SetActive(true);
                    break;
                }
            }
        }
    }

    void UpdateCoins(double num)
    {
        CoinsCountText.text = Utils.ConverNum(num);
    }

    void UpdateKilledEnemyCount(int killedCount)
    {
        killEnemyCountText.text = string.Format(" x <color=#2266AA><size=35>{0}</size></color>", killedCount);
    }

    /// <summary>
    /// For example, 75 becomes "01:15". The local second hides the field of the same name, and the
    /// field is left untouched.
    /// </summary>
    void SetGameCountDownText(int time)
    {
        //00:01
        int minu = time / 60;
        int second = time % 60;

        string timeStr = string.Format("{0}:{1}", minu.ToString("00"), second.ToString("00"));
        gameCountDownText.text = timeStr;
    }

    /// <summary>
    /// Returns while a banner is showing, so entries that arrive meanwhile stay queued until
    /// HideKillTips calls back here. An empty queue stops the pending hide coroutine by name.
    /// </summary>
    private void ShowKillTips()
    {
        if (killTips.activeInHierarchy)
        {
            return;
        }

        if (GameManager.Instance.KillNameInfoQueue == null)
        {
            return;
        }

        if (GameManager.Instance.KillNameInfoQueue.Count <= 0)
        {
            StopCoroutine("HideKillTips");
            return;
        }

        KillNameInfo info = GameManager.Instance.KillNameInfoQueue.Dequeue();
        killerNameText.text = info.killerName;
        deathNameText.text = info.deatherName;

        killTips.SetActive(true);
        // Started by name so that StopCoroutine("HideKillTips") can stop it.
        StartCoroutine("HideKillTips");
    }

    private IEnumerator HideKillTips()
    {

        // The banner stays visible for 1s, then there is a 0.1s gap before the next entry.
        yield return new WaitForSeconds(1f);
        killTips.SetActive(false);
        yield return new WaitForSeconds(0.1f);

        ShowKillTips();

    }

    private void ShowMyKillTips()
    {
        if (myKillTips.activeInHierarchy)
        {
            return;
        }

        if (GameManager.Instance.MyKillCountQueue == null)
        {
            return;
        }

        if (GameManager.Instance.MyKillCountQueue.Count <= 0)
        {
            StopCoroutine("HideMyKillTips");
            return;
        }

        // A count of 1 or less is dequeued and dropped without a message, and the next one is shown.
        int count = GameManager.Instance.MyKillCountQueue.Dequeue();

        if (count <= 1)
        {
           ShowMyKillTips();
           return;
        }

        // Counts 2–5 each set their own text and sound, 6 sets text with no sound, and 7 and 8 or
        // more share a text but play different sounds.
        if (count == 2)
        {
            myKillTipsText.text = "二连吃鱼！";

            SoundManager.Instance.PlaySound("doubleKill");
        }
        else if (count == 3)
        {
            myKillTipsText.text = "无鱼能挡！";

            SoundManager.Instance.PlaySound("tripleKill");
        }
        else if (count == 4)
        {
            myKillTipsText.text = "主宰深海！";
            SoundManager.Instance.PlaySound("quadraKill");

        }
        else if (count == 5)
        {
            myKillTipsText.text = "古神侧目！";
            SoundManager.Instance.PlaySound("pentaKill");

        }
        else if (count == 6)
        {
            myKillTipsText.text = "鲨疯辣！";
        }
        else if (count == 7)
        {
            SoundManager.Instance.PlaySound("godLike");
            myKillTipsText.text = "大吉大利，今晚吃鱼！";
        }
        else if (count >= 8)
        {
            SoundManager.Instance.PlaySound("legendary");
            myKillTipsText.text = "大吉大利，今晚吃鱼！";
        }

        myKillTips.SetActive(true);
        StartCoroutine("HideMyKillTips");
    }

    private IEnumerator HideMyKillTips()
    {
        // This banner stays visible for 2s, followed by a 0.1s gap before the next queued count.
        yield return new WaitForSeconds(2f);
        myKillTips.SetActive(false);
        yield return new WaitForSeconds(0.1f);

        ShowMyKillTips();
    }

    /// <summary>
    /// Handlers are attached before init and the first refresh. The timer starts at 60, shown as
    /// "01:00", and the kill count at 0.
    /// </summary>
    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);

		GameManager.Instance.OnFightRankChangeEvent +=UpdateRankInfo;
		GameManager.Instance.OnFightGameCountDownEvent += SetGameCountDownText;
		GameManager.Instance.OnPlayerKillEnemyEvent += UpdateKilledEnemyCount;
		GameManager.Instance.OnFigthAddJinBiEvent += UpdateCoins;
        GameManager.Instance.OnKilledEvent += ShowKillTips;

        GameManager.Instance.OnMyKilledEvent += ShowMyKillTips;

        init();

        UpdateRankInfo();

        SetGameCountDownText(60);

        UpdateKilledEnemyCount(0);

    }
    /// <summary>
    /// Removes exactly the six handlers OnEnter added. Deactivating the object also ends its
    /// running coroutines in Unity.
    /// </summary>
    public override void OnExit()
    {
        mCanvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);

		GameManager.Instance.OnFightRankChangeEvent -= UpdateRankInfo;
		GameManager.Instance.OnFightGameCountDownEvent -= SetGameCountDownText;
		GameManager.Instance.OnPlayerKillEnemyEvent -= UpdateKilledEnemyCount;
		GameManager.Instance.OnFigthAddJinBiEvent -= UpdateCoins;
        GameManager.Instance.OnKilledEvent -= ShowKillTips;

        GameManager.Instance.OnMyKilledEvent -= ShowMyKillTips;
    }
    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;

    }
    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;
    }


    /// <summary>
    /// Holds the widgets of one ranking row, collected in Awake.
    /// </summary>
    class RankInfo
    {
        public GameObject infoItem;
        public Image fishIcon;
        public Text smallFishCountText;
        public Text nameText;
    }
}
