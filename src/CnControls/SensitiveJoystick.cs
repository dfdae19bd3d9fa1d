/*
 * Reshapes joystick drag output by passing each axis magnitude through an editable curve after the
 * base drag logic has set it.
 */
namespace CnControls
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class SensitiveJoystick : SimpleJoystick
    {
        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            var horizintalAxis = HorizintalAxis.Value;
            var verticalAxis = VerticalAxis.Value;
            // The curve sees only the magnitude and the sign is put back, so -0.5 becomes
            // -Evaluate(0.5); the default linear curve leaves values unchanged.
            var hSign = Mathf.Sign(horizintalAxis);
            var vSign = Mathf.Sign(verticalAxis);
            HorizintalAxis.Value = hSign * SensitivityCurve.Evaluate(hSign * horizintalAxis);
            VerticalAxis.Value = vSign * SensitivityCurve.Evaluate(vSign * verticalAxis);
        }

        public AnimationCurve SensitivityCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1) });
    }
}
