/*
 * Plays a fish's Spine skeleton animation chosen by its level. init must run first: it caches the
 * sibling icon and the child "anim", and gives the skeleton the first asset in GameRoot's list if
 * it has none. playAnim hides the icon and plays the animation named after fishLv once. If the
 * current skeleton lacks that animation, it swaps in the level's asset first.
 */
using UnityEngine;

//管理鱼的骨骼动画
public class FishSpineAnim : MonoBehaviour
{
    private GameObject icon;
    private GameObject fishAnimObj;
    private Spine.Unity.SkeletonAnimation fishAnim;
    [HideInInspector] public int fishLv = 1;

    public void init()
    {
        icon = transform.parent.Find("icon").gameObject;
        fishAnimObj = transform.Find("anim").gameObject;
        fishAnim = transform.Find("anim").GetComponent<Spine.Unity.SkeletonAnimation>();
        if (fishAnim.skeletonDataAsset == null)
        {
            fishAnim.skeletonDataAsset = GameRoot.Instance.skeletonDataAssetList[0];
            fishAnim.Initialize(true);
        }
    }

    public void playAnim()
    {
        // For example, fishLv 3 gives "yu3".
        string name = "yu" + fishLv.ToString();

        icon.SetActive(false);

        Spine.Animation anim = fishAnim.AnimationState.Data.SkeletonData.FindAnimation(name);
        if (anim == null)
        {
            // fishLv indexes the asset list directly, so it must be below the list's length. A
            // null entry falls back to entry 0.
            fishAnim.skeletonDataAsset = GameRoot.Instance.skeletonDataAssetList[fishLv];
            if (GameRoot.Instance.skeletonDataAssetList[fishLv] == null)
            {
                fishAnim.skeletonDataAsset = GameRoot.Instance.skeletonDataAssetList[0];
            }

            fishAnim.Initialize(true);
        }

        anim = fishAnim.AnimationState.Data.SkeletonData.FindAnimation(name);
        if (anim != null)
        {
            fishAnim.AnimationState.SetAnimation(0, name, false);
        }
        else
        {
            // The log names the object three parents up, so this object must sit at least three
            // levels deep.
            Debug.Log(transform.parent.parent.parent.name + "        animName: " + name);
        }
    }
}
