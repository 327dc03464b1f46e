/*
 * Keeps a name and level label on screen over a target. init stores the target and fills both
 * texts, with a fixed suffix after the level. Each late update from UpdateManager converts the
 * target's position plus one unit up into screen space with the main camera. It then places this
 * transform there.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoUI : MonoBehaviour
{
    private Transform targetTrans;
    private Text nameText;
    private Text levelText;
    private Transform curTrans;
    private Vector3 offset;
    private float speed = 10f;

    public void init(Transform target, string name, int level)
    {
        targetTrans = target;
        curTrans = this.transform;
        nameText = transform.Find("nameText").GetComponent<Text>();
        levelText = transform.Find("levelText").GetComponent<Text>();
        nameText.text = name;
        levelText.text = level.ToString() + "级";
        offset = new Vector3(0, 1f, 0);
    }

    /// <summary>
    /// Only the level text changes.
    /// </summary>
    public void UpdateLevel(int level, float fishSpeed)
    {
        levelText.text = level.ToString() + "级";
    }

    void OnEnable()
    {
        UpdateManager.Instance.OnLateUpdate += mLateUpdate;
    }

    void OnDisable()
    {
        UpdateManager.Instance.OnLateUpdate -= mLateUpdate;
    }

    void mLateUpdate()
    {
        // Does nothing until init has run, because curTrans and targetTrans start out null.
        if (curTrans != null && targetTrans != null)
        {
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(targetTrans.position + offset);
            curTrans.position = screenPoint;
        }
    }
}
