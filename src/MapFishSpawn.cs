using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// 鱼 生成 类
public class MapFishSpawn : MonoBehaviour {

    // 鱼位置管理对象
    private FishPosManager fishPosManager;

    // 食物鱼 父物体节点 的 Transform
    private Transform foodFishParent;

    // 食物鱼 预制体 游戏物体
    private GameObject foodFishPreab;

    // 敌鱼 预制体 游戏物体
    private GameObject enemyPrefab;

    /// <summary>
    /// Parent that every pooled enemy is attached to when CreateEnemyFish hands it out.
    /// </summary>
    private Transform enemyParent;

    private GameObject PlayerObj;

    // 等待的时间
    private WaitForSeconds mWaitForSeconds;

    // 加速火箭 对象
    private GameObject addSpeedRocketObj;

    // 无敌星星 对象
    private GameObject addInvincibleStarObj;

    // 初始化 赋初值
    void Awake()
    {
        // 初始化 鱼位置 管理对象
        fishPosManager = transform.Find("FishPosManager").GetComponent<FishPosManager>();

        // 初始化 食物鱼 父物体节点
        foodFishParent = transform.Find("FoodFishParent");

        // 初始化 食物鱼 预制体
 
        foodFishPreab = transform.Find("foodFish").gameObject;
        // The prefab is a scene child used only as a template for pool copies, so it is hidden
        // here to keep it out of play.
        foodFishPreab.SetActive(false);

        // 初始化 敌鱼 预制体
        enemyPrefab = transform.Find("Enemy").gameObject;
        enemyPrefab.SetActive(false);

        // 初始化 敌鱼 父物体节点
        enemyParent = transform.Find("EnemyParent");

        // 初始化 玩家鱼 预制体
        PlayerObj = transform.Find("PlayerParent/Player").gameObject;
        // The player object is not pooled: GetPlayer reuses this one instance, moves it and shows
        // it again.
        PlayerObj.SetActive(false);

        // 初始化 等待的时间 =  0.5 s
        mWaitForSeconds = new WaitForSeconds(0.5f);

        // 初始化 加速火箭 对象
        addSpeedRocketObj = transform.Find("AddSpeed").gameObject;
        addSpeedRocketObj.SetActive(false);

        // 初始化 无敌星星 对象
        addInvincibleStarObj = transform.Find("AddInvincibleStar").gameObject;
        addInvincibleStarObj.SetActive(false);
    }

    /// <summary>
    /// 开始生成食物鱼
    /// </summary>
    public void StartCreateFoodFish()
    {
        // Each call starts another endless loop, so calling this twice doubles the spawn rate; the
        // loops stop only through StopAllCoroutines on game over or when this component is
        // disabled.
        StartCoroutine(CreateFoodFish());
    }

    /// <summary>
    /// 生成食物鱼  协程方法
    /// </summary>
    private IEnumerator CreateFoodFish()
    {
        // Never ends by itself, so food keeps spawning at one fish per 0.5 s until game over stops
        // it.
        while (true)
        {
            // 1. 获取食物鱼生成位置
            Vector3 pos = fishPosManager.GetFoodFishPos(true);

            // 2. 设置食物鱼   食物鱼 游戏物体对象
            GameObject foodFish = ObjectPools.GetInstance().SwpanObject2(foodFishPreab);
            // Passing false keeps the pooled object's local values; the world position is assigned
            // on the next line, after parenting, so the parent cannot shift it.
            foodFish.transform.SetParent(foodFishParent,false);
            foodFish.transform.position = pos;
            foodFish.SetActive(true);
            // 3.游戏管理器 添加 食物鱼
            GameManager.Instance.PushFoodFish(foodFish);

            // 4. 等待创建 时间 0.5 s 生成一条鱼 
            yield return mWaitForSeconds;
        }
    }


    /// <summary>
    /// 生成敌方鱼
    /// </summary>
    public GameObject CreateEnemyFish()
    {
        // 1. 获取随机鱼生成的位置
        Vector3 pos = fishPosManager.GetFishPos();

        // 2. 获取敌人鱼
        GameObject fish = ObjectPools.GetInstance().SwpanObject2(enemyPrefab);
        fish.transform.SetParent(enemyParent,false);

        // 3. 赋值位置
        fish.transform.position = pos;

        // 4. 激活对象
        fish.SetActive(true);

        return fish;
    }

    /// <summary>
    /// 玩家 是游戏界面 显示玩家控制的物体
    /// </summary>
    /// <returns></returns>
    public GameObject GetPlayer()
    {
        // Lets GetPlayer work even if it is called before Awake has set the field.
        if(PlayerObj == null)
        {
            PlayerObj = transform.Find("PlayerParent/Player").gameObject;
        }

        // 1. 获取随机鱼生成的位置
        Vector3 pos = fishPosManager.GetFishPos();

        // 3. 赋值位置
        PlayerObj.transform.position = pos;

        // 4. 激活对象
        PlayerObj.SetActive(true);

        return PlayerObj;
    }


 
    /// <summary>
    /// 生成当前地图 无敌星星 对象
    /// </summary>
    private void ShowAddInvincibleObj()
    {
        //获取当前地图的出生点
        Vector3 fishPos = fishPosManager.GetFoodFishPos(true);
        // This spawn position is overwritten at once by the fixed point below, so the star always
        // appears at (14, -15, 0).
        addInvincibleStarObj.transform.position = fishPos;
        Vector3 starpos = new Vector3(14f, -15, 0);
        addInvincibleStarObj.transform.position = starpos; 
        addInvincibleStarObj.SetActive(true);
    }

    /// <summary>
    /// 创建无敌星星 对象 并返回
    /// </summary>
    /// <returns></returns>
    public GameObject StartCreateAddInvincibleObj()
    {
        // Started by name so the delay can also be stopped by name; the object is returned while
        // still hidden and only shows 30 s later.
        StartCoroutine("CreateAddInvincibleObj");
        return addInvincibleStarObj;
    }

    /// <summary>
    /// 生成当前地图 无敌星星 对象  携程指向方法 30s
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateAddInvincibleObj()
    {
        yield return new WaitForSeconds(30);
        ShowAddInvincibleObj();
    }

 

    /// <summary>
    /// 生成当前地图 加速火箭 对象
    /// </summary>
    private void ShowAddSpeedRocketObj()
    {
        //获取当前地图的出生点
        Vector3 fishPos = fishPosManager.GetFoodFishPos(true);
        addSpeedRocketObj.transform.position = fishPos;
        addSpeedRocketObj.SetActive(true);
    }

    /// <summary>
    /// 生成 加速 火箭 对象 并返回
    /// </summary>
    /// <returns></returns>
    public GameObject StartCreateAddSpeedRocketObj()
    {
        // Returns the rocket while still inactive; it appears only after the 30 s delay, and only
        // if game over does not stop the coroutine first.
        StartCoroutine("CreateAddSpeedRocketObj");
        return addSpeedRocketObj;
    }

    /// <summary>
    /// 生成当前地图 加速火箭  携程指向方法 30s
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateAddSpeedRocketObj()
    {
        yield return new WaitForSeconds(30f);
        ShowAddSpeedRocketObj();
    }



    #region 监听游戏结束事件
    private void OnEnable()
    {
        // Subscribing on enable and removing on disable leaves no stale handler on GameManager
        // while this object is inactive.
        GameManager.Instance.OnGameOverEvent += StopAllCoru;
    }
    private void OnDisable()
    {
        GameManager.Instance.OnGameOverEvent -= StopAllCoru;
    }

    void StopAllCoru()
    {
        // Stops the food loop and both pending power-up delays together.
        StopAllCoroutines();
    }
    #endregion
}
