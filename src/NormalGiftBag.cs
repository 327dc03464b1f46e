/*
 * Plays a box-opening sequence each time the object is enabled: a fall Spine animation for 1 s,
 * then an open animation for 1.55 s. After that, GameManager.BuyFishSuccess is called with the pit
 * number and level, and the object disables itself. pitIndex and level are read only in that last
 * step, 2.55 s after enabling.
 */
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NormalGiftBag : MonoBehaviour
{
    private RectTransform iconRectTrans;
    private Image iconImg;
    private Sequence mSequence;

    [HideInInspector]
    public int pitIndex;

    [HideInInspector]
    public int level;

    private GameObject fallAnimObj;
    private SkeletonGraphic fallAnim;
    float fallAnimDuration = 1f;

    private GameObject openAnimObj;
    private SkeletonGraphic openAnim;
    float openAnimDuration = 1.55f;

    private void Awake()
    {
        iconRectTrans = transform.Find("icon").GetComponent<RectTransform>();
        iconImg = iconRectTrans.GetComponent<Image>();
        iconImg.gameObject.SetActive(false);
       
        fallAnimObj = transform.Find("anim").gameObject;
        fallAnim = fallAnimObj.GetComponent<SkeletonGraphic>();
        // Both animation objects start hidden; enterAnim shows whichever one is playing.
        fallAnimObj.SetActive(false);

        openAnimObj = transform.Find("animOpen").gameObject;
        openAnim = openAnimObj.GetComponent<SkeletonGraphic>();
        openAnimObj.SetActive(false);
    }

    private void OnEnable()
    {
        enterAnim();
    }

    private void OnDisable()
    {
        // Stops the sequence when the box is disabled early, so the fish is not granted
        // afterwards, and hides the open animation, so a restart shows the fall alone.
        if (mSequence != null)
        {
            mSequence.Kill(false);
        }
        openAnimObj.SetActive(false);
    }

    private void enterAnim()
    {
        fallAnimObj.SetActive(true);
        GameManager.Instance.PlaySpineAnim(fallAnim, "baoxiangdiaoluo", false);
     
        mSequence = DOTween.Sequence();
        mSequence.AppendInterval(fallAnimDuration);

        mSequence.AppendCallback(() =>
        {
            fallAnimObj.SetActive(false);
            openAnimObj.SetActive(true);
            GameManager.Instance.PlaySpineAnim(openAnim, "kaiqiyuzhong", false);
        });


        
        mSequence.AppendInterval(openAnimDuration);
        mSequence.AppendCallback(() =>
        {
            GameManager.Instance.BuyFishSuccess(pitIndex + 1, level);
            openAnimObj.SetActive(false);
            // Disabling runs OnDisable, which kills this sequence from inside its own last
            // callback; no steps remain, so nothing is skipped.
            gameObject.SetActive(false);
        });
    }
}
