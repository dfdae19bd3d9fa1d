using UnityEngine;

public partial class AirPlaneFly : MonoBehaviour {
	public float _RotationSpeed;
	// Update is called once per frame
	void Update () {
		// dir is declared in another part of this partial class; it is multiplied by the speed
		// every frame, so the turn depends on frame rate.
		transform.Rotate (dir * _RotationSpeed, Space.World);
	}
}
