/*
 * Runs one fighter in a battle: a leader fish plus a flock of small fish whose size sets its
 * level, ring size and survival. Awake wires references from fixed child names and spawns an info
 * panel. initData must then be called with an id indexing GameManager's fight player list; it
 * loads speed and the starting flock and may start timed spawning. SetSmallFishCount is the only
 * path that changes the flock size. It syncs the shared FightPlayerInfo, recomputes the level and
 * adds or pools small fish. When the count drops below zero with a killer given, it records the
 * death, credits the killer and ends the game if the player (id 0) died or no enemy is left.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 鱼
/// </summary>
public class FightFish : MonoBehaviour {

    [HideInInspector]
    public int id;
    [HideInInspector]
    public FightPlayerInfo curFightPlayerInfo;
    [HideInInspector]
    private int killedCount;   //击杀小鱼数量
    /// <summary>
    /// Backing field; SetLevel reads it directly, while other code goes through SmallFishCount.
    /// </summary>
    private int smallFishCount;
    [HideInInspector]
    public int SmallFishCount
    {
        get
        {
            return smallFishCount;
        }
        private set
        {
            smallFishCount = value;
        }
    }

    private SpriteRenderer iconSprite;
    private SpriteRenderer smallFishIconSprite;
    private Transform quanTrans;
    private MyCircleCollider myCircleCollider;
    private GameObject smallFishPrefab;
    private Collider2D quanCollider;
    private Transform smallFishParent;
    private FrameAnimation fishFrameAnim;
    private FrameAnimation smallFishFrameAnim;
    private FllowGroup fllowGroup;
    /// <summary>
    /// Speed shared with the follow group and nav agent; set from fish data in initLogic and scaled
    /// by AddSpeed.
    /// </summary>
    [HideInInspector]
    public float fishSpeed;
    private GameObject deathAnimObj;
    private SkeletonAnimation deathAnim;
    [HideInInspector]
    public bool isDeath = false;
    [HideInInspector]
    public int level = 1;
    private int initLevel = 1;
    private GameObject fishObj;

    private InfoUI infoUI;
    private GameObject infoUIprefab;
    private PolyNavAgent agent;
    private SkeletonAnimation addSpeedAnim;

    private void Awake()
    {
        initView();
    }
    /// <summary>
    /// Clears isDeath on every enable. Game over then stops all coroutines here, including timed
    /// spawning and speed buffs.
    /// </summary>
    private void OnEnable()
    {
        isDeath = false;
        GameManager.Instance.OnGameOverEvent += mStopAllCoroutine;
    }
    private void OnDisable()
    {
        GameManager.Instance.OnGameOverEvent -= mStopAllCoroutine;
    }
    private void mStopAllCoroutine()
    {
        StopAllCoroutines();
    }
    /// <summary>
    /// Relies on fixed child paths and on a scene object named EasyTouchControlsCanvas; if one is
    /// absent, the .gameObject or GetComponent call on the null Find result throws. The small fish
    /// and info panel templates are deactivated so only spawned copies show.
    /// </summary>
    private void initView()
    {
        fishObj = transform.Find("Fish").gameObject;
        iconSprite = transform.Find("Fish/fishIcon").GetComponent<SpriteRenderer>();
        fishFrameAnim = iconSprite.GetComponent<FrameAnimation>();

        smallFishIconSprite = transform.Find("smallFishPrefab/icon").GetComponent<SpriteRenderer>();
        smallFishFrameAnim = smallFishIconSprite.GetComponent<FrameAnimation>();

        quanTrans = transform.Find("Fish/quan").GetComponent<Transform>();
        quanCollider = quanTrans.GetComponent<Collider2D>();
        myCircleCollider = quanTrans.GetComponent<MyCircleCollider>();

        smallFishPrefab = transform.Find("smallFishPrefab").gameObject;
        smallFishPrefab.SetActive(false);
        smallFishParent = transform.Find("smallFishParent");
        fllowGroup = smallFishParent.GetComponent<FllowGroup>();

        deathAnimObj = transform.Find("deathAnim").gameObject;
        deathAnim = deathAnimObj.GetComponent<SkeletonAnimation>();
        deathAnimObj.SetActive(false);

        Transform infoUIcanvas = GameObject.Find("EasyTouchControlsCanvas").transform;
        var infoUIparent = infoUIcanvas.Find("infoUIparent");
      
        infoUIprefab = infoUIcanvas.Find("infoUI").gameObject;
        infoUIprefab.SetActive(false);
        // Each fighter clones the template under infoUIparent, so every fish has its own panel.
        var infoUIobj = Instantiate(infoUIprefab);
        infoUIobj.transform.SetParent(infoUIparent, false);
        infoUIobj.SetActive(true);
        infoUI = infoUIobj.GetComponent<InfoUI>();

        var tmpFish = transform.Find("Fish").gameObject;
        agent = tmpFish.GetComponent<PolyNavAgent>();
        addSpeedAnim = quanTrans.Find("AddSpeedAnim").GetComponent<SkeletonAnimation>();
        addSpeedAnim.gameObject.SetActive(false);

    }
    [HideInInspector]
    public FightManager fightManager;
    /// <summary>
    /// The lists and id are stored before the bounds check. An id outside the fight player list
    /// logs an error and leaves speed, icon and flock unset. The ring grows from its current scale
    /// by 0.3/18 per level above 1; for example, level 4 on scale 1 gives 1 + 0.05 = 1.05.
    /// </summary>
    public void initData(int id, List<Transform> _smallFishParentList, List<Transform> _bigFishTransList, List<Transform> _daojuTransList)
    {
        myCircleCollider.smallFishParentList = _smallFishParentList;
        myCircleCollider.bigFishTransList = _bigFishTransList;
        myCircleCollider.daojuTransList = _daojuTransList;
        this.id = id;
        if (id >= GameManager.Instance.GetFightPlayerList().Count)
        {
            Debug.LogError("FightFish.initData:数据异常！！");
            return;
        }
        curFightPlayerInfo = GameManager.Instance.GetFightPlayerList()[id];
        level = curFightPlayerInfo.selectFishLevel;
        initLevel = curFightPlayerInfo.selectFishLevel;
        float scale = quanTrans.transform.localScale.x;
        scale += 0.3f  / 18 * (initLevel - 1);
        quanTrans.localScale = new Vector3(scale, scale, scale);
        SetIcon();
        infoUI.init(fishObj.transform, curFightPlayerInfo.name, level);
        initLogic();
    }
    /// <summary>
    /// 设置图片
    /// </summary>
    private void SetIcon()
    {
        if (curFightPlayerInfo == null)
            return;
        // FrameSpriteList is indexed directly by the level number, and leader and small fish share
        // the same sprite set.
        fishFrameAnim.spriteList = GameRoot.Instance.FrameSpriteList[curFightPlayerInfo.selectFishLevel].SpriteList;
        smallFishFrameAnim.spriteList = GameRoot.Instance.FrameSpriteList[curFightPlayerInfo.selectFishLevel].SpriteList;
    }
    /// <summary>
    /// 开始自动产卵
    /// </summary>
    private void StartAudoCreateSmallfish()
    {
        FishData curFishData = ExternalDataManager.FishDataInfo[curFightPlayerInfo.selectFishLevel.ToString()];
        // A non-positive additional interval means no automatic spawning.
        if (curFishData.additional <= 0)
            return;
        // Started by name so SetSmallFishCount can stop it by the same name when the fish dies.
        StartCoroutine("autoCreateSmallfish");
    }

    /// <summary>
    /// Waits for the fight, then adds one small fish at a random point in the ring bounds every
    /// additional seconds. isFight is tested before each wait, not after it.
    /// </summary>
    private IEnumerator autoCreateSmallfish()
    {
        FishData curFishData = ExternalDataManager.FishDataInfo[curFightPlayerInfo.selectFishLevel.ToString()];
        var mWaitForSeconds = new WaitForSeconds((float)curFishData.additional);
        yield return new WaitUntil(() => GameManager.Instance.isFight);
        while (GameManager.Instance.isFight)
        {
            yield return mWaitForSeconds;
            SetSmallFishCount(1, PlaceInFlock(quanCollider.bounds), null);
        }
    }
    /// <summary>
    /// Holds curFightPlayerInfo.isInvincible true for 30 seconds.
    /// </summary>
    private IEnumerator InvincibleBuff()
    {
        curFightPlayerInfo.isInvincible = true;
        yield return new WaitForSeconds(30f);
        curFightPlayerInfo.isInvincible = false;
    }
    public void StartAddSpeedBuff()
    {
        StartCoroutine(AddSpeed());
    }
    /// <summary>
    /// Speed is multiplied by 1.5 for 15 seconds, then rebuilt from fish data rather than divided
    /// back. Overlapping buffs stack while active: for example 4 becomes 6, then 9. The first buff
    /// to end resets speed to base and hides the effect.
    /// </summary>
    private IEnumerator AddSpeed()
    {
        fishSpeed = fishSpeed * (3.0f / 2.0f);
        fllowGroup.fishSpeed = fishSpeed;
        if(agent != null)
            agent.maxSpeed = fishSpeed;
        addSpeedAnim.gameObject.SetActive(true);
        GameManager.Instance.PlaySpineAnim(addSpeedAnim, "jiashu", true);
        yield return new WaitForSeconds(15f);
        FishData curFishData = ExternalDataManager.FishDataInfo[curFightPlayerInfo.selectFishLevel.ToString()];
        fishSpeed = 3f + (curFishData.speed * 1.0f / 120f);
        fllowGroup.fishSpeed = fishSpeed;
        if (agent != null)
            agent.maxSpeed = fishSpeed;
        addSpeedAnim.gameObject.SetActive(false);
    }
    /// <summary>
    /// 初始化速度和小鱼
    /// </summary>
    private void initLogic()
    {
        if (curFightPlayerInfo == null)
            return;
        FishData curFishData = ExternalDataManager.FishDataInfo[curFightPlayerInfo.selectFishLevel.ToString()];
        // Base speed is 3 plus speed/120; for example, data speed 240 gives 5.
        fishSpeed = 3f + (curFishData.speed * 1.0f / 120f);
        fllowGroup.fishSpeed = fishSpeed;
        if (agent != null)
            agent.maxSpeed = fishSpeed;
        // Read once before the loop, because each SetSmallFishCount call writes the running count
        // back into this same field.
        int initCount = curFightPlayerInfo.smallFishCount;
        for (int i = 0; i < initCount; i++)
        {
            SetSmallFishCount(1, PlaceInFlock(quanCollider.bounds), null);
        }
        StartAudoCreateSmallfish();
    }
    /// <summary>
    /// 设置小鱼数量
    /// </summary>
    /// <param name="count"></param>
    /// <param name="smallFishPos"></param>
    /// <param name="obj"></param>
    public void SetSmallFishCount(int count, Vector3 smallFishPos, GameObject obj = null,FightFish otherFightFish = null)
    {
        SmallFishCount += count;
        curFightPlayerInfo.smallFishCount = SmallFishCount;
        GameManager.Instance.OnFightSmallFishCountChange();
        if (id == 0 && count > 0)
        {
            GameManager.Instance.OnFightAddJinBi();
        }
        SetLevel();
        if (count > 0)
            CreateSmallFish(smallFishPos);
        else if (SmallFishCount >= 0 && obj != null)
        {
           DestroySmallFish(obj, 0.5f);
        }
        // A negative count means this fish has been eaten. Without otherFightFish, the stored
        // count is only reset to zero.
        if (SmallFishCount < 0)
        {
            //吃鱼方：
            if (otherFightFish != null)
            {
                StopCoroutine("autoCreateSmallfish");
                isDeath = true;
                curFightPlayerInfo.isDeath = isDeath;
                otherFightFish.AddKilledCount();
                curFightPlayerInfo.byKilledName = otherFightFish.curFightPlayerInfo.name;
                curFightPlayerInfo.deathTime = Utils.GetCurTimeStamp();
                // Hides the flock, icon, ring and panel; the object itself stays active until the
                // death handling below.
                this.smallFishParent.gameObject.SetActive(false);
                iconSprite.gameObject.SetActive(false);
                quanTrans.gameObject.SetActive(false);
                infoUI.gameObject.SetActive(false);

                //击杀提示
                KillNameInfo tmpKillNameInfo = new KillNameInfo();
                tmpKillNameInfo.killerName = otherFightFish.curFightPlayerInfo.name;
                tmpKillNameInfo.deatherName = curFightPlayerInfo.name;
                GameManager.Instance.AddKillNameInfoQueue(tmpKillNameInfo);

                // The eating sound plays only when the player is the killer.
                if (otherFightFish.id == 0)
                {
                    SoundManager.Instance.PlaySound("eatEnemy", false);
                }
                //启动特效
                if (id == 0)
                {
                    GameManager.Instance.OnGameOver(true);
                    StartCoroutine(PlayerDeathAnim());
                }
                else
                {
                    fishObj.GetComponent<EnemyFishMove>().StopAllCoru();
                    deathAnimObj.transform.position = fishObj.transform.position;
                    deathAnimObj.SetActive(true);
                    GameManager.Instance.PlaySpineAnim(deathAnim, "siwang", false);
                    GameManager.Instance.DestroyEnemy(this.gameObject);
                    //判断胜利
                    bool result = true;
                    for (int i = 0; i < GameManager.Instance.GetFightPlayerList().Count; i++)
                    {
                        var playerInfo = GameManager.Instance.GetFightPlayerList()[i];
                        if (playerInfo.id != 0 && !playerInfo.isDeath)
                        {
                            result = false;
                        }
                    }
                    if (result)
                    {
                        GameManager.Instance.OnGameOver(false);
                    }
                }
            }
            // Only the shared record is reset; SmallFishCount itself stays negative.
            curFightPlayerInfo.smallFishCount = 0;
        }               
    }
    private IEnumerator PlayerDeathAnim()
    {
        deathAnimObj.transform.position = fishObj.transform.position;
        deathAnimObj.SetActive(true);
        GameManager.Instance.PlaySpineAnim(deathAnim, "siwang", false);
        yield return new WaitForSeconds(1f);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 设置等级
    /// </summary>
    private void SetLevel()
    {
        // Previous level, kept to decide the direction of the ring change.
        int tmpDebug = level;
        int i = 1;
        // Exits at the first i with count < (i-1)*2, so level is initLevel + floor(count/2). For
        // example, initLevel 3 with 5 fish stops at i=4 and gives 5. A count of -1 gives initLevel
        // - 1.
        while (smallFishCount >= (i-1) * 2)
        {
            i++;
        }
        level =  initLevel - 1 + (i - 1);
        // The ring moves one step per call whatever the level difference; flock changes of one
        // fish shift the level by at most one.
        if (level > tmpDebug)
        {
            SetQuanScale(true);
        }
        else if (level < tmpDebug)
        {
            SetQuanScale(false);
        }
        infoUI.UpdateLevel(level, fishSpeed);
    }
    /// <summary>
    /// 设置击杀数量
    /// </summary>
    public void AddKilledCount()
    {
        killedCount += 1;
        curFightPlayerInfo.killedCount = killedCount;
        if (id == 0)
        {
            GameManager.Instance.AddMyKillCountQueue(killedCount);
            GameManager.Instance.OnKilledEnemy(killedCount);
        }
        
    }

    /// <summary>
    /// 设置圆圈大小
    /// </summary>
    /// <param name="scale"></param>
    private void SetQuanScale(bool levelUp, float rate = 1f)
    {
        // The step is worked out now and added to the scale 0.5 s later, so calls overlapping within
        // that window each add their own step.
        float scale = 0f;
        if (levelUp)
        {
            scale += 0.3f / 18f * rate;
        }
        else
            scale -= 0.3f / 18f * rate;
        SpriteRenderer quanSprite = quanTrans.GetComponent<SpriteRenderer>();
        var mSequence = DOTween.Sequence();
        mSequence.Append(quanSprite.DOFade(0f, 0.5f));
        mSequence.AppendCallback(() =>
        {
            scale += quanTrans.localScale.x;
            quanTrans.localScale = new Vector3(scale, scale, scale);
        });
       mSequence.Append(quanSprite.DOFade(1f, 0.5f));
       mSequence.AppendCallback(()=> {
           fllowGroup.SetScaleAndDistance();
           if (mSequence != null)
           {
               mSequence.Kill(false);
           }
       });
    }

    private GameObject CreateSmallFish(Vector3 pos)
    {
         // Takes a pooled copy of the hidden template; it is parented without keeping world
         // position, then placed at pos in world space.
         GameObject tmpSmallFish = ObjectPools.GetInstance().SwpanObject2(smallFishPrefab);
        tmpSmallFish.SetActive(true);
        tmpSmallFish.transform.SetParent(smallFishParent, false);
        tmpSmallFish.transform.position = pos;
        return tmpSmallFish;
    }
    /// <summary>
    /// 销毁小鱼
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="time"></param>
    private void DestroySmallFish(GameObject obj, float time = 0.5f)
    {
        StartCoroutine(ObjectPools.GetInstance().IEDestory2(obj, time));
    }
    /// <summary>
    /// 根据鱼群大小计算每个鱼所在的位置
    /// </summary>
    /// <returns></returns>
   public Vector2 PlaceInFlock(Bounds bounds)
    {
        // Random.value in [0,1] times size, minus extents, gives an offset in [-extents,
        // +extents]. The box is centred on the leader fish, not on bounds.center; for example,
        // width 2 gives an x offset from -1 to 1.
        var range = new Vector3(UnityEngine.Random.value * bounds.size.x,
            UnityEngine.Random.value * bounds.size.y) - bounds.extents;
        var result = new Vector2(fishObj.transform.position.x + range.x, fishObj.transform.position.y + range.y);
        return result;
    }
}
