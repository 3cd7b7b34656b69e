/*
 * Builds an in-game pause panel and routes its button clicks. On the first request it builds the
 * whole panel hierarchy through the GUI helper. Later requests reuse that panel, refresh score,
 * distance and the two audio toggles, and bring it to the front. Clicks arrive through the static
 * GUIBaseClass button event, which is subscribed only while the component is enabled, and are
 * matched by reference against the stored button objects. Resume, Restart and Home each raise
 * their own static event, set Time.timeScale to 1, ask the GameManager for the next screen and
 * hide the panel. The music and SFX rows keep their state as "On"/"Off" text, mirrored into
 * Preferences as 1/0.
 */
using UnityEngine;
using UnityEngine.UI;
public class PauseScreen : Persistent<PauseScreen>
{
	private SkinManager skin;
	private Preferences preferences;
	private	GUIBaseClass guiBaseClass;
	private CarController carC;
	private GameObject pauseScreen;
	private GameObject pauseWindowBG;
	private GameObject pauseWindowHeader;
	private GameObject pwHeaderText;
	private GameObject pwCurrScoreBG;
	private GameObject pwCurrScoreText;
	private GameObject pwCurrScoreValueTxt;
	private GameObject pwDistanceBG;
	private GameObject pwDistanceText;
	private GameObject pwDistanceValueTxt;
	private GameObject pwMusicText;
	private GameObject pwMusicBg;
	private GameObject pwMusicValueText;
	private GameObject pwMusicLeftButton;
	private GameObject pwMusicRightButton;
	private GameObject pwSFXbg;
	private GameObject pwSFXtext;
	private GameObject pwSFXvalueText;
	private GameObject pwSfxLeftButton;
	private GameObject pwSfxRightButton;
	private GameObject pwHomeButton;
	private GameObject homeIcon;
	private GameObject pwResumeButton;
	private GameObject resumeIcon;
	private GameObject pwRestartButton;
	private GameObject restartIcon;

	/// <summary>
	/// Filled from SettingScreen's resolved state via ToString on every GetPauseScreen call. Toggle
	/// logic only tests for "On", so any other text counts as off.
	/// </summary>
	private string currentMusic;
	private string currSfx;
	public delegate void OnGameStateEvents ();
	public delegate void OnPauseScreenButtonsEvents();
	public static event OnGameStateEvents onGameRestartListener;
	public static event OnGameStateEvents OnHomeListener;
	public static event OnPauseScreenButtonsEvents onResumeButtonClick;
	/// <summary>
	/// The null check skips the invoke when nothing is subscribed, which would otherwise throw a
	/// NullReferenceException.
	/// </summary>
	void GameRestartListener(){
		if (onGameRestartListener != null) {
			onGameRestartListener();
		}
	}
	void HomeListener(){
		if (OnHomeListener != null) {
			OnHomeListener();
		}
	}
	void ResumeButtonListener(){
		if (onResumeButtonClick != null) {
			onResumeButtonClick();
		}
	}
	/// <summary>
	/// Subscription is paired with removal in OnDisable, so a disabled or destroyed instance stops
	/// reacting to clicks from the shared static event.
	/// </summary>
	void OnEnable(){
		GUIBaseClass.onButtonClickListener += PauseScreenButtonListener;
	}
	void OnDisable(){
		GUIBaseClass.onButtonClickListener -= PauseScreenButtonListener;
	}
	/// <summary>
	/// Matching is by object reference against the stored buttons, so clicks arriving before the
	/// panel is built match nothing. Either arrow of a row toggles that row. Only the arrow leading
	/// away from the current state is interactable. For example, music "On" enables only the left
	/// arrow, and clicking it switches to "Off" and enables the right one.
	/// </summary>
	void PauseScreenButtonListener(GameObject go){
		if (go == pwResumeButton) {
			OnResumeClick();
		}
		if (go == pwRestartButton) {
			OnRestartClick();
		}
		if (go == pwSfxLeftButton || go == pwSfxRightButton) {
			onSettSfxButtonClick ();
		}
		if (go == pwMusicLeftButton || go == pwMusicRightButton) {
			onSettMusicButtonClick ();
		}
		if (go == pwHomeButton) {
			OnHomeButtonClicked();
		}
	}
	/// <summary>
	/// Raises the Home event first, then clears the quest flag, marks the car dead and resets the
	/// static HUD and car flags so the next run starts from a stopped state. GetComponent requires
	/// a QuestMaster on this same GameObject.
	/// </summary>
	void OnHomeButtonClicked(){
		HomeListener ();
		GetComponent<QuestMaster>().questOver = false;
		carC.currentState=CarController.playerstates.PlayerDead;
		HudScreen.left = false;
		HudScreen.right = false;
		CarController.gameStart = false;
		CarController.idle = false;
		// Time.timeScale is set back to 1 before switching screens, so time-scaled updates run at
		// normal speed on the home screen.
		Time.timeScale =1;
		Persistent<GameManager>.Instance.GetHomeScreen();
		pauseScreen.SetActive(false);
	}
	/// <summary>
	/// Public so other code can resume without a button click. It uses the same path as the Resume
	/// button: event, hide, HUD screen, then normal time scale.
	/// </summary>
	public void OnResumeClick(){
		ResumeButtonListener ();
		pauseScreen.SetActive(false);
		Persistent<GameManager>.Instance.GetHudScreen ();
		Time.timeScale = 1;
	}
	/// <summary>
	/// Flips the SFX state, stores it as 0 (off) or 1 (on) in Preferences, swaps which arrow is
	/// clickable and updates the shown value.
	/// </summary>
	void onSettSfxButtonClick ()
	{
		if (currSfx == "On") {
			preferences.SetSfxState (0);
			currSfx = "Off";
			pwSfxRightButton.GetComponent<Button> ().interactable = true;
			pwSfxLeftButton.GetComponent<Button> ().interactable = false;
		} else {
			preferences.SetSfxState (1);
			currSfx = "On";
			pwSfxLeftButton.GetComponent<Button> ().interactable = true;
			pwSfxRightButton.GetComponent<Button> ().interactable = false;
		}
		pwSFXvalueText.GetComponent<Text>().text = currSfx;
	}
	/// <summary>
	/// Same toggle scheme as the SFX row, applied to the music preference and its own arrows and
	/// label.
	/// </summary>
	void onSettMusicButtonClick (){
		if (currentMusic == "On") {
			preferences.SetMusicState(0);
			currentMusic="Off";
			pwMusicRightButton.GetComponent<Button> ().interactable = true;
			pwMusicLeftButton.GetComponent<Button> ().interactable = false;
		}else{
			preferences.SetMusicState(1);
			currentMusic="On";
			pwMusicLeftButton.GetComponent<Button> ().interactable = true;
			pwMusicRightButton.GetComponent<Button> ().interactable = false;
		}
		pwMusicValueText.GetComponent<Text>().text = currentMusic;
	}
	/// <summary>
	/// Order of steps: restore time scale, mark the car dead and clear the quest flag, raise the
	/// restart event, have the object pool replay, then show the HUD. Unlike Home, it also clears
	/// isPaused and leaves gameStart untouched.
	/// </summary>
	void OnRestartClick(){
		Time.timeScale = 1;
		carC.currentState = CarController.playerstates.PlayerDead;
		GetComponent<QuestMaster>().questOver = false;
		GameRestartListener();
		Persistent<ObjectPool>.Instance.Replay ();
		Persistent<GameManager>.Instance.GetHudScreen();
		pauseScreen.SetActive (false);
		CarController.isPaused = false;
		CarController.idle = false;
	}
	/// <summary>
	/// Entry point for showing the panel. Preferences and the car controller are re-read on every
	/// call, so changes made on the settings screen show up here. The skin and GUI helper are
	/// stored only when the panel is first built, and later arguments for them are ignored.
	/// SettingScreen must be on the same GameObject.
	/// </summary>
	public GameObject GetPauseScreen(GUIBaseClass bc,Preferences p,SkinManager s){
		carC = Persistent<GameManager>.Instance.GetCarControllerInstance ();
		preferences = p;
		SettingScreen settingScr =GetComponent<SettingScreen>();
		currentMusic = settingScr.ResolveMusicState (preferences.GetMusicState()).ToString();
		currSfx = settingScr.ResolveSFX (preferences.GetSfxState()).ToString();
		// The panel is built once and then reused. CreatePauseScreen needs skin and guiBaseClass
		// set first, so their assignment comes before the call.
		if (pauseScreen == null) {
			skin = s;
			guiBaseClass = bc;
			CreatePauseScreen();
		}
		UpdateStats ();
		pauseScreen.SetActive (true);
		// Moving the panel to the last sibling draws it above its sibling UI elements.
		pauseScreen.transform.SetAsLastSibling();
		pwMusicValueText.GetComponent<Text>().text = currentMusic;
		pwSFXvalueText.GetComponent<Text>().text = currSfx;
		
		return pauseScreen;
	}
	/// <summary>
	/// Refreshes the values that can change between pauses: score, distance and the enabled state
	/// of the audio arrows.
	/// </summary>
	void UpdateStats(){
		pwCurrScoreValueTxt.GetComponent<Text>().text = string.Empty + CarController.finalScore;
		// Distance is scaled by 0.001 and padded to two integer digits with one decimal. For
		// example, 1234 becomes "01.2 Kms." and 12345 becomes "12.3 Kms.".
		pwDistanceValueTxt.GetComponent<Text>().text = string.Empty + (CarController.distance*0.001).ToString("00.0") + " Kms.";
		pwMusicValueText.GetComponent<Text>().text = currentMusic;
		pwSFXvalueText.GetComponent<Text>().text = currSfx;
		// Enables only the arrow that would switch away from the current state, matching the rule
		// used by the toggle handlers.
		if (currSfx == "On") {
			pwSfxLeftButton.GetComponent<Button> ().interactable = true;
			pwSfxRightButton.GetComponent<Button> ().interactable = false;
		} else {
			pwSfxRightButton.GetComponent<Button> ().interactable = true;
			pwSfxLeftButton.GetComponent<Button> ().interactable = false;
		}
		if (currentMusic == "On") {
			pwMusicLeftButton.GetComponent<Button> ().interactable = true;
			pwMusicRightButton.GetComponent<Button> ().interactable = false;
		} else {
			pwMusicRightButton.GetComponent<Button> ().interactable = true;
			pwMusicLeftButton.GetComponent<Button> ().interactable = false;
		}
	}
	/// <summary>
	/// Builds the hierarchy top-down, because each element needs its parent's transform. The
	/// full-screen backdrop comes first, then the window, its header, score and distance rows,
	/// music and SFX rows, and the three bottom buttons.
	/// </summary>
	void CreatePauseScreen(){
		//---pause Screen----
		pauseScreen = guiBaseClass.CreatePanel(
			"PauseScreen",
			skin.black
			);
		pauseScreen.GetComponent<Image>().sprite = skin.grad4;
		
		//---sprite-border---
		pauseWindowBG = guiBaseClass.CreateSprite(
			"PasueWindow",
			pauseScreen.transform,
			GUIBaseClass.alignment.StretchAll,
			new Vector2(-500,-200),
			new Vector3(0,0,0),
			skin.white
			);
		pauseWindowBG.GetComponent<Image>().sprite = skin.seamlessBG;
		pauseWindowBG.GetComponent<Image>().type = Image.Type.Tiled;
		
		//---pause Window header---
		pauseWindowHeader = guiBaseClass.CreateImage(
			"Header",
			pauseWindowBG.transform,
			skin.grad2,
			GUIBaseClass.alignment.TopStretch,
			new Vector2(0,100),
			new Vector3(0,-50,0));
		
		//---pause window header Text---
		pwHeaderText = guiBaseClass.CreateText(
			"Pause",
			pauseWindowHeader.transform,
			skin.font[0],
			GUIBaseClass.alignment.MiddleCenter,
			new Vector2(300,150),
			new Vector3(0,0,0),
			GUIBaseClass.textalign.Middle,
			60,
			skin.black);
		//---Currentscore block BG---
		pwCurrScoreBG = guiBaseClass.CreateImage(
			"ScoreBG",
			pauseWindowBG.transform,
			skin.grad4,
			GUIBaseClass.alignment.TopStretch,
			new Vector2(0,70),
			new Vector3(0,-175,0)
			);
		
		//---Currentscore block Text----
		pwCurrScoreText = guiBaseClass.CreateText(
			"Current Score:",
			pwCurrScoreBG.transform,
			skin.font[0],
			GUIBaseClass.alignment.MiddleLeft,
			new Vector2(500,80),
			new Vector3(275,0,0),
			GUIBaseClass.textalign.Left,
			50,
			skin.white);
		
		//---currentscore value text----
		pwCurrScoreValueTxt = guiBaseClass.CreateText(
			"Current Score:",
			pwCurrScoreBG.transform,
			skin.font[0],
			GUIBaseClass.alignment.MiddleRight,
			new Vector2(500,80),
			new Vector3(-275,0,0),
			GUIBaseClass.textalign.Right,
			50,
			skin.yellow);
		// Initial score text. UpdateStats rewrites it every time the panel is shown.
		pwCurrScoreValueTxt.GetComponent<Text>().text = string.Empty + CarController.finalScore;
		
		//---distance BG----
		pwDistanceBG = guiBaseClass.CreateImage(
			"DistanceBG",
			pauseWindowBG.transform,
			skin.grad4,
			GUIBaseClass.alignment.TopStretch,
			new Vector2(0,70),
			new Vector3(0,-250,0)
			);
		
		//----distance text----
		pwDistanceText = guiBaseClass.CreateText(
			"Distance:",
			pwDistanceBG.transform,
			skin.font[0],
			GUIBaseClass.alignment.MiddleLeft,
			new Vector2(500,80),
			new Vector3(275,0,0),
			GUIBaseClass.textalign.Left,
			50,
			skin.white);
		
		//----distance value text----
		pwDistanceValueTxt = guiBaseClass.CreateText(
			"distance:",
			pwDistanceBG.transform,
			skin.font[0],
			GUIBaseClass.alignment.MiddleRight,
			new Vector2(500,80),
			new Vector3(-275,0,0),
			GUIBaseClass.textalign.Right,
			50,
			skin.yellow);
		// Initial distance text, using the same format as UpdateStats.
		pwDistanceValueTxt.GetComponent<Text>().text = string.Empty + (CarController.distance*0.001).ToString("00.0") + " Kms.";
		
		//---music BG----
		pwMusicBg = guiBaseClass.CreateSprite(
			"MusicBase",
			pauseWindowBG.transform,
			GUIBaseClass.alignment.MiddleStretch,
			new Vector2(0,60),
			new Vector3(0,-60,0),skin.white);
		pwMusicBg.GetComponent<Image>().sprite = skin.grad4;
		
		
		//---Left Button---
		pwMusicLeftButton = guiBaseClass.CreateButton(
			"MusicLeftButt",
			pwMusicBg.transform,
			GUIBaseClass.alignment.MiddleCenter,
			new Vector2(50,50),
			new Vector3(-25,0,0),
			skin.white
			);
		pwMusicLeftButton.GetComponent<Image>().sprite = skin.arrowBlue;
		// Scaling x by -1 mirrors the shared arrow sprite, so the left arrow points the other way
		// from the right one.
		pwMusicLeftButton.transform.localScale = new Vector3(-1,1,1);
		
		//---music ON value Text----
		pwMusicValueText = guiBaseClass.CreateText(
			currentMusic,
			pwMusicBg.transform,
			skin.font[0],
			GUIBaseClass.alignment.MiddleCenter,
			new Vector2(300,50),
			new Vector3(150,0,0),
			GUIBaseClass.textalign.Middle,
			40,
			skin.blue);
		//---Right Button---
		pwMusicRightButton = guiBaseClass.CreateButton(
			"MusicRight",
			pwMusicBg.transform,
			GUIBaseClass.alignment.MiddleCenter,
			new Vector2(50,50),
			new Vector3(325,0,0),
			skin.white
			);
		pwMusicRightButton.GetComponent<Image>().sprite = skin.arrowBlue;
		
		//---music text---
		guiBaseClass.CreateText(
			"Music:",
			pwMusicBg.transform,
			skin.font[0],
			GUIBaseClass.alignment.MiddleLeft,
			new Vector2(300,50),
			new Vector3(200,0,0),
			GUIBaseClass.textalign.Left,
			40,
			skin.white);
		
		//------check state of on off-----------------------
		if (currentMusic == "On") {
			pwMusicLeftButton.GetComponent<Button> ().interactable = true;
			pwMusicRightButton.GetComponent<Button> ().interactable = false;
		} else {
			pwMusicRightButton.GetComponent<Button> ().interactable = true;
			pwMusicLeftButton.GetComponent<Button> ().interactable = false;
		}
		
		//---SFX BG----
		pwSFXbg = guiBaseClass.CreateSprite(
			"SFXBase",
			pauseWindowBG.transform,
			GUIBaseClass.alignment.MiddleStretch,
			new Vector2(0,60),
			new Vector3(0,-140,0),skin.white);
		pwSFXbg.GetComponent<Image>().sprite = skin.grad4;
		
		//---Left Button---
		pwSfxLeftButton = guiBaseClass.CreateButton(
			"SfxLeftButton",
			pwSFXbg.transform,
			GUIBaseClass.alignment.MiddleCenter,
			new Vector2(50,50),
			new Vector3(-25,0,0),
			skin.white
			);
		pwSfxLeftButton.GetComponent<Image>().sprite = skin.arrowBlue;
		pwSfxLeftButton.transform.localScale = new Vector3(-1,1,1);
		
		//---sfx ON value Text----
		pwSFXvalueText = guiBaseClass.CreateText(
			currSfx,
			pwSFXbg.transform,
			skin.font[0],
			GUIBaseClass.alignment.MiddleCenter,
			new Vector2(300,50),
			new Vector3(150,0,0),
			GUIBaseClass.textalign.Middle,
			40,
			skin.blue);
		
		//---Right Button---
		pwSfxRightButton = guiBaseClass.CreateButton(
			"SfxRightButton",
			pwSFXbg.transform,
			GUIBaseClass.alignment.MiddleCenter,
			new Vector2(50,50),
			new Vector3(325,0,0),
			skin.white
			);
		pwSfxRightButton.GetComponent<Image>().sprite = skin.arrowBlue;
		
		//---sfx text---
		guiBaseClass.CreateText(
			"SFX:",
			pwSFXbg.transform,
			skin.font[0],
			GUIBaseClass.alignment.MiddleLeft,
			new Vector2(300,50),
			new Vector3(200,0,0),
			GUIBaseClass.textalign.Left,
			40,
			skin.white);
		
		//-----------check state of on off---------------------------------
		if (currSfx == "On") {
			pwSfxRightButton.GetComponent<Button> ().interactable = false;
			pwSfxLeftButton.GetComponent<Button> ().interactable = true;
		} else {
			pwSfxRightButton.GetComponent<Button> ().interactable = true;
			pwSfxLeftButton.GetComponent<Button> ().interactable = false;
		}
		
		//-------------------home---------------------------
		pwHomeButton = guiBaseClass.CreateButton(
			"pwHomeButton",
			pauseWindowBG.transform,
			GUIBaseClass.alignment.BottomLeft,
			new Vector2(225,70),
			new Vector3(140,70,0),skin.white);
		pwHomeButton.GetComponent<Image>().sprite = skin.grad1;
		// The label gets nulls for alignment, size and text alignment, so it relies on the
		// helper's handling of missing layout values.
		guiBaseClass.CreateText(
			"Home",
			pwHomeButton.transform,
			skin.font[0],
			null,
			null,
			new Vector3(30,0,0),
			null,
			40,
			skin.white);
		homeIcon = guiBaseClass.CreateImage(
			"HomeIcon",pwHomeButton.transform,
			skin.home,
			null,
			new Vector2(40,40),
			new Vector3(-70,0,0));
		homeIcon.GetComponent<Image>().color = skin.white;
		
		//------resume------------
		pwResumeButton = guiBaseClass.CreateButton(
			"pwResumeButton",
			pauseWindowBG.transform,
			GUIBaseClass.alignment.BottomRight,
			new Vector2(225,70),
			new Vector3(-140,70,0),skin.white);
		pwResumeButton.GetComponent<Image>().sprite = skin.grad3;
		guiBaseClass.CreateText(
			"Resume",
			pwResumeButton.transform,
			skin.font[0],
			null,
			null,
			new Vector3(25,0,0),
			null,
			40,
			skin.white);
		resumeIcon = guiBaseClass.CreateImage(
			"HomeIcon",
			pwResumeButton.transform,
			skin.resume,
			null,
			new Vector2(40,40),
			new Vector3(-70,0,0));
		resumeIcon.GetComponent<Image>().color = skin.white;
		
		//------restart------------
		pwRestartButton = guiBaseClass.CreateButton(
			"pwRestartButton",
			pauseWindowBG.transform,
			GUIBaseClass.alignment.BottomCenter,
			new Vector2(225,70),
			new Vector3(0,70,0),skin.white);
		pwRestartButton.GetComponent<Image>().sprite = skin.grad2;
		guiBaseClass.CreateText(
			"Restart",
			pwRestartButton.transform,
			skin.font[0],
			null,
			null,
			new Vector3(25,0,0),
			null,
			40,
			skin.white);
		restartIcon = guiBaseClass.CreateImage(
			"RestartIcon",
			pwRestartButton.transform,
			skin.restart,
			null,
			new Vector2(40,40),
			new Vector3(-70,0,0));
		restartIcon.GetComponent<Image>().color = skin.white;
		// Position and scale are reset after building, so the panel sits at its parent's origin at
		// unit scale whatever the helper applied.
		pauseScreen.transform.localPosition = new Vector3(0,0,0);
		pauseScreen.transform.localScale = new Vector3(1,1,1);
	}
}
