using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// MouseDown is true between the pointer going down on the slider and coming up.
/// </summary>
public class MoviePlayerSlider : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool MouseDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        MouseDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        MouseDown = false;
    }
}
