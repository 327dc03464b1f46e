/*
 * Runs a numbered guide: steps are registered by id, and ShowGuide shows a mask panel set up with
 * the step object's Image, accepting only the step after curID. Clicking that object records the
 * step in curID and Utils.CurPlayerInfo.guideID, can chain to the next step and can end the guide.
 * hideMask records a step without a click. Awake must run first, since it sets maskParent and
 * reads the saved step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideManagers : MonoBehaviour
{
    /// <summary>
    /// Created on demand while _applicationIsQuit is false: GuideManagers objects already in the
    /// scene are destroyed, then a new persistent object gets a fresh component, whose Awake also
    /// sets instance.
    /// </summary>
    public static GuideManagers Instance
    {
        get
        {
            if (instance == null)
            {
                if (!_applicationIsQuit)
                {
                    //机制... 从场景中获取一次 ~
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            GuideManagers[] managers = FindObjectsOfType<GuideManagers>();
                            if (managers != null)
                            {
                                for (int i = 0; i < managers.Length; i++)
                                {
                                    Destroy(managers[i].gameObject);
                                }
                            }
                        }
                    }

                    //不存在...创建空对象
                    GameObject newGamebject = new GameObject(typeof(GuideManagers).Name);
                    s_GateWayContainer = newGamebject;
                    DontDestroyOnLoad(newGamebject);
                    //instantiation
                    instance = newGamebject.AddComponent<GuideManagers>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        GuideManagers managers = this.gameObject.GetComponent<GuideManagers>();
        if (managers == null)
        {
            managers = this.gameObject.AddComponent<GuideManagers>();
        }
        //场景中如果不存在实例则把该实例设为不销毁
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = managers;
        }
        //如果实例存在，检查是否已存在在场景。
        if (instance != managers)
        {
            //遍历场景中该脚本依附的对象拥有的组件总数
            MonoBehaviour[] monos = this.gameObject.GetComponents<MonoBehaviour>();
            //大于1则移除此单例脚本
            if (monos.Length > 1)
            {
                // A duplicate loses only the component when other scripts share its object;
                // otherwise the whole object is destroyed.
                Destroy(managers);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        // Needs an object named UIRoot in the scene, under which the mask panel is created; curID
        // resumes from the saved step.
        maskParent = GameObject.Find("UIRoot").transform;
        curID = Utils.CurPlayerInfo.guideID;
    }

    private static GameObject s_GateWayContainer;
    private static GuideManagers instance = null;
    private static bool _applicationIsQuit = false;
    private static System.Object syncRoot = new System.Object();

    GameObject maskPrefabs;

    Transform maskParent;

    private Dictionary<int, GuideInfo> GuideInfoDict;

    /// <summary>
    /// Last completed step id; only step curID + 1 can be shown or hidden.
    /// </summary>
    private int curID;
    /// <summary>
    /// 新增指引信息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="info"></param>
    public void AddGuideInfo(int id, GuideInfo info)
    {
        if (GuideInfoDict == null)
        {
            GuideInfoDict = new Dictionary<int, GuideInfo>();
        }
        // The first registration of an id wins; later ones with the same id are ignored.
        if (!GuideInfoDict.ContainsKey(id))
        {
            GuideInfoDict.Add(id, info);
        }
    }

    /// <summary>
    /// 显示遮罩
    /// </summary>
    /// <param name="id"></param>
    /// <param name="animType">0:没有动画 1:yindao1动画 2:yindao2动画</param>
    /// <param name="isHideMask">隐藏遮罩</param>
    /// <param name="isHideObj">隐藏目标物体</param>
    public void ShowGuide(int id,int animType=1,bool isHideMask=true,bool isHideObj=false,bool isNext=false,bool isIsFinish=false)
    {
        if(Utils.CurPlayerInfo.isFinishGuide)
        {
            return;
        }    
        if (GuideInfoDict == null)
        {
            Debug.LogError("GuideManagers.GuideInfoDict is null");
            return;
        }
        if (!GuideInfoDict.ContainsKey(id))
        {
            Debug.LogError("GuideManagers.GuideInfoDict is not ContainsKey " + id);
            return;
        }
        // Steps run strictly in order: with curID 2, only id 3 passes.
        if (id != curID + 1)
        {
            return;
        }

        GuideInfo info = GuideInfoDict[id];
        GameObject go = info.go;

        // The mask panel is loaded from Resources once and reused for every later step.
        if (maskPrefabs == null)
        {
            maskPrefabs = Instantiate(Resources.Load<GameObject>("RectGuidance_Panel"), maskParent);
        }

        go.SetActive(true);
        maskPrefabs.SetActive(true);
        // Any animType other than 0 or 2 falls back to yindao1; 0 passes an empty name.
        string aniName = "yindao1";
        if(animType==2)
        {
            aniName = "yindao2";
        }else if(animType == 0)
        {
            aniName = string.Empty;
        }    
        maskPrefabs.GetComponent<RectGuidance>().Init(go.GetComponent<Image>(), aniName);

        EventTriggerListener listener = EventTriggerListener.GetListener(go);
        // Clearing first leaves this step's handler as the only click action on the object.
        listener.ClearOnClickEvent();
        listener.onClick += (obj) =>
        {
            maskPrefabs.SetActive(!isHideMask);
            curID = id;
            Utils.CurPlayerInfo.guideID = curID;

            listener.ClearOnClickEvent();
            obj.SetActive(!isHideObj);
            if(isNext)
            {
                // Chained calls pass isNext false, so one click advances at most one extra step;
                // step 2 uses yindao2 and step 4 ends the guide when clicked.
                int targetID  = curID + 1;

                if(targetID == 2)
                {
                    ShowGuide(targetID, 2, true, false, false, false);
                }
                else if(targetID == 4)
                {
                    ShowGuide(targetID, 1, true, false, false, true);
                }
                else
                {
                    ShowGuide(targetID, 1, true, false, false, false);
                }    


                
            }
            // Set after the chained call, so the next step still shows before the finished flag
            // blocks later calls.
            if(isIsFinish)
            {
                Utils.CurPlayerInfo.isFinishGuide = true;
            }    
        };
    }

    public void hideMask(int id)
    {
        if (Utils.CurPlayerInfo.isFinishGuide)
        {
            return;
        }
        if (id != curID + 1)
        {
            return;
        }
        // maskPrefabs must already exist from an earlier ShowGuide, and id must be registered,
        // since neither is checked here.
        maskPrefabs.SetActive(false);
        // The step's target no longer answers a tap, as after a click.
        EventTriggerListener.GetListener(GuideInfoDict[id].go).ClearOnClickEvent();
        curID = id;
        Utils.CurPlayerInfo.guideID = curID;
    }
}

/// <summary>
/// Holds the object a guide step shows and listens to for clicks.
/// </summary>
public class GuideInfo
{
    public GameObject go;
    public GuideInfo(GameObject go)
    {
        this.go = go;
    }
}
