/*
 * On Start, spawns one copy of each listed vehicle prefab ahead of this object along its forward
 * axis, spacing them out, and queues the instances in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class pooltest : MonoBehaviour {

	[Tooltip("Pass all vehicles prefabs")]
	public Transform[] trafficVehicles;
	private Queue<Transform> trafficVehiclesQueue;

	// Use this for initialization
	void Start () {
		trafficVehiclesQueue = new Queue<Transform> ();
		for (int i = 0; i < trafficVehicles.Length; i++) {
			// The first vehicle sits a quarter of reappearDistance ahead, and each next one a
			// further tenth. With reappearDistance 100, the offsets are 25, 35, 45 and so on.
			float offset = Persistent<DefaultValues>.Instance.reappearDistance/4 + (i) * (Persistent<DefaultValues>.Instance.reappearDistance/10);
			trafficVehiclesQueue.Enqueue (Instantiate (trafficVehicles [i], transform.position + transform.forward * offset, transform.rotation));	
		}
	}
}
