/*
 * A gift box sitting in a pit. On enable it sets its level to maxFishLv minus 5, at least 1, and
 * its pit index from the parent's name. A click plays the opening animation; 0.85s later the box
 * hides, passes 0 for its pit, and opens SpecialFishBoxPanel with that level. The static isOpening
 * is shared by every box, so only one can open at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections;

public class SpecialGiftBagItem : MonoBehaviour
{

    private Button specialGiftBtn;
    private SkeletonGraphic anim;

    [HideInInspector]
    public int pitIndex;
    [HideInInspector]
    public int level = 1;
    private static bool isOpening = false;//监测上一个是否开启完毕

    private void Awake()
    {
        specialGiftBtn = transform.GetComponent<Button>();
        specialGiftBtn.onClick.AddListener(OnSpecialGiftBtnClick);
        anim = transform.Find("Anim").GetComponent<SkeletonGraphic>();
    }

    private void OnEnable()
    {
        // For example, maxFishLv 9 gives level 4, and maxFishLv 4 gives level 1.
        level = Utils.CurPlayerInfo.maxFishLv - 5;
        if (level <= 1)
        {
            level = 1;
        }
        int pitNum;
        // A parent named "3" gives pitIndex 2. If parsing fails, pitIndex keeps its previous value
        // and an error is logged.
        bool value = int.TryParse(transform.parent.gameObject.name, out pitNum);
        if (value)
        {
            pitIndex = pitNum - 1;
        }
        else
        {
            Debug.LogError("SpecialGiftBagItem.OnEnable: pitNum有误··" + transform.parent.gameObject.name);
        }

        StartCoroutine("playInitAnim");
    }

    //播放静止态
    IEnumerator playInitAnim()
    {
        yield return new WaitForEndOfFrame();
        GameManager.Instance.PlaySpineAnim(anim, "jingzhi", true);
    }

    void OnSpecialGiftBtnClick()
    {
        if (!isOpening)
        {
            isOpening = true;
            //播放礼物宝箱开启动画  再弹出礼物面板
            GameManager.Instance.PlaySpineAnim(anim, "kaiqi", false);
            // Invoke is called by method name, so renaming OnBoxOpen breaks this call.
            Invoke("OnBoxOpen", 0.85f);
        }
    }

    void OnBoxOpen()
    {
        gameObject.SetActive(false);
        GameManager.Instance.SetCurFishsInPit(pitIndex + 1, 0);

        //开启面板
        SpecialFishBoxPanel specialFishBoxPanel = UIManager.Instance.PushPanel(UIPanelType.SpecialFishBoxPanel) as SpecialFishBoxPanel;
        specialFishBoxPanel.SetInfo(level);

        // The shared flag is cleared only after the panel is pushed, which lets the next box open.
        isOpening = false;
    }
}
