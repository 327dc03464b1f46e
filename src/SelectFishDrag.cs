/*
 * Builds a horizontal fish carousel with one clone of a hidden template for each FishDataInfo
 * entry, and padding that lets the end items be centered. The code treats list position i as fish
 * level i+1. On drag end it snaps to the nearest item. updateInfo then jumps the scroll, shrinks
 * the previous item, enlarges the current one, and fills the detail texts. It shows the animation
 * and enables the choose button only for unlocked levels. Choosing pops the panel and stores
 * targetIndex+1 as the selected level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectFishDrag : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private ScrollRect fishScrollRect;
    private Transform contentTrans;
    private List<float> horNorPosList;
    private int targetIndex = 0;
    private float targetHorNorPos;

    private GameObject fishItemPrefab;
    private List<GameObject> fishItemList;
    private HorizontalLayoutGroup mHorLayGroup;

    private Text levelText;
    private Text nameText;
    private Text speedText;
    private Text yinLiText;
    private Text buffText;

    private GameObject chooseBtn;
    private Image chooseBtnImg;

    public Material grayMaterial;

    private void Awake()
    {
        Transform chooseFishPanelTrans = transform.parent;
        fishScrollRect = gameObject.GetComponent<ScrollRect>();
        contentTrans = transform.Find("view/Content");
        fishItemPrefab = chooseFishPanelTrans.Find("fishItem").gameObject;
        // The template is hidden, so only its active clones show in the list.
        fishItemPrefab.SetActive(false);

        levelText = chooseFishPanelTrans.Find("levelText").GetComponent<Text>();
        nameText = chooseFishPanelTrans.Find("nameText").GetComponent<Text>();
        speedText = chooseFishPanelTrans.Find("speedText").GetComponent<Text>();
        yinLiText = chooseFishPanelTrans.Find("yinLiText").GetComponent<Text>();
        buffText = chooseFishPanelTrans.Find("buffText").GetComponent<Text>();
        chooseBtn = chooseFishPanelTrans.Find("chooseBtn").gameObject;
        chooseBtnImg = chooseBtn.GetComponent<Image>();
        chooseBtn.GetComponent<Button>().onClick.AddListener(OnChooseBtnClick);

        initLayoutGroupPadd();
        initFish();
        // This must run after initFish, because it counts the Content children that initFish
        // creates.
        initHorNorPosList();
    }

    void initLayoutGroupPadd()
    {
        mHorLayGroup = contentTrans.GetComponent<HorizontalLayoutGroup>();
        RectTransform mCanvasRect = GameRoot.Instance.transform.Find("Canvas").GetComponent<RectTransform>();
        float canvasRectWidth = mCanvasRect.rect.width;
        // Half the canvas width minus 60 on each side: a 1080-wide canvas gives padding 480 and
        // spacing 430.
        float paddingVal = canvasRectWidth / 2 - 60; ;
        mHorLayGroup.padding.left = Mathf.RoundToInt(paddingVal);
        mHorLayGroup.padding.right = Mathf.RoundToInt(paddingVal);
        mHorLayGroup.spacing = Mathf.RoundToInt(paddingVal) - 50;
    }

    void initFish()
    {
        fishItemList = new List<GameObject>();
        foreach (KeyValuePair<string, FishData> item in ExternalDataManager.FishDataInfo)
        {
            GameObject ui = GameObject.Instantiate(fishItemPrefab);
            ui.transform.SetParent(contentTrans, false);
            ui.SetActive(true);
            fishItemList.Add(ui);
            Image icon = ui.transform.Find("item/icon").GetComponent<Image>();
            icon.sprite = GameRoot.Instance.fishSprites[item.Value.level - 1];
            icon.SetNativeSize();

            FishSpineUIAnim spineAnim = ui.transform.Find("item/animObj").GetComponent<FishSpineUIAnim>();
            spineAnim.fishLv = item.Value.level;
            // Every item starts its animation here, but updateLockFish hides them all, and only
            // updateInfo shows the current one again.
            spineAnim.playAnim();
        }
    }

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

    void updateLockFish()
    {
        for (int i = 0; i < fishItemList.Count; i++)
        {
            Transform itemTrans = fishItemList[i].transform;
            Image icon = itemTrans.Find("item/icon").GetComponent<Image>();
            GameObject lockObj = itemTrans.Find("item/lock").gameObject;
            GameObject animObj = itemTrans.transform.Find("item/animObj").gameObject;
            // Every animObj is hidden first; only updateInfo turns the current one back on.
            animObj.SetActive(false);
            // Levels above maxFishLv are locked: the icon turns black and the lock shows.
            if (i + 1 <= Utils.CurPlayerInfo.maxFishLv)
            {
                icon.color = Color.white;
                lockObj.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                lockObj.SetActive(true);
            }
        }
    }

    void OnEnable()
    {
        updateLockFish();
        // selectFishLevel is 1-based, so level 3 selects index 2.
        updateInfo(Utils.CurPlayerInfo.selectFishLevel - 1);
    }

    void Start()
    {
        StartCoroutine(Start2());
    }

    IEnumerator Start2()
    {
        // Applied again after the frame ends, so the normalized position set in updateInfo holds
        // once layout has settled.
        yield return new WaitForEndOfFrame();
        updateInfo(Utils.CurPlayerInfo.selectFishLevel - 1);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        int targetIndex = 0;
        // A nearest-point search. For example, with 5 items at 0, 0.25, 0.5, 0.75 and 1, a release
        // at 0.6 picks index 2. Because the test is strict, ties keep the lower index.
        float targetMinVal = Mathf.Abs(fishScrollRect.horizontalNormalizedPosition - horNorPosList[0]);
        for (int i = 1; i < horNorPosList.Count; i++)
        {
            float tempVal = Mathf.Abs(fishScrollRect.horizontalNormalizedPosition - horNorPosList[i]);
            if (tempVal < targetMinVal)
            {
                targetIndex = i;
                targetMinVal = tempVal;
            }
        }
        updateInfo(targetIndex);
    }

    void updateInfo(int index)
    {
        // The previous index is read before it is overwritten, so the item being left can be
        // reset. When index equals it, the same item is reset and then restored to the selected
        // state below.
        int lastIndex = targetIndex;

        targetIndex = index;
        targetHorNorPos = horNorPosList[index];
        // Jumps straight to the position, with no easing.
        fishScrollRect.horizontalNormalizedPosition = targetHorNorPos;

        GameObject lastUI = fishItemList[lastIndex].transform.Find("item").gameObject;
        lastUI.transform.localScale = Vector3.one * 0.9f;
        GameObject lastIcon = lastUI.transform.Find("icon").gameObject;
        GameObject lastanimObj = lastUI.transform.Find("animObj").gameObject;
        lastIcon.SetActive(true);
        lastanimObj.SetActive(false);

        GameObject curUI = fishItemList[targetIndex].transform.Find("item").gameObject;
        curUI.transform.localScale = Vector3.one * 1f;

        GameObject curIcon = curUI.transform.Find("icon").gameObject;
        GameObject curAnimObj = curUI.transform.Find("animObj").gameObject;


        // The key is the level string, index+1.
        FishData fishInfo = ExternalDataManager.FishDataInfo[(index + 1).ToString()];
        levelText.text = "Lv." + fishInfo.level.ToString();
        nameText.text = fishInfo.name;
        speedText.text = "速度+" + fishInfo.speed.ToString();
        yinLiText.text = "引力+" + fishInfo.gravitation.ToString();
        buffText.text = fishInfo.additionalInfo;
        // For a locked level the static icon stays and the button turns gray. With raycastTarget
        // off the image receives no pointer events, so the button can't be clicked.
        if (index + 1 <= Utils.CurPlayerInfo.maxFishLv)
        {
            curIcon.SetActive(false);
            curAnimObj.SetActive(true);
            chooseBtnImg.material = null;
            chooseBtnImg.raycastTarget = true;
        }
        else
        {
            chooseBtnImg.material = grayMaterial;
            chooseBtnImg.raycastTarget = false;
        }
    }

    void OnChooseBtnClick()
    {
        UIManager.Instance.PopPanel();
        GameManager.Instance.SetSelectFishLv(targetIndex + 1);
    }

}
