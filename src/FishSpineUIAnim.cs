/*
 * Plays a fish's looping Spine UI animation, named "yu" plus fishLv, on the anim child. If no
 * asset is set, Awake gives the graphic the first asset of GameRoot's skeletonDataAssetList.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Spine;

/// <summary>
/// 鱼Spine UI动画
/// </summary>
public class FishSpineUIAnim : MonoBehaviour
{
    private GameObject fishAnimObj;
    private SkeletonGraphic fishAnim;
    [HideInInspector]
    public int fishLv = 1;
    private void Awake()
    {
        fishAnimObj = transform.Find("anim").gameObject;
        fishAnim = transform.Find("anim").GetComponent<SkeletonGraphic>();
        if (fishAnim.skeletonDataAsset == null)
        {
            fishAnim.skeletonDataAsset = GameRoot.Instance.skeletonDataAssetList[0];
        }
    }
    private void OnEnable()
    {

    }
    void Start()
    {

    }
    /// <summary>
    /// 播放动画
    /// </summary>
    public void playAnim()
    {
        // For fishLv 3, the animation sought is "yu3".
        string curFishAnimName = "yu" + fishLv.ToString();
        fishAnimObj.SetActive(true);
        Spine.Animation Anim = fishAnim.AnimationState.Data.SkeletonData.FindAnimation(curFishAnimName);
        // When the loaded skeleton lacks the animation, the asset at index fishLv (not fishLv − 1)
        // is loaded, falling back to index 0 when that slot is null. Initialize(true) then
        // rebuilds the graphic with the new asset.
        if (Anim == null)
        {
            fishAnim.skeletonDataAsset = GameRoot.Instance.skeletonDataAssetList[fishLv];
            if (GameRoot.Instance.skeletonDataAssetList[fishLv] == null)
            {
                fishAnim.skeletonDataAsset = GameRoot.Instance.skeletonDataAssetList[0];
            }
            fishAnim.Initialize(true);
        }
        Anim = fishAnim.AnimationState.Data.SkeletonData.FindAnimation(curFishAnimName);
        // If the animation is still missing after the swap, this only logs, with the name of the
        // object three parents up.
        if (Anim != null)
        {
            fishAnim.AnimationState.SetAnimation(0, curFishAnimName, true);
        }
        else Debug.Log(transform.parent.parent.parent.name + "        animName: " + curFishAnimName);
    }

}
