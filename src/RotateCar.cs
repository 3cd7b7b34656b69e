/*
 * Spins the object about Y by rotateSpeed times dir degrees each frame.
 */
using UnityEngine;

public class RotateCar : MonoBehaviour {

	public float rotateSpeed = 0.1f;
	public int dir = 1;

	void Update () {
		transform.Rotate(new Vector3(0f, rotateSpeed * dir, 0f));
	}
}
