/*
 * Runs a garage screen where the player browses pooled vehicles, sees their stats, unlocks them
 * with coins and picks one to drive. The first GetGarageScreen call stores the skin, preferences
 * and GUI helper, builds the UI panel, then adds a camera parented to that panel; every call then
 * shows the panel and parks the vehicle at currCarIndex in front of that camera. Clicks arrive
 * through the static GUIBaseClass event subscribed in OnEnable. Browsing, Back and Select call
 * ResetVehicleValues to return the shown car to its gameplay state before switching cars or
 * handing control to GameManager. Refresh scales by Time.deltaTime, so it expects a call every
 * frame to orbit the camera and read horizontal drags.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageScreen : MonoBehaviour
{
	/// <summary>
	/// Layer given to the shown vehicle while it sits in the garage.
	/// </summary>
	private const int LayerGarage = 11;
	private SkinManager skin = null;
	private GUIBaseClass GuiBaseClass = null;
	private static float width = 0.0f;
	private static float height = 0.0f;
	private GameObject garageScreen = null;
	private CarController carController;
	public GameObject playerVehicle = null;
	public Texture gameplayCubeMap = null;
	private GameObject gsPlayerImage = null;
	private GameObject gsTopSpeedMax = null;
	private GameObject gsTopSpeedMin = null;
	private GameObject gsHandlingMax = null;
	private GameObject gsHandlingMin = null;
	private GameObject gsBrakingMax = null;
	private GameObject gsBrakingMin = null;
	private GameObject gsForwardSelectionButton = null;
	private GameObject cameraLookAt = null;
	private GameObject counterBase = null;
	private GameObject gsBackwardSelectionButton = null;
	private GameObject gsBackButton = null;
	private GameObject gsUnlockButton = null;
	private GameObject unlockCostBase = null;
	private GameObject gsUnlockCost = null;
	private GameObject gsSelectButton = null;
	private GameObject gsWelcomeMessage = null;
	private GameObject gsCounterText = null;
	private GameObject gsLockedText = null;
	private GameObject garageCamera = null;
	/// <summary>
	/// The orbit rate is 20 degrees per second times speedMod, touchFactor and touchSpeed;
	/// touchFactor carries the drag direction (+1 or -1) and touchSpeed its size, capped at 7.5.
	/// </summary>
	private float speedMod = 1.0f;
	private float touchFactor = 1.0f;
	private float touchSpeed = 1.0f;
	public float[] minSpeeds;
	public float[] maxSpeeds;
	public float[] minHandlings;
	public float[] maxHandlings;
	public float[] minBraking;
	public float[] maxBraking;
	private float startX = 0.0f;
	private float deltaX = 0.0f;
	private Vector2 touchPos = default(Vector2);
	/// <summary>
	/// Indexes both ObjectPool.playerVehicles and the unlock state in preferences; price entries
	/// are offset by one, so car i costs vehiclesCosts[i - 1].
	/// </summary>
	private int currCarIndex = 0;
	/// <summary>
	/// This class only ever sets this to 0, so the lower stat bars and ResetVehicleValues use
	/// upgrade level 0.
	/// </summary>
	private int currUpgrade = 0;
	private Preferences preferences = null;

	public delegate void OnCarUnlockListener ();
	/// <summary>
	/// Static, so any listener can subscribe without a reference to this screen; UnlockCar raises
	/// it.
	/// </summary>
	public static event OnCarUnlockListener onCarUnlockListener;

	private void CarUnlockListener ()
	{
		// Invoking an event with no subscribers would throw a NullReferenceException, hence the
		// check.
		if (GarageScreen.onCarUnlockListener != null) {
			GarageScreen.onCarUnlockListener.Invoke ();
		}
	}

	public void Refresh ()
	{
		// garageCamera is only non-null once GetGarageScreen has built the panel, so garageScreen
		// is never null when activeSelf is read here.
		if (garageCamera != null && playerVehicle != null && garageScreen.activeSelf) {
			garageCamera.transform.RotateAround (playerVehicle.transform.position, new Vector3 (0.0f, 1.0f, 0.0f), 20 * Time.deltaTime * speedMod * touchFactor * touchSpeed);
		}

		// Touch input is read even while the panel is hidden, so a drag elsewhere can change the
		// next orbit speed.
		if (Input.touchCount > 0) {
			Touch newTouch = Input.GetTouch (0);
		
			// if the touch phase is began, then set the initial screen position
			if (Input.GetTouch (0).phase == TouchPhase.Began && Input.touchCount == 1) {
				startX = Input.GetTouch (0).position.x;
			}

			else if (Input.GetTouch (0).phase == TouchPhase.Moved && Input.touchCount == 1) {
				// The positive constants don't change the sign, so a rightward drag gives +1 and a
				// leftward one -1; Unity's Mathf.Sign returns 1 for zero. The value persists after
				// the finger lifts, so the orbit keeps the last direction.
				touchFactor = Mathf.Sign (newTouch.deltaPosition.x / Time.deltaTime * 0.01f);
				// Example: a 5 px move in a 0.016 s frame gives 5 / 0.016 * 0.005 = 1.5625; a 30
				// px move gives 9.375, clamped below to 7.5.
				touchSpeed = Mathf.Abs (newTouch.deltaPosition.x / Time.deltaTime * 0.005f);
				if (touchSpeed >= 7.5f) {
					touchSpeed = 7.5f;
				}
			}
		}
	}

	void OnEnable ()
	{
		// Subscribing here and unsubscribing in OnDisable means clicks are only handled while this
		// component is enabled and the handler is never added twice.
		GUIBaseClass.onButtonClickListener += new GUIBaseClass.OnButtonClickEvent (ButtonClickListener);
	}

	void OnDisable ()
	{
		// Removing a new delegate instance works because delegates compare equal by target and
		// method.
		GUIBaseClass.onButtonClickListener -= new GUIBaseClass.OnButtonClickEvent (ButtonClickListener);
	}

	/*
	 * Check the button on click to direct to appropriate screen
	*/

	private void ButtonClickListener (GameObject go)
	{
		// The event is static, so every GUIBaseClass button click reaches this method; comparing
		// against the stored references keeps only this screen's buttons.
		if (go == gsBackButton) {
			onGSBackButtonClick ();
		}
		if (go == gsUnlockButton) {
			onGSUnlockButtonClick ();
		}
		if (go == gsSelectButton) {
			onGSSelectButtonClick ();
		}
		if (go == gsForwardSelectionButton) {
			onGSForwardButtonClick ();
		}
		if (go == gsBackwardSelectionButton) {
			onGSBackwardButtonClick ();
		}
		// The coin counter in the header is itself a button and opens the purchase screen.
		if (go == counterBase) {
			OnCoinsPlusClick ();
		}
	}

	/*
	 * On plus button click
	*/

	/// <summary>
	/// Raises the plus button click event.
	/// </summary>
	public void OnCoinsPlusClick ()
	{
		// The panel is hidden but the vehicle stays in its garage state, because
		// ResetVehicleValues is not called on this path.
		garageScreen.SetActive (false);
		Persistent<GameManager>.Instance.GetIAPScreen ();
	}

	/*
	 * Get garage screen,create it if it's not already created
	*/

	public GameObject GetGarageScreen (GUIBaseClass bc, Preferences p, SkinManager s)
	{
		// The screen is built only once; on later calls the arguments are ignored and the stored
		// skin and preferences are kept.
		if (garageScreen == null) {
			skin = s;
			preferences = p;
			GuiBaseClass = bc;
			width = skin.width;
			height = skin.height;
			// The index is reset only on the first build, so reopening the garage shows the last
			// car viewed.
			currCarIndex = 0;
			currUpgrade = 0;
			// Must run before the unlock check and CreateGarageCamera, which use the buttons and
			// the panel it creates.
			createGarageScreen ();

			if (preferences.GetCarUnlockState (currCarIndex) == true) {
				gsUnlockButton.SetActive (false);
			} else {
				gsSelectButton.SetActive (false);
			}


			CreateGarageCamera ();
			SetPlayerInfo ();
		}
	
		garageScreen.SetActive (true);
		// The balance is re-read each time the screen is shown, not only when it is built.
		gsCounterText.GetComponent<Text> ().text = "" + preferences.GetCoinBalance ();
		GetVehicleFromObjectPool (currCarIndex);
		// Moving the panel to last sibling draws it above the other UI under the same parent.
		garageScreen.transform.SetAsLastSibling ();
		return garageScreen;
	}

	/*
	 * Get player info
	*/

	private void SetPlayerInfo ()
	{
		// When profile data is null, the "Welcome! Guest" text and skin.guest sprite set in
		// createGarageScreen stay in place.
		if (GameServicesManager.profileName != null) {
			gsWelcomeMessage.GetComponent<Text> ().text = "Welcome! " + GameServicesManager.profileName;
		}

		if (GameServicesManager.profilePicture != null) {
			gsPlayerImage.GetComponent<Image> ().sprite = GameServicesManager.profilePicture;
		}
	}

	/*
	 * On back button press
	*/

	private void onGSBackButtonClick ()
	{
		// Resets the orbit speed so the next visit starts at the base rate; touchFactor keeps the
		// last direction.
		touchSpeed = 1f;

		ResetVehicleValues ();
		Persistent<GameManager>.Instance.BackButtonListener ();
	}

	/*
	 * On unlock button press
	*/

	private void onGSUnlockButtonClick ()
	{
		int balance = preferences.GetCoinBalance ();

		// Example: with a balance of 500 and car 3 priced at vehiclesCosts[2] = 300, the first
		// branch passes code 4 and the price; with too few coins, code 2 and price 0 are passed
		// instead.
		if (balance >= Persistent<DefaultValues>.Instance.vehiclesCosts [currCarIndex - 1]) {
			Persistent<GameManager>.Instance.GetConfiramtionScreen (4, gsUnlockButton, Persistent<DefaultValues>.Instance.vehiclesCosts [currCarIndex - 1]);
		} else {
			Persistent<GameManager>.Instance.GetConfiramtionScreen (2, gsUnlockButton, 0);
		}


	}

	/// <summary>
	/// Completes the purchase of currCarIndex: it raises the unlock event, saves the unlock state,
	/// deducts the price and swaps the footer from Unlock to Select.
	/// </summary>
	public void UnlockCar ()
	{

		int costPerCar = Persistent<DefaultValues>.Instance.vehiclesCosts [currCarIndex - 1];
		// Listeners run before preferences change, so they still see the old balance and the
		// locked state.
		CarUnlockListener ();


		int balance = preferences.GetCoinBalance ();
		preferences.SetCarUnlockState (currCarIndex, true);

		// Example: a balance of 500 and a price of 300 leaves 200, which the counter text then
		// shows.
		preferences.SetCoinBalance (balance - costPerCar);
		gsCounterText.GetComponent<Text> ().text = preferences.GetCoinBalance ().ToString ();


		gsLockedText.SetActive (false);
		gsUnlockButton.SetActive (false);
		gsUnlockCost.SetActive (false);
		gsSelectButton.SetActive (true);

		// Sends a Google Analytics event labelled with the car index, such as "Car 3".
		GoogleAnalytics.Client.SendEventHit ("Engagement", "Car Unlock", "Car " + currCarIndex, 1);
	}
	/*
	 * On Select button press
	*/

	private void onGSSelectButtonClick ()
	{
		// Restores gameplay physics and stats on the chosen car before leaving the garage.
		ResetVehicleValues ();
		//control type 0 is the accelerometer (tilt), 1 shows the arrow buttons
		carController.currentControl = (preferences.GetControlType () == 0) ? CarController.controlType.Accel : CarController.controlType.Arrow;
		// Hands the chosen vehicle to the QuestMaster on the same GameObject.
		GetComponent<QuestMaster> ().playerCar = playerVehicle;

		garageScreen.SetActive (false);
		Persistent<GameManager>.Instance.GetLevelSelectionScreen ();
	}

	/*
	 * On forward arrow button press
	*/

	private void onGSForwardButtonClick ()
	{
		touchSpeed = 1f;

		// The outgoing car is reset to its gameplay state before it is deactivated, so it never
		// stays kinematic or smoking.
		ResetVehicleValues ();

		// Wraps around; with 5 pooled vehicles, index 4 goes to 0.
		if (currCarIndex == Persistent<ObjectPool>.Instance.playerVehicles.Length - 1) {
			currCarIndex = 0;
		} else {
			currCarIndex++;
		}
		playerVehicle.SetActive (false);
		GetVehicleFromObjectPool (currCarIndex);
	}

	/*
	 * On backward arrow button press
	*/

	private void onGSBackwardButtonClick ()
	{
		ResetVehicleValues ();

		if (currCarIndex == 0) {
			// Wraps backwards; with 5 pooled vehicles, index 0 goes to 4.
			currCarIndex = Persistent<ObjectPool>.Instance.playerVehicles.Length - 1;
		} else {
			currCarIndex--;
		}
		playerVehicle.SetActive (false);
		GetVehicleFromObjectPool (currCarIndex);
	}

	/*
	 * Create garage camera and activate garage layer
	*/

	private void CreateGarageCamera ()
	{
		garageCamera = new GameObject ("GarageCamera");

		Camera camera = garageCamera.AddComponent<Camera> ();
		garageCamera.AddComponent<GUILayer> ();
		garageCamera.AddComponent<FlareLayer> ();
		// Clearing only depth draws this camera's view over what earlier cameras rendered; the
		// 20-unit far plane keeps it to nearby objects.
		camera.clearFlags = CameraClearFlags.Depth;
		camera.farClipPlane = 20.0f;
		camera.depth = -1;

		// The camera sits 100 units below the origin, and the vehicle is parked at (0, -101.5, 4):
		// 1.5 units lower and 4 ahead, with the 15-degree downward tilt aiming at it.
		camera.transform.position = new Vector3 (0.0f, -100.0f, 0.0f);
		camera.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		camera.transform.Rotate (new Vector3 (15.0f, 0.0f, 0.0f));
		// Parenting to the panel keeps the world position and makes the camera turn off whenever
		// the panel is deactivated.
		camera.transform.SetParent (garageScreen.transform);
	}

	/*
	 * Get vehicle from object pool and setting all the proper values
	 * Giving the cuber map to the car
	 * Hiding the particles
	*/ 

	private void GetVehicleFromObjectPool (int i)
	{
		playerVehicle = Persistent<ObjectPool>.Instance.GetPlayerVehicleFromPool (i).gameObject;
		carController = playerVehicle.GetComponent<CarController> ();
		// GameManager and CamersFollow get the shown car, so other systems act on it.
		Persistent<GameManager>.Instance.SetCarControllerInstance (carController);
		CamersFollow.playerVehicle = playerVehicle.transform;
		playerVehicle.layer = LayerGarage;
		// Kinematic with its controller disabled, the car stays still on display instead of
		// falling or driving.
		playerVehicle.GetComponent<Rigidbody> ().isKinematic = true;
		playerVehicle.transform.position = new Vector3 (0.0f, -101.5f, 4.0f);
		// Child 0 is the body whose renderer gets the cubemap below; its rotation is reset so it
		// lines up with the parent.
		playerVehicle.transform.GetChild (0).rotation = Quaternion.identity;
		playerVehicle.transform.rotation = Persistent<ObjectPool>.Instance.GetGarage ().rotation;
		playerVehicle.GetComponent<CarController> ().enabled = false;
		Persistent<ObjectPool>.Instance.GetGarage (playerVehicle.transform.position);

		// These child indexes assume every pooled vehicle has the same child order; reordering the
		// prefab children would toggle the wrong objects.
		playerVehicle.transform.GetChild (6).gameObject.SetActive (false); //new SPARK FX
		playerVehicle.transform.GetChild (7).gameObject.SetActive (false); //boost



		playerVehicle.transform.GetChild (8).gameObject.SetActive (true); //new  garagesmoke
		playerVehicle.transform.GetChild (9).gameObject.SetActive (true); //new garagesmoke

		// The footer shows Select for unlocked cars and Unlock with the Locked label for locked
		// ones.
		if (preferences.GetCarUnlockState (currCarIndex) == true) {
			gsUnlockButton.SetActive (false);
			gsUnlockCost.SetActive (false);
			gsSelectButton.SetActive (true);
			gsLockedText.SetActive (false);
		} else {
			gsSelectButton.SetActive (false);
			gsUnlockButton.SetActive (true);

			// Car 0 has no price entry because of the offset of one, so its cost label is left
			// untouched.
			if (i > 0) {
				gsUnlockCost.SetActive (true);
				gsUnlockCost.GetComponent<Text> ().text = "" + Persistent<DefaultValues>.Instance.vehiclesCosts [i - 1];
			}

			gsLockedText.SetActive (true);


		}

		// Each stat has two overlaid bars: the wider one shows this car at upgrade level 2, the
		// front one at currUpgrade, and both are divided by car 8's level-2 value. Example: 180
		// against 240 gives a bar three quarters wide.
		SetScaleForStats (gsTopSpeedMax, Persistent<DefaultValues>.Instance.GetTopSpeed (currCarIndex, 2), Persistent<DefaultValues>.Instance.GetTopSpeed (8, 2));
		SetScaleForStats (gsTopSpeedMin, Persistent<DefaultValues>.Instance.GetTopSpeed (currCarIndex, currUpgrade), Persistent<DefaultValues>.Instance.GetTopSpeed (8, 2));

		SetScaleForStats (gsHandlingMax, Persistent<DefaultValues>.Instance.GetHandling (currCarIndex, 2), Persistent<DefaultValues>.Instance.GetHandling (8, 2));
		SetScaleForStats (gsHandlingMin, Persistent<DefaultValues>.Instance.GetHandling (currCarIndex, currUpgrade), Persistent<DefaultValues>.Instance.GetHandling (8, 2));

		SetScaleForStats (gsBrakingMax, Persistent<DefaultValues>.Instance.GetBrakeStrength (currCarIndex, 2), Persistent<DefaultValues>.Instance.GetBrakeStrength (8, 2));
		SetScaleForStats (gsBrakingMin, Persistent<DefaultValues>.Instance.GetBrakeStrength (currCarIndex, currUpgrade), Persistent<DefaultValues>.Instance.GetBrakeStrength (8, 2));

		// The cubemap comes from a HomeScreen component that must sit on this same GameObject.
		playerVehicle.transform.GetChild (0).gameObject.GetComponent<Renderer> ().material.SetTexture ("_Cube", GetComponent<HomeScreen> ().garageCubeMap);
	}


	/*
	 * Setting the values for the vehicle
	*/

	private void SetScaleForStats (GameObject statBar, float value, float maxValue)
	{
		RectTransform r = statBar.GetComponent<RectTransform> ();
		// A value above maxValue stretches the bar past its base; a maxValue of zero gives an
		// infinite or NaN scale.
		float factor = value / maxValue;
		// The bars' pivot is set to their left edge in createGarageScreen, so scaling X shrinks
		// them toward the left.
		r.localScale = new Vector3 (factor, r.localScale.y, r.localScale.z);
	}

	/// <summary>
	/// Undoes the garage setup from GetVehicleFromObjectPool and loads the current car's stats into
	/// its CarController; it must run while playerVehicle and carController still refer to the
	/// shown car.
	/// </summary>
	private void ResetVehicleValues ()
	{

		playerVehicle.transform.position = new Vector3 (0f, 0f, 0f);
		carController.enabled = true;
		// The cast truncates, so a top speed of 179.9 is passed as 179.
		carController.SetTopSpeed ((int)Persistent<DefaultValues>.Instance.GetTopSpeed (currCarIndex, currUpgrade));
		carController.SetHandling (Persistent<DefaultValues>.Instance.GetHandling (currCarIndex, currUpgrade));		
		carController.SetBrakeStrength (Persistent<DefaultValues>.Instance.GetBrakeStrength (currCarIndex, currUpgrade));
		carController.SetDecayRate (Persistent<DefaultValues>.Instance.GetDecayRate (currCarIndex, currUpgrade));
		Persistent<DefaultValues>.Instance.SetTrafficDistance (currCarIndex, currUpgrade);
		playerVehicle.GetComponent<Rigidbody> ().isKinematic = false;
		carController.currentState = CarController.playerstates.PlayerIdle;
		// Swaps the garage cubemap back to the gameplay one and hides both garage smoke children.
		playerVehicle.transform.GetChild (0).gameObject.GetComponent<Renderer> ().material.SetTexture ("_Cube", gameplayCubeMap);
		playerVehicle.transform.GetChild (8).gameObject.SetActive (false); //new garagesmoke
		playerVehicle.transform.GetChild (9).gameObject.SetActive (false); //new garagesmoke
	}

	/*
	 * Create the garage screen
	*/

	private void createGarageScreen ()
	{
		// Reads preferences for the coin text, so the fields set in GetGarageScreen must be
		// assigned before this runs.
		touchSpeed = 1f;
		garageScreen = GuiBaseClass.CreatePanel ("GarageScreen", skin.trans);
		GameObject header = GuiBaseClass.CreateImage ("Header", garageScreen.transform, skin.grad5, GUIBaseClass.alignment.TopStretch, new Vector2 (0, 60.0f), new Vector3 (0.0f, -30.0f, 0.0f));
		gsPlayerImage = GuiBaseClass.CreateSprite ("PlayerImage", header.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (60.0f, 60.0f), new Vector3 (50.0f, 0.0f, 0.0f));
		gsPlayerImage.GetComponent<Image> ().sprite = skin.guest;
		gsWelcomeMessage = GuiBaseClass.CreateText ("Welcome! Guest", header.transform, skin.font [1], GUIBaseClass.alignment.MiddleLeft, new Vector2 (300, 50), new Vector3 (250.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Left, 25, skin.white);
		counterBase = GuiBaseClass.CreateButton ("CounterBase", header.transform, GUIBaseClass.alignment.MiddleRight, new Vector2 (250.0f, 60.0f), new Vector3 (-125.0f, 0.0f, 0.0f));
		counterBase.GetComponent<Image> ().sprite = skin.topBar;

		GameObject coinImage = GuiBaseClass.CreateSprite ("CoinImage", counterBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (30.0f, 30.0f), new Vector3 (40.0f, 0.0f, 0.0f));
		coinImage.GetComponent<Image> ().sprite = skin.coins;

		gsCounterText = GuiBaseClass.CreateText ("" + preferences.GetCoinBalance (), counterBase.transform, skin.font [1], GUIBaseClass.alignment.MiddleLeft, new Vector2 (300, 50), new Vector3 (225.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Left, 25, skin.white);

		GameObject yellowImage = GuiBaseClass.CreateImage ("Yellow Image", counterBase.transform, skin.grad2, GUIBaseClass.alignment.MiddleRight, new Vector2 (60.0f, 60.0f), new Vector3 (-30.0f, 0.0f, 0.0f));
		GuiBaseClass.CreateText ("+", yellowImage.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter, new Vector2 (60.0f, 60.0f), new Vector3 (0.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Middle, 50, skin.black);


		gsLockedText = GuiBaseClass.CreateText ("Locked", garageScreen.transform, skin.font [1], GUIBaseClass.alignment.TopCenter, new Vector2 (300, 125), new Vector3 (0.0f, -160f, 0.0f), GUIBaseClass.textalign.Middle, 80, skin.yellow);


		// Each stat row has a translucent base, then a Max bar and a Min bar; the Min bar is
		// created later, so it draws on top and the Max bar shows only past its end.
		GameObject topSpeedBase = GuiBaseClass.CreateSprite ("TopSpeedBase", garageScreen.transform, GUIBaseClass.alignment.TopLeft, new Vector2 (300.0f, 20.0f), new Vector3 (300.0f, -125.0f, 0.0f), skin.transWhite);
		gsTopSpeedMax = GuiBaseClass.CreateSprite ("TopSpeedMax", topSpeedBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (300.0f, 20.0f), new Vector3 (0.0f, 0.0f, 0.0f), skin.blue2);
		gsTopSpeedMax.GetComponent<RectTransform> ().pivot = new Vector2 (0.0f, 0.5f);

		gsTopSpeedMin = GuiBaseClass.CreateSprite ("TopSpeedMin", topSpeedBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (300.0f, 20.0f), new Vector3 (0.0f, 0.0f, 0.0f), skin.blue);
		gsTopSpeedMin.GetComponent<RectTransform> ().pivot = new Vector2 (0.0f, 0.5f);


		GuiBaseClass.CreateText ("Top Speed", topSpeedBase.transform, skin.font [1], GUIBaseClass.alignment.MiddleLeft, new Vector2 (150, 60), new Vector3 (-50.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Left, 25, skin.white);

		GameObject handlingBase = GuiBaseClass.CreateSprite ("HandlingBase", garageScreen.transform, GUIBaseClass.alignment.TopLeft, new Vector2 (300.0f, 20.0f), new Vector3 (300.0f, -155.0f, 0.0f), skin.transWhite);
		gsHandlingMax = GuiBaseClass.CreateSprite ("HandlingMax", handlingBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (300.0f, 20.0f), new Vector3 (0.0f, 0.0f, 0.0f), skin.blue2);
		gsHandlingMax.GetComponent<RectTransform> ().pivot = new Vector2 (0.0f, 0.5f);

		gsHandlingMin = GuiBaseClass.CreateSprite ("HandlingMin", handlingBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (300.0f, 20.0f), new Vector3 (0.0f, 0.0f, 0.0f), skin.blue);
		gsHandlingMin.GetComponent<RectTransform> ().pivot = new Vector2 (0.0f, 0.5f);

		GuiBaseClass.CreateText ("Handling", handlingBase.transform, skin.font [1], GUIBaseClass.alignment.MiddleLeft, new Vector2 (150, 60), new Vector3 (-50.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Left, 25, skin.white);

		GameObject brakingBase = GuiBaseClass.CreateSprite ("BrakingBase", garageScreen.transform, GUIBaseClass.alignment.TopLeft, new Vector2 (300.0f, 20.0f), new Vector3 (300.0f, -185f, 0.0f), skin.transWhite);
		gsBrakingMax = GuiBaseClass.CreateSprite ("HandlingMax", brakingBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (300.0f, 20.0f), new Vector3 (0.0f, 0.0f, 0.0f), skin.blue2);
		gsBrakingMax.GetComponent<RectTransform> ().pivot = new Vector2 (0.0f, 0.5f);

		gsBrakingMin = GuiBaseClass.CreateSprite ("HandlingMin", brakingBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (300.0f, 20.0f), new Vector3 (0.0f, 0.0f, 0.0f), skin.blue);
		gsBrakingMin.GetComponent<RectTransform> ().pivot = new Vector2 (0.0f, 0.5f);

		GuiBaseClass.CreateText ("Braking", brakingBase.transform, skin.font [1], GUIBaseClass.alignment.MiddleLeft, new Vector2 (150, 60), new Vector3 (-50.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Left, 25, skin.white);

		gsForwardSelectionButton = GuiBaseClass.CreateButton ("ForwardSelection", garageScreen.transform, GUIBaseClass.alignment.MiddleRight, new Vector2 (150.0f, 150.0f), new Vector3 (-125.0f, 0.0f, 0.0f), skin.white);
		gsForwardSelectionButton.GetComponent<Image> ().sprite = skin.carSelection;
		// The forward button reuses the backward arrow sprite, rotated 180 degrees.
		gsForwardSelectionButton.transform.Rotate (new Vector3 (0.0f, 0.0f, 180.0f));

		gsBackwardSelectionButton = GuiBaseClass.CreateButton ("BackwardSelection", garageScreen.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (150.0f, 150.0f), new Vector3 (125.0f, 0.0f, 0.0f), skin.white);
		gsBackwardSelectionButton.GetComponent<Image> ().sprite = skin.carSelection;

		GameObject footer = GuiBaseClass.CreateImage ("Footer", garageScreen.transform, skin.grad4, GUIBaseClass.alignment.BottomStretch, new Vector2 (0, 100.0f), new Vector3 (0.0f, 50.0f, 0.0f));
		gsBackButton = GuiBaseClass.CreateButton ("BackButton", footer.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (250.0f, 100.0f), new Vector3 (125.0f, 0.0f, 0.0f), skin.white);
		gsBackButton.GetComponent<Image> ().sprite = skin.grad1;
		GuiBaseClass.CreateText ("Back", gsBackButton.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter, new Vector2 (300.0f, 100.0f), new Vector3 (0.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Middle, 45, skin.white);

		gsUnlockButton = GuiBaseClass.CreateButton ("UnlockButton", footer.transform, GUIBaseClass.alignment.MiddleRight, new Vector2 (250.0f, 100.0f), new Vector3 (-125.0f, 0.0f, 0.0f), skin.white);
		gsUnlockButton.GetComponent<Image> ().sprite = skin.grad3;
		GuiBaseClass.CreateText ("Unlock Now", gsUnlockButton.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter, new Vector2 (300.0f, 100.0f), new Vector3 (0.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Middle, 42, skin.white);

		// Select occupies the same spot as Unlock; GetVehicleFromObjectPool activates only one of
		// the two.
		gsSelectButton = GuiBaseClass.CreateButton ("SelectButton", footer.transform, GUIBaseClass.alignment.MiddleRight, new Vector2 (250.0f, 100.0f), new Vector3 (-125.0f, 0.0f, 0.0f), skin.white);
		gsSelectButton.GetComponent<Image> ().sprite = skin.grad3;
		GuiBaseClass.CreateText ("Select", gsSelectButton.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter, new Vector2 (300.0f, 100.0f), new Vector3 (0.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Middle, 45, skin.white);

		// The cost text sits centred in the footer between Back and Unlock, with a coin icon as
		// its child.
		gsUnlockCost = GuiBaseClass.CreateText ("", footer.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter, new Vector2 (300.0f, 100.0f), new Vector3 (0.0f, 0.0f, 0.0f), GUIBaseClass.textalign.Middle, 45, skin.yellow);
		unlockCostBase = GuiBaseClass.CreateSprite ("CoinImage", gsUnlockCost.transform, GUIBaseClass.alignment.MiddleRight, new Vector2 (30.0f, 30.0f), new Vector3 (-50.0f, 0.0f, 0.0f));
		unlockCostBase.GetComponent<Image> ().sprite = skin.coins;

		// Resets the panel's local position and scale to identity after it is created under its
		// parent.
		garageScreen.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		garageScreen.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
	}
}
