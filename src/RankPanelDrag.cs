/*
 * Turns a horizontal ScrollRect into a pager with one page per Content child. horNorPosList maps a
 * page index to a normalized scroll position. Update eases the scroll toward targetIndex whenever
 * no drag is in progress. The end of a drag, the left and right buttons, and the current rank on
 * enable all go through updateTargetIndex, which also syncs the page toggles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RankPanelDrag : MonoBehaviour,IBeginDragHandler,IEndDragHandler
{
    private ScrollRect mScrollRect;
    private Transform contentTrans;
    private List<float> horNorPosList;
    /// <summary>
    /// The page that Update eases toward; it must stay a valid index into horNorPosList.
    /// </summary>
    private int targetIndex;
    private float targetHorNorPos;
    /// <summary>
    /// The Lerp rate per second: at 60 fps each frame covers about 10/60, roughly 17%, of the
    /// remaining distance.
    /// </summary>
    private float smoothing = 10f;

    private Button leftBtn;
    private Button rightBtn;

    private Transform toggleGroupTrans;
    private List<Toggle> toggleList;



    bool isDraging = false;

    private void Awake()
    {
        mScrollRect = GetComponent<ScrollRect>();
        contentTrans = transform.Find("Viewport/Content");

        leftBtn = transform.Find("leftBtn").GetComponent<Button>();
        leftBtn.onClick.AddListener(OnLeftBtnClick);

        rightBtn = transform.Find("rightBtn").GetComponent<Button>();
        rightBtn.onClick.AddListener(OnRightBtnClick);

        toggleGroupTrans = transform.Find("ToggleGroup").transform;

        initToggleList();
        initHorNorPosList();
    }

    void Start()
    {
        StartCoroutine(Start2());
    }

    IEnumerator Start2()
    {
        // OnEnable already runs before Start; this sets the page again one frame later, after
        // layout.
        yield return new WaitForEndOfFrame();
        initHorNorPos();
    }

    void OnEnable()
    {
        initHorNorPos();
    }

    void initHorNorPos()
    {
        RankData curRank = Utils.GetCurRankData();
        int index = curRank.spriteIndex;
        // A spriteIndex past the last page falls back to the first page.
        if (index >= horNorPosList.Count)
        {
            index = 0;
        }
        updateTargetIndex(index);
    }

    void initItemWidth()
    {
        float parentWidth = GetComponent<RectTransform>().rect.width;
        Debug.Log("initItemWidth width: " + parentWidth);
        for (int i = 0; i < contentTrans.childCount; i++)
        {
            RectTransform itemRect = contentTrans.GetChild(i).GetComponent<RectTransform>();
            itemRect.sizeDelta = new Vector2(parentWidth, itemRect.sizeDelta.y);
        }
    }

    /// <summary>
    /// The pages are spaced evenly, with the ends fixed at exactly 0 and 1. For example, 4 children
    /// give 0, 1/3, 2/3 and 1, and a single child gives just 0.
    /// </summary>
    void initHorNorPosList()
    {
        horNorPosList = new List<float>();
        float totalVal = 0;
        for (int i = 0; i < contentTrans.childCount; i++)
        {
            if (i == 0)
            {
                horNorPosList.Add(0);
            }
            else if (i == contentTrans.childCount - 1)
            {
                horNorPosList.Add(1);
            }
            else
            {
                float devVal = contentTrans.childCount - 1;
                totalVal += 1 / devVal;
                horNorPosList.Add(totalVal);
            }

        }
    }

    void Update()
    {
        if (!isDraging)
        {
            mScrollRect.horizontalNormalizedPosition = Mathf.Lerp(mScrollRect.horizontalNormalizedPosition,
                horNorPosList[targetIndex], smoothing * Time.deltaTime);
        }
    }

    void initToggleList()
    {
        toggleList = new List<Toggle>();
        for (int i = 0; i < toggleGroupTrans.childCount; i++)
        {
            Toggle mToggle = toggleGroupTrans.GetChild(i).GetComponent<Toggle>();
            toggleList.Add(mToggle);
        }
    }

    void updateTargetIndex(int index)
    {
        targetIndex = index;
        targetHorNorPos = horNorPosList[targetIndex];
        updateToggle();
    }

    void updateToggle()
    {
        // If there are more pages than toggles, the toggles are left unchanged for the extra
        // pages.
        if (targetIndex >= toggleList.Count)
        {
            return;
        }
        for (int i = 0; i < toggleList.Count; i++)
        {
            Toggle mToggle = toggleList[i];
            mToggle.isOn = (i == targetIndex);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDraging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDraging = false;
        // A local copy, so the field changes only through updateTargetIndex.
        int targetIndex = this.targetIndex;
        // A positive value means the content was dragged toward a later page.
        float value = mScrollRect.horizontalNormalizedPosition - horNorPosList[targetIndex];
        // The threshold is one fifth of one page span, for example 0.05 with 4 pages. Smaller
        // drags snap back to the same page, and larger drags move exactly one page.
        if (Mathf.Abs(value) > (1f / (horNorPosList.Count * 1f)) / 5)
        {
            if (value > 0)
            {
                targetIndex++;
            }
            else
            {
                targetIndex--;
            }
            if (targetIndex < 0)
            {
                targetIndex = 0;
            }
            else if (targetIndex > horNorPosList.Count - 1)
            {
                targetIndex = horNorPosList.Count - 1;
            }
        }
      
        updateTargetIndex(targetIndex);
    }

    void OnLeftBtnClick()
    {
        // Clamped at the first page, so extra clicks do nothing.
        targetIndex--;
        if (targetIndex < 0)
        {
            targetIndex = 0;
        }
        updateTargetIndex(targetIndex);
    }

    void OnRightBtnClick()
    {
        targetIndex++;
        if (targetIndex >= horNorPosList.Count)
        {
            targetIndex = horNorPosList.Count - 1;
        }
        updateTargetIndex(targetIndex);
    }
}
