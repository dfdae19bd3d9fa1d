/*
 * Each frame, places and spins a visible wheel to match a WheelCollider, and spawns a slip effect
 * when the tyre slides sideways.
 */
using UnityEngine;

public class WheelAlignment : MonoBehaviour
{
    public WheelCollider CorrespondingCollider;
    public GameObject SlipPrefab;
    private float RotationValue = 0.0f;

    void Update()
    {
        RaycastHit hit;
        Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);

        // Casts downward from the collider's centre over the suspension distance plus the radius.
        // On contact the wheel sits one radius above the hit point; otherwise it sits at full
        // suspension extension.
        if (Physics.Raycast(ColliderCenterPoint, -CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius))
        {
            transform.position = hit.point + CorrespondingCollider.transform.up * CorrespondingCollider.radius;
        }
        else
        {
            transform.position = ColliderCenterPoint - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance;
        }
        transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);

        // rpm × 6 gives degrees per second, so 100 rpm turns the wheel 600 degrees per second, or
        // 12 degrees per frame at a deltaTime of 0.02.
        RotationValue += CorrespondingCollider.rpm * (360 / 60) * Time.deltaTime;

        WheelHit CorrespondingGroundHit;
        CorrespondingCollider.GetGroundHit(out CorrespondingGroundHit);

        // A sideways slip above 10 spawns a new effect at the contact point on every frame the
        // slip lasts.
        if (Mathf.Abs(CorrespondingGroundHit.sidewaysSlip) > 10.0f && SlipPrefab)
        {
            Instantiate(SlipPrefab, CorrespondingGroundHit.point, Quaternion.identity);
        }
    }
}
