/*
 * Steers the fish from a joystick. `Move` only stores the normalized stick direction. The per-tick
 * callback does nothing until a fight is on, the fish is alive and the stick has once passed 0.5
 * on either axis. From then on, each tick turns the fish toward the stored direction and pushes it
 * forward along its own up axis at `fishSpeed`.
 */
using UnityEngine;
// 玩家鱼  控制移动脚本
public class PlayerFishMove: MonoBehaviour {
    // 刚体组建
    private Rigidbody2D mRigidbody;

    // 摇杆脚本
    private ETCJoystick joyStick;

    // 旋转的角度
    private float rotateSpeed = 10f;

    // 方向
    private Vector3 dir = Vector3.up;

    // 鱼的  方向
    private Quaternion fishQuaternion;

    // 是否移动 
    private bool isMove;

    // 鱼移动 速度
    [HideInInspector]
    public  float moveSpeed = 3f;

    // 玩家鱼的 脚本
    private FightFish fightFish;

    // 初始化 赋初值
    void Awake()
    {
        // 初始化 刚体
        mRigidbody = GetComponent<Rigidbody2D>();

 

        // 初始化 摇杆脚本 旋转的速度
        Transform etc = GameObject.Find("EasyTouchControlsCanvas").transform;
        joyStick = etc.Find("New Joystick").GetComponent<ETCJoystick>();

        fightFish = transform.parent.GetComponent<FightFish>();
    }

    // 监听摇杆
    private void OnEnable()
    {
        // The listener is added here and removed in `OnDisable`, so a disabled fish ignores the
        // stick.
        joyStick.onMove.AddListener(Move);

        // Resets the turning start point to the current rotation on each enable.
        fishQuaternion = transform.rotation;

        // Movement must be re-armed by a fresh push after each enable.
        isMove = false;

        // 监听 更新
        UpdateManager.Instance.OnUpdate += mFixedUpdate;
    }

    private void OnDisable()
    {
        joyStick.onMove.RemoveListener(Move);

        UpdateManager.Instance.OnUpdate -= mFixedUpdate;

    }

    // Update is called once per frame
    void mFixedUpdate () {
        if (!GameManager.Instance.isFight)
        {
            return;
        }

        if (fightFish.isDeath)
        {
            return;
        }

        // 获取手指的内容
        float h =  ETCInput.GetAxis("Horizontal");
        float v = ETCInput.GetAxis("Vertical");

        // Once armed, `isMove` stays true and `h`/`v` are no longer read. Forward motion then goes
        // on without the stick, which only steers. The arming tick itself returns without moving.
        if(!isMove)
        {
            if (Mathf.Abs(h) > 0.5f || Mathf.Abs(v) > 0.5f)
            {
                isMove = true;
            }
            return;
        }

        // The -90 turns the direction angle into a z rotation for a fish that faces
        // `transform.up`. For example, a direction of (1,0) gives atan2 = 0 and a target of -90°,
        // which points up toward +x. Before any `Move` call, `dir` is up, giving 0°.
        float targetAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90;
        // Each tick covers `rotateSpeed * deltaTime` of the remaining angle, about a sixth at 60
        // fps. Slerp clamps this to 1 once deltaTime is 0.1 or more.
        fishQuaternion = Quaternion.Slerp(fishQuaternion, Quaternion.Euler(0, 0, targetAngle), rotateSpeed * Time.deltaTime);

     
        // 玩家移动
        transform.rotation = fishQuaternion;

        // The 1.01 factor scales the speed read from `fightFish`.
        mRigidbody.MovePosition(transform.position + transform.up * fightFish.fishSpeed* 1.01f * Time.deltaTime);
    }

    // 摇杆 移动
    public void Move(Vector2 move)
    {
        // 获取摇杆的移动方向
        dir = new Vector3(move.x,move.y, 0).normalized;
    }

 
}
