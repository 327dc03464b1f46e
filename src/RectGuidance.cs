/*
 * Points the tutorial mask at one Image. Init hands the target to GuidanceEventPenetrate, moves
 * the hand to the target's world position and loops the named Spine animation on it. With a null
 * or empty name, the hand is hidden instead.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导遮罩：只让目标区域接收点击，手指动画放在目标上
/// </summary>
public class RectGuidance : MonoBehaviour
{
    private GuidanceEventPenetrate eventPenetrate;
    private GameObject handObj;
    private SkeletonGraphic handAnim;

    private void Awake()
    {
        eventPenetrate = gameObject.GetComponent<GuidanceEventPenetrate>();
        handObj = transform.Find("hand").gameObject;
        handAnim = handObj.GetComponent<SkeletonGraphic>();
    }

    /// <summary>
    /// 指向目标 anim为空时不显示手指
    /// </summary>
    public void Init(Image target, string anim)
    {
        eventPenetrate.SetTargetImage(target);

        handObj.transform.position = target.rectTransform.position;
        handObj.SetActive(!string.IsNullOrEmpty(anim));
        if (handObj.activeSelf)
        {
            GameManager.Instance.PlaySpineAnim(handAnim, anim, true);
        }
    }
}
