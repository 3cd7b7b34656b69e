/*
 * Drives the player vehicle and keeps its run statistics. UI screens call StartOver, Resume,
 * GasButton and BrakeButton through static events. Update then runs a countdown, integrates
 * currVelocity from the gas and brake flags, moves the Rigidbody through UpdateVehicle and
 * refreshes speed and score through HudSpeed. Tuning arrives through SetTopSpeed, SetHandling,
 * SetBrakeStrength and SetDecayRate; the speed and sensitivity ranges stay zero until they run.
 * Score, distance, overtake and timer counters are static, so other scripts read them without a
 * reference, and Start, StartOver and ResetAllQuestVariables each clear a different subset of
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using ElvaVo;


public class CarController : MonoBehaviour {

	[Tooltip("Attach vehicle's body prefab")]
	public Transform vehicleBody;
	[Tooltip("Attach vehicle's wheels prefab")]
	public Transform[] vehicleWheels;
	/// <summary>
	/// Scales the whole velocity vector in UpdateVehicle, forward as well as sideways, so it
	/// changes forward speed along with steering.
	/// </summary>
	public float turnSpeed;
	[Tooltip("Speed of wheels rotation of vehicle")]
	public float wheelSpeed;
	[Tooltip("Amount of tilt during car side movement")]
	public float tilt;
	/// <summary>
	/// Index 0 is the minimum x and index 1 the maximum; UpdateVehicle clamps the position between
	/// them every frame.
	/// </summary>
	[Tooltip("Limit of car side movement")]
	public float[] limits;

	/// <summary>
	/// Frame counter for the periodic block in Update.
	/// </summary>
	int ups = 0;

	/// <summary>
	/// Update lowers this by 1.75 per second from 4, and the run goes live when it reaches 0, about
	/// 2.3 s later.
	/// </summary>
	public static float countdown;

	public static bool countDownDone;
	public static int score;
	public static int totalScore;
	public static int finalScore;
	public static int previousScore;
	private float startPosition;
	public static int overtakes;
	public static int totalOvertakes; 
	public static int overtakesInWLCurr;
	public static int overtakesInWLTotal;

	public static int overtakesWithinDisCurr;
	public static int overtakesWithinDisTotal;

	public static int overtakesWithinDisCurrWL;
	public static int overtakesWithinDisTotalWL;

	/// <summary>
	/// Three times the Rigidbody's forward velocity, truncated to int in HudSpeed; every speed
	/// threshold in this class compares against it.
	/// </summary>
	public static int currSpeed = 0;

	public static float distance;
	public static float totalDistance;
	public static float elapsedTime;
	public static float totalElapsedTime;
	public static float lastDistance;

	public static float wrongLaneTime;
	public static float wrongLaneTimeHud;

	public static float topSpeedTime;
	public static float topSpeedTimeHud;

	/// <summary>
	/// Distance bound for the within-distance counters in CloseSaveReward; Start and StartOver set
	/// it to -1 and ResetAllQuestVariables to 0.
	/// </summary>
	public static float overtakeDistanceLimit;

	public static bool wrongLane;
	public static bool gameOver;
	public static bool gameStart;
	public static bool isPaused;
	public static bool idle;

	public enum playerstates { playerLive, PlayerDead,PlayerIdle,PlayerCrashed }
	public playerstates currentState;
	private GameObject vehicleBodyChild;
	public enum controlType { Accel, Arrow }
	public controlType currentControl;

	private BypassAudioSource[] sources;

	bool gas;
	bool brake;

	private MeshRenderer vehiclesBodyRenderer;

	/// <summary>
	/// Velocity lost each frame when neither gas nor brake is held, while above minVelocity.
	/// </summary>
	private float ccConstant = 0.01f;
	/// <summary>
	/// Divisor from the speed scale used by SetTopSpeed to currVelocity units, e.g. a top speed of
	/// 150 gives maxVelocity 25.
	/// </summary>
	private float speedToVelocityRate = 6f;

	private float maxBrakeStrength;
	private float minBrakeStrength;
	private float currBrakeStrength;

	private float minVelocity;
	private float maxVelocity;
	private float currVelocity;
	/// <summary>
	/// Subtracted from every gas increment; SetDecayRate replaces this default.
	/// </summary>
	private float gasDecay = 0.0599f;

	[Tooltip("Pass all player prefabs")]
	private int fps = 30;

	private float maxSensitivity;
	private float minSensitivity;
	private float currSensitivity;

	private int maxSpeed;
	private int minSpeed;
	/// <summary>
	/// 80% of maxSpeed in integer math; runningStats counts top-speed time while currSpeed is at or
	/// above it.
	/// </summary>
	public static int minTopSpeed;

	private int TSinScore;
	private int TSinWLScore;

	float smoothX;

	public Preferences prefs;

	/// <summary>
	/// Limits the crash handling in OnCollisionEnter to once per run; StartOver clears it.
	/// </summary>
	public static bool collided;
	bool crashedWithTraffic;

	GameObject tail1;
	GameObject tail2;

	#region Events

	/// <summary>
	/// All four player events share this signature; each wrapper below skips the call when nobody
	/// has subscribed, since an event with no handlers is null.
	/// </summary>
	public delegate void OnPlayerStateEvents();
	public static event OnPlayerStateEvents onPlayerDeadListener;
	public static event OnPlayerStateEvents onPlayerLiveListener;
	public static event OnPlayerStateEvents onPlayerIdleListener;
	public static event OnPlayerStateEvents onPlayerCrashedListener;

	#endregion

	#region EventCallMethods


	void PlayerDeadListener()
	{
		if (onPlayerDeadListener!=null) 
		{
			onPlayerDeadListener ();
		}
	}

	void PlayerLiveListener()
	{
		if (onPlayerLiveListener!=null) 
		{
			onPlayerLiveListener ();
		}
	}

	void PlayerIdleListener()
	{
		if (onPlayerIdleListener!=null) 
		{
			onPlayerIdleListener ();
		}
	}

	void PlayerCrashedListener()
	{
		if (onPlayerCrashedListener!=null) 
		{
			onPlayerCrashedListener ();
		}
	}
	#endregion

	/// <summary>
	/// Supplies a physics body and collider when the prefab lacks them: gravity off, height frozen
	/// and all rotation frozen, so motion comes only from the velocity UpdateVehicle sets. In
	/// two-way mode the car starts on lanePosition[1] for left-side driving and lanePosition[2]
	/// otherwise, the same entries IsInWrongLane tests.
	/// </summary>
	void Awake()
	{
		gameObject.tag="Player";
		if (GetComponents<Rigidbody> ().Length == 0) 
		{
			gameObject.AddComponent<Rigidbody> ();
			GetComponent<Rigidbody> ().useGravity = false;
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY 
				| RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
		if (GetComponents<BoxCollider> ().Length == 0) 
		{
			gameObject.AddComponent<BoxCollider> ();
			GetComponent<BoxCollider>().size = new Vector3 (1.4f, 2f, 3f);	
		}
		if (Persistent<DefaultValues>.Instance.mode == DefaultValues.levelmode.twoway) 
		{
			if (Persistent<DefaultValues> .Instance.leftSideDriving) 
			{
				transform.position = new Vector3 (Persistent<DefaultValues>.Instance.lanePosition [1], 0, 0);
			} else 
			{
				transform.position = new Vector3 (Persistent<DefaultValues>.Instance.lanePosition [2], 0, 0);
			}
		}
	}

	/// <summary>
	/// Resets the static counters at scene start, since static values outlive a scene. Child 0 must
	/// be the body with a MeshRenderer, and children 6 and 7 the objects shown while braking;
	/// GetChild throws if the hierarchy is shorter.
	/// </summary>
	void Start()
	{
		// Order matters: source 0's pitch follows forward speed, 2 plays while braking, 4 on a
		// collision and 5 on a close pass.
		sources = Persistent<GameManager>.Instance.audioManager.GetComponents<BypassAudioSource> ();
		currentState = playerstates.PlayerIdle;
		vehiclesBodyRenderer = transform.GetChild (0).GetComponent<MeshRenderer> ();
		vehicleBodyChild=transform.GetChild (0).gameObject;
		totalOvertakes = 0;
		elapsedTime = 0;
		totalElapsedTime = 0;
		overtakes = 0;
		overtakeDistanceLimit = -1;
		distance = 0;
		score = 0;
		finalScore = 0;
		totalScore = 0;
		previousScore = 0;
		isPaused = false;
		countDownDone = false;
		countdown = 4;
		idle = false;
		collided = false;
		wrongLaneTime = 0;
		wrongLaneTimeHud = 0;
		overtakesInWLCurr = 0;
		overtakesInWLTotal = 0;
		topSpeedTime = 0;
		overtakesWithinDisCurr = 0;
		overtakesWithinDisTotal = 0;
		overtakesWithinDisCurrWL = 0;
		overtakesWithinDisTotalWL = 0;
		totalDistance = 0;
		lastDistance = 0;
		crashedWithTraffic = false;
		tail1 = transform.GetChild (6).gameObject;
		tail2 = transform.GetChild (7).gameObject;
	}

	/// <summary>
	/// Every handler added here must be removed in OnDisable, or the static events keep calling
	/// into a disabled object.
	/// </summary>
	void OnEnable()
	{
		GameOverScreen.onGameRestartListener += StartOver;
		LevelModeScreen.onGameStartListener += StartOver;
		PauseScreen.onGameRestartListener += StartOver;
		PauseScreen.onResumeButtonClick += Resume;
		HudScreen.onGasListener += GasButton;
		HudScreen.onBrakeListener += BrakeButton;
		QuestMaster.onQuestOver += ResetAllQuestVariables;
	}

	void OnDisable()
	{
		GameOverScreen.onGameRestartListener -= StartOver;
		LevelModeScreen.onGameStartListener -= StartOver;
		PauseScreen.onGameRestartListener -= StartOver;
		HudScreen.onGasListener -= GasButton;
		PauseScreen.onResumeButtonClick -= Resume;
		HudScreen.onBrakeListener -= BrakeButton;
		QuestMaster.onQuestOver -= ResetAllQuestVariables;
	}

	/// <summary>
	/// Restarts the countdown without moving the car, so play continues from where it paused once
	/// Update counts down again.
	/// </summary>
	void Resume()
	{
		if(prefs.GetSfxState() == 1)
		{ 
			sources [0].Play ();
			sources [0].Pitch (0.1f);
		}
		countDownDone = false;
		countdown = 4;
		isPaused = false;
		idle = false;
	}

	/// <summary>
	/// Clears the totals kept across runs as well as the per-run values, unlike StartOver, which
	/// lets totalScore, totalOvertakes and totalDistance keep growing.
	/// </summary>
	void ResetAllQuestVariables()
	{
		score = 0;
		totalScore = 0;
		finalScore = 0;
		previousScore = 0;
		overtakes = 0;
		totalOvertakes = 0;
		overtakesInWLCurr = 0;
		overtakesInWLTotal = 0;
		overtakesWithinDisCurr = 0;
		overtakesWithinDisTotal = 0;
		overtakesWithinDisCurrWL = 0;
		overtakesWithinDisTotalWL = 0;
		distance = 0;
		elapsedTime = 0;
		totalElapsedTime = 0;
		lastDistance = 0;
		wrongLaneTime = 0;
		topSpeedTime = 0;
		overtakeDistanceLimit = 0;
		totalDistance = 0;
	}

	/// <summary>
	/// Ignored until the countdown ends. Below minSpeed + 5 a press tilts the body -2 degrees about
	/// x over 1 s, after which iTween calls BackToNormal with 0.5; a release levels it at once.
	/// </summary>
	void GasButton(bool b)
	{
		if (countDownDone) {
			gas = b;
			if (currSpeed < minSpeed + 5) {
				iTween.RotateTo (vehicleBodyChild, iTween.Hash ("name", "accelerateAnim", "x", -2, "time", 1, "oncomplete", "BackToNormal", "oncompletetarget", gameObject,  "oncompleteparams", 0.5f, "ignoretimescale",true));
			}
            if (!b)
            {
                BackToNormal(0.5f);
            }
		}
	}

	/// <summary>
	/// iTween calls this by name through oncomplete with the oncompleteparams value, so its name
	/// and single float parameter must stay as they are.
	/// </summary>
	void BackToNormal(float time)
	{
		iTween.RotateTo (vehicleBodyChild, iTween.Hash ("x", 0, "time", time, "ignoretimescale", true));
	}

	/// <summary>
	/// Stores the brake flag for Update. Above minSpeed + 5 it tilts the body 2 degrees for 0.25 s,
	/// and the brake sound and both tail objects follow the pressed state.
	/// </summary>
	void BrakeButton(bool b)
	{
		if (countDownDone) 
		{
			brake = b;
			if (currSpeed > minSpeed + 5)
			{
				iTween.RotateTo (vehicleBodyChild, iTween.Hash ("x", 2, "time", 0.25f, "oncomplete", "BackToNormal", "oncompletetarget", gameObject,  "oncompleteparams", 0.25f, "ignoretimescale",true));
			}
			if (b  && prefs.GetSfxState() == 1) 
			{
				sources [2].Play ();
			} else 
			{
				sources [2].Stop ();
			}
			tail1.SetActive (b);
			tail2.SetActive (b);
		}
	}
	void Update()
	{
		/**
		 * Displaying countdown before the game starts. Activating the 
		 * player control and starting the game after the countdown is over
		 */
		
		if (gameStart && !countDownDone) 
		{
			// The body stays kinematic during the countdown so physics cannot move it.
			GetComponent<Rigidbody> ().isKinematic = true;
			// At 1.75 per second the HUD shows 3, 2 and 1, "GO.!" replaces the number from 1 down,
			// and 0 is reached after about 2.3 s.
			countdown -= Time.deltaTime*1.75f;
			Persistent<HudScreen>.Instance.ShowCoundown (((int)countdown).ToString ());
			if(countdown <= 1f){
				Persistent<HudScreen>.Instance.ShowCoundown("GO.!");
			}
			if (countdown <= 0)
			{
				Persistent<HudScreen>.Instance.HideCountdowm();
				countDownDone = true;
				if (isPaused) 
				{
					isPaused = false;
				}
				PlayerLiveListener ();
				currentState = playerstates.playerLive;
				GetComponent<Rigidbody> ().isKinematic = false;
			} 
		}

		// PlayerCrashed does nothing here, so the body stays kinematic as OnCollisionEnter left
		// it.
		if (!isPaused && countDownDone) 
		{
			switch (currentState) {
			case playerstates.playerLive:
				UpdateVehicle ();
				break;
			case playerstates.PlayerDead:
				GameOver ();
				break;
			case playerstates.PlayerIdle:
				// The idle flag keeps the idle event to one firing; StartOver and Resume clear it.
				if (!idle) 
				{
					PlayerIdleListener();
					idle = true;
				}
				GetComponent<Rigidbody> ().isKinematic = true;
				break;
			case playerstates.PlayerCrashed:
				break;
			default:
				break;
			}

			// Lane, brake strength and sensitivity refresh every fps + 2 frames (32 at fps 30), so
			// they lag the current speed for up to that long.
			if (ups > fps) 
			{
				ups = 0;
				IsInWrongLane ();
				currBrakeStrength = CurrentBrake ();
				currSensitivity = CurrentSensitivity ();
			} else 
			{
				ups++;
			}

			// Gas adds maxSpeed / (currVelocity * 100) - gasDecay per frame. The step shrinks as
			// velocity rises and reaches zero at maxSpeed / (100 * gasDecay): with maxSpeed 150
			// and gasDecay 0.052 it is +0.098 at velocity 10 and settles near 28.8. Holding brake
			// blocks it.
			if (gas && currSpeed < maxSpeed && !brake && currVelocity < maxSpeed) 
			{
				currVelocity += ((maxSpeed / (currVelocity*100)) - gasDecay);
			}

			if (brake && currVelocity > minVelocity) 
			{
				currVelocity -= currBrakeStrength;
			}

			if (!gas && !brake && currVelocity > minVelocity) 
			{
				currVelocity -= ccConstant;
			}
			//update hud
			HudSpeed (GetComponent<Rigidbody> ().velocity.z, topSpeedTime);
			// Run time accumulates only at 80 or above, the same speed OnTriggerEnter requires for
			// a close pass.
			if (gameStart && currSpeed >= 80) {
				elapsedTime += Time.deltaTime;
				totalElapsedTime += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Runs every frame while PlayerDead. It keeps the car rolling straight at a third of
	/// baseVehicleSpeed and level, and the gameOver flag limits the dead event, input reset and
	/// stopping source 0 to the first call.
	/// </summary>
	public void GameOver()
	{
		GetComponent<Rigidbody> ().velocity = transform.forward * (Persistent<DefaultValues> .Instance.baseVehicleSpeed/3);
		GetComponent<Rigidbody> ().rotation = Quaternion.identity;
		if (!gameOver) 
		{
			gameOver = true;
			gas = false;
			brake = false;
			HudScreen.left = false;
			HudScreen.right = false;
			PlayerDeadListener();
			gameStart = false;
			idle = false;
			sources [0].Stop ();
		}
	}

	/// <summary>
	/// Leaves the car Idle with gameStart set, so Update replays the countdown before setting
	/// playerLive. lastDistance and previousScore take the running totals so totalDistance and
	/// totalScore keep growing across runs.
	/// </summary>
	public void StartOver()
	{
		tail1.SetActive (false);
		tail2.SetActive (false);
		if (prefs.GetSfxState () == 1) 
		{
			sources [0].Play ();
			sources [0].Pitch (0.1f);
		}
		gas = false;
		brake = false;
		// The body is levelled again.
		transform.GetChild (0).rotation = Quaternion.identity;
		lastDistance = totalDistance;
		distance = 0;
		overtakes = 0;
		topSpeedTime = 0;
		wrongLaneTime = 0;
		wrongLaneTimeHud = 0;
		currBrakeStrength = minBrakeStrength;
		currVelocity = minVelocity;
		gameOver = false;
		currentState = playerstates.PlayerIdle;
		transform.position = new Vector3 (0, 0, 0);
		// runningStats measures distance from this z.
		startPosition = transform.position.z;
		gameStart = true;
		elapsedTime = 0;
		PlayerLiveListener ();
		overtakesInWLCurr = 0;
		overtakes = 0;
		overtakesWithinDisCurr = 0;
		overtakeDistanceLimit = -1;
		overtakesWithinDisCurrWL = 0;
		previousScore = totalScore;
		score = finalScore = 0;
		if (isPaused) 
		{
			isPaused = false;
		}		
		countDownDone = false;
		countdown = 4;
		idle = false;
		collided = false;
	}

	void OnTriggerEnter(Collider col)
	{
		// A traffic trigger counts as a close pass only at 80 or above, crediting an overtake
		// through CloseSaveReward.
		if (col.tag == "traffic" && currSpeed >= 80) 
		{
			sources [5].Play ();
			crashedWithTraffic = false;
			CloseSaveReward ();
		}
	}

	void OnCollisionEnter(Collision col)
	{
		// Each hit plays source 4 and sets PlayerCrashed, which stops UpdateVehicle; the crash
		// event, impact HUD and kinematic freeze happen once per run.
		if (col.gameObject.tag == "traffic") 
		{
			sources [4].Play ();
			currentState = playerstates.PlayerCrashed;
			if (!collided) 
			{
				sources [0].Stop ();
				PlayerCrashedListener ();
				Persistent<HudScreen>.Instance.ShowImpact ();
				GetComponent<Rigidbody> ().isKinematic = true;
				collided = true;
			}
		}

	}

	void UpdateVehicle()
	{
		float move;
		if (currentControl == controlType.Accel) 
		{
			// Tilt readings beyond ±0.5 are pulled slightly toward ±1 (Lerp factor deltaTime/6)
			// and then scaled by currSensitivity. Arrow control gives -1, 0 or 1 with no
			// sensitivity.
			smoothX = Input.acceleration.x;
			if (smoothX < -0.5f && smoothX < 0)
			{
				smoothX = Mathf.Lerp (smoothX,-1 , Time.deltaTime/6);
			}
			else if (smoothX > 0.5f)
			{
				smoothX = Mathf.Lerp (smoothX,1 , Time.deltaTime/6);
			}
			move = smoothX * currSensitivity;
		} else 
		{
			if (HudScreen.left) {
				move = -1;
			} else if (HudScreen.right) {
				move = 1;
			} else {
				move = 0;
			}
		}

		//for spinning wheels
		foreach (Transform wheel in vehicleWheels) 
		{
			wheel.Rotate (wheelSpeed*Time.deltaTime, 0, 0);
		}

		// Sideways input is doubled, then everything is scaled by turnSpeed: move 0.5,
		// currVelocity 20 and turnSpeed 1 give velocity (1, 0, 20) and a HUD speed of 60.
		Vector3 movement = new Vector3 (move * 2f, 0, currVelocity);
		GetComponent<Rigidbody> ().velocity = movement * turnSpeed;
		// A forward velocity of 20 gives pitch 1.0.
		sources [0].Pitch (movement.z * 0.05f);
	
		// Clamps x to limits and pins y to 0 every frame.
		transform.position = new Vector3 (Mathf.Clamp(GetComponent<Rigidbody>().position.x, limits[0], limits[1]), 
			0, GetComponent<Rigidbody>().position.z);

		// The body yaws and rolls in proportion to sideways velocity: tilt 2 and x velocity 1 give
		// 2 degrees yaw and -2 roll.
		vehicleBodyChild.transform.rotation = Quaternion.Euler (0, GetComponent<Rigidbody>().velocity.x * tilt, -GetComponent<Rigidbody>().velocity.x * tilt);
		runningStats ();
	}

	/// <summary>
	/// Only two-way mode can be wrong: with left-side driving at or beyond lanePosition[2],
	/// otherwise at or below lanePosition[1].
	/// </summary>
	void IsInWrongLane()
	{
		wrongLane = false;
		if (Persistent<DefaultValues> .Instance.mode == DefaultValues.levelmode.twoway) 
		{
			if (Persistent<DefaultValues>.Instance.leftSideDriving) 
			{
				if (transform.position.x >= Persistent<DefaultValues>.Instance.lanePosition [2]) 
				{
					wrongLane = true;
				}
			} else {
				if (transform.position.x <= Persistent<DefaultValues>.Instance.lanePosition [1]) 
				{
					wrongLane = true;
				}
			}
		}
	}

	void IsReachedTopSpeed()
	{
		wrongLane = false;
		if (Persistent<DefaultValues> .Instance.mode == DefaultValues.levelmode.twoway) 
		{
			if (Persistent<DefaultValues>.Instance.leftSideDriving) 
			{
				if (transform.position.x >= Persistent<DefaultValues>.Instance.lanePosition [2]) 
				{
					wrongLane = true;
				}
			} else {
				if (transform.position.x <= Persistent<DefaultValues>.Instance.lanePosition [1]) 
				{
					wrongLane = true;
				}
			}
		}
	}

	void runningStats()
	{
		// The Hud timers restart whenever their condition lapses, while wrongLaneTime and
		// topSpeedTime keep accumulating for the score.
		if (wrongLane) 
		{
			wrongLaneTimeHud += Time.deltaTime;
			wrongLaneTime += Time.deltaTime;
			Persistent<HudScreen>.Instance.ShowWrongLaneFeedback (wrongLaneTimeHud);
		} else 
		{
			wrongLaneTimeHud = 0;
			Persistent<HudScreen>.Instance.HideWrongLaneFeedback (0.5f);
		}

		if (currSpeed >= minTopSpeed) 
		{
			topSpeedTimeHud += Time.deltaTime;
			topSpeedTime += Time.deltaTime;
			Persistent<HudScreen>.Instance.ShowTopSpeedFeedback (topSpeedTimeHud);
		} else 
		{
			topSpeedTimeHud = 0;
			Persistent<HudScreen>.Instance.HidTopSpeedFeedback (0.5f);
		}
		// Below minSpeed, distance and totalDistance keep their last values.
		if (currSpeed >= minSpeed) 
		{
			distance = transform.position.z - startPosition;
			totalDistance = lastDistance + distance;
		}
	}
		
	/// <summary>
	/// Score is recomputed only while finalScore is within ScoreCap, so it freezes once it passes
	/// the cap. Distance 100, wrongLaneTime 2.7, 3 overtakes and topSpeedTime 4.2 give score 1500 /
	/// 20 = 75 and finalScore 75 + 30 + 300 + 60 = 465; each time is cast to int before
	/// multiplying.
	/// </summary>
	public void HudSpeed(float speed, float time)
	{		
	
		currSpeed = (int)(speed*3);
		if (finalScore <= Persistent<DefaultValues> .Instance.ScoreCap) {
			//score
			score = (int)(distance*15) / 20;
			finalScore = score + (int)wrongLaneTime*15 + overtakes*100 + (int)topSpeedTime*15;
			totalScore = finalScore + previousScore;
		}
		Persistent<HudScreen>.Instance.UpdateHUDTexts (currSpeed,distance,finalScore);
	}

	/// <summary>
	/// Speed 150 gives minTopSpeed 150 - 30 = 120 and maxVelocity 25. minSpeed is the x of
	/// trafficVehicleSpeedLimit, and minVelocity is baseVehicleSpeed / 6.
	/// </summary>
	public void SetTopSpeed(int speed)
	{
		maxSpeed = speed;
		minTopSpeed = maxSpeed - ((maxSpeed*20)/100);
		maxVelocity = maxSpeed / speedToVelocityRate;
		minSpeed = (int)Persistent<DefaultValues>.Instance.trafficVehicleSpeedLimit.x ;
		minVelocity = Persistent<DefaultValues>.Instance.baseVehicleSpeed / speedToVelocityRate;
		currSpeed = minSpeed;
	}

	/// <summary>
	/// Sensitivity spans a fixed 2.5 at minSpeed to the given value at maxSpeed, starting at the
	/// maximum until the periodic refresh in Update.
	/// </summary>
	public void SetHandling(float sensitivity)
	{
		minSensitivity = 2.5f;
		maxSensitivity = sensitivity;
		currSensitivity = maxSensitivity;
	}

	/// <summary>
	/// Brake strength spans a fixed 0.5 at minSpeed to the given value at maxSpeed, starting at the
	/// minimum.
	/// </summary>
	public void SetBrakeStrength(float strength)
	{
		minBrakeStrength = 0.5f;
		maxBrakeStrength = strength;
		currBrakeStrength = minBrakeStrength;
	}

	public void SetDecayRate(float decay)
	{
		gasDecay = decay;
	}

	/// <summary>
	/// Every call adds to overtakes and totalOvertakes, wrong-lane passes also to the WL counters.
	/// When QuestMaster.targetDisSet is on, passes made while distance is at or under
	/// overtakeDistanceLimit also count toward the within-distance counters.
	/// </summary>
	public void CloseSaveReward()
	{
		Persistent<HudScreen>.Instance.ShowPopUp (transform.position + new Vector3(0,0, 1.5f));
		overtakes += 1;
		totalOvertakes += 1;
		if (wrongLane) 
		{
			overtakesInWLCurr += 1;
			overtakesInWLTotal += 1;
		}
		if (QuestMaster.targetDisSet) 
		{
			if (distance <= overtakeDistanceLimit) 
			{
				overtakesWithinDisCurr += 1;
				overtakesWithinDisTotal += 1;

				if (wrongLane) 
				{
					overtakesWithinDisCurrWL += 1;
					overtakesWithinDisTotalWL += 1;
				}
			}
		}
	}

	/// <summary>
	/// Linear in currSpeed with no clamp, so it continues past both ends: 2.5 to 6.5 over speeds 60
	/// to 160 gives 4.5 at 110.
	/// </summary>
	private float CurrentSensitivity()
	{
		return minSensitivity + ((maxSensitivity - minSensitivity) / (maxSpeed - minSpeed)) * (currSpeed - minSpeed);
	}

	/// <summary>
	/// Same interpolation for brake strength: 0.5 to 1.0 over 60 to 160 gives 0.75 at 110.
	/// </summary>
	private float CurrentBrake()
	{
		return minBrakeStrength + ((maxBrakeStrength - minBrakeStrength) / (maxSpeed - minSpeed)) * (currSpeed - minSpeed);
	}

	public float GetTotalTimeInWrongLane()
	{
		return wrongLaneTime;
	}

	public float GetTotalTimeWithTopSpeed()
	{
		return topSpeedTime;
	}

	/// <summary>
	/// Returns this run's distance, not totalDistance.
	/// </summary>
	public float GetTotalDistanceTravelled()
	{
		return distance;
	}

	/// <summary>
	/// Returns this run's score without previousScore.
	/// </summary>
	public int GetInitScore()
	{
		return finalScore;
	}
}
