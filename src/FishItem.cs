/*
 * Displays one fish in a pit and pays its periodic coin income. SetLevel sets the level label and
 * picks the sprite at index level − 1 of GameRoot's fishSprites. While enabled, SecondProfit
 * repeats after a random 1–3 second delay at an interval of 3 / curSecondProfitMultiple. Each
 * time, it adds the level's profit times curFiveMultipleProfitCount to the coins and plays a pop
 * with a rising "+" text. Speed-up and five-times events restart this timer with the current
 * multiplier.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 鱼缸角色
/// </summary>
public class FishItem : MonoBehaviour
{
    [HideInInspector]
    public Transform iconTrans;
    [HideInInspector]
    public Image iconImg;
    private Text lvText;
    private GameObject addTextObj;
    private RectTransform addRectTrans;
    private Text addText;
    /// <summary>
    /// Starts at 1 until SetLevel is called; used both for the sprite index and as the FishDataInfo
    /// key.
    /// </summary>
    private int level = 1;//鱼等级
    /// <summary>
    /// Holds the latest pop animation so OnDisable can kill it.
    /// </summary>
    private Sequence mSequence;//生成金币动画
    private void Awake()
    {
        iconTrans = transform.Find("icon");
        iconImg = iconTrans.GetComponent<Image>();
        lvText = transform.Find("lvImg/Text").GetComponent<Text>();
        addTextObj = transform.Find("AddText").gameObject;
        addRectTrans = addTextObj.GetComponent<RectTransform>();
        addText = addTextObj.GetComponent<Text>();
        addTextObj.SetActive(false);
    }
    private void OnEnable()
    {
        // Clears any half-faded text left when an earlier animation was killed.
        addText.color = Color.white;
        addTextObj.SetActive(false);
        //生成在1~3秒之间生成第一次生成金币
        float firtTime = Random.Range(1f, 3f);
        // With curSecondProfitMultiple 3, the fish pays every 1 second instead of every 3.
        InvokeRepeating("SecondProfit", firtTime, 3 / GameManager.Instance.curSecondProfitMultiple);
        GameManager.Instance.OnStartFreeQuickEvent += StartQuickSecondProfit;
        GameManager.Instance.OnStopFreeQuickEvent += StopQucikSecondProfit;
        GameManager.Instance.OnStartFiveMultipleProfitEvent += StartQuickSecondProfit;
        GameManager.Instance.OnStopFiveMultipleProfitEvent += StopQucikSecondProfit;
    }
    private void OnDisable()
    {
        GameManager.Instance.OnStartFreeQuickEvent -= StartQuickSecondProfit;
        GameManager.Instance.OnStopFreeQuickEvent -= StopQucikSecondProfit;
        GameManager.Instance.OnStartFiveMultipleProfitEvent -= StartQuickSecondProfit;
        GameManager.Instance.OnStopFiveMultipleProfitEvent -= StopQucikSecondProfit;
        // Killing the sequence also skips its reset callback, which is why OnEnable resets the
        // text.
        if (mSequence != null)
        {
            mSequence.Kill();
        }
        CancelInvoke();
    }
    public void SetLevel(int lv)
    {
        level = lv;
        lvText.text = level.ToString();
        SetIcon(level);
    }
    public int GetLevel()
    {
        return level;
    }
    private void SetIcon(int lv)
    {
        // Level 1 maps to sprite 0. A level past the end of the array logs and keeps the old
        // sprite.
        if (lv - 1 >= GameRoot.Instance.fishSprites.Length)
        {
            Debug.LogError("GameRoot.Instance.fishSprites越界");
            return;
        }
        iconImg.sprite = GameRoot.Instance.fishSprites[lv - 1];
        iconImg.SetNativeSize();
    }
    /// <summary> 
    /// 放置或生成后锚点被固定，因此只需设置目标Y作为动画方向
    /// </summary>
    private void PlayAddAnim()
    {
        // The scale pops to 1.1 over 0.25 s and back over 0.15 s, while the text rises to 70
        // during the first 0.4 s. The text fades from 0.5 s to 0.8 s, and the appended callback
        // then resets and hides it.
        mSequence = DOTween.Sequence();
        transform.localScale = Vector3.one;
        mSequence.Append(transform.DOScale(Vector3.one * 1.1f, 0.25f).SetEase(Ease.OutQuad));
        mSequence.Append(transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InQuad));

        addRectTrans.anchoredPosition = Vector2.zero;
        addTextObj.SetActive(true);
        mSequence.Insert(0f, addRectTrans.DOAnchorPosY(70, 0.4f).SetEase(Ease.OutBack));
        Color prevColor = addText.color;
        mSequence.Insert(0.5f, addText.DOColor(new Color(1, 1, 1, 0), 0.3f).SetEase(Ease.InQuad));
        mSequence.AppendCallback(() =>
        {
            addText.color = Color.white;
            addTextObj.SetActive(false);
        });
    }
    private void SecondProfit()
    {
        // For profit 20 and curFiveMultipleProfitCount 5, this adds 100 coins.
        double addValue = ExternalDataManager.FishDataInfo[level.ToString()].profit * GameManager.Instance.curFiveMultipleProfitCount;
        addText.text = "+" + Utils.ConverNum(addValue, false);
        GameManager.Instance.ChangeJinBi(addValue, false);
        PlayAddAnim();
        SoundManager.Instance.PlaySound("fishProduce");
    }
    /// <summary>
    /// 开启快速秒产
    /// </summary>
    private void StartQuickSecondProfit()
    {
        // StartQuick and StopQuick both only restart the timer. The new interval comes from
        // whatever curSecondProfitMultiple holds when the event fires.
        CancelInvoke();
        float firtTime = Random.Range(1f, 3f);
        InvokeRepeating("SecondProfit", firtTime, 3 / GameManager.Instance.curSecondProfitMultiple);
    }
    /// <summary>
    /// 关闭快速秒产
    /// </summary>
    private void StopQucikSecondProfit()
    {
        CancelInvoke();
        float firtTime = Random.Range(1f, 3f);
        InvokeRepeating("SecondProfit", firtTime, 3 / GameManager.Instance.curSecondProfitMultiple);
    }
}
