/*
 * Offers a 120 second boost, bought either by watching an ad or with 200 diamonds. OnEnter plays a
 * staggered scale-in sequence and registers freeQuick for the FreeQuicken ad source. OnExit kills
 * that sequence and removes the callback. The ad path is limited per day by the player's stored
 * time and count. Both paths close the panel only when GameManager reports that the boost started.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreeQuickenPanel : BasePanel
{
    CanvasGroup mCanvasGroup;
    private GameObject rootObj;

    private Transform titleTrans;
    private Transform rocketTrans;

    private Transform watchADbtnTrans;
    private Transform costDiamondBtnTrans;

    private Transform closeBtnTrans;
    private Transform tipsTrans;

    private Sequence mSequence;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;

        titleTrans = rootObj.transform.Find("Title");

        rocketTrans = rootObj.transform.Find("Rockets");
        Text timeText = rocketTrans.Find("SecondText").GetComponent<Text>();
        // The label shows the same 120 seconds that both purchase paths pass to StarFreeQuciken.
        timeText.text = "+ " + 120 + "s";

        watchADbtnTrans = rootObj.transform.Find("watchADbtn");
        Button watchADbtn = watchADbtnTrans.GetComponent<Button>();
        watchADbtn.onClick.AddListener(OnWatchADbtnClick);

        costDiamondBtnTrans = rootObj.transform.Find("costDiamondBtn");
        Button costDiamondBtn = costDiamondBtnTrans.GetComponent<Button>();
        costDiamondBtn.onClick.AddListener(OnCostDiamondBtnClick);

        closeBtnTrans = rootObj.transform.Find("closeBtn");
        Button closeBtn = closeBtnTrans.GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);

        tipsTrans = rootObj.transform.Find("tips");
    }

    private void showAnim()
    {
        // Every element starts at zero scale so the sequence grows it in, and each call restarts
        // the entry from hidden.
        titleTrans.localScale = Vector3.zero;
        rocketTrans.localScale = Vector3.zero;
        watchADbtnTrans.localScale = Vector3.zero;
        costDiamondBtnTrans.localScale = Vector3.zero;
        closeBtnTrans.localScale = Vector3.zero;
        tipsTrans.localScale = Vector3.zero;

        mSequence = DOTween.Sequence();
        // The title grows first, the body and buttons start at 0.2 s, and the close button starts
        // last at 1 s. Each grows over 0.5 s with overshoot, so the whole entry ends at 1.5 s.
        mSequence.Insert(0, titleTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        mSequence.Insert(0.2f, rocketTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        mSequence.Insert(0.2f, watchADbtnTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        mSequence.Insert(0.2f, costDiamondBtnTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        mSequence.Insert(0.2f, tipsTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        mSequence.Insert(1, closeBtnTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));

    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;

        gameObject.SetActive(true);
        showAnim();
        ADManager.Instance.AddWatchADCallback(WatchADSource.FreeQuicken, freeQuick);

        ADManager.Instance.WatchADs(WatchADSource.none, 2);
    }

    public override void OnExit()
    {
        ADManager.Instance.HideStreamAd();
        mCanvasGroup.blocksRaycasts = false;

        gameObject.SetActive(false);

        if (mSequence != null)
        {
            // Kill(false) leaves elements at whatever scale they had reached, and showAnim resets
            // them on the next enter.
            mSequence.Kill(false);
        }

        ADManager.Instance.RemoveWatchADCallback(WatchADSource.FreeQuicken);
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
        // Each button reports its own code to BuryPoints: 100 for the ad, 101 for diamonds and 102
        // for closing.
        ADManager.Instance.BuryPoints(102, "-1");
        UIManager.Instance.PopPanel();
    }

    private void OnWatchADbtnClick()
    {
        bool isHaveCount = false;
        // When isSameDay returns 0, the ad is allowed only while theDayFreeQuickenCount is below
        // 3. Any other result allows it. The count is only read here, not changed.
        int isSameDayflag = Utils.isSameDay(Utils.CurPlayerInfo.lastFreeQuickenTime);
        if (isSameDayflag == 0)
        {
            if (Utils.CurPlayerInfo.theDayFreeQuickenCount < 3)
            {
                isHaveCount = true;
            }
        }
        else
        {
            isHaveCount = true;
        }

        if (isHaveCount)
        {
            // The boost is not granted here. It comes from freeQuick once the ad source calls
            // back.
            ADManager.Instance.WatchADs(WatchADSource.FreeQuicken);
            ADManager.Instance.BuryPoints(100, "-1");
        }
        else
        {
            GameManager.Instance.ShowTips("今日机会消耗完毕，请明日再来！");
        }
    }

    private void freeQuick()
    {
        // The ad path passes true and the diamond path passes false. If the call returns false,
        // the panel stays open.
        bool tempResult = GameManager.Instance.StarFreeQuciken(120, true);
        if (tempResult)
            UIManager.Instance.PopPanel();
    }

    private void OnCostDiamondBtnClick()
    {
        // At least 200 diamonds are needed, so with 199 a tip is shown and nothing changes.
        if (Utils.CurPlayerInfo.diamondsNum < 200)
        {
            GameManager.Instance.ShowTips("钻石数量不足！");
            return;
        }
        // The diamonds are taken before the boost call, whatever result that call returns.
        GameManager.Instance.ChangeDiamond(-200);
        bool tempResult = GameManager.Instance.StarFreeQuciken(120, false);
        ADManager.Instance.BuryPoints(101, "-1");
        if (tempResult)
            UIManager.Instance.PopPanel();
    }
}
