/*
 * Scene root that holds shared sprites, Spine skeleton data and panel references set in the
 * inspector, and starts the main UI. Awake stores the first instance in the static Instance and
 * keeps its object across scene loads. Start then sets the ad reporter's debug flag from config,
 * pushes the main panel, and resumes two GameManager timed effects. ShowTips shows text on one
 * reused tips panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class GameRoot : MonoBehaviour {
    public static GameRoot Instance = null;

    public Sprite[] fishSprites;
    public Sprite[] rewardSprites;
    public Sprite[] bigRankIconSprites;
    public Sprite[] smallRankIconSprites;
    public Sprite[] taskRewardSprites;
    public Sprite[] headSprites;
    public List<SkeletonDataAsset> skeletonDataAssetList;

    [HideInInspector]
    public MainPanel curMainPanel;

    public TipsPanel tipsPanel;

    [SerializeField]
    public List<FrameSprite> FrameSpriteList;

    private void Awake()
    {
        // Only the first GameRoot becomes Instance and survives scene loads; a later one still
        // runs its own Start but is never reached through Instance.
        if(Instance == null)
        {
            Instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
        Debug.Log("GameRoot Awake");
    }

  


    // Use this for initialization
    void Start ()
    {
        Debug.Log("GameRoot Start");
        ADManager.Instance.SetReporter(ExternalDataManager.Config.isDebugMode);
        // The result is cast with as, so curMainPanel is null if PushPanel returns anything other
        // than a MainPanel.
        curMainPanel = UIManager.Instance.PushPanel(UIPanelType.MainPanel) as MainPanel;

        GameManager.Instance.ContinueQuicken();
        GameManager.Instance.ContinueFiveMultipleProfit();
    }

    public void ShowTips(string tips)
    {
        // While a tip is already on screen, a new tip is dropped rather than queued or replacing
        // the shown text.
        if(tipsPanel.gameObject.activeInHierarchy)
        {
            return;
        }

        tipsPanel.gameObject.SetActive(true);
        tipsPanel.SetText(tips);
    }



    private void Test()
    {
        double Stamp = Utils.GetCurTimeStamp() + 18000;
        DateTime timeStampTime = Utils.GetDateTime(Stamp);
        Debug.Log("时间： " + timeStampTime.ToString("yyyy-MM-dd HH:mm"));
    }

    void test2()
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();

        dic.Add("1", 1);
        dic.Add("2", 2);

        // The indexer overwrites the existing key, leaving "1" at 3, whereas Add on an existing
        // key would throw.
        dic["1"] = 3;

        string tmp = string.Empty;
        foreach (var pair in dic)
        {
            tmp += "key: " + pair.Key + "  value: " + pair.Value + "\n";
        }
        Debug.Log(tmp);
        Debug.Log("----------------------------------------");
        dic.Add("4", 4);
        dic.Add("5", 5);
        dic.Remove("2");

        tmp = string.Empty;
        foreach (var pair in dic)
        {
            tmp += "key: " + pair.Key + "  value: " + pair.Value + "\n";
        }
        Debug.Log(tmp);
    }

}
