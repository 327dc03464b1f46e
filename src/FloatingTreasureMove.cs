/*
 * Moves the chest back and forth along a closed loop of path points, built in Awake from
 * pathTrans's children plus the first point again.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 漂浮宝箱移动
/// </summary>
public class FloatingTreasureMove : MonoBehaviour
{
    public Transform pathTrans;
    private Vector3[] wayPoints;
    private float time = 8;
    private Tweener pathTween;
    private void Awake()
    {
        // With 3 children the points are child0, child1, child2, child0, so the path ends where it
        // starts.
        wayPoints = new Vector3[pathTrans.childCount + 1];
        for (int i = 0; i < pathTrans.childCount; i++)
        {
            wayPoints[i] = pathTrans.GetChild(i).localPosition;
        }
        wayPoints[pathTrans.childCount] = pathTrans.GetChild(0).localPosition;
    }
    private void OnEnable()
    {
        // One pass takes 8 seconds at constant speed; Yoyo loops then run it backwards and
        // forwards without end.
        pathTween = transform.DOLocalPath(wayPoints, time, PathType.Linear, PathMode.Full3D, 10).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }
    private void OnDisable()
    {
        // The next enable starts a new path, so this one stops here.
        pathTween.Kill();
    }
}
