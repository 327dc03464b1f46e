/*
 * Sets up a fight scene and runs its start-up sequence. Init builds three shared transform lists
 * and instantiates the first map prefab under this object. It then creates the player at index 0
 * and one enemy for each remaining fight player, giving every FightFish the same list objects.
 * Start waits for the find-players panel, then shows the fight panel and info UI, and waits for
 * the countdown. After that it shows the joystick, sets GameManager.isFight and spawns the two
 * pickups; the game-over event hides the joystick and info UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FightManager : MonoBehaviour
{
    public GameObject joyStickObj;
    private MapFishSpawn mapFishSpwan;
    public List<GameObject> mapList = new List<GameObject>();
    private List<Transform> smallFishParentList;
    private List<Transform> bigFishTransList;
    private List<Transform> daojuTransList;

    public GameObject infoUIparent;

    /// <summary>
    /// Each WaitUntil suspends this coroutine until the panel's flag turns true. isFight is set
    /// only after the countdown, and ShowAddSpeed and ShowAddInvincible check it, so calling them
    /// any earlier spawns nothing.
    /// </summary>
    IEnumerator Start()
    {
        Init();

        UIManager.Instance.PopAllPanel();
        FindPlayersPanel findPlayersPanel =
            UIManager.Instance.PushPanel(UIPanelType.FindPlayersPanel) as FindPlayersPanel;
        yield return new WaitUntil(() => findPlayersPanel.isFindOver);
        FightPanel fightPanel = UIManager.Instance.PushPanel(UIPanelType.FightPanel) as FightPanel;
        showInfoUI();
        SoundManager.Instance.PlayFightBgm();
        yield return new WaitUntil(() => fightPanel.isCountDownOver);

        TaskDataManager.OnTaskEnterFightGame(1);
        showJoyStick();

        GameManager.Instance.isFight = true;
        GameManager.Instance.StartFightGameCountDown();
        ShowAddSpeed();
        ShowAddInvincible();
    }
    /// <summary>
    /// Spawns an invincibility pickup only while the fight runs and records its transform in the
    /// list shared with every FightFish. The Contains check keeps the transform from being listed
    /// twice if the spawner returns the same object again.
    /// </summary>
    public void ShowAddInvincible()
    {
        if (GameManager.Instance.isFight)
        {
            GameObject add = mapFishSpwan.StartCreateAddInvincibleObj();
            if (!daojuTransList.Contains(add.transform))
            {
                daojuTransList.Add(add.transform);
            }
        }
    }
    /// <summary>
    /// Same scheme as ShowAddInvincible, for the speed pickup.
    /// </summary>
    public void ShowAddSpeed()
    {
        if (GameManager.Instance.isFight)
        {
            GameObject add = mapFishSpwan.StartCreateAddSpeedRocketObj();
            if (!daojuTransList.Contains(add.transform))
            {
                daojuTransList.Add(add.transform);
            }
        }
    }

    /// <summary>
    /// Subscribes here and unsubscribes in OnDisable, so the handlers stay attached to the
    /// GameManager singleton only while this object is enabled.
    /// </summary>
    void OnEnable()
    {
        GameManager.Instance.OnGameOverEvent += hideJoyStick;
        GameManager.Instance.OnGameOverEvent += hideInfoUI;
    }
    
    void OnDisable()
    {
        GameManager.Instance.OnGameOverEvent -= hideJoyStick;
        GameManager.Instance.OnGameOverEvent -= hideInfoUI;
    }

    void showJoyStick()
    {
        joyStickObj.SetActive(true);
    }

    void hideJoyStick()
    {
        joyStickObj.SetActive(false);
    }

    void showInfoUI()
    {
        infoUIparent.SetActive(true);
    }

    void hideInfoUI()
    {
        infoUIparent.SetActive(false);
    }
    

    /// <summary>
    /// Order matters here. The lists must exist before InitMap adds to them, and the map named
    /// "map" must be instantiated before Find("map") can fetch its MapFishSpawn for InitFish.
    /// </summary>
    void Init()
    {
        smallFishParentList = new List<Transform>();
        bigFishTransList = new List<Transform>();
        daojuTransList = new List<Transform>();
        
        ADManager.Instance.SetReporter(false);
        
        hideJoyStick();
        hideInfoUI();
        
        InitMap();
        mapFishSpwan = transform.Find("map").GetComponent<MapFishSpawn>();
        InitFish();
    }

    /// <summary>
    /// Only the first prefab in mapList is used. With an empty list no map is created, so Init's
    /// lookup of "map" finds nothing.
    /// </summary>
    void InitMap()
    {
        if (mapList.Count > 0)
        {
            GameObject map = Instantiate(mapList[0], Vector3.zero, Quaternion.identity);
            map.name = "map";
            map.transform.SetParent(transform, false);
            // The map's food-fish parent becomes the first entry of smallFishParentList, ahead of
            // every fish's own parent.
            smallFishParentList.Add(map.transform.Find("FoodFishParent"));
        }
    }

    /// <summary>
    /// The player is set up before the enemies, so it takes index 0 and its transforms follow the
    /// map entry in the shared lists.
    /// </summary>
    void InitFish()
    {
        InitPlayer();
        InitEnemy();
        InitFoodFish();
    }

    void InitFoodFish()
    {
        mapFishSpwan.StartCreateFoodFish();
    }

    void InitEnemy()
    {
        // Starts at 1 because index 0 is the player. For example, with three fight players this
        // creates two enemies, with indices 1 and 2.
        for (int i = 1; i < GameManager.Instance.GetFightPlayerList().Count; i++)
        {
            GameObject enemy = mapFishSpwan.CreateEnemyFish();
            FightFish fightFish = enemy.GetComponent<FightFish>();
            fightFish.fightManager = this;
            // The lists are passed by reference, so any reference the fish keeps also sees the
            // fish added after this call.
            fightFish.initData(i, smallFishParentList, bigFishTransList, daojuTransList);
            GameManager.Instance.PushEnemyToList(enemy);
            smallFishParentList.Add(enemy.transform.Find("smallFishParent"));
            bigFishTransList.Add(enemy.transform.Find("Fish"));
        }
    }

    void InitPlayer()
    {
        GameObject playerFish = mapFishSpwan.GetPlayer();
        // The camera follows the player's child "Fish", not the root object.
        Camera.main.GetComponent<CameraCtrl>().targetTrans = playerFish.transform.Find("Fish");

        FightFish player = playerFish.GetComponent<FightFish>();
        player.fightManager = this;
        player.initData(0, smallFishParentList, bigFishTransList, daojuTransList);
        smallFishParentList.Add(playerFish.transform.Find("smallFishParent"));
        bigFishTransList.Add(playerFish.transform.Find("Fish"));

    }
}
