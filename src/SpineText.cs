using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
public class SpineText : MonoBehaviour
{
    SkeletonAnimation sa;
    public SkeletonDataAsset sd;
    private void Awake()
    {
        sa = GetComponent<SkeletonAnimation>();
        sa.skeletonDataAsset = sd;
        // Rebuilds the skeleton from the newly assigned data asset; AnimationState is used on the
        // next line, so this must come first.
        sa.Initialize(true);
        sa.AnimationState.SetAnimation(0, "yu6", true);
    }
    IEnumerator Start()
    {
        yield return new WaitForSeconds(3);
        GameObject obj = Object.Instantiate(gameObject);
        // The copy keeps the animation but not this script, so it does not copy itself again.
        Destroy(obj.GetComponent<SpineText>());
        obj.transform.position = new Vector3(0,2,0);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
