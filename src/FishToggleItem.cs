/*
 * One selectable entry for a fish level. Awake caches the child icon, the name text and the
 * Toggle. Turning the toggle on raises OnToggleSecletEvent with lv. Callers set lv before calling
 * SetNameAndIcon and updateLockInfo, which both read it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class FishToggleItem : MonoBehaviour
{
    Image iconImg;
    Text fishNameText;
    [HideInInspector]
    public Toggle mToggle;
    [HideInInspector]
    public int lv=1;
    public Action<int> OnToggleSecletEvent;

    private void Awake()
    {
        iconImg = transform.Find("icon").GetComponent<Image>();
        fishNameText = transform.Find("fishName").GetComponent<Text>();
        mToggle = this.gameObject.GetComponent<Toggle>();

        GetComponent<Toggle>().onValueChanged.AddListener(OnToggleValueChangedEvent);
    }

    void OnToggleValueChangedEvent(bool isOn)
    {
        if (isOn && OnToggleSecletEvent!=null)
        {
            OnToggleSecletEvent(lv);
        }
    }
    /// <summary>
    /// The sprite index is lv - 1, so level 1 uses the first sprite, while the data lookup uses lv
    /// as a string key.
    /// </summary>
    public void SetNameAndIcon()
    {
        //名称 图标
        iconImg.sprite = GameRoot.Instance.fishSprites[lv - 1];
        FishData fd = ExternalDataManager.FishDataInfo[lv.ToString()];
        fishNameText.text = fd.name;
    }
    /// <summary>
    /// Levels up to maxFishLv are unlocked, inclusive. With maxFishLv 3, lv 3 shows white and can
    /// be clicked, while lv 4 shows black and cannot.
    /// </summary>
    public void updateLockInfo()
    {
        //根据角色解锁情况更新
        if (lv <= Utils.CurPlayerInfo.maxFishLv)
        {
            iconImg.color = Color.white;
            mToggle.interactable = true;
        }
        else
        {
            iconImg.color = Color.black;
            mToggle.interactable = false;
        }
    }
}
