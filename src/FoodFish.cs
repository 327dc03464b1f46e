/*
 * Switches a food fish between its icon and a Spine death animation. OnEnable clears isDeath and
 * shows the icon, so a reused object starts alive. PlayDeathAnim marks it dead and plays the
 * animation once, and OnDisable hides the animation again.
 */
using UnityEngine;

public class FoodFish : MonoBehaviour
{
    private GameObject icon;
    private GameObject deathAnimObj;
    private Spine.Unity.SkeletonAnimation deathAnim;
    [HideInInspector] public bool isDeath;

    void Awake()
    {
        icon = transform.Find("icon").gameObject;
        deathAnimObj = transform.Find("deathAnim").gameObject;
        deathAnim = deathAnimObj.GetComponent<Spine.Unity.SkeletonAnimation>();
        // Hidden at start so only the icon shows until PlayDeathAnim.
        deathAnimObj.SetActive(false);
    }

    void OnEnable()
    {
        isDeath = false;
        icon.SetActive(true);
    }

    void OnDisable()
    {
        deathAnimObj.SetActive(false);
    }

    public void PlayDeathAnim()
    {
        isDeath = true;
        icon.SetActive(false);
        deathAnimObj.SetActive(true);
        GameManager.Instance.PlaySpineAnim(deathAnim, "xiaoyusiwan", false);
    }
}
