using UnityEngine;

public partial class AirPlaneFly
{
	/// <summary>
	/// The axis it turns about, set on the object.
	/// </summary>
	public Vector3 dir;
}
