/*
 * Plays the entry animation once ad permission is granted, then tells ADManager it has finished.
 * Start waits frame by frame for the permission flag, then runs playAnim, which starts the Spine
 * clip and sets isStartAnimOver after a fixed 1.6 second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class Loading : MonoBehaviour
{
    private SkeletonGraphic startAnim;

    private void Awake()
    {
        startAnim = transform.Find("anim").GetComponent<SkeletonGraphic>();
    }

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitUntil(() =>
        {
            return ADManager.Instance.isRequestPermissionSucess;
        });

        StartCoroutine(playAnim());
    }




    private IEnumerator playAnim()
    {
        Spine.Animation anim = startAnim.AnimationState.Data.SkeletonData.FindAnimation("jinruyouxi");
        // If the clip is missing, the wait still runs, so the flag is set after 1.6 seconds either
        // way.
        if (anim != null)
        {
            startAnim.AnimationState.SetAnimation(0, anim, false);
        }

        yield return new WaitForSeconds(1.6f);

        ADManager.Instance.isStartAnimOver = true;
      
    }

}
