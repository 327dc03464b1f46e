/*
 * Drops a pooled coin. Each time the object is enabled it is placed at a random x between the two
 * start markers, at the left marker's height, then tweened down and returned to ObjectPools when
 * the tween ends.
 */
using DG.Tweening;
using UnityEngine;

public class CoinsFalling : MonoBehaviour {

    /// <summary>
    /// 起始位置
    /// </summary>
    public Transform leftStarTrans;
    public Transform rightStarTrans;

    /// <summary>
    /// 结束位置
    /// </summary>
    public Transform overTrans;

    void OnEnable() {
        Vector3 startPos = new Vector3(Random.Range(leftStarTrans.position.x, rightStarTrans.position.x), leftStarTrans.position.y,0);
        this.transform.position = startPos;
        // The target is the world-space gap from start to overTrans, used as a local Y value.
        // InCubic easing makes the fall speed up over its 3 seconds.
        this.transform.DOLocalMoveY(overTrans.position.y - startPos.y,3).SetEase(Ease.InCubic).OnComplete(()=> {
            ObjectPools.GetInstance().DestoryObject2(gameObject);
        });
    }

    private void OnDisable() {
        Vector3 startPos = new Vector3(Random.Range(leftStarTrans.position.x, rightStarTrans.position.x), leftStarTrans.position.y, 0);
        this.transform.position = startPos;
    }

}
