/*
 * Builds the rank pages once, when the panel is first created: one page and one toggle per sprite
 * in GameRoot.Instance.bigRankIconSprites. Each page is filled with its sprite and the rank name
 * from Utils.GetRankData. Later openings only show the object and replay the scale-in tween, and
 * never rebuild the pages.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 段位：每个段位图标一页，RankPanelDrag 负责翻页并打开在当前段位
/// </summary>
public class RankPanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        Button closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseBtnClick);

        // RankPanelDrag 在 Awake 里数页和开关，所以它先隐藏，页建好后再显示
        GameObject scrollView = rootObj.transform.Find("ScrollView").gameObject;
        Transform content = scrollView.transform.Find("Viewport/Content");
        Transform toggleGroup = scrollView.transform.Find("ToggleGroup");
        GameObject pageTemplate = rootObj.transform.Find("RankPage").gameObject;
        GameObject toggleTemplate = rootObj.transform.Find("RankToggle").gameObject;
        // The loop count comes from the sprite array, so Utils.GetRankData must have an entry for
        // every index from 0 up to the array length minus one.
        for (int i = 0; i < GameRoot.Instance.bigRankIconSprites.Length; i++)
        {
            GameObject page = Instantiate(pageTemplate, content);
            // The page and the toggle for index i share the name i. For example, the third rank
            // gives page "2" and toggle "2".
            page.name = i.ToString();
            page.SetActive(true);
            page.transform.Find("icon").GetComponent<Image>().sprite = GameRoot.Instance.bigRankIconSprites[i];
            page.transform.Find("nameText").GetComponent<Text>().text = Utils.GetRankData(i).rankName;

            GameObject toggle = Instantiate(toggleTemplate, toggleGroup);
            toggle.name = i.ToString();
            toggle.SetActive(true);
        }
        scrollView.SetActive(true);
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);

        rootObj.transform.localScale = Vector3.zero;
        // Each opening starts from zero scale, so the 0.2 second grow animation replays every
        // time.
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
