using UnityEngine;
using System;

#region Class RotateBlades
/// <summary>
/// Rotate blades.
/// </summary>
public class RotateBlades : MonoBehaviour {
	#region Variables
	/// <summary>
	/// The rot speed.
	/// </summary>
	Vector3 rotSpeed;
	#endregion
	#region Monobehaviour
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Int overload of Range, so the speed is 2, 3 or 4 degrees per frame and depends on frame
		// rate.
		rotSpeed = new Vector3 (0f, 0f, UnityEngine.Random.Range (2 , 5));
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		transform.Rotate (rotSpeed);
	}
	#endregion
}
#endregion
