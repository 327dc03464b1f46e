/*
 * Pulses the ring image while enabled. From opaque white, it fades out over 0.8 seconds and back
 * in over 1 second, looping without end. The loop is killed on disable, so enabling again never
 * stacks two loops.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class FishQuan : MonoBehaviour
{
    private Image quanImg;
    private Sequence mSequence;
    private void Awake()
    {
        quanImg = gameObject.GetComponent<Image>();
    }
    private void OnEnable()
    {
        quanImg.color = Color.white;
        mSequence = DOTween.Sequence();
        mSequence.Append(quanImg.DOFade(0, 0.8f));
        mSequence.Append(quanImg.DOFade(1f, 1f));
        mSequence.SetLoops(-1);
        mSequence.SetEase(Ease.InQuad);
    }
    private void OnDisable()
    {
        if (mSequence != null)
        {
            mSequence.Kill();
        }
    }
}
