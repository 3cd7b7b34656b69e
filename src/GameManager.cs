using UnityEngine;
using ElvaVo;



/// <summary>
/// Game manager.
/// </summary>
public class GameManager : Persistent<GameManager>
{
	/// <summary>
	/// Object that holds fade,gear and vroom sfx.
	/// </summary>
	public GameObject audioManager;
	BypassAudioSource[] audioSources;

	/// <summary>
	/// Skins.
	/// </summary>
	SkinManager skin;
	
	/// <summary>
	/// GUIBaseClass.
	/// </summary>
	GUIBaseClass GuiBaseClass;
	
	/// <summary>
	/// Preferences class either from prefs or player input.
	/// </summary>
	Preferences preferences;
	
	/// <summary>
	/// The game services manager.
	/// </summary>
	GameServicesManager gameServices;
	
	/// <summary>
	/// The garage.
	/// </summary>
	GarageScreen garage;
	
	/// <summary>
	/// The home.
	/// </summary>
	HomeScreen home;
	
	/// <summary>
	/// The master.
	/// </summary>
	QuestMaster master;
	
	/// <summary>
	/// The object pool instance.
	/// </summary>
	ObjectPool objPoolClass;
	
	/// <summary>
	/// The car controller instance.
	/// </summary>
	CarController carController;
	
	/// <summary>
	/// The current screen.
	/// </summary>
	GameObject currentScreen;

	/// <summary>
	/// The previous screen.
	/// </summary>
	GameObject previousScreen;

	/// <summary>
	/// The parent screen.
	/// </summary>
	GameObject parentScreen;

	/// <summary>
	/// The game over screen.
	/// </summary>
	GameObject gameOverScreen;
	
	/// <summary>
	/// The garage screen.
	/// </summary>
	GameObject garageScreen;
	
	/// <summary>
	/// The level mode screen.
	/// </summary>
	GameObject levelModeScreen;
	
	/// <summary>
	/// The level selection screen.
	/// </summary>
	GameObject levelSelectionScreen;
	
	/// <summary>
	/// The setting screen.
	/// </summary>
	GameObject settingScreen;
	
	/// <summary>
	/// The pause screen.
	/// </summary>
	GameObject pauseScreen;
	
	/// <summary>
	/// The hud screen.
	/// </summary>
	GameObject hudScreen;
	
	/// <summary>
	/// The home screen.
	/// </summary>
	GameObject homeScreen;

	/// <summary>
	/// The confirm screen.
	/// </summary>
	GameObject confirmScreen;

	/// <summary>
	/// The quests screen.
	/// </summary>
	GameObject questsScreen;
	
	/// <summary>
	/// The I ap screen.
	/// </summary>
	GameObject IAPScreen;

	/// <summary>
	/// The interstitial.
	/// </summary>
	GameObject interstitial;

	/// <summary>
	/// The more games screen.
	/// </summary>
	GameObject moreGamesScreen;

	/// <summary>
	/// The dialogue box.
	/// </summary>
	GameObject dialogueBox;

	/// <summary>
	/// Start this instance by initializing the objects.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		skin=GetComponent<SkinManager>();
		GuiBaseClass=GetComponent<GUIBaseClass>();
		preferences=GetComponent<Preferences>();
		gameServices=GetComponent<GameServicesManager>();
		// This needs audioManager assigned in the inspector before Awake runs. Start and the music
		// handlers index this array directly.
		audioSources=audioManager.GetComponents<BypassAudioSource>();
		home=GetComponent<HomeScreen>();
		garage=GetComponent<GarageScreen>();
		master=GetComponent<QuestMaster>();
		objPoolClass=GetComponent<ObjectPool>();

		// The order matters. Preferences wake before the pool and the services that may read them.
		preferences.WakeUp();
		objPoolClass.Initialize();
		preferences.Initialize();
		gameServices.Initialize();
		master.Initialize();
	}
	void Start()
	{
		audioSources[1].Play();
		// The screen stays on during play, since the game is steered by touch without other input.
		Screen.sleepTimeout=SleepTimeout.NeverSleep;

		GetHomeScreen();
	}

	void OnEnable()
	{
		InAppManager.onMessageListener+=GetDialogueBox;
		// The handlers are crossed over: music pauses when the player is live and resumes on
		// death.
		CarController.onPlayerLiveListener+=PauseMusic;
		CarController.onPlayerDeadListener+=ResumeMusic;
		CrossPromoAssets.onInterstitialLoadListener+=InterstitialLoaded;
		GUIBaseClass.onButtonClickListener+=ButtonClickListener;
	}
	void OnDisable()
	{
		InAppManager.onMessageListener-=GetDialogueBox;
		CarController.onPlayerLiveListener-=PauseMusic;
		CarController.onPlayerDeadListener-=ResumeMusic;
		CrossPromoAssets.onInterstitialLoadListener-=InterstitialLoaded;
		GUIBaseClass.onButtonClickListener-=ButtonClickListener;
	}

	void ButtonClickListener(GameObject go)
	{
		// A value of 1 means sound effects are on.
		if(preferences.GetSfxState()==1)
		{
			// Driving controls are pressed constantly, so they never play the click sound.
			if(go.name=="LeftArrow" || go.name=="RightArrow" || go.name=="GasButton" || go.name=="BrakeButton")
			{
				return;
			}
			// audioSources is indexed by the component order on audioManager. Index 6 is the click
			// sound and index 1 is the background music.
			audioSources[6].Play();
		}
	}


	void OnApplicationPause(bool pauseStatus)
	{}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackButtonListener();
		}
		// These sub-managers are updated here each frame, not through their own Update calls.
		objPoolClass.Refresh();
		GuiBaseClass.Refresh();
		home.Refresh();
		garage.Refresh();
		master.Refresh();
	}
	
	void ResumeMusic()
	{
		audioSources[1].Resume();
	}
	
	void PauseMusic()
	{
		audioSources[1].Pause();
	}

	public void BackButtonListener()
	{
		// Every branch compares currentScreen by reference, so each Get*Screen method has to set
		// currentScreen to the object it returns or the back key will not match any branch here.
		if(currentScreen==homeScreen)
		{
			GetConfiramtionScreen(3,homeScreen);
		}
		else if(currentScreen==settingScreen)
		{
			settingScreen.SetActive(false);
			currentScreen=homeScreen;
		}
		else if(currentScreen==garageScreen)
		{
			GetHomeScreen();
			garageScreen.SetActive(false);
		}
		else if(currentScreen==levelSelectionScreen)
		{
			GetGarageScreen();
			levelSelectionScreen.SetActive(false);
		}
		else if(currentScreen==levelModeScreen)
		{
			GetLevelSelectionScreen();
			levelModeScreen.SetActive(false);
		}
		else if(currentScreen==pauseScreen)
		{
			// The back key on the pause screen acts the same as pressing resume.
			Persistent<PauseScreen>.Instance.OnResumeClick();
		}
		else if(currentScreen==gameOverScreen)
		{
			GetHomeScreen();
			gameOverScreen.SetActive(false);
		}
		else if(currentScreen==hudScreen)
		{
			// The back key during play pauses the game and hides the HUD. PauseGame is expected to
			// open the pause screen.
			Persistent<HudScreen>.Instance.PauseGame();
			hudScreen.SetActive(false);
		}
		else if(currentScreen==IAPScreen)
		{
			// previousScreen is restored before the matching Get call runs, so that call records
			// the restored screen as its own previous screen.
			currentScreen=previousScreen;
			if(previousScreen==homeScreen)
			{
				GetHomeScreen();
			}
			else if(previousScreen==garageScreen)
			{
				GetGarageScreen();
			}
			else if(previousScreen==levelSelectionScreen)
			{
				GetLevelSelectionScreen();
			}
			else if(previousScreen==levelModeScreen)
			{
				GetLevelModeScreen();
			}
			else if(previousScreen==questsScreen)
			{
				GetQuestsScreen();
			}
			
            // The IAP and confirm objects are hidden after the previous screen is rebuilt. An IAP
            // screen opened from a confirm screen leaves the confirm screen open underneath, and
            // this clears it.
            if(IAPScreen!=null)
            {
                IAPScreen.SetActive(false);
            }
            if(confirmScreen!=null)
            {
                confirmScreen.SetActive(false);
            }
		}
		else if(currentScreen==questsScreen)
		{
			questsScreen.SetActive(false);
			GetHomeScreen();
		}
		else if(currentScreen==interstitial)
		{
			interstitial.SetActive(false);
			currentScreen=parentScreen;
		}
		else if(currentScreen==moreGamesScreen)
		{
			moreGamesScreen.SetActive(false);
			currentScreen=previousScreen;
		}
		else if(currentScreen==dialogueBox)
		{
			dialogueBox.SetActive(false);
			currentScreen=parentScreen;
		}
		else if(currentScreen==confirmScreen)
		{
			confirmScreen.SetActive(false);
			currentScreen=parentScreen;
		}
	}

	public void GetSplashScreen()
	{
		GetComponent<SplashScreen>().GetSplashScreen(GuiBaseClass,preferences,skin,gameServices);
	}

	public void GetHomeScreen()
	{
		// Music restarts each time home is shown, for example after a game over paused it.
		audioSources[1].Play();
		homeScreen=home.GetHomeScreen(GuiBaseClass,preferences,skin,gameServices);
		previousScreen=homeScreen;
		currentScreen=homeScreen;
	}

	public void GetMoreGamesScreen()
	{
		moreGamesScreen=GetComponent<MoreGamesScreen>().GetMoreGamesScreen(GuiBaseClass,preferences,skin);
		previousScreen=currentScreen;
		currentScreen=moreGamesScreen;
	}

	public void GetQuestsScreen()
	{
		questsScreen=GetComponent<QuestsScreen>().GetQuestsScreen(GuiBaseClass,preferences,skin);
		// previousScreen is set to the quests screen itself rather than to the screen before it.
		// Quests is treated as a base screen, as home is.
		previousScreen=questsScreen;
		currentScreen=questsScreen;
	}
	
	public void GetSettingScreen()
	{
		settingScreen=GetComponent<SettingScreen>().GetSettingScreen(GuiBaseClass,preferences,skin,audioSources);
		previousScreen=currentScreen;
		currentScreen=settingScreen;
	}
	
	public void GetGarageScreen()
	{
		garageScreen=garage.GetGarageScreen(GuiBaseClass,preferences,skin);
		previousScreen=currentScreen;
		currentScreen=garageScreen;
	}
	
	public void GetLevelSelectionScreen()
	{
		levelSelectionScreen=GetComponent<LevelSelectionScreen>().GetLevelSelectionScreen(GuiBaseClass,preferences,skin);
		previousScreen=currentScreen;
		currentScreen=levelSelectionScreen;
	}
	
	public void GetLevelModeScreen()
	{
		levelModeScreen=GetComponent<LevelModeScreen>().GetLevelModeScreen(GuiBaseClass,preferences,skin);
		previousScreen=currentScreen;
		currentScreen=levelModeScreen;
	}
	
	public void GetHudScreen()
	{
		hudScreen=GetComponent<HudScreen>().GetHudScreen(GuiBaseClass,preferences,skin,audioSources);
		previousScreen=currentScreen;
		currentScreen=hudScreen;
	}
	
	public void GetGameOverScreen()
	{
		gameOverScreen=GetComponent<GameOverScreen>().GetGameOverScreen(GuiBaseClass,preferences,skin);
		previousScreen=currentScreen;
		currentScreen=gameOverScreen;
	}

	public void GetConfiramtionScreen(int i,GameObject go,int carCost=0)
	{
		confirmScreen=GetComponent<ConfirmationScreen>().GetConfirmScreen(GuiBaseClass,skin,i,go,carCost);
		// When the returned object is already current, as when a confirm screen is requested while
		// one is showing, parentScreen is kept. Otherwise it would point at the confirm screen and
		// dismissing it would leave it current.
		if(confirmScreen==currentScreen)
		{
			return;
		}
		parentScreen=currentScreen;
		currentScreen=confirmScreen;
	}

	/// <summary>
	/// The previous and current fields are set so the back key can restore the right screen from
	/// IAP.
	/// </summary>
	public void GetIAPScreen()
	{
		IAPScreen=GetComponent<IAPScreen>().GetIAPScreen(GuiBaseClass,preferences,skin);
		previousScreen=currentScreen;
		// Coming from a confirm screen, back from IAP should go to the screen under the confirm
		// screen, not to the confirm screen itself, so parentScreen is used.
		if(currentScreen==confirmScreen)
		{
		  previousScreen=parentScreen;
		}
		currentScreen=IAPScreen;
	}

	public void GetPauseScreen()
	{
		pauseScreen=GetComponent<PauseScreen>().GetPauseScreen(GuiBaseClass,preferences,skin);
		previousScreen=currentScreen;
		currentScreen=pauseScreen;
	}
	
	public void SetCarControllerInstance(CarController cc)
	{
		carController=cc;
		// The car is handed the shared preferences when it is registered.
		carController.prefs=preferences;
	}
	public CarController GetCarControllerInstance()
	{
		return carController;
	}

	public void GetInterstitial()
	{
		interstitial=GetComponent<CrossPromoAssets>().GetPromoAssets(GuiBaseClass,skin);
		parentScreen=currentScreen;
		currentScreen=interstitial;
	}
	void InterstitialLoaded()
	{
		// This runs from the load event without creating a screen. It reuses the object stored by
		// GetInterstitial and records the screen it covers in parentScreen, where the back key
		// looks. When the interstitial is already current, parentScreen is kept, as for the
		// confirm screen.
		if(interstitial!=currentScreen)
		{
			parentScreen=currentScreen;
		}
		currentScreen=interstitial;
	}

	public void GetDialogueBox(string message)
	{
		dialogueBox=GetComponent<DialogueBox>().GetDialoguBox(GuiBaseClass,skin,message);
		// Same rule as the confirm screen: a second message while the box is showing must not make
		// the box its own parent.
		if(dialogueBox==currentScreen)
		{
			return;
		}
		parentScreen=currentScreen;
		currentScreen=dialogueBox;
	}
}
