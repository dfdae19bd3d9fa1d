// Stand-in for the on-screen controls asset (CnControls), not the asset: a small working
// replacement with the members the game's controls call.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public class VirtualAxis
    {
        public float Value { get; set; }
    }

    /// <summary>A stick whose axes follow the drag's offset from its centre over its range.</summary>
    public class SimpleJoystick : MonoBehaviour, IDragHandler
    {
        public float MovementRange = 50f;
        public VirtualAxis HorizintalAxis = new VirtualAxis();
        public VirtualAxis VerticalAxis = new VirtualAxis();

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector3 centre = transform.position;
            HorizintalAxis.Value = Math.Clamp((eventData.position.x - centre.x) / MovementRange, -1f, 1f);
            VerticalAxis.Value = Math.Clamp((eventData.position.y - centre.y) / MovementRange, -1f, 1f);
        }
    }

    /// <summary>One button of a pad: pressed, its axis takes its value until the same pointer lets go.</summary>
    public class DpadAxis : MonoBehaviour
    {
        public float AxisMultiplier = 1f;
        public VirtualAxis Axis = new VirtualAxis();
        int pointerId = -1;

        public RectTransform RectTransform => (RectTransform)transform;

        public void Press(Vector2 screenPoint, Camera eventCamera, int pointerId)
        {
            Axis.Value = AxisMultiplier;
            this.pointerId = pointerId;
        }

        public void TryRelease(int pointerId)
        {
            if (this.pointerId != pointerId) return;
            Axis.Value = 0;
            this.pointerId = -1;
        }
    }
}
