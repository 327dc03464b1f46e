using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

/// <summary>
/// Plays the merge effect for the grid: two copies of the icon slide together, the spine burst
/// plays, then the object hides itself.
/// </summary>
public class FishComposeAnim : MonoBehaviour {

    // 中心左边的 icon
    private RectTransform iconLfet;

    // 中心右边的 icon
    private RectTransform iconRight;

    // 左边的 图标
    private Image iconLeftImg;

    // 右边的 图标
    private Image iconRightImg;

    // 动画的 物体
    private GameObject animSpineObj;

    // 动画的 spine 组建
    private SkeletonGraphic animSg;

    // 片化 的 时间
    private float time = 0.2f;

    // 片化 动画 播放结束的时候 调用
    private event TweenCallback callbackEvents;

    // 初始化 赋初值
    void Awake()
    {
        // 初始化 中心左边的图标
        Transform leftT = transform.Find("iconLeft");
        // Both children must exist under these names, or Awake throws on the lines that follow.
        Transform rightT = transform.Find("iconRight");

        iconLfet = leftT.GetComponent<RectTransform>();
        iconRight = rightT.GetComponent<RectTransform>();

        iconLeftImg = leftT.GetComponent<Image>();
        iconRightImg = rightT.GetComponent<Image>();

        // 设置鱼的原始大小
        iconLeftImg.SetNativeSize();
        iconRightImg.SetNativeSize();

        // 初始化 动画对象
        animSpineObj = transform.Find("anim").gameObject;
        animSg = animSpineObj.GetComponent<SkeletonGraphic>();
        // The spine object stays hidden until PlayAinm turns it on.
        animSpineObj.SetActive(false);
    }

    private void OnDisable()
    {
        if (mSequence != null)
        {
            // Killing without completing means the final callbacks do not run when the object is
            // disabled part way through.
            mSequence.Kill(false);
        }
    }

    // 片化的 时候 需要用到的 队列
    private Sequence mSequence;

    /// <summary>
    /// 播放 片化 动画 需要传入终止坐标 可选参数 当前鱼的 图片 以备 segment 一样的图片
    /// 下一个 鱼 的 图片   动画播放 结束 调用的 时间 
    /// </summary>
    public void PlayAinm(Vector3 tarPos,Sprite lastSprite = null, Sprite curSprite = null, TweenCallback OnPlayOver = null)
    {
        // Activated first so this pooled object counts as busy for GetFishComposeAnim.
        gameObject.SetActive(true);
        // 赋值 终止 位置
        transform.position = tarPos;

        // 如果 左右两边的 鱼 相同的话
        if (lastSprite!= null)
        {
            // Both halves show the sprite from before the merge; the curSprite argument is never
            // read.
            iconLeftImg.sprite = lastSprite;
            iconRightImg.sprite = lastSprite;
        }

        iconLeftImg.SetNativeSize();
        iconRightImg.SetNativeSize();

        iconLfet.gameObject.SetActive(true);
        iconRight.gameObject.SetActive(true);

        animSpineObj.SetActive(true);
 

        // 初始化 两个鱼的位置
        iconLfet.anchoredPosition = new Vector2(-100, 0);
        iconRight.anchoredPosition = new Vector2(100, 0);

        mSequence = DOTween.Sequence();
        // Asks for the animation's length so the hide step waits for it; falls back to 0.5 s if
        // the animation is not found.
        Spine.Animation animation = animSg.AnimationState.Data.SkeletonData.FindAnimation("yuhecheng");

        float duration = 0.5f;

        if (animation != null)
        {
            duration = animation.Duration;
        }

        // 左边的 鱼 向 中心 靠扰
        mSequence.Insert(0f, iconLfet.DOAnchorPosX(0, time).SetEase( Ease.InQuad));
        // 右边的 鱼 向 中心 靠扰
        mSequence.Insert(0f, iconRight.DOAnchorPosX(0, time).SetEase(Ease.InQuad));

        // The callback runs right after both icons meet at time 0.2 s. OnPlayOver runs here, at
        // the start of the burst rather than at its end.
        mSequence.AppendCallback(delegate
        {
            // 播放 出生动画 爆出泡泡的 动画
            GameManager.Instance.PlaySpineAnim(animSg, "yuhecheng", false);

            iconLfet.gameObject.SetActive(false);
            iconRight.gameObject.SetActive(false);

            // 播放 回调
            if (OnPlayOver != null)
            {
                OnPlayOver.Invoke();
            }
        });
        // The object hides itself only after the burst has had its full length, which frees it for
        // reuse.
        mSequence.AppendInterval(duration);
        mSequence.AppendCallback(delegate
        {
            gameObject.SetActive(false);
        });
    }

	
}
