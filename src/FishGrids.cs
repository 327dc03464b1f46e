/*
 * Shows each fish pit's content on a grid of child objects and keeps it in step with GameManager
 * events. Awake collects the children in order and hides their fish, ring, gift and special-gift
 * items. It then opens the first pitCount grids and rebuilds content from curFishsInPit, where a
 * positive value is a fish level, -1 a normal gift bag and -2 a special one. While enabled, the
 * component listens for pit unlocks, fish purchases and gift-bag events. It also places a normal
 * gift bag into an empty pit every 3 seconds while giftBagList has entries. Pit numbers from
 * GameManager are 1-based, and GridObjs indices are 0-based.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 鱼缸角色管理器
/// </summary>
public class FishGrids : MonoBehaviour
{
    /// <summary>
    /// Grid children in hierarchy order; index i is pit number i + 1.
    /// </summary>
    List<GameObject> GridObjs = new List<GameObject>();
    private void Awake()
    {
        Init();
    }
    private void OnEnable()
    {
        GameManager.Instance.OnUnlockPitEvent += UnlockGrid;
        GameManager.Instance.OnBuyFishEvent += CreateFishInGrid;
        GameManager.Instance.OnGetNormalGiftGagEvent += startCreateGiftBag;
        GameManager.Instance.OnSpecialGiftBagCountDownOver += CreateSpecialGiftBag;

        // Restarts the 3-second gift-bag timer each time the grids are enabled.
        startCreateGiftBag();
    }
    private void OnDisable()
    {
        GameManager.Instance.OnUnlockPitEvent -= UnlockGrid;
        GameManager.Instance.OnBuyFishEvent -= CreateFishInGrid;
        GameManager.Instance.OnGetNormalGiftGagEvent -= startCreateGiftBag;
        GameManager.Instance.OnSpecialGiftBagCountDownOver -= CreateSpecialGiftBag;
        // Stops the gift-bag timer, which is the only repeating invoke this class starts.
        CancelInvoke();
    }
    private void Init()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var obj = transform.GetChild(i);
            GridObjs.Add(obj.gameObject);

            var fishItemTrans = obj.Find("fishItem");
            if (fishItemTrans != null)
            {
                fishItemTrans.gameObject.SetActive(false);
            }
            else Debug.LogError("Grid 子物体丢失（FishItem）");
            var fishQuanTrans = obj.Find("quan");
            if (fishQuanTrans != null)
            {
                fishQuanTrans.gameObject.SetActive(false);
            }
            var giftBagItemTrans = obj.Find("giftItem");
            if (giftBagItemTrans != null)
            {
                giftBagItemTrans.gameObject.SetActive(false);
            }
            var specialGiftBagItemTrans = obj.Find("specialGiftBagItem");
            if (specialGiftBagItemTrans != null)
            {
                specialGiftBagItemTrans.gameObject.SetActive(false);
            }
        }
        // Grids must be collected before SetGrids and InitGridItem index into GridObjs.
        SetGrids(Utils.CurPlayerInfo.pitCount);
        InitGridItem();
    }
    /// <summary>
    /// 开启格子
    /// </summary>
    private void SetGrids(int count)
    {
        // A count over 12, or over the number of children, is rejected and leaves every grid as it
        // was. For count 5 with 12 children, grids 0–4 open and grids 5–11 close.
        if (count > 12)
        {
            Debug.LogError("格子数超出最大限制");
            return;
        }
        if (transform.childCount < count)
        {
            Debug.LogError("数量大于子物体数量");
            return;
        }
        for (int i = 0; i < GridObjs.Count; i++)
        {
            if (i < count)
            {
                GridObjs[i].SetActive(true);
            }
            else
            {
                GridObjs[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// 初始化格子内容
    /// </summary>
    private void InitGridItem()
    {
        // curFishsInPit must have no more entries than GridObjs. Any value other than positive, -1
        // or -2, such as 0, leaves the pit empty.
        for (int i = 0; i < Utils.CurPlayerInfo.curFishsInPit.Count; i++)
        {
            List<int> CurFishsInPit = Utils.CurPlayerInfo.curFishsInPit;
            int level = CurFishsInPit[i];
            GameObject gridObj = GridObjs[i];
            //如果是鱼
            if (level > 0)
            {
                var fishItemTrans = gridObj.transform.Find("fishItem");
                if (fishItemTrans == null)
                {
                    Debug.LogError(" grid子物体丢失！");
                    continue;
                }
                var comp = fishItemTrans.GetComponent<FishItem>();
                fishItemTrans.gameObject.SetActive(true);
                comp.SetLevel(level);
            }
            //如果是礼包
            else if (level == -1)
            {
                var giftBagItemTrans = gridObj.transform.Find("giftItem");
                giftBagItemTrans.gameObject.SetActive(true);
            }
            //如果是特殊礼包
            else if (level == -2)
            {
                var specialGiftBagItemTrans = gridObj.transform.Find("specialGiftBagItem");
                specialGiftBagItemTrans.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 当有新鱼购买时，将其加到鱼池中
    /// </summary>
    /// <param name="pitNum"></param>
    private void CreateFishInGrid(int pitNum)
    {
        // pitNum is 1-based, so pit 3 reads curFishsInPit[2] and GridObjs[2].
        int index = pitNum - 1;
        if (index >= Utils.CurPlayerInfo.curFishsInPit.Count)
        {
            Debug.LogError("FishGrids CreateFishInGrid pitNum数据异常");
            return;
        }
        // The level is read from player data, so it must be stored before OnBuyFishEvent fires. A
        // non-positive value shows nothing.
        int level = Utils.CurPlayerInfo.curFishsInPit[index];
        GameObject gridObj = GridObjs[index];

        if (level > 0)
        {
            var fishItemTrans = gridObj.transform.Find("fishItem");
            if (fishItemTrans == null)
            {
                Debug.LogError(" grid子物体丢失！");
                return;
            }
            var comp = fishItemTrans.GetComponent<FishItem>();
            fishItemTrans.gameObject.SetActive(true);
            comp.SetLevel(level);
        }
    }
    /// <summary>
    /// 解锁一个鱼坑
    /// </summary>
    private void UnlockGrid()
    {
        // The current pitCount serves as the 0-based index of the grid to open: with pitCount 4,
        // GridObjs[4], the fifth grid, opens. Nothing happens once pitCount reaches the grid
        // count.
        if (Utils.CurPlayerInfo.pitCount < GridObjs.Count)
        {
            GameObject gridObj = GridObjs[Utils.CurPlayerInfo.pitCount];
            // An already visible grid was opened before, so no panel is shown.
            if (gridObj.activeInHierarchy)
            {
                Debug.LogError("UnlockGrid : 解锁鱼坑失败");
                return;
            }
            gridObj.SetActive(true);
            //弹出解锁界面
            var panel = UIManager.Instance.PushPanel(UIPanelType.GetNewPitPanel) as GetNewPitPanel;
            // The panel shows the opened grid's own icon sprite.
            panel.updateIcon(gridObj.transform.Find("icon").GetComponent<UnityEngine.UI.Image>().sprite);
        }
    }
    /// <summary>
    /// 创建礼包
    /// </summary>
    private void CreateGiftBag()
    {
        // With no queued gift bags, the repeating timer stops; startCreateGiftBag starts it again
        // on the next normal-gift-bag event.
        if (Utils.CurPlayerInfo.giftBagList.Count <= 0)
        {
            CancelInvoke();
            Debug.Log("礼包数量不足");
            return;
        }
        // A negative index means there is no empty pit, and this tick does nothing.
        int pitIndex = GameManager.Instance.GetEmptyPitIndex();
        if (pitIndex >= 0)
        {
            var itemTrans = GridObjs[pitIndex];
            GameObject giftBagItemObj = itemTrans.transform.Find("giftItem").gameObject;
            if (giftBagItemObj != null)
            {
                // GameManager takes the 1-based pit number, hence pitIndex + 1.
                GameManager.Instance.SetCurFishsInPit(pitIndex + 1, -1);
                var giftbagComp = giftBagItemObj.GetComponent<NormalGiftBag>();
                giftbagComp.pitIndex = pitIndex;
                // Uses the first queued gift bag. Its level goes to the NormalGiftBag component
                // and the pit entry, and SetNormalGiftBagCount receives the same info.
                GiftBagInfo info = Utils.CurPlayerInfo.giftBagList[0];
                giftbagComp.level = info.level; GameManager.Instance.SetCurFishsInPit(pitIndex + 1, info.level);
                giftBagItemObj.SetActive(true);
                GameManager.Instance.SetNormalGiftBagCount(info);
            }
        }
    }
    /// <summary>
    /// 开始创建礼包
    /// </summary>
    private void startCreateGiftBag()
    {
        // Cancels any pending tick first, so repeated events do not stack timers.
        CancelInvoke();
        InvokeRepeating("CreateGiftBag", 3f, 3);
    }
    /// <summary>
    /// 创建一个特殊类型的礼包
    /// </summary>
    private void CreateSpecialGiftBag()
    {
        // Special bags ignore giftBagList and only need an empty pit. The pit is marked -2 before
        // the item appears.
        int pitIndex = GameManager.Instance.GetEmptyPitIndex();
        if (pitIndex >= 0)
        {
            var itemTrans = GridObjs[pitIndex];
            GameObject giftBagItemObj = itemTrans.transform.Find("specialGiftBagItem").gameObject;
            if (giftBagItemObj != null)
            {
                GameManager.Instance.SetCurFishsInPit(pitIndex + 1, -2);
                giftBagItemObj.SetActive(true);
            }
        }
    }
}
