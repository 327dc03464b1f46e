/*
 * Cycles spriteList at 30 frames per second on an Image or, if there is none, on a SpriteRenderer,
 * driven by UpdateManager's OnUpdate event while enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class FrameAnimation : MonoBehaviour
{
    public List<Sprite> spriteList;
    private int index = 0;
    private Image img;
    private SpriteRenderer sp;
    private float mDelta;
    private float frequency = 30;
    private float dur = 0.02f;
    // Start is called before the first frame update
    void Start()
    {
        // Overrides the 0.02 default: 30 per second gives about 0.033 seconds per frame. Until
        // Start runs, img and sp are null and SetSprite changes nothing.
        dur = 1f / frequency;
        img = GetComponent<Image>();
        sp = GetComponent<SpriteRenderer>();
    }
    private void OnEnable()
    {
        index = 0;
        UpdateManager.Instance.OnUpdate += mUpdate;
    }
    private void OnDisable()
    {
        UpdateManager.Instance.OnUpdate -= mUpdate;
    }
    private void mUpdate()
    {
        // An empty list shows nothing and the timer does not advance.
        if (spriteList.Count <= 0) return;
        mDelta += Time.deltaTime;
        if (mDelta >= dur)
        {
            // The timer resets to 0 rather than carrying the overshoot, so on slow frames the real
            // rate drops below 30.
            mDelta = 0;
            // Wrapping before use keeps the index in range even if spriteList shrinks; with 4
            // sprites, the order is 0, 1, 2, 3, 0.
            index = index % spriteList.Count;
            SetSprite(index);
            index++;
        }
    }
    private void SetSprite(int index)
    {
        // An Image takes precedence over a SpriteRenderer and is resized to each sprite.
        if (img != null)
        {
            img.sprite = spriteList[index];
            img.SetNativeSize();
            return;
        }
        if (sp != null)
        {
            sp.sprite = spriteList[index];
        }
    }
}
