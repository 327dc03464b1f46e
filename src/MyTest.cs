using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Only the two inspector fields carry data; Start and Update are empty.
/// </summary>
public class MyTest : MonoBehaviour
{

    public GuideManagers managers;
    public Image targetImg;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
