/*
 * Forwards event-system pointer presses and releases to its directional axes: a press reaches each
 * axis whose rectangle contains the touch point, and a release is offered to every axis, which
 * matches it by pointer id.
 */
namespace CnControls
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class Dpad : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
    {
        public DpadAxis[] DpadAxis;
        
        public Camera CurrentEventCamera { get; set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Keeps the previous camera when the event carries none.
            CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;
            foreach(var dpadAxis in DpadAxis) {
                if(RectTransformUtility.RectangleContainsScreenPoint(dpadAxis.RectTransform, eventData.position, CurrentEventCamera)) {
                    dpadAxis.Press(eventData.position, CurrentEventCamera, eventData.pointerId);
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            foreach(var dpadAxis in DpadAxis) {
                dpadAxis.TryRelease(eventData.pointerId);
            }
        }

    }
}
