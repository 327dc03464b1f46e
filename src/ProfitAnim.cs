/*
 * Plays a coin-burst reward animation with the child objects of this transform. Awake collects the
 * children once; PlayAnim scatters them, then flies each one in turn to targetTrans, hiding it
 * there and pulsing the target. A final callback resets every child, restores the target scale and
 * runs the optional callBack.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ProfitAnim : MonoBehaviour
{
    private List<Transform> allChildTransList;

    public Transform targetTrans;

    /// <summary>
    /// The scatter radius, in anchored-position units.
    /// </summary>
    public float mRadius = 125;

    private Sequence mSequence;

    public bool isJinBi;

    private void Awake()
    {
        allChildTransList = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            allChildTransList.Add(child);
        }
    }

    public void PlayAnim(Action callBack = null)
    {
        SoundManager.Instance.PlaySound("getCoins", false);
        mSequence = DOTween.Sequence();
        // Flights are staggered: the first starts at 0.2s, and each next one starts 0.08–0.12s
        // later.
        float insertVal = 0.2f;
        for (int i = 0; i < allChildTransList.Count; i++)
        {
            Transform child = allChildTransList[i];
            child.gameObject.SetActive(true);
            // Every child scatters at time 0 to a random point inside the radius, taking 0.15s.
            mSequence.Insert(0, child.GetComponent<RectTransform>().DOAnchorPos(UnityEngine.Random.insideUnitCircle * mRadius, 0.15f));
            mSequence.Insert(insertVal, child.DOMove(targetTrans.position, UnityEngine.Random.Range(0.4f, 0.5f)).SetEase(Ease.InQuad).OnComplete(() =>
            {
                child.gameObject.SetActive(false);
                // The playing sequence takes no more tweens, so the pulse runs in its own.
                DOTween.Sequence().Append(targetTrans.DOScale(Vector3.one * 1.5f, 0.1f)).Append(targetTrans.DOScale(Vector3.one, 0.1f));
            }));
            insertVal += UnityEngine.Random.Range(0.08f, 0.12f);
        }
        // The reset callback runs 0.1s after the last flight ends.
        mSequence.AppendInterval(0.1f);
        mSequence.AppendCallback(() =>
        {
            for (int i = 0; i < allChildTransList.Count; i++)
            {
                Transform child = allChildTransList[i];
                child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                child.gameObject.SetActive(false);
                targetTrans.localScale = Vector3.one;
            }
            if (callBack != null)
            {
                callBack();
            }
            if (mSequence != null)
            {
                mSequence.Kill();
            }
        });
    }

    private void OnDisable()
    {

    }
}
