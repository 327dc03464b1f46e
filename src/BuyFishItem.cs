/*
 * Shows one fish level as a shop entry and buys that fish into the first free pit. SetInfo stores
 * the level in lv, fills the icon and both prices, and shows exactly one of three buttons: jinBi
 * buy, diamond buy, or the no-buy button. Both click handlers read lv again to price the fish,
 * check the balance, and ask GameManager for an empty pit. A successful buy passes the price in
 * one currency and 0 in the other. SetInfo must run after Awake, because it uses the references
 * Awake caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyFishItem : MonoBehaviour
{
    private Text lvText;
    private Image fishIcon;

    private Text jinBiPriceText;
    private GameObject buyFishByJinBiBtn;

    private GameObject buyFishByDiamondBtn;
    private Text diamondPriceText;


    private GameObject noBuyBtn;

    /// <summary>
    /// Starts at 1 so the handlers price level 1 until SetInfo is called.
    /// </summary>
    private int lv = 1;

    private void Awake()
    {
        lvText = transform.Find("levelImg/Text").GetComponent<Text>();
        fishIcon = transform.Find("fishIcon").GetComponent<Image>();
        buyFishByJinBiBtn = transform.Find("buyFishByJinBiBtn").gameObject;
        buyFishByJinBiBtn.GetComponent<Button>().onClick.AddListener(OnJinBiBuyFishBtnClick);
        jinBiPriceText = buyFishByJinBiBtn.transform.Find("JinBiPriceText").GetComponent<Text>();
        buyFishByDiamondBtn = transform.Find("buyFishByDiamondBtn").gameObject;
        buyFishByDiamondBtn.GetComponent<Button>().onClick.AddListener(OnDiamondBuyFishBtnClick);
        diamondPriceText = buyFishByDiamondBtn.transform.Find("diamondpriceText").GetComponent<Text>();
        noBuyBtn = transform.Find("noBuyBtn").gameObject;
    }

    public void SetInfo(int level)
    {
        lv = level;

        lvText.text = lv.ToString();
        // The sprite array is 0-based, so level 1 uses fishSprites[0]; level must be at least 1.
        fishIcon.sprite = GameRoot.Instance.fishSprites[lv - 1];
        fishIcon.SetNativeSize();
        double jinBiPrice = GameManager.Instance.GetFishPrice(lv);
        jinBiPriceText.text = Utils.ConverNum(jinBiPrice, true);
        // FishDataInfo is keyed by the level as a decimal string, for example "7" for level 7.
        double diamondPriceVal = ExternalDataManager.FishDataInfo[lv.ToString()].diamondsInit;
        diamondPriceText.text = Utils.ConverNum(diamondPriceVal, false);
        // Unlocked fish are coin-buyable up to coinUnlockMaxLv and gem-buyable above it; locked
        // fish show black and cannot be bought.
        if (lv <= Utils.CurPlayerInfo.maxFishLv)
        {
            SetIconWhite();
            if (lv <= Utils.CurPlayerInfo.coinUnlockMaxLv)
            {
                SetJiBiBuy();
            }
            else
            {
                SetDiamondBuy();
            }
        }
        else
        {
            SetIconBlack();
            SetNoBuy();
        }
    }

    void OnJinBiBuyFishBtnClick()
    {
        // The price is computed again at click time, so the charge follows GetFishPrice now, not
        // the text shown by SetInfo.
        double price = GameManager.Instance.GetFishPrice(lv);
        // Strictly greater, so a balance equal to the price is enough to buy.
        if (price > Utils.CurPlayerInfo.jinBiNum)
        {
            GameManager.Instance.ShowTips("金币不足！");
            return;

        }
        int emptyIndex=GameManager.Instance.GetEmptyPitIndex();
        // A negative index means no pit is free, which shows the full-pit tip.
        if (emptyIndex >= 0)
        {//成功购买
            // Pit numbers are 1-based: index 0 becomes pit 1. The jinBi price goes in the third
            // argument and 0 in the diamond argument.
            GameManager.Instance.BuyFishSuccess(emptyIndex + 1, lv, price, 0);
            GameManager.Instance.ShowTips("购买成功！");
            ADManager.Instance.BuryPoints(ReportEvent.ChuangGuan_GMShengJi, "-1");
        }
        else
        {
            GameManager.Instance.ShowTips("鱼槽已满！");
        }
    }

    void OnDiamondBuyFishBtnClick()
    {
        double price = ExternalDataManager.FishDataInfo[lv.ToString()].diamondsInit;
        if (price > Utils.CurPlayerInfo.diamondsNum)
        {
            GameManager.Instance.ShowTips("钻石不足！");
            return;
        }
        int emptyIndex = GameManager.Instance.GetEmptyPitIndex();
        if (emptyIndex >= 0)
        {//成功购买
            // The reverse of the jinBi buy: 0 jinBi and the diamond price.
            GameManager.Instance.BuyFishSuccess(emptyIndex + 1, lv, 0, price);
            GameManager.Instance.ShowTips("购买成功！");

            ADManager.Instance.BuryPoints(ReportEvent.ChuangGuan_GMShengJi, "-1");
        }
        else
        {
            GameManager.Instance.ShowTips("鱼槽已满！");
        }
    }

    void SetIconWhite()
    {
        fishIcon.color = Color.white;
    }

    void SetIconBlack()
    {
        fishIcon.color = Color.black;
    }

    /// <summary>
    /// Each of these three setters leaves exactly one of the three buttons active.
    /// </summary>
    void SetJiBiBuy()
    {
        noBuyBtn.SetActive(false);
        buyFishByJinBiBtn.SetActive(true);
        buyFishByDiamondBtn.SetActive(false);
    }

    void SetDiamondBuy()
    {
        noBuyBtn.SetActive(false);
        buyFishByJinBiBtn.SetActive(false);
        buyFishByDiamondBtn.SetActive(true);
    }

    void SetNoBuy()
    {
        noBuyBtn.SetActive(true);
        buyFishByJinBiBtn.SetActive(false);
        buyFishByDiamondBtn.SetActive(false);
    }
}
