/*
 * A component whose Start and Update hooks run but do nothing.
 */
using UnityEngine;

public class GetUV2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
