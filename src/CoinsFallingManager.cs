/*
 * Runs the coin shower for the free speed-up. While enabled it listens to GameManager's start and
 * stop events. Start plays the dahuojian Spine clip and begins a coroutine that spawns pooled
 * coins every 0.2 to 0.5 seconds. Stop halts that coroutine.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CoinsFallingManager : MonoBehaviour {
    private GameObject animObj;
    private SkeletonGraphic sg;


    /// <summary>
    /// 落下的金币的预制体
    /// </summary>
    public GameObject coinsPrefab;
    /// <summary>
    /// 金币的父节点
    /// </summary>
    public Transform coinsParent;

    private void Awake() {
        coinsPrefab.SetActive(false);
        animObj = transform.Find("anim").gameObject;
        sg = animObj.GetComponent<SkeletonGraphic>();
        animObj.SetActive(false);
    }

    private void playAnim() {
        animObj.SetActive(true);
        // Looks the clip up by name and plays it once on track 0. If the skeleton has no such
        // clip, the object is shown with no animation set.
        Spine.Animation ani = sg.AnimationState.Data.SkeletonData.FindAnimation("dahuojian");
        if (ani != null) {
            sg.AnimationState.SetAnimation(0, ani, false);
        }
    }



    private void OnEnable() {
        GameManager.Instance.OnStartFreeQuickEvent += startCreateCoinsFalling;
        GameManager.Instance.OnStopFreeQuickEvent += stopCreateCoinsFalling;
    }
    private void OnDisable() {
        GameManager.Instance.OnStartFreeQuickEvent -= startCreateCoinsFalling;
        GameManager.Instance.OnStopFreeQuickEvent -= stopCreateCoinsFalling;
    }

    IEnumerator createCoinsFalling() {
        while (true) {
            GameObject coinsObj = ObjectPools.GetInstance().SwpanObject2(coinsPrefab);
            // The coin is parented before SetActive(true), so CoinsFalling.OnEnable places it
            // already under coinsParent.
            coinsObj.transform.SetParent(coinsParent,false);
            coinsObj.SetActive(true);
            float time = Random.Range(0.2f, 0.5f);
            yield return new WaitForSeconds(time);
        }
    }


    private void startCreateCoinsFalling() {

        playAnim();

        StartCoroutine("createCoinsFalling");
    }
    private void stopCreateCoinsFalling() {
        // StopCoroutine with a string only stops coroutines started by that same name, which is
        // why StartCoroutine also uses the name.
        StopCoroutine("createCoinsFalling");
    }
}
