/*
 * Holds level, traffic and economy settings shared through Persistent<DefaultValues>.Instance,
 * plus a fixed table of per-vehicle upgrade values. Each public getter maps a stat to a type index
 * (top speed 0, handling 1, brake strength 2, decay rate 3, traffic distance 4) and reads through
 * vehicleUpgradeValue. That method picks a three-entry array by vehicle and type and returns the
 * entry at the upgrade level. SetTrafficDistance stores its result in trafficDistance instead of
 * returning it, and SetDrivingMode switches between one-way and two-way play.
 */
using UnityEngine;

[System.Serializable]
public class DefaultValues : Persistent<DefaultValues> 
{
	public float BlockDistance;
	public int reappearDistance;
	/// <summary>
	/// x is the minimum and y the maximum; SetTrafficDistance overwrites y with the vehicle's
	/// upgrade value.
	/// </summary>
	[Tooltip("Min and max distance of traffic from player")]
	public Vector2 trafficDistance;
	public int playerVehicleIndex;
	[Tooltip("Limit of vehicles side movement")]
	public float[] carSideMovementLimits;
	[Tooltip("Time interval of traffic vehicles lane change")]
	public float[] laneChangeTimeRange;
	/// <summary>
	/// CarController uses x as its minSpeed.
	/// </summary>
	[Tooltip("Max and min limit of vehicles speed")]
	public Vector2 trafficVehicleSpeedLimit;
	/// <summary>
	/// CarController spawns on index 1 or 2 in two-way mode and uses the same entries as wrong-lane
	/// bounds, so the array needs at least three entries.
	/// </summary>
	[Tooltip("lane position, center of the road should be 0")]
	public float[] lanePosition;
	[Tooltip("lane width")]
	public float laneWidth;
	/// <summary>
	/// CarController divides this by 6 for its minimum velocity and by 3 for the roll-out speed
	/// after game over.
	/// </summary>
	[Tooltip("Basic speed of the player vehicle")]
	public float baseVehicleSpeed;
	public bool leftSideDriving;
	public enum levelmode{oneway, twoway}
	public levelmode mode;
	[Tooltip("Offset for traffic distance (for two-way only)")]
	public float trafficDistanceOffset;
	[Tooltip("Traffic's lane chnaging speed factor (increasing this value will decrease the lane changing speed).")]
	public float laneChangeSpeedFactor;
	[Tooltip("Pass the string to display on the Home Screen. Eg: Ver_x.x.x")]
	public string versionNo;
	[Tooltip("No of quests, current version will contain.")]
	public int currentVersionQuests;
	/// <summary>
	/// CarController stops recomputing the score once finalScore exceeds this.
	/// </summary>
	[Tooltip("Score Cap value to be passed here.")]
	public int ScoreCap;
	[Tooltip("Enter Costs of cars here")]
	public int[] vehiclesCosts;
	[Tooltip("Cost for City level")]
	public int levelUnlockCost;
	[Tooltip("Mode unlock cost")]
	public int modeUnlockCost;

	public float GetTopSpeed(int vehicle, int upgrade)
	{
		return vehicleUpgradeValue (vehicle, 0, upgrade);
	}

	public float GetHandling(int vehicle, int upgrade)
	{
		return vehicleUpgradeValue (vehicle, 1, upgrade);
	}

	public float GetBrakeStrength(int vehicle, int upgrade)
	{
		return vehicleUpgradeValue (vehicle, 2, upgrade);
	}

	public float GetDecayRate(int vehicle, int upgrade)
	{
		return vehicleUpgradeValue (vehicle, 3, upgrade);
	}

	/// <summary>
	/// Vehicle 1 at upgrade 2 sets trafficDistance.y to 400.
	/// </summary>
	public void SetTrafficDistance(int vehicle, int upgrade)
	{
		//store traffic distance upgrades in default value
		trafficDistance[1] = vehicleUpgradeValue (vehicle, 4, upgrade);
	}

	/// <summary>
	/// Values other than 0 and 1 leave mode unchanged.
	/// </summary>
	public void SetDrivingMode(int m)
	{
		if (m == 0)
		{
			mode = levelmode.oneway;
		}
		if (m == 1) 
		{
			mode = levelmode.twoway;
		}
	}

	/// <summary>
	/// vehicle selects a case 0 to 8, type an array and upgrade an index 0 to 2: GetTopSpeed(1, 2)
	/// reaches case 1, type 0 and returns 170. An unknown vehicle or type leaves the zero-filled
	/// array and returns 0. An upgrade outside 0 to 2 throws IndexOutOfRangeException.
	/// </summary>
	private float vehicleUpgradeValue(int vehicle, int type, int upgrade)
	{
		float[] values = new float[3];
		switch (vehicle) 
		{
		case 0:
			if (type == 0) 
			{
				values = new float[]{140, 150, 160}; 
			}
			if (type == 1) 
			{
				values = new float[]{6, 6, 6};
			}
			if (type == 2) 
			{
				values = new float[]{0.9f, 0.9f, 0.9f};
			}
			if (type == 3) 
			{
				values = new float[]{0.052f, 0.0519f, 0.0519f};
			}
			if (type == 4) 
			{
				values = new float[]{300, 350, 350};
			}
			break;
		case 1:
			if (type == 0) 
			{
				values = new float[]{150, 160, 170};
			}
			if (type == 1) 
			{
				values = new float[]{6.5f, 6.5f, 7f};
			}
			if (type == 2) 
			{
				values = new float[]{1f, 1.05f, 1.05f};
			}
			if (type == 3) 
			{
				values = new float[]{0.0518f, 0.0518f, 0.0517f};
			}
			if (type == 4) 
			{
				values = new float[]{350, 350, 400};
			}
			break;
		case 2:
			if (type == 0) 
			{
				values = new float[]{160, 170, 180};
			}
			if (type == 1) 
			{
				values = new float[]{7f, 7f, 7.5f};
			}
			if (type == 2) 
			{
				values = new float[]{1.05f, 1.05f, 1.1f};
			}
			if (type == 3) 
			{
				values = new float[]{0.0516f, 0.0515f, 0.0514f};
			}
			if (type == 4) 
			{
				values = new float[]{300, 300, 300};
			}
			break;
		case 3:
			if (type == 0) 
			{
				values = new float[]{170, 180, 190};
			}
			if (type == 1) 
			{
				values = new float[]{7.5f, 7.5f, 8};
			}
			if (type == 2) 
			{
				values = new float[]{1.1f, 1.15f, 1.15f};
			}
			if (type == 3) 
			{
				values = new float[]{0.0513f, 0.0512f, 0.0511f};
			}
			if (type == 4) 
			{
				values = new float[]{300, 300, 350};
			}
			break;
		case 4:
			if (type == 0) 
			{
				values = new float[]{200, 210, 215};
			}
			if (type == 1) 
			{
				values = new float[]{8.5f, 8.5f, 9};
			}
			if (type == 2) 
			{
				values = new float[]{1.2f, 1.2f, 1.25f};
			}
			if (type == 3) 
			{
				values = new float[]{0.0510f, 0.0512f, 0.0512f};
			}
			if (type == 4) 
			{
				values = new float[]{350, 350, 350};
			}
			break;
		case 5:
			if (type == 0) 
			{
				values = new float[]{210, 220, 225};
			}
			if (type == 1) 
			{
				values = new float[]{9, 9.5f, 9.5f};
			}
			if (type == 2) 
			{
				values = new float[]{1.25f, 1.3f, 1.3f};
			}
			if (type == 3) 
			{
				values = new float[]{0.0512f, 0.0513f, 0.0513f};
			}
			if (type == 4) 
			{
				values = new float[]{350, 400, 400};
			}
			break;
		case 6:
			if (type == 0) 
			{
				values = new float[]{220, 230, 235};
			}
			if (type == 1) 
			{
				values = new float[]{10f, 10.5f, 10.5f};
			}
			if (type == 2) 
			{
				values = new float[]{1.3f, 1.35f, 1.35f};
			}
			if (type == 3) 
			{
				values = new float[]{0.0513f, 0.0514f, 0.0514f};
			}
			if (type == 4) 
			{
				values = new float[]{400, 450, 450};
			}
			break;
		case 7:
			if (type == 0) 
			{
				values = new float[]{230, 240, 245};
			}
			if (type == 1) 
			{
				values = new float[]{11f, 11f, 11};
			}
			if (type == 2) 
			{
				values = new float[]{1.4f, 1.45f, 1.45f};
			}
			if (type == 3) 
			{
				values = new float[]{0.0514f, 0.0515f, 0.0515f};
			}
			if (type == 4) 
			{
				values = new float[]{450, 500, 500};
			}
			break;
		case 8:
			if (type == 0) 
			{
				values = new float[]{240, 250, 260};
			}
			if (type == 1) 
			{
				values = new float[]{12f, 12f, 12.5f};
			}
			if (type == 2) 
			{
				values = new float[]{1.5f, 1.55f, 1.65f};
			}
			if (type == 3) 
			{
				values = new float[]{0.0515f, 0.051f, 0.05f};
			}
			if (type == 4) 
			{
				values = new float[]{500, 500, 500};
			}
			break;
		default:
			break;
		}
		return values [upgrade];
	}
}
