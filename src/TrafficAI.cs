using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#region Class TrafficAI

/// <summary>
/// Traffic AI.
/// </summary>
public class TrafficAI : MonoBehaviour {
	#region class Variables
	/// <summary>
	/// The width of the lane.
	/// </summary>
	float laneWidth = 2.6f;
	/// <summary>
	/// The layer of the traffic.
	/// </summary>
	const int LayerTraffic = 9;
	/// <summary>
	/// The current lane.
	/// </summary>
	lane currentlane;
	/// <summary>
	/// The maximum speed.
	/// </summary>
	float maxSpeed;
	/// <summary>
	/// The minimum speed.
	/// </summary>
	float minSpeed;
	/// <summary>
	/// The lane position.
	/// </summary>
	float[] lanePosition;
	/// <summary>
	/// The car side movement limits.
	/// </summary>
	float[] carSideMovementLimits;
	/// <summary>
	/// The left side clear.
	/// </summary>
	bool leftSideClear;
	/// <summary>
	/// The right side clear.
	/// </summary>
	bool rightSideClear;
	/// <summary>
	/// The switch lane.
	/// </summary>
	bool switchLane;
	/// <summary>
	/// The reset traffic.
	/// </summary>
	bool resetTraffic;
	/// <summary>
	/// The close save distance.
	/// </summary>
	Vector3 closeSaveDistance = new Vector3 (1.2f, 0f, 2f);
	/// <summary>
	/// The speed.
	/// </summary>
	float speed;
	/// <summary>
	/// The target dir.
	/// </summary>
	Vector3 targetDir;
	/// <summary>
	/// The interp velocity.
	/// </summary>
	float interpVelocity;
	/// <summary>
	/// The camera lerp time.
	/// </summary>
	float cameraLerpTime = 0.1f;
	/// <summary>
	/// The rotation tilt angle.
	/// </summary>
	public float tilt = 1f;
	/// <summary>
	/// The changing.
	/// </summary>
	bool changing;
	/// <summary>
	/// The hit.
	/// </summary>
	RaycastHit hit;
	/// <summary>
	/// The ray cast distance.
	/// </summary>
	float rayCastDistance = 10f;
	/// <summary>
	/// The collision ray left.
	/// </summary>
	Ray collisionRayLeft;
	/// <summary>
	/// The collision ray right.
	/// </summary>
	Ray collisionRayRight;
	/// <summary>
	/// The collision ray forward.
	/// </summary>
	Ray collisionRayForward;
	/// <summary>
	/// The left tail.
	/// </summary>
	GameObject leftTail;
	/// <summary>
	/// The right tail.
	/// </summary>
	GameObject rightTail;
	#endregion
	#region Enums
	/// <summary>
	/// The Lane Enum.
	/// </summary>
	enum lane
	{
		left1 = 0,
		left2 = 1,
		right1 = 2,
		right2 = 3
	};
	#endregion
	#region Event Subscriptions
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable () {
		CarController.onPlayerIdleListener += IdleTraffic;
		CarController.onPlayerCrashedListener += CrashedTraffic;
		CarController.onPlayerLiveListener += ActivateTraffic;
	}
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable () {
		CarController.onPlayerIdleListener -= IdleTraffic;
		CarController.onPlayerCrashedListener -= CrashedTraffic;
		CarController.onPlayerLiveListener -= ActivateTraffic;
	}
	#endregion
	#region Traffic Initializer
	/// <summary>
	/// Initialize the Traffic vehicle assings his components, creates waypoint components by adding to a queue manager.
	/// </summary>
	public void Initialize () {
		leftSideClear = true;
		rightSideClear = true;
		gameObject.tag = "traffic";
		gameObject.layer = LayerTraffic;
		carSideMovementLimits = new float[2];
		lanePosition = Persistent<DefaultValues>.Instance.lanePosition;
		// Speeds are divided by 350 here and multiplied by 100 when velocity is set. For example,
		// a limit of 70 becomes 0.2 and then moves at 20 units per second.
		minSpeed = Persistent<DefaultValues>.Instance.trafficVehicleSpeedLimit [0] / 350f;
		maxSpeed = Persistent<DefaultValues>.Instance.trafficVehicleSpeedLimit [1] / 350f;
		laneWidth = Persistent<DefaultValues>.Instance.laneWidth;
		speed = maxSpeed;
		if (GetComponents<Rigidbody> ().Length == 0) {
			gameObject.AddComponent<Rigidbody> ();
			GetComponent<Rigidbody> ().useGravity = false;
			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		}
		if (GetComponents<BoxCollider> ().Length == 0) {
			gameObject.AddComponent<BoxCollider> ();
			GetComponent<BoxCollider> ().size = new Vector3 (2f, 2f, 5f);
		} else if (GetComponents<BoxCollider> ().Length == 1) {
			var collider = GetComponent<BoxCollider> ();
			var trigger = gameObject.AddComponent<BoxCollider> ();
			trigger.size = new Vector3 (collider.size.x + closeSaveDistance.x, collider.size.y, collider.size.z - closeSaveDistance.z);
			trigger.isTrigger = true;
		}
		// Relies on the prefab hierarchy: children 6 and 7 must be the left and right indicator
		// lights.
		leftTail = transform.GetChild (6).gameObject;
		rightTail = transform.GetChild (7).gameObject;
		leftTail.SetActive (false);
		rightTail.SetActive (false);
		AssignLaneToVehicle ();
		Invoke("NextAutoSwitchLane", Random.Range (Persistent<DefaultValues>.Instance.laneChangeTimeRange [0], Persistent<DefaultValues>.Instance.laneChangeTimeRange [1]));
	}
	/// <summary>
	/// Starts the engine.
	/// </summary>
	void StartEngine () {
		speed = minSpeed;
	}
	/// <summary>
	/// Stops the engine.
	/// </summary>
	void StopEngine () {
		speed = 0f;
	}
	#endregion
	#region Traffic Mainupulators
	/// <summary>
	/// Managaes the speed of vehicle by comparing with upcoming vehicles.
	/// Also, transforms position updates, Handles lane changing.
	/// </summary>
	public void Refresh () {
		Ray ray = new Ray (transform.position, transform.forward);
		if (Physics.Raycast (ray, out hit, rayCastDistance)) {
			if (hit.collider.gameObject.tag == "traffic") {
				// Slows gradually toward minSpeed while traffic is ahead and starts a lane change
				// if one is not already running.
				if (speed > minSpeed) {
					speed -= 0.005f;
				}
				if (!changing) {
					AssignNewLaneToVehicle ();
				}
			} else if (speed < maxSpeed) {
				speed += 0.001f;
			}
		} else {
			if (speed < maxSpeed) {
				speed += 0.001f;
			}
		}

		if (!changing && switchLane) {
			AutoSwitchLane ();
		}
		if (CamersFollow.playerVehicle) {
			// Cars more than 10 units behind the player, or beyond the far traffic distance, are
			// recycled ahead instead of destroyed.
			if (transform.localPosition.z < CamersFollow.playerVehicle.position.z - 10f 
				|| transform.localPosition.z > CamersFollow.playerVehicle.position.z + Persistent<DefaultValues>.Instance.trafficDistance[1]) 
			{
				ReappearVehicle (true);
			}
		}
		GetComponent<Rigidbody> ().velocity = targetDir * speed * 100;
		// Clamps sideways drift to the lane limits for this direction and pins height to 0.
		transform.position = new Vector3 (Mathf.Clamp (GetComponent<Rigidbody> ().position.x, carSideMovementLimits [0], carSideMovementLimits [1]), 0, GetComponent<Rigidbody> ().position.z);
	}
	/// <summary>
	/// Automatics the switch lane.
	/// </summary>
	void AutoSwitchLane () {
		Invoke("NextAutoSwitchLane", Random.Range (Persistent<DefaultValues>.Instance.laneChangeTimeRange [0], Persistent<DefaultValues>.Instance.laneChangeTimeRange [1]));
		switchLane = false;
		AssignNewLaneToVehicle ();
	}
	/// <summary>
	/// Nexts the automatic switch lane.
	/// </summary>
	void NextAutoSwitchLane () {
		switchLane = true;
	}
	/// <summary>
	/// Raises the collision stay event.
	/// </summary>
	/// <param name="col">Col.</param>
	void OnCollisionStay (Collision col) {
		if (col.gameObject.tag == "traffic") {
			// When two traffic cars touch beyond the near spawn distance, this car is respawned.
			// Closer to the player it only brakes.
			if (col.gameObject.transform.position.z > CamersFollow.playerVehicle.position.z + Persistent<DefaultValues>.Instance.trafficDistance[0]) {
				ReappearVehicle (true);
			} else {
				SpeedControl (col.gameObject);
			}
		} else {
			SpeedControl (col.gameObject);
		}
	}
	/// <summary>
	/// Controls the speed of the vehicle based on the situation, Deaccelerates on uncertainity.
	/// </summary>
	/// <param name="go">Go.</param>
	void SpeedControl (GameObject go) {
		if (go.transform.localPosition.z > transform.localPosition.z) {
			// Nearly stops when the obstacle is ahead and drops to minSpeed when it is behind.
			speed = minSpeed / 10f;
		} else {
			speed = minSpeed;
		}
	}
	/// <summary>
	/// Reappears vehicle on the game area to which car controller is moving,
	/// to keep the number of vehicles low.
	/// </summary>
	/// <param name="far">If set to <c>true</c> far.</param>
	void ReappearVehicle (bool far) {
		speed = maxSpeed;
		Vector3 fallingBack = new Vector3 (0f, 0f, Mathf.Abs (transform.forward.z));
		transform.localRotation = Quaternion.identity;
		if (Persistent<DefaultValues>.Instance.mode == DefaultValues.levelmode.twoway) {
			transform.position = CamersFollow.playerVehicle.position + fallingBack * Random.Range (Persistent<DefaultValues>.Instance.trafficDistance [0], Persistent<DefaultValues>.Instance.trafficDistance [1] + 150);
		} else {
			transform.position = CamersFollow.playerVehicle.position + fallingBack * Random.Range (Persistent<DefaultValues>.Instance.trafficDistance [0], Persistent<DefaultValues>.Instance.trafficDistance [1]);
		}
		var previousFarthest = Persistent<ObjectPool>.Instance.FarthestTrafficVehicle;
		Persistent<ObjectPool>.Instance.FarthestTrafficVehicle = this.gameObject.transform;
		// Keeps at least 20 units between this car and the previous farthest car to avoid stacking
		// on respawn.
		if (transform.position.z < previousFarthest.position.z + 20) {
			transform.position += new Vector3 (0f, 0f, 20f);
		}
		AssignLaneToVehicle ();
	}
	/// <summary>
	/// Assigns the lane to vehicle. Just assigns a lane at time of vehicle spawn.
	///</summary>
	void AssignLaneToVehicle () {
		targetDir = transform.forward;
		// The cast covers lanes 0 to 3, matching the four lane values.
		currentlane = (lane)Random.Range (0, 4);
		bool leftSideDriving = Persistent<DefaultValues>.Instance.leftSideDriving;
		transform.position = new Vector3 (lanePosition [(int)currentlane], 0, transform.position.z);
		if (Persistent<DefaultValues>.Instance.mode == DefaultValues.levelmode.twoway) {

			// In two-way mode a car keeps to its own pair of lanes. The pair on the oncoming side
			// is turned around 180 degrees and drives in reverse.
			if (currentlane == lane.right1 || currentlane == lane.right2) {
				if (leftSideDriving) {
					targetDir = transform.forward * -1f;
					transform.localRotation = new Quaternion (0, 180, 0, 0);
					carSideMovementLimits [0] = lanePosition [2];
					carSideMovementLimits [1] = lanePosition [3];
				} else {
					carSideMovementLimits [0] = lanePosition [2];
					carSideMovementLimits [1] = lanePosition [3];
				}
			} else if (currentlane == lane.left1 || currentlane == lane.left2) {
				if (!leftSideDriving) {
					targetDir = transform.forward * -1f;
					transform.localRotation = new Quaternion (0, 180, 0, 0);
					carSideMovementLimits [0] = lanePosition [0];
					carSideMovementLimits [1] = lanePosition [1];
				} else {
					carSideMovementLimits [0] = lanePosition [0];
					carSideMovementLimits [1] = lanePosition [1];
				}
			}

		} else {
			// One-way traffic may move across all four lanes.
			carSideMovementLimits [0] = lanePosition [0];
			carSideMovementLimits [1] = lanePosition [3];
		}
	}
	/// <summary>
	/// Assigns the new lane to vehicle. Used to change lanes for a vehicle.
	/// </summary>
	void AssignNewLaneToVehicle () {
		changing = true;
		speed = minSpeed;
		lane newLane = currentlane;
		var location = new Vector3 (1, 0, 0);
		var left = UnityEngine.Random.Range (0, 2);
		var mode = Persistent<DefaultValues>.Instance.mode;

		switch (currentlane) {
		case lane.left1:
			newLane = lane.left2;
			break;
		case lane.left2:
			// Two-way mode always keeps the car within its half of the road. Otherwise there is a
			// 50% chance it crosses into the adjacent pair.
			if (left == 0 || mode == DefaultValues.levelmode.twoway) {
				newLane = lane.left1;
				location *= -1;
			} else 
				newLane = lane.right1;
			break;
		case lane.right1:
			if (left == 0 || mode == DefaultValues.levelmode.twoway) {
				newLane = lane.right2;
			} else {
				newLane = lane.left2;
				location *= -1;
			}
			break;
		case lane.right2:
			newLane = lane.right1;
			location *= -1;
			break;
		}
		StartCoroutine (LaneChanging ((int)location.x, newLane));
	}
	/// <summary>
	/// Lanes the changing by given direction and selected lane. Also, manages the lights for Left and Right signal, resets speed.
	/// </summary>
	/// <returns>The changing.</returns>
	/// <param name="side">Side.</param>
	/// <param name="l">The lane.</param>
	IEnumerator LaneChanging (int side, lane l) {
		if (side < 0) {
			InvokeRepeating ("ChangeLeftLight", 0f, 0.35f);
		}
		else {
			InvokeRepeating ("ChangeRightLight", 0f, 0.35f);
		}
		while (changing) {
			// Lane change ends after the car has drifted one lane width from the start lane. Only
			// then is currentlane updated.
			if (Mathf.Abs (transform.position.x - lanePosition [(int)currentlane]) >= laneWidth) {
				// Delays the next possible change by the minimum lane change time.
				Invoke("AllowLaneChange", Persistent<DefaultValues>.Instance.laneChangeTimeRange [0]);
				targetDir = new Vector3 (0f, 0f, targetDir.z);
				speed = maxSpeed;
				currentlane = l;
				CancelInvoke ("ChangeLeftLight");
				CancelInvoke ("ChangeRightLight");
				leftTail.SetActive (false);
				rightTail.SetActive (false);
				yield break;
			}
			// Sideways speed scales with forward speed, so slower cars change lanes more slowly.
			targetDir = new Vector3 (side * speed / Persistent<DefaultValues>.Instance.laneChangeSpeedFactor, 0f, targetDir.z);
			yield return null;
		}
		// Cleanup for the case where changing was cleared from outside, so the indicators are not
		// left blinking.
		CancelInvoke ("ChangeLeftLight");
		CancelInvoke ("ChangeRightLight");
		leftTail.SetActive (false);
		rightTail.SetActive (false);
		yield break;
	}
	/// <summary>
	/// Changes the left light.
	/// </summary>
	void ChangeLeftLight () {
		if (leftTail.activeSelf) {
			leftTail.SetActive (false);
		}
		else
			leftTail.SetActive (true);
	}
	/// <summary>
	/// Changes the right light.
	/// </summary>
	void ChangeRightLight () {
		if (rightTail.activeSelf) {
			rightTail.SetActive (false);
		}
		else
			rightTail.SetActive (true);
	}
	void AllowLaneChange () {
		changing = false;
		// Replaces any pending timer so that only one auto switch is scheduled.
		CancelInvoke("NextAutoSwitchLane");
		Invoke("NextAutoSwitchLane", Random.Range (Persistent<DefaultValues>.Instance.laneChangeTimeRange [0], Persistent<DefaultValues>.Instance.laneChangeTimeRange [1]));
	}
	#endregion
	#region Game Managers
	/// <summary>
	/// Idles the traffic.
	/// </summary>
	void IdleTraffic () {
		GetComponent<Rigidbody> ().isKinematic = true;
	}
	/// <summary>
	/// Crasheds the traffic.
	/// </summary>
	void CrashedTraffic () {
		// After a crash, traffic freezes and is marked to respawn ahead when the player resumes.
		resetTraffic = true;
		GetComponent<Rigidbody> ().isKinematic = true;
	}
	/// <summary>
	/// Activates the traffic.
	/// </summary>
	void ActivateTraffic () {
		GetComponent<Rigidbody> ().isKinematic = false;
		if (resetTraffic) {
			resetTraffic = false;
			ReappearVehicle (true);
		}
	}
	#endregion
}
#endregion
