/*
 * Drops pooled coin objects during the five-times profit period. GameManager's start and stop
 * events for that period start and stop a coroutine. Until stopped, the coroutine takes a copy of
 * coinsPrefab from ObjectPools, parents it under coinsParent and waits a random 0.2–0.5 seconds
 * before the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using DG.Tweening;
using Spine.Unity;
/// <summary>
/// 五倍金币抛洒管理类
/// </summary>
public class FiveMultipleCoinsFallingManager : MonoBehaviour
{
    private GameObject animObj;
    private SkeletonGraphic sg;
    public GameObject coinsPrefab;
    public Transform coinsParent;

    private void Awake()
    {
        // The prefab is a hidden scene template; each spawned copy is activated on its own.
        coinsPrefab.SetActive(false);
        animObj = transform.Find("anim").gameObject;
        sg = animObj.GetComponent<SkeletonGraphic>();
        animObj.SetActive(false);
    }
    private void playAnim()
    {
        animObj.SetActive(true);
        var SkeletonAnimation = sg.AnimationState.Data.SkeletonData.FindAnimation("dahuojian");
        if (SkeletonAnimation != null)
        {
            sg.AnimationState.SetAnimation(0, SkeletonAnimation, false);
        }
    }
    private void OnEnable()
    {
        GameManager.Instance.OnStartFiveMultipleProfitEvent += startCreateCoinsFalling;
        GameManager.Instance.OnStopFiveMultipleProfitEvent += stopCreateCoinsFalling;
    }
    private void OnDisable()
    {
        GameManager.Instance.OnStartFiveMultipleProfitEvent -= startCreateCoinsFalling;
        GameManager.Instance.OnStopFiveMultipleProfitEvent -= stopCreateCoinsFalling;
    }
    IEnumerator createCoinsFalling()
    {
        while (true)
        {
            GameObject coinsObj = ObjectPools.GetInstance().SwpanObject2(coinsPrefab);
            // worldPositionStays false keeps the prefab's local layout under coinsParent.
            coinsObj.transform.SetParent(coinsParent, false);
            coinsObj.SetActive(true);
            float time = UnityEngine.Random.Range(0.2f, 0.5f);
            yield return new WaitForSeconds(time);
        }
    }
    /// <summary>
    /// 开始创建金币动画
    /// </summary>
    private void startCreateCoinsFalling()
    {
        // Started by name so that StopCoroutine with the same name can stop it.
        StartCoroutine("createCoinsFalling");
    }
    /// <summary>
    /// 结束创建金币动画
    /// </summary>
    private void stopCreateCoinsFalling()
    {
        StopCoroutine("createCoinsFalling");
    }
}
