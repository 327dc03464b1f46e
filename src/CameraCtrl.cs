/*
 * Keeps the camera over a target in the X/Y plane. It listens to UpdateManager's OnLateUpdate only
 * while enabled, and on each late update copies the target's x and y while keeping its own z.
 */
using UnityEngine;
using DG.Tweening;

public class CameraCtrl : MonoBehaviour {

    public Transform targetTrans;
    private Transform curTrans;
    private float speed = 5f;
	
    void Awake()
    {
        curTrans = transform;
      
    }
    void OnEnable()
    {
        UpdateManager.Instance.OnLateUpdate += mLateUpdate;
    }
    void OnDisable()
    {
        UpdateManager.Instance.OnLateUpdate -= mLateUpdate;
    }
    void mLateUpdate () {
        if (targetTrans != null)
        {
            Vector3 newPos = new Vector3(targetTrans.position.x, targetTrans.position.y, curTrans.position.z);
            curTrans.position = newPos;
        }
    }
}
