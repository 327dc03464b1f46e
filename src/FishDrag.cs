using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Spine.Unity;

/// <summary>
/// Drag, merge, swap or recycle for one fish on the grid. The hierarchy is expected to be root /
/// grids / cell / fish.
/// </summary>
public class FishDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerDownHandler,IPointerUpHandler
{
    // 偏移值
    private Vector3 mOffset = Vector2.zero;
    /// <summary>
    /// 是否开启精确拖拽
    /// </summary>
    private bool isPrecision;
    private RectTransform mRectTransform;
    private CanvasGroup mCanvasGroup;

    // 盛放 鱼的容器 
    private Transform curDragParent;  //开始 拖拽的时候 记录当前 容器
    /// <summary>
    /// While dragged, the fish is moved under the grid root so that it draws above every cell.
    /// </summary>
    private Transform onDragParent;  // 拖拽的 时候 需要将 鱼 
    private FishItem fishItem; // 拖拽对象 鱼的 脚本
    private Transform fishComposeAnimParent;// 鱼的合成动画 父物体 
    private GameObject fishCompoAnimPrefab; // 鱼的合成动画 预制体

    // 存储动画 对象的 集合  -- 实际就只有1个 但是 加判断 防止 万一发生 正在合成的 时候 在次合成
    private System.Collections.Generic.List<FishComposeAnim> fishComposeAnimList;

    /// <summary>
    /// Halo objects turned on at pointer down and turned off at pointer up.
    /// </summary>
    private System.Collections.Generic.List<GameObject> sameLevelGridList;

    // 鱼格子
    private Transform fishGridsTrans;

    //删除按钮 spine 动画 脚本
    private SkeletonGraphic deleteFishBtnSpAnim;

    //金币飘动
    private ProfitAnim jinbiAnim;
 

    void Awake()
    {
        mRectTransform = gameObject.GetComponent<RectTransform>();
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        // 父级的父级 _5X4Grid
        onDragParent = transform.parent.parent.parent;
        fishItem = gameObject.GetComponent<FishItem>();
        fishComposeAnimParent = onDragParent.Find("FishComposeAnimParent");
        fishCompoAnimPrefab = onDragParent.Find("FishComposeAnimParent/FishComposeAnim").gameObject;

        fishCompoAnimPrefab.SetActive(false);
        fishComposeAnimList = new System.Collections.Generic.List<FishComposeAnim>();

        // The grids container, whose children are cells named by numbers starting at 1.
        fishGridsTrans = transform.parent.parent;
        deleteFishBtnSpAnim = onDragParent.Find("Buttons/DeleteFishBtn/anim").GetComponent<SkeletonGraphic>();
        jinbiAnim = onDragParent.Find("Buttons/DeleteFishBtn/JinBiAnim").GetComponent<ProfitAnim>();
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        // 开启射线检测
        mCanvasGroup.blocksRaycasts = true;// so that we can drag


        // 存储 当前 开始 拖拽的父级
        curDragParent = transform.parent;
        // 设置父级 为拖拽父级
        transform.SetParent(onDragParent, false);
        // Becoming the last sibling draws the fish above the other children while it is dragged.
        transform.SetAsLastSibling();

        UpdatePostion(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // 禁止射线检测
        mCanvasGroup.blocksRaycasts = false;


        UpdatePostion(eventData);

        PlaySpineUIAnimOnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // so that we can drag
        mCanvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// 处理位置
    /// </summary>
    void UpdatePostion(PointerEventData eventData)
    {
        Vector3 worldPos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(mRectTransform, eventData.position, eventData.pressEventCamera, out worldPos);
        transform.position = worldPos + mOffset;
    }


    #region  点击按下的时候
    /// <summary>
    /// With isPrecision false, the offset is always zero, so the fish centre snaps to the finger.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (isPrecision)
        {
            Vector3 worldPos;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(mRectTransform, eventData.position, eventData.pressEventCamera, out worldPos);
            mOffset = transform.position - worldPos;
        }
        else
        {
            mOffset = Vector3.zero;
        }
        UpdatePostion(eventData);
        // 显示相同等级的  鱼的光环
        ShowSameLvFishsQuan();
    }


    /// <summary>
    /// The drop is handled on pointer up, not in OnEndDrag.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        // 隐藏相同等级的鱼的光环
        HideSameLvFishQuan();
        // 结束拖拽的时候
        OnEndDragEvent(eventData);
    }
    #endregion

    #region 结束 撤销 处理
    // 结束 拖拽 的事件 
    void OnEndDragEvent(PointerEventData eventData)
    {
        // 0. 判断的深度为0 的话 
        if (eventData.pointerCurrentRaycast.depth == 0)
        {
            // 让 拖拽的图片 返回原位
            SetInitPos(gameObject);
            return;
        }

        // 1. 获取当前射线接触的对象
        GameObject tempObj = eventData.pointerCurrentRaycast.gameObject;

        // 1.1  获取的 对象为空的话  恢复原状
        if (tempObj == null)
        {
            SetInitPos(gameObject);
            return;
        }

        // 2.  判断当前接触的对象类型
        switch (tempObj.tag)
        {
            // 1 ) 如果是 鱼的格子 判断
            case "FishGrid":
                // Dropping on the fish's own starting cell simply puts it back.
                if (tempObj.Equals(curDragParent.gameObject))
                {
                    // 结束时 拖拽的父级是自己 归角色  -- 添加到当前父级
                    SetCurrentItemPos(eventData);
                }
                else
                {
                    SwapOrComposeItem(eventData);
                }
                break;
            // 2 ) 如果是 鱼 的 item 离得最近  判断相同的鱼 是否 鱼自己的 不等于自己
            case "FishItem":
                if (tempObj.Equals(gameObject))
                {
                    SetCurrentItemPos(eventData);
                }
                else
                {
                    SwapOrComposeItem(eventData);
                }
                break;
            case "FishRecovery":
                // 3) 如果是 回收 的话
                RecoveryFish();  
                
                // 播放 Ui  SpineAnim
                PlaySpineUIAnimOnDragEnd(eventData);

                break;
            default:
                SetInitPos(gameObject);
                break;
        }

    }

    /// <summary>
    /// 交换 或者 合成
    /// </summary>
    /// <param name="eventData"></param>
    void SwapOrComposeItem(PointerEventData eventData)
    {
        GameObject sender = eventData.pointerCurrentRaycast.gameObject;
 
        // 为了防止 射线碰到的 是一个 鱼的格子  如果是 鱼的格子  -则获取 鱼的格子上面的 fishItem
        // 碰到的 单元格 的 子物体  divIcon
        if (sender.tag == "FishGrid")
        {
            // Every cell is expected to have a child named fishItem; an empty cell has that child
            // inactive.
            GameObject divIconObj = sender.transform.Find("fishItem").gameObject;
            sender = divIconObj;
        }

        // 射线 打到鱼上面 激活状态才处理
        if (sender.activeInHierarchy)
        {
            // 获取到 周围 对象上的 鱼的对象脚本
            FishItem targetFishItem = sender.GetComponent<FishItem>();

            //3.1 底层算法为 如果碰撞交换物体的等级 == 当前物体的等级 
            if (targetFishItem.GetLevel() == fishItem.GetLevel()
                && fishItem.GetLevel() < ExternalDataManager.FishDataInfo.Count && GameManager.Instance.isComposeing == false)
            {


                //3.2  则判定为  合成鱼  合成 鱼的等级 +1   并且 保存当前鱼对象
                    // 存储旧图标
                        Sprite lastSpriteT = fishItem.iconImg.sprite;

                    // 先拖动当前图片返回原位
                        SetCurrentItemPos(eventData);
                    // 在返回原位  使sender游戏物体非激活状态 并且重新排序
                        SetInitPos(sender);
 
                //3.3 修改合成后的鱼的对象 图片 等级
                fishItem.SetLevel(fishItem.GetLevel() + 1);

                // 把两个鱼格子中的 鱼等级 存储到 游戏管理器
                SaveCurFishsInPit(gameObject.transform.parent.gameObject.name, fishItem.GetLevel());
                // After the swap the old cell holds the consumed fish, so it is stored as empty
                // (level 0).
                SaveCurFishsInPit(sender.transform.parent.gameObject.name, 0);
                
                //3.3 自己 和 相碰撞的 2个 对 鱼合成 对象 隐藏
                // 不继续监听事件 -隐藏  然后播放动画
                gameObject.SetActive(false);
                sender.SetActive(false);

                // 合成鱼的位置 图片  等级
                Vector3 initTarPosT = fishItem.iconTrans.position;
                // Sprites are indexed from 0 while levels start at 1, so level 3 uses
                // fishSprites[2].
                Sprite tarSpriteT = GameRoot.Instance.fishSprites[fishItem.GetLevel() - 1];
                int fishItemLv = fishItem.GetLevel();

                // 设置合成状态
                GameManager.Instance.isComposeing = true;

                // ++ 片化的 动画
                FishComposeAnim fishAnim = GetFishComposeAnim();
                fishAnim.PlayAinm(initTarPosT, lastSpriteT, tarSpriteT, delegate
                {
                    // 合成 状态结束
                    GameManager.Instance.isComposeing = false;
                    // 2. 合成一条新的鱼动画播放结束  动画管理器 播放 动画   动画 播放 完毕  需要把 当前 的游戏物体激活  播放动画 的时候  需要隐藏
                    gameObject.SetActive(true);

                    // 4. 合成之后 需要 检测是否 突破最高等级
                    GameManager.Instance.BreachMaxLv(fishItemLv);
                });

 
                // 引导 01 的完成   ||   才能 完成 引导 1. 当前的 新手引导不等于 null  2. 当前的等级为 2
                GuideManagers.Instance.hideMask(2);
            }
            else
            {


                //3.4 如果不相等 则互换位置 
                SetCurrentItemPos(eventData);
                SetInitPos(sender);

                // 把两个鱼格子中的 鱼等级 存储到 游戏管理器
                SaveCurFishsInPit(gameObject.transform.parent.gameObject.name, fishItem.GetLevel());
                // A plain swap: each cell keeps the level of the fish now sitting in it.
                SaveCurFishsInPit(sender.transform.parent.gameObject.name, targetFishItem.GetLevel());
            }
        }
        else
        {
            // 射线打得 对象 不是激活状态  获取 对象上面的 奖励标识
            GameObject giftBagSignObj = sender.transform.parent.Find("giftItem").gameObject;
            // 获取 对象上面的 特殊礼包标识
            GameObject specialGiftBagSignObj = sender.transform.parent.Find("specialGiftBagItem").gameObject;
            // 3.3  如果 激活了 奖励标识 复位
            if (giftBagSignObj.activeInHierarchy)
            {
                // 恢复 射线的对象 到初始 坐标
                SetInitPos(gameObject);
            }else if(specialGiftBagSignObj.activeInHierarchy){

                // 特殊礼包的标识 也激活的话  完成 拖拽
                SetInitPos(gameObject);
            }
            else
            {
                // 如果 射线打得 对象啥都没有  直接经那当前鱼的位置 放到哪个对象的位置
                SetCurrentItemPos(eventData);
                // The drop moves into the empty cell, and the empty item goes into the old cell,
                // which is saved as level 0.
                SetInitPos(sender);

                // 把两个鱼格子中的 鱼等级 存储到 游戏管理器
                SaveCurFishsInPit(gameObject.transform.parent.gameObject.name, fishItem.GetLevel());
                SaveCurFishsInPit(sender.transform.parent.gameObject.name, 0);
            }
 
 
        }
    }


    /// <summary>
    /// 拖拽时候 要存储 鱼的等级 信息  -- 鱼格子
    /// </summary>
    /// <param name="objname">鱼格子的名字</param>
    /// <param name="level">鱼的等级</param>
    void SaveCurFishsInPit(string objname, int level)
    {
        // Cell names must be integers, because they are the slot numbers that GameManager stores.
        int pitNum;
        // 把字符串 parse 成  int 类型
        bool result = int.TryParse(objname, out pitNum);


        if (result)
        {
            GameManager.Instance.SetCurFishsInPit(pitNum, level);
        }
        else
        {
            Debug.LogError("SwapOrComposeItem: pitNum有误··" + objname);
        }
    }

    /// <summary>
    /// 回收鱼
    /// </summary>
    void RecoveryFish()
    {
        // 1.设置当前 隐藏  修改 到 原位 变长 金币 显示回收消失动画
        gameObject.SetActive(false);

        #region 修改金币

        // 1.1 修改 鱼之前的 位置
        SetInitPos(gameObject);


        // 计算要 增加的金币的数量 -- 
        double price = ExternalDataManager.FishDataInfo[fishItem.GetLevel().ToString()].priceRecycle;

        // 1.3 把父类的 鱼格子的 名字改成 int 
        int indexT ;
        // Runs after SetInitPos, so the parent is again the original cell whose number is being
        // recycled.
        bool result = int.TryParse(transform.parent.gameObject.name, out indexT);
        if (result)
        {
            GameManager.Instance.RecoveryFishCuccess(indexT, price);

        }
        else
        {
            Debug.LogError("RecoveryFish: pitNum有误··" + transform.parent.gameObject.name);
        }

        #endregion

  

      

        
    }


    /// <summary>
    /// 显示相同 等级的 鱼的光晕
    /// </summary>
    void ShowSameLvFishsQuan()
    {
        // 1. 初始化 集合
        sameLevelGridList = new System.Collections.Generic.List<GameObject>();

        // 2. 根据拖拽鱼的 等级 在管理器上 找到 同等级的 鱼 的 序号
         System.Collections.Generic.List<int> indexList = GameManager.Instance.GetSameLvPitIndexList(fishItem.GetLevel());

        for (int i = 0; i < indexList.Count; i++)
        {
            //  根据 索引 找到当前 鱼格子
            int index = indexList[i];
            // 获取到 相同鱼格子上的 光环对象
            GameObject quanObj = fishGridsTrans.Find((index + 1) + "/quan").gameObject;
            
            // 如果 鱼格子 不是当前的格子 则添加到 合成集合
            if (!quanObj.transform.parent.Equals(transform.parent))
            {
                sameLevelGridList.Add(quanObj);
                quanObj.SetActive(true);
            }
        }


        

    }

    /// <summary>
    /// 隐藏相同等级鱼的 光环
    /// </summary>
    void HideSameLvFishQuan()
    {
        // Throws if pointer up arrives without an earlier pointer down, because the list is only
        // created there.
        for (int i = 0; i < sameLevelGridList.Count; i++)
        {
            sameLevelGridList[i].SetActive(false);
        }
    }


    #region 动画


    /// <summary>
    /// 在拖拽的示状态下才播放
    /// </summary>
    /// <param name="eventData"></param>
    void PlaySpineUIAnimOnDrag(PointerEventData eventData)
    {
        // 当前展示的 ui 动画
        string curAnimName = string.Empty;
        Spine.TrackEntry trackEntry = deleteFishBtnSpAnim.AnimationState.GetCurrent(0);
        if (trackEntry != null)
        {
            curAnimName = trackEntry.Animation.Name;
        }

        // 0.0 如果 指针的射线对象不为 null 并且 不等于 drag 的对象
        GameObject obj = eventData.pointerCurrentRaycast.gameObject;
        if (obj != null)
        {

            if (obj.tag == Tags.FishRecovery.ToString())
            {
                // Guards against restarting the open animation on every drag frame while the
                // pointer stays over the bin.
                if (curAnimName != "lajitongdakai")
                {
                    // 播放 打开 垃圾桶 的动画
                    Spine.Animation openTrashBinAnim = deleteFishBtnSpAnim.AnimationState.Data.SkeletonData.FindAnimation("lajitongdakai");

                    if (openTrashBinAnim != null)
                    {
                        deleteFishBtnSpAnim.AnimationState.SetAnimation(0, openTrashBinAnim, false);
                    }
                }

            }
            else if (curAnimName != string.Empty && curAnimName == "lajitongdakai")
            {
                // 垃圾桶 关闭动画
                Spine.Animation closeTrashBinAnim = deleteFishBtnSpAnim.AnimationState.Data.SkeletonData.FindAnimation("lajitongguanbi");
                if (closeTrashBinAnim != null)
                {
                    deleteFishBtnSpAnim.AnimationState.SetAnimation(0, closeTrashBinAnim, false);
                }
            }
        }
        else if (curAnimName != string.Empty && curAnimName == "lajitongdakai")
        {
            // 垃圾桶 关闭动画
            Spine.Animation closeTrashBinAnim = deleteFishBtnSpAnim.AnimationState.Data.SkeletonData.FindAnimation("lajitongguanbi");

            if (closeTrashBinAnim != null)
            {
                deleteFishBtnSpAnim.AnimationState.SetAnimation(0, closeTrashBinAnim, false);
            }

        }
    }

    /// <summary>
    /// 拖拽结束的时候播放
    /// </summary>
    /// <param name="eventData"></param>
    void PlaySpineUIAnimOnDragEnd(PointerEventData eventData)
    {
        string curAnimName = string.Empty;
        Spine.TrackEntry trackEntry = deleteFishBtnSpAnim.AnimationState.GetCurrent(0);
        if (trackEntry != null)
        {
            curAnimName = trackEntry.Animation.Name;
        }

        GameObject obj = eventData.pointerCurrentRaycast.gameObject;

        if (obj == null)
        {
            Debug.Log("FishDrag.PlaySpineUIAnimOnDrag obj is null!");
            return;
        }

        // Closes the bin and floats coins only when its current animation is neither the close nor
        // the idle one, which in practice means it was opened while dragging.
        if (curAnimName != "lajitongguanbi" && curAnimName != string.Empty && curAnimName != "lajitongjingzhi")
        {
            // 垃圾桶 关闭动画
            Spine.Animation closeTrashBinAnim = deleteFishBtnSpAnim.AnimationState.Data.SkeletonData.FindAnimation("lajitongguanbi");
            if (closeTrashBinAnim != null)
            {
                deleteFishBtnSpAnim.AnimationState.SetAnimation(0, closeTrashBinAnim, false);
                jinbiAnim.PlayAnim();
            }
        }
    }

    // 获取 鱼合成的动画 对象
    private FishComposeAnim GetFishComposeAnim()
    {
        FishComposeAnim temp = null;

        // Reuses any inactive animation object; a new one is cloned only when all are still
        // playing.
        for (int i = 0; i < fishComposeAnimList.Count; i++)
        {
            FishComposeAnim tempP = fishComposeAnimList[i];
            if (!tempP.gameObject.activeInHierarchy)
            {
                temp = tempP;
                return temp;
            }

        }

        // 如果是 null 的话 表头没有 找到对应的 游戏物体 需要重新 克隆
        if (temp == null)
        {
            GameObject obj = Instantiate(fishCompoAnimPrefab);
            obj.transform.SetParent(fishComposeAnimParent, false);
            temp = obj.GetComponent<FishComposeAnim>();
            fishComposeAnimList.Add(temp);
        }

        if (temp == null)
        {
            Debug.Log("FishDrag.GetFishComposeAnim curFishComposeAnim is null!!");
        }

        return temp;
    }

    #endregion

    /// <summary>
    /// 设置初始位置
    /// </summary>
    void SetInitPos(GameObject obj)
    {
        // Always returns the object to the cell where the drag began; (6.4, 37.5) is the offset
        // the item has inside a cell.
        obj.transform.SetParent(curDragParent, false);
        // 获取 开始拖拽的时候 节点位置 是开始拖拽 那个格子的位置
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(6.4f, 37.5f);
        // 开放射线 检测
        mCanvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// 设置当前位置
    /// </summary>
    void SetCurrentItemPos(PointerEventData eventData)
    {
        // 默认是开始拖拽的  父级--如果当前操作的是 自己 直接把自己放到 开始 拖拽的父类
        Transform parentTrans = curDragParent;
        // 获取到 接触碰撞的  父级
        GameObject hitObj = eventData.pointerCurrentRaycast.gameObject;
        // The new parent comes from the ray hit: a cell itself, or the cell that holds the fish
        // that was hit.
        if (hitObj.tag == "FishGrid")
        {
            // 反之 赋值直接给父级
            parentTrans = hitObj.transform;
        }
        else if (hitObj.tag == "FishItem")
        {
            parentTrans = hitObj.transform.parent;
        }


        // 让当前的游戏物体 变成 父级的子物体
        transform.SetParent(parentTrans, false);
        mRectTransform.anchoredPosition = new Vector2(6.4f, 37.5f);
    }

    #endregion
  

}
