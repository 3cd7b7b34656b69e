using UnityEngine;
#region Class SetCubeMapRotation
/// <summary>
/// Set cube map rotation.
/// </summary>
public class SetCubeMapRotation : MonoBehaviour {
	#region Variables
	public int angle = 30;
	public int speed = 25;
	#endregion
	#region Monobehaviour
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update(){
		// Uses total elapsed time, not a per-frame step, so the angle is absolute. For example, at
		// speed 25 after 4 s the sky is at -100 degrees. The angle field is not used.
		Quaternion q = Quaternion.Euler(0,0,-(Time.time*speed));
		Matrix4x4 m = new Matrix4x4();
		m.SetTRS(Vector3.zero, q, new Vector3(1,1,1));
		//get mesh renderer and set material matrix
		GetComponent<MeshRenderer>().material.SetMatrix("_Rotation", m);
	}
	#endregion
}
#endregion
