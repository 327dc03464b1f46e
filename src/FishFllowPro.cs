/*
 * Steers one small follower fish toward a target transform while it keeps its distance from the
 * rest of its group. On enable it takes its scale from its FllowGroup, registers in the group's
 * list and hooks mLateUpdate onto UpdateManager's late update; disable undoes these steps. While a
 * fight runs, each late update combines a pull toward the target with a push away from nearby
 * members and their averaged movement. Drive then turns the fish and moves it along its local up
 * axis.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishFllowPro : MonoBehaviour
{
    private GameObject icon;
    private GameObject deathAnimObj;
    private Spine.Unity.SkeletonAnimation deathAnim;
    [HideInInspector] public bool isDeath = false;
    public Transform parent;
    [HideInInspector] private FllowGroup fllowGroup;
    private const float minMoveCheck = 0.05f;
    public FightFish fightFish;
    public Transform targetTrans;
    [HideInInspector] public Transform curTrans;
    private float tgtSpeed;
    private float speed;
    private float currentSpeed;
    private float keepDistance = 0.6f;
    private float keepWeight = 0.85f;
    public float targetWeight = 1.5f;
    public float moveWeight = 0.5f;
    public Vector2 movement = Vector2.zero;
    public float moveSpeed = 3.5f;
    private float rotateSpeed = 10f;
    private List<FishFllowPro> fishFllowProList;
    /// <summary>
    /// Members found within keepDistance at the last full scan. They are reused between scans so
    /// the whole group is not checked every frame.
    /// </summary>
    private List<FishFllowPro> InDisFllowProList;
    private float lastCheckTime = 0f;
    /// <summary>
    /// A full neighbour scan happens at most once every checkTime seconds of real time.
    /// </summary>
    private float checkTime = 0.8f;

    void Awake()
    {
        curTrans = this.transform;

        // parent must be assigned before Awake, because the group, and through it the scale and
        // the member list, come from it.
        fllowGroup = parent.GetComponent<FllowGroup>();

        icon = curTrans.Find("icon").gameObject;
        deathAnimObj = curTrans.Find("deathAnim").gameObject;
        deathAnim = deathAnimObj.GetComponent<Spine.Unity.SkeletonAnimation>();
        deathAnimObj.SetActive(false);

        fishFllowProList = fllowGroup.fishFllowProList;
        InDisFllowProList = new List<FishFllowPro>();
    }

    void OnEnable()
    {
        isDeath = false;

        icon.SetActive(true);
        // Scale is re-applied on every enable, so a reused fish picks up the group's current
        // value.
        transform.localScale = new Vector3(fllowGroup.smallFishScaleValue, fllowGroup.smallFishScaleValue, 1);

        fllowGroup.AddFishFllow(this);
        UpdateManager.Instance.OnLateUpdate += mLateUpdate;
    }

    void Start()
    {
    }

    void OnDisable()
    {
        fllowGroup.removeFishFllow(this);
        deathAnimObj.SetActive(false);
        UpdateManager.Instance.OnLateUpdate -= mLateUpdate;
    }

    /// <summary>
    /// This only swaps the visuals and sets isDeath. mLateUpdate does not check isDeath, so the
    /// fish keeps moving.
    /// </summary>
    public void PlayDeathAnim()
    {
        isDeath = true;
        icon.SetActive(false);
        deathAnimObj.SetActive(true);
        GameManager.Instance.PlaySpineAnim(deathAnim, "xiaoyusiwan", false);
    }

    public void mLateUpdate()
    {
        if (!GameManager.Instance.isFight)
        {
            return;
        }

        // The pull toward the target has length targetWeight and shrinks linearly inside
        // targetCloseDistance. For example, at distance 1.05 with a close distance of 2.1, the
        // pull 1.5 is halved to 0.75.
        Vector2 dirToTarget = targetTrans.position - curTrans.position;
        Vector2 direction = dirToTarget.normalized * targetWeight;
        if (dirToTarget.magnitude < fllowGroup.targetCloseDistance)
        {
            direction *= dirToTarget.magnitude / fllowGroup.targetCloseDistance;
        }

        direction += GetGroupMovement();

        speed = fllowGroup.fishSpeed * 1f;
        Drive(direction, speed);
    }

    /// <summary>
    /// Every checkTime seconds this rescans the whole group and caches the members within
    /// keepDistance. Between scans only the cached members are rechecked, so a fish that drifts
    /// into range is ignored until the next scan. The push grows as a neighbour gets closer: at
    /// 0.15 apart with keepDistance 0.6, it is 1 − 0.25 = 0.75 along the away direction.
    /// </summary>
    private Vector2 GetGroupMovement()
    {
        Vector2 dir;
        Vector2 force = Vector2.zero;
        Vector2 mov = Vector2.zero;

        if (Time.realtimeSinceStartup - lastCheckTime > checkTime)
        {
            lastCheckTime = Time.realtimeSinceStartup;
            InDisFllowProList.Clear();
            for (int i = 0; i < fishFllowProList.Count; i++)
            {
                FishFllowPro fish = fishFllowProList[i];
                GameObject go = fish.gameObject;
                if (!go.Equals(this.gameObject))
                {
                    float dis = Vector2.Distance(this.curTrans.position, fish.curTrans.position);
                    if (dis < keepDistance)
                    {
                        dir = curTrans.position - fish.curTrans.position;
                        force += dir.normalized * (1f - dir.magnitude / keepDistance);
                        mov += fish.movement;
                        InDisFllowProList.Add(fish);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < InDisFllowProList.Count; i++)
            {
                FishFllowPro fish = InDisFllowProList[i];
                GameObject go = fish.gameObject;
                if (!go.Equals(this.gameObject))
                {
                    float dis = Vector2.Distance(this.curTrans.position, fish.curTrans.position);
                    if (dis < keepDistance)
                    {
                        dir = curTrans.position - fish.curTrans.position;
                        force += dir.normalized * (1f - dir.magnitude / keepDistance);
                        mov += fish.movement;
                    }
                }
            }
        }

        // Both sums are normalized before weighting, so neighbour count affects only direction.
        // With no neighbours both are zero vectors and add nothing.
        return force.normalized * keepWeight + mov.normalized * moveWeight;
    }

    /// <summary>
    /// angle is the dot product with −right, which is positive when the wanted direction lies to
    /// the left. If the direction points behind the fish (negative dot with up), angle becomes ±1
    /// for a full-rate turn. The rate is angle × 450 degrees per second, clamped to ±300, and there
    /// is no turn once the dot with up reaches 0.98.
    /// </summary>
    private void Drive(Vector2 direction, float spd)
    {
        Vector2 dir = direction.normalized;

        float spd2Use = spd;
        float angle2Use = 0f;

        float angle = Vector2.Dot(dir, -transform.right);
        float dot = Vector2.Dot(dir, transform.up);
        if (dot < 0f)
        {
            angle = Mathf.Sign(angle);
        }

        if (dot < 0.98f)
        {
            angle2Use = Mathf.Clamp(angle * 450f, -300f, 300f);
        }

        // Speed scales with the unnormalized direction's length, capped at 1. For example, a
        // length of 0.4 gives 40% of the group speed.
        spd2Use *= Mathf.Clamp01(direction.magnitude);

        // Translate defaults to Space.Self, so the fish moves along its own up axis.
        transform.Translate(Vector2.up * spd2Use * Time.deltaTime);
        transform.Rotate(Vector3.forward * angle2Use * Time.deltaTime);

        currentSpeed = spd2Use;
        // movement keeps the unnormalized direction and is read by neighbours in their
        // GetGroupMovement.
        movement = direction * spd2Use;
    }
}
