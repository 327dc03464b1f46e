/*
 * Shows a tip text and hides its own object 1.5 seconds later, using a coroutine started in
 * SetText. The object must already be active when SetText is called, because Unity cannot start a
 * coroutine on an inactive object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飘字提示：GameRoot.ShowTips 先激活面板再 SetText，显示一会后自己隐藏
/// </summary>
public class TipsPanel : MonoBehaviour
{
    private Text tipsText;

    // 提示停留的时间
    private float showTime = 1.5f;

    private void Awake()
    {
        tipsText = transform.Find("Text").GetComponent<Text>();
    }

    public void SetText(string tips)
    {
        tipsText.text = tips;
        StartCoroutine(hideTips());
    }

    private IEnumerator hideTips()
    {
        yield return new WaitForSeconds(showTime);
        gameObject.SetActive(false);
    }
}
