/*
 * Keeps a fish trailing its target at a random offset fixed in Awake. Each LateUpdate, while a
 * fight runs, it eases the fish's facing and its Rigidbody2D position toward the target.
 */
using UnityEngine;

public class FishGroupMove : MonoBehaviour
{
    public Transform targetTrans;

    private Rigidbody2D mRigibody2d;
    private float rotateSpeed = 4f;

    [HideInInspector] public Vector3 offsetPos = Vector3.zero;
    private float moveSpeed = 5f;

    void Awake()
    {
        mRigibody2d = GetComponent<Rigidbody2D>();
        float xx = Random.Range(-2.8f, 2.8f);
        float yy = Random.Range(-2.2f, 2.2f);
        // A point in the unit circle is scaled per axis, so the offset stays within ±2.8 on x and
        // ±2.2 on y for the object's lifetime.
        offsetPos = Random.insideUnitCircle * new Vector2(xx, yy);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void LateUpdate()
    {
        if (targetTrans != null && GameManager.Instance.isFight)
        {
            this.transform.up = Vector3.Lerp(this.transform.up, targetTrans.up, rotateSpeed * Time.deltaTime);
            // The offset is subtracted in world space, so it does not turn with the target.
            Vector3 pos = targetTrans.transform.position - offsetPos;
            Vector3 movePos = this.transform.position;
            movePos = Vector3.Lerp(movePos, pos, moveSpeed * Time.deltaTime);
            mRigibody2d.MovePosition(movePos);
        }
    }
}
