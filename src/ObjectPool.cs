using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
#region Class ObjectPool
/// <summary>
/// Object pool.
/// </summary>
public class ObjectPool : Persistent<ObjectPool>
{
	#region Variables
	bool resetBlocks;
	bool gameOn;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] cityBlocksLow;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] countryBlocksLow;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] desertBlocksLow;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] beachBlocksLow;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] cityBlocksMid;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] countryBlocksMid;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] desertBlocksMid;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] beachBlocksMid;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] cityBlocksHigh;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] countryBlocksHigh;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] desertBlocksHigh;
	/// <summary>
	/// Pass all level blocks prefabs
	/// </summary>
	[Tooltip ("Pass all level blocks prefabs")]
	public Transform[] beachBlocksHigh;
	/// <summary>
	/// Pass all vehicles prefabs
	/// </summary>
	[Tooltip ("Pass all vehicles prefabs")]
	public Transform[] trafficVehicles;
	/// <summary>
	/// Pass all player prefabs
	/// </summary>
	[Tooltip ("Pass all player prefabs")]
	public Transform[] playerVehicles;
	/// <summary>
	/// Pass garage prefabs
	/// </summary>
	[Tooltip ("Pass garage prefabs")]
	public Transform garage;
	/// <summary>
	/// Pass all BGs here
	/// </summary>
	[Tooltip ("Pass all BGs here")]
	public Transform[] Backgrounds;
	/// <summary>
	/// The no of blocks to pool.
	/// </summary>
	int noOfBlocksToPool = 2;
	/// <summary>
	/// The garage GO, Pool 1 prefab to be used for game play.
	/// </summary>
	Transform garageGO;
	/// <summary>
	/// The city block queue low.
	/// </summary>
	Queue<Transform>[] cityBlockQueueLow;
	/// <summary>
	/// The country block queue low.
	/// </summary>
	Queue<Transform>[] countryBlockQueueLow;
	/// <summary>
	/// The desert block queue low.
	/// </summary>
	Queue<Transform>[] desertBlockQueueLow;
	/// <summary>
	/// The beach block queue low.
	/// </summary>
	Queue<Transform>[] beachBlockQueueLow;

	Queue<Transform>[] cityBlockQueueMid;
	Queue<Transform>[] countryBlockQueueMid;
	Queue<Transform>[] desertBlockQueueMid;
	Queue<Transform>[] beachBlockQueueMid;
	Queue<Transform>[] cityBlockQueueHigh;
	Queue<Transform>[] countryBlockQueueHigh;
	Queue<Transform>[] desertBlockQueueHigh;
	Queue<Transform>[] beachBlockQueueHigh;


	/// <summary>
	/// The traffic vehicles queue.
	/// </summary>
	Queue<Transform> trafficVehiclesQueue;
	/// <summary>
	/// The player vehicles list.
	/// </summary>
	List<Transform> playerVehiclesList;
	/// <summary>
	/// The back grounds list.
	/// </summary>
	List<Transform> backGroundsList;
	/// <summary>
	/// The rand container.
	/// </summary>
	int[] randContainer;
	/// <summary>
	/// The last block position.
	/// </summary>
	public Vector3 lastBlockPos;
	/// <summary>
	/// The current level.
	/// </summary>
	int currentLevel;
	/// <summary>
	/// The current quality.
	/// </summary>
	int currentQuality;
	/// <summary>
	/// The farthest traffic vehicle.
	/// </summary>
	Transform farthestTrafficVehicle;
	/// <summary>
	/// Gets or sets the farthest traffic vehicle.
	/// </summary>
	/// <value>The farthest traffic vehicle.</value>
	public Transform FarthestTrafficVehicle {
		get {
			return farthestTrafficVehicle;
		}
		set {
			farthestTrafficVehicle = value;
		}
	}
	#endregion
	#region Main Methods
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize ()
	{
		createPlayerVehicleObjectPool ();
		CreateBGPool ();
	}
	/// <summary>
	/// Refresh object pool.
	/// </summary>
	public void Refresh ()
	{
		if (trafficVehiclesQueue != null) {
			foreach (Transform item in trafficVehiclesQueue) {
				if (item.gameObject.activeInHierarchy) {
					item.GetComponent<TrafficAI> (). Refresh ();
				}
			}
		}
	}
	#endregion
	#region Events Subscription
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable ()
	{
		CarController.onPlayerDeadListener += GameOver;
		CarController.onPlayerLiveListener	+= StartOver;
		LevelSelectionScreen.onLevelSelectionEnter += ResetBlocks;
	}
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable ()
	{
		CarController.onPlayerDeadListener -= GameOver;
		CarController.onPlayerLiveListener	-= StartOver;
		LevelSelectionScreen.onLevelSelectionEnter -= ResetBlocks;
	}
	#endregion
	#region Object Pool Methods
	/// <summary>
	/// Creates the player vehicle object pool.
	/// </summary>
	void createPlayerVehicleObjectPool ()
	{
		if (playerVehiclesList != null) {
			return;
		}
		playerVehiclesList = new List<Transform> ();
		for (int i = 0; i < playerVehicles.Length; i++) {
			Transform tempVehicle = Instantiate (playerVehicles [i]);
			tempVehicle.gameObject.SetActive (false);
			playerVehiclesList.Add (tempVehicle);
		}
	}
	/// <summary>
	/// Create BG objects and pool them.
	/// </summary>
	void CreateBGPool ()
	{
		if (backGroundsList != null) {
			return;
		}
		backGroundsList = new List<Transform> ();
		for (int i = 0; i < Backgrounds.Length; i++) {
			Transform tempBackground = Instantiate (Backgrounds [i]);
			tempBackground.gameObject.SetActive (false);
			backGroundsList.Add (tempBackground);
		}
	}
	/// <summary>
	/// Gets the background for level.
	/// </summary>
	/// <returns>The back ground for level.</returns>
	/// <param name="i">The.</param>
	public Transform GetBGforLevel (int i)
	{
		for (int j = 0; j < Backgrounds.Length; j++) {
			if (j == i)
				backGroundsList [j].gameObject.SetActive (true);
			else
				backGroundsList [j].gameObject.SetActive (false);
		}
		return backGroundsList [i];
	}
	/// <summary>
	/// Gets the city block object pool.
	/// </summary>
	/// <param name="quality">Quality.</param>
	void GetCityBlockObjectPool (int quality)
	{
		// Only quality 0 and 1 are handled. Any other value builds no pool and places no block.
		switch (quality) {
		case 0:
			BlocksPoolManager (ref cityBlockQueueLow, ref cityBlocksLow);
			break;
		case 1:
			BlocksPoolManager (ref cityBlockQueueHigh, ref cityBlocksHigh);
			break;
		}
	}
	/// <summary>
	/// Gets the country block object pool.
	/// </summary>
	/// <param name="quality">Quality.</param>
	void GetCountryBlockObjectPool (int quality)
	{
		switch (quality) {
		case 0:
			BlocksPoolManager (ref countryBlockQueueLow, ref countryBlocksLow);
			break;
		case 1:
			BlocksPoolManager (ref countryBlockQueueHigh, ref countryBlocksHigh);
			break;
		}
	}
	/// <summary>
	/// Gets the desert block object pool.
	/// </summary>
	/// <param name="quality">Quality.</param>
	void GetDesertBlockObjectPool (int quality)
	{
		switch (quality) {
		case 0:
			BlocksPoolManager (ref desertBlockQueueLow, ref desertBlocksLow);
			break;
		case 1:
			BlocksPoolManager (ref desertBlockQueueHigh, ref desertBlocksHigh);
			break;
		}
	}
	/// <summary>
	/// Gets the beach block object pool.
	/// </summary>
	/// <param name="quality">Quality.</param>
	void GetBeachBlockObjectPool (int quality)
	{
		switch (quality) {
		case 0:
			BlocksPoolManager (ref beachBlockQueueLow, ref beachBlocksLow);
			break;
		case 1:
			BlocksPoolManager (ref beachBlockQueueHigh, ref beachBlocksHigh);
			break;
		}
	}
	/// <summary>
	/// Blockses the pool manager.
	/// </summary>
	/// <param name="Queue">Queue.</param>
	/// <param name="Blocks">Blocks.</param>
	void BlocksPoolManager (ref Queue<Transform>[] Queue, ref Transform[] Blocks)
	{
		if (Queue != null) {
			if (resetBlocks) {
				// Start far enough back that stepping 100 units per block ends just ahead of this
				// object. Example: 3 prefabs with 2 copies each gives (1 - 6) * 100 = -500, and
				// six steps of 100 end at +100.
				lastBlockPos = transform.position + transform.forward * (1 - (Blocks.Length * noOfBlocksToPool)) * 100;
				// Seeds the recent-pick history with the last two prefab indices so that
				// getNextIndex avoids them at first.
				randContainer = new int[4]{ Blocks.Length - 2, Blocks.Length - 2, Blocks.Length - 1, Blocks.Length - 1 };
				for (int i = 0; i < Blocks.Length; i++) {
					for (int j = 0; j < noOfBlocksToPool; j++) {
						lastBlockPos.z += 100f;
						// Rotating dequeue and enqueue keeps every copy in the queue, so the
						// oldest placed copy of that prefab is the one reused.
						var tempBlock = Queue [i].Dequeue ();
						Queue [i].Enqueue (tempBlock);
						if (!tempBlock.gameObject.activeSelf) {
							tempBlock.gameObject.SetActive (true);
						}
						tempBlock.transform.position = lastBlockPos;
					}
				}
				// The reset runs once per request and does not also append a block this call.
				resetBlocks = false;
				return;
			}
			// Outside play, calls append nothing, so the road does not advance while the player is
			// dead.
			if (gameOn) {
				lastBlockPos.z += 100f;
				int index = getNextIndex (Blocks.Length);
				var tempBlock = Queue [index].Dequeue ();
				Queue [index].Enqueue (tempBlock);
				if (!tempBlock.gameObject.activeSelf) {
					tempBlock.gameObject.SetActive (true);
				}
				tempBlock.transform.position = lastBlockPos;
			}
		} else {
			// First creation lays the road out anew, so a pending reset is done with. The layout
			// starts from the object's position, as in the reset branch above, whatever an earlier
			// level left in lastBlockPos.
			resetBlocks = false;
			// Same backward offset as the reset branch, with 100 units per pooled block, so the
			// initial blocks are laid out contiguously.
			lastBlockPos = transform.position + transform.forward * (1 - (Blocks.Length * noOfBlocksToPool)) * 100;
			randContainer = new int[4]{ Blocks.Length - 2, Blocks.Length - 2, Blocks.Length - 1, Blocks.Length - 1 };
			Queue = new Queue<Transform>[Blocks.Length];
			for (int i = 0; i < Blocks.Length; i++) {
				// Each prefab gets its own queue of noOfBlocksToPool copies. Later calls only
				// recycle these copies and never instantiate more.
				Queue [i] = new Queue<Transform> (noOfBlocksToPool);
				for (int j = 0; j < noOfBlocksToPool; j++) {
					lastBlockPos.z += 100f;
					Queue [i].Enqueue (Instantiate (Blocks [i], lastBlockPos, transform.rotation));
				}
			}
		}
	}
	/// <summary>
	/// Create traffic vehicle objects and store, preload them.
	/// </summary>
	public void createTrafficVehicleObjectPool ()
	{
		if (trafficVehiclesQueue != null)
			return;
		trafficVehiclesQueue = new Queue<Transform> ();
		for (int i = 0; i < trafficVehicles.Length; i++)
		{
			float fallingBack;
			if (Persistent<DefaultValues>.Instance.mode == DefaultValues.levelmode.twoway) {
				fallingBack = Random.Range(
					Persistent<DefaultValues>.Instance.trafficDistance[0],
					Persistent<DefaultValues>.Instance.trafficDistance[1] + Persistent<DefaultValues>.Instance.trafficDistanceOffset);
			}
			else {
				fallingBack = Random.Range(
					Persistent<DefaultValues>.Instance.trafficDistance[0],
					Persistent<DefaultValues>.Instance.trafficDistance[1]);
			}
			// Each car is pushed further ahead by its index, so later cars mostly spawn farther out.
			if (i != 0)
				fallingBack *= i;
			Transform tempVehicle = Instantiate (trafficVehicles[i] , transform.position + transform.forward * fallingBack, transform.rotation);
			// Prefabs without TrafficAI get one added, so every pooled car can be refreshed.
			if (tempVehicle.gameObject.GetComponents<TrafficAI> ().Length == 0) {
				tempVehicle.gameObject.AddComponent<TrafficAI> ();
			}
			tempVehicle.gameObject.GetComponent<TrafficAI> ().Initialize ();
			trafficVehiclesQueue.Enqueue (tempVehicle);
			// Keeps the vehicle that spawned farthest ahead.
			if (i == 0 || tempVehicle.position.z > FarthestTrafficVehicle.position.z)
				FarthestTrafficVehicle = tempVehicle;
		}
	}
	/// <summary>
	/// Gets the player vehicle from pool.
	/// </summary>
	/// <returns>The player vehicle from pool.</returns>
	/// <param name="i">The.</param>
	public Transform GetPlayerVehicleFromPool (int i)
	{
		Transform tempVehicle = playerVehiclesList [i];
		tempVehicle.gameObject.SetActive (true);
		// Clears any rotation left from the previous use, for example after a crash.
		tempVehicle.eulerAngles = new Vector3 (0f, 0f, 0f);
		return tempVehicle;
	}
	/// <summary>
	/// Replay this level again.
	/// </summary>
	public void Replay ()
	{
		GetLevelBlockObjectPool (currentLevel, currentQuality);
	}
	/// <summary>
	/// Gets the level block object pool by given level and quality.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="quality">Quality.</param>
	public void GetLevelBlockObjectPool (int level, int quality)
	{
		currentQuality = quality;
		currentLevel = level;
		// Level order here is country, city, desert, beach. Other values are ignored but still
		// stored for Replay.
		switch (level) {
		case 0:
			GetCountryBlockObjectPool (quality);
			break;
		case 1:
			GetCityBlockObjectPool (quality);
			break;
		case 2:
			GetDesertBlockObjectPool (quality);
			break;
		case 3:
			GetBeachBlockObjectPool (quality);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Gets the last 2 block previous instance.
	/// </summary>
	/// <returns>The next index.</returns>
	/// <param name="length">Length.</param>
	int getNextIndex (int length)
	{
		int value = 0;
		// Picks indices until one appears at most once among the recent picks. With fewer than
		// three prefabs every index can appear twice, so the first pick is taken.
		while (true) {
			var counter = 0;
			value = Random.Range (0, length);
			for (int i = 0; i < randContainer.Length; i++) {
				if (value == randContainer [i]) {
					counter++;
				}
			}
			if (counter <= 1 || length < 3) {
				// Keeps the last three picks in slots 0 to 2. Slot 3 keeps its seeded value until
				// the next reset.
				randContainer [0] = randContainer [1];
				randContainer [1] = randContainer [2];
				randContainer [2] = value;
				break;
			}
		}
		return value;
	}
	/// <summary>
	/// Gets the garage.
	/// </summary>
	/// <returns>The garage.</returns>
	/// <param name="position">Position.</param>
	public Transform GetGarage (Vector3 position)
	{
		if (garageGO == null) {
			garageGO = Instantiate (garage, position, Quaternion.identity);
		} else {
			garageGO.position = position;
		}
		return garageGO;
	}
	/// <summary>
	/// Gets the garage.
	/// </summary>
	/// <returns>The garage.</returns>
	public Transform GetGarage ()
	{
		// Throws if the overload that takes a position has not created the garage yet.
		garageGO.eulerAngles = new Vector3 (0f, 0f, 0f);
		return garageGO;
	}
	#endregion
	/// <summary>
	/// Game over.
	/// </summary>
	void GameOver ()
	{
		// Sets the reset flag first, so the next pool request lays the road out again from the
		// start.
		ResetBlocks ();
		gameOn = false;
	}
	/// <summary>
	/// Start over.
	/// </summary>
	void StartOver ()
	{
		gameOn = true;
	}
	/// <summary>
	/// Resets the blocks, Based on whether it's the first time to spawn blocks or main initial menu needs refresh.
	/// </summary>
	void ResetBlocks ()
	{
		resetBlocks = true;
	}
}
#endregion
