/*
 * Fills a dividend-progress pop-up from the current player's info and scales it in on entry; the
 * close button pops it off the UI stack. updateInfo reads every value fresh each time OnEnter
 * runs, so nothing is cached between showings.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class FenHongPanel : BasePanel
{

	private CanvasGroup mCanvasGroup;

	private GameObject rootObj;

	private Image progressFill;

	private Text myProgressText;

	private Text yestodayShouYiText;

	private Text historyShouYiText;

	private Text myYestodayShouYiText;

	private Text alredayGetText;

	private Text residueText;

	private Image headIcon;

	private Text nameText;

	private Text rankText;

    void Awake()
    {
		mCanvasGroup = gameObject.GetComponent<CanvasGroup>();

        rootObj = transform.Find("root").gameObject;
		Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
		closeBtn.onClick.AddListener(OnCloseBtnClick);

		progressFill = rootObj.transform.Find("fenhongJinDu/progress/Fill").GetComponent<Image>();
		myProgressText = rootObj.transform.Find("fenhongJinDu/MyProgressText").GetComponent<Text>();

		yestodayShouYiText = rootObj.transform.Find("guanggaoShouYi/yestoday/yestodayText").GetComponent<Text>();
		historyShouYiText = rootObj.transform.Find("guanggaoShouYi/history/historyText").GetComponent<Text>();

		myYestodayShouYiText = rootObj.transform.Find("fenhongyu/myYestoday/myYestodayText").GetComponent<Text>();

		alredayGetText = rootObj.transform.Find("fenhongyu/alreadyNum/Text").GetComponent<Text>();
		residueText = rootObj.transform.Find("fenhongyu/residueNum/Text").GetComponent<Text>();
		headIcon = rootObj.transform.Find("todayGetInfo/headImg").GetComponent<Image>();
		nameText = rootObj.transform.Find("todayGetInfo/nameText").GetComponent<Text>();
		rankText = rootObj.transform.Find("todayGetInfo/rankText").GetComponent<Text>();
    }

	private void updateInfo()
	{
		// myFenHongProgress is treated as a 0–1 fraction. It drives fillAmount directly and is
		// multiplied by 100 for the label, so 0.4567 shows 45.67 with two decimals.
		progressFill.fillAmount = (float)Utils.CurPlayerInfo.myFenHongProgress;
		myProgressText.text = string.Format("我的分红鱼进度:{0}%",(Utils.CurPlayerInfo.myFenHongProgress * 100).ToString("f2"));

		// Amounts are formatted with exactly two decimals before the unit suffix is added.
		yestodayShouYiText.text = Utils.CurPlayerInfo.yestodayFenhongShouYi.ToString("f2") + "元";
		historyShouYiText.text = Utils.CurPlayerInfo.historyFenHongShouYi.ToString("f2") + "元";
		myYestodayShouYiText.text = Utils.CurPlayerInfo.myYestodayFenhongShouYi.ToString("f2")+ "元";


		alredayGetText.text = Utils.CurPlayerInfo.alreadyGetFenHonYu.ToString();
		// The remaining count is 20000 minus the count already got, shown in units of ten
		// thousand. For example, 5000 already got gives 15000 / 10000 = 1.50.
		residueText.text = ((20000 - Utils.CurPlayerInfo.alreadyGetFenHonYu) / 10000f).ToString("f2")+"万";

		// Indices stored in the player info select the head sprite, name and rank entries. An
		// index outside these arrays throws here.
		headIcon.sprite = GameRoot.Instance.headSprites[Utils.CurPlayerInfo.fenhongHeadIndex];
		nameText.text = ExternalDataManager.NameDataInfo[Utils.CurPlayerInfo.fenhongNameIndex].name.ToString();
		rankText.text = ExternalDataManager.RankDataInfo[Utils.CurPlayerInfo.fenhongRankDataIndex].rankName;

	}

    public override void OnEnter()
	{
        mCanvasGroup.blocksRaycasts = true;

        gameObject.SetActive(true);
		updateInfo();

		//播放入场动画
		rootObj.transform.localScale = Vector3.zero;
		// On every entry the root scales from zero to full size over 0.2s.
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

	/// <summary>
	/// Closing only pops the top panel of the UI stack.
	/// </summary>
	private void OnCloseBtnClick()
	{
		UIManager.Instance.PopPanel();
	}
}
