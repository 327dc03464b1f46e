/*
 * Makes its graphic ignore raycasts inside the target image's screen rectangle, so taps there pass
 * through; elsewhere, or with no target set, the graphic catches them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    private Image targetImage;
    public void SetTargetImage(Image target)
    {
        targetImage = target;
    }
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (targetImage == null)
            return true;

        return !RectTransformUtility.RectangleContainsScreenPoint(targetImage.rectTransform, sp, eventCamera);
    }
}
