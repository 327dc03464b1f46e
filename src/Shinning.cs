/*
 * On enable, fades the image up to fadeValue and back to zero, loopCount times, then deactivates
 * the object. Disabling kills the tween and resets the image to its original color at zero alpha.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Shinning : MonoBehaviour
{
    private Image mImage;
    private Color mColor;
    public int loopCount = 2;
    public float fadeValue = 1;
    public float time = 0.3f;


    private Sequence mSequence;

    void Awake()
    {
        mImage = GetComponent<Image>();
        Color color = mImage.color;
        mColor = new Color(color.r, color.g, color.b, 0);

    }

    void OnEnable()
    {
        mSequence = DOTween.Sequence();
        mSequence.AppendInterval(0.1f);
        mSequence.Append(mImage.DOFade(fadeValue, time).SetEase(Ease.InQuad));
        mSequence.Append(mImage.DOFade(0, time).SetEase(Ease.OutQuad));
        // The interval repeats in each loop: with the defaults that is 0.1+0.3+0.3 = 0.7s per
        // loop, 1.4s in all.
        mSequence.SetLoops(loopCount).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    void OnDisable()
    {
        if (mSequence != null)
        {
            mSequence.Kill();
        }
        mImage.color = mColor;
    }
}
