/*
 * Holds Vector3 tables for top speed, handling, brake, decay and traffic, through
 * Persistent<VehiclesUpgrades>.
 */
using UnityEngine;

public class VehiclesUpgrades : Persistent<VehiclesUpgrades> {
	public Vector3[] topSpeed;
	public Vector3[] handling;
	public Vector3[] brake;
	public Vector3[] decay;
	public Vector3[] traffic;

	// Use this for initialization
	void Start () {
	
	}
	
}
