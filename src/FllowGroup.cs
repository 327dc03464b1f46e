/*
 * Holds settings shared by one group of follower fish: speed, the active members, the distance at
 * which followers ease off the target, and their scale. The distance and the scale both derive
 * from sp's size and local scale. SetScaleAndDistance recomputes them and rescales every child.
 */
using System.Collections.Generic;
using UnityEngine;


public class FllowGroup : MonoBehaviour
{
    [HideInInspector] public float fishSpeed;
    public SpriteRenderer sp;
    [HideInInspector] public List<FishFllowPro> fishFllowProList;
    [HideInInspector] public float targetCloseDistance = 2.1f;
    [HideInInspector] public float smallFishScaleValue = 0.7f;

    void Awake()
    {
        TargetCloseDistance();
        smallFishScaleValue = 0.7f;
    }

    public void SetScaleAndDistance()
    {
        SetScale();
        TargetCloseDistance();
    }

    void SetScale()
    {
        // A larger sp scale gives smaller followers. For example, 0.3 gives 0.7, 0.1 gives 0.8,
        // and 0.8 gives 0.7 − 0.25 = 0.45, which is also the floor.
        smallFishScaleValue = 0.7f + (0.3f - sp.transform.localScale.x) * 10 * 0.05f;
        if (smallFishScaleValue <= 0.45f)
        {
            smallFishScaleValue = 0.45f;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            child.localScale = new Vector3(smallFishScaleValue, smallFishScaleValue, 1);
        }
    }

    void TargetCloseDistance()
    {
        // Sprite width times scale: for example, a size.x of 7 at scale 0.3 gives 2.1.
        targetCloseDistance = this.sp.size.x * sp.transform.localScale.x;
    }

    /// <summary>
    /// There is no duplicate check; FishFllowPro adds itself on enable and removes itself on
    /// disable.
    /// </summary>
    public void AddFishFllow(FishFllowPro fishFllowPro)
    {
        if (fishFllowProList == null)
        {
            fishFllowProList = new List<FishFllowPro>();
        }

        fishFllowProList.Add(fishFllowPro);
    }

    /// <summary>
    /// The list is also created here when missing, so it exists after any add or remove.
    /// </summary>
    public void removeFishFllow(FishFllowPro fishFllowPro)
    {
        if (fishFllowProList == null)
        {
            fishFllowProList = new List<FishFllowPro>();
        }
        else if (fishFllowProList.Contains(fishFllowPro))
        {
            fishFllowProList.Remove(fishFllowPro);
        }
    }
}
