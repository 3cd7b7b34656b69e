/*
 * Orbits the camera about the world Y axis through the target's starting position at 200 degrees
 * per second.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour {

	public GameObject target;
	Vector3 point;
	float speedMod = 10.0f;

	void Start () {

		point = target.transform.position;
		transform.LookAt(point);
	
	}
	

	void Update () {
	
		transform.RotateAround(point,new Vector3(0.0f,1.0f,0.0f),20 * Time.deltaTime * speedMod);
	}
}
