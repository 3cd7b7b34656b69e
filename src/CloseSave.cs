/*
 * Reacts when a collider whose tag contains "Player" enters or leaves this trigger. On exit it
 * measures that collider's distance from entrancePoint against closeSaveDistance.
 */
using UnityEngine;

public class CloseSave : MonoBehaviour {

	private Vector3 entrancePoint;
	private float closeSaveDistance = 20f;
	void OnTriggerEnter(Collider col){	
		if(col.tag.Contains("Player")){
		}
	}
	
	void OnTriggerExit(Collider col){
		if(col.tag.Contains("Player")){
			float distFromEntrance = Vector3.Distance(col.transform.position, entrancePoint);
			if(distFromEntrance > closeSaveDistance){
			}
		}
	}
}
