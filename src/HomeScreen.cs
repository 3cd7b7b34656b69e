/*
 * Builds and runs the game's home menu: a UI panel with a header showing the player's profile and
 * coin balance, a footer of navigation buttons, and a rotating showroom view of the player's car
 * drawn by a dedicated camera. GetHomeScreen must be called first; on its first call it stores the
 * shared helpers, builds the panel and camera once, and on every call refreshes the coin text and
 * profile and pulls a fresh vehicle from the pool. Clicks arrive through GUIBaseClass's static
 * listener and are matched against the stored button objects. Each handler either opens a platform
 * dialog or hides this panel and asks the GameManager singleton for another screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public class HomeScreen : MonoBehaviour {

	private SkinManager skin;
	private Preferences preferences;
	private GameServicesManager services;
	private GUIBaseClass GuiBaseClass;

	private float width;
	private float height;

	//Canvas
	GameObject homeScreen;
	GameObject hsPlayerImage;
	GameObject hsWelcomeMessage;
	GameObject hsCounterText;
	GameObject hsAchievementButton;
	GameObject hsLeaderBoardButton;
	GameObject hsMoreGamesButton;
	GameObject hsSettingButton;
	GameObject hsGPlusButton;
	GameObject hsPlayButton;
	GameObject counterBase;
	GameObject homeScreenCamera;
	GameObject playerVehicle;
	GameObject titleSprite;

	GameObject hsQuestButton;
	GameObject rateUsButton;

	Transform garage;
	public Texture garageCubeMap;
	public float rotateSpeed = 0.1f;
	public int dir =1;
	CrossPromoAssets cpAssets;

	void OnEnable()
	{
		// The listener is static, so subscribing only while enabled keeps a disabled home screen
		// from reacting to clicks; OnDisable removes exactly the handlers added here.
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
		GPGManager.finishedSharingEvent += finishedSharingEvent;
	}

	void OnDisable()
	{
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
		GPGManager.finishedSharingEvent -= finishedSharingEvent;
	}
	void finishedSharingEvent( string errorOrNull ) {
		Debug.Log( "finishedSharingEvent. errorOrNull param: " + errorOrNull );
	}
	/// <summary>
	/// Spins the car and garage together by rotateSpeed*dir degrees about Y per call. With the
	/// defaults 0.1 and 1 that is 0.1 degrees per call, and dir = -1 reverses the spin. Nothing
	/// turns until GetHomeScreen has set playerVehicle, and nothing turns while the panel is
	/// hidden.
	/// </summary>
	public void Refresh(){
		if(playerVehicle != null)
			if(homeScreen.activeInHierarchy)
				{playerVehicle.transform.Rotate(new Vector3(0,(rotateSpeed*dir),0));
				garage.Rotate(new Vector3(0,(rotateSpeed*dir),0));}
	}
	/// <summary>
	/// Every click from any GUIBaseClass button reaches this method. Matching is by object
	/// identity, and each test is a separate if rather than else-if. Clicks on objects this screen
	/// did not create fall through with no effect.
	/// </summary>
	void ButtonClickListener (GameObject go){
		if(go == hsPlayButton)
			{onHSPlayButtonClick();}
		if(go == hsAchievementButton)
			{onHSAchievementButtonClick();}
		if(go == hsLeaderBoardButton)
			onHSLeaderboardButtonClick();
		if(go == hsMoreGamesButton)
			{onHSMoreGamesButtonClick();}
		if(go == hsSettingButton)
			onHSSettingButtonClick();
		if(go == hsGPlusButton)
			onHSGPlusButtonClick();
		if(go == counterBase)
			OnCoinsPlusClick();
		if(go == hsQuestButton)
			OnQuestClick();
		if(go == rateUsButton)
			{onRateUsButton();}
			
	}
	void onRateUsButton() {
		GoogleAnalytics.Client.SendEventHit("Home Screen", "Rate Us", "Click", 1);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.welvedor.racingintraffic");
	}

	/// <summary>
	/// Hides the panel before handing over, so the quests screen is not drawn beneath it. The car
	/// stays active.
	/// </summary>
	void OnQuestClick(){
		homeScreen.SetActive(false);
		Persistent<GameManager>.Instance.GetQuestsScreen();
	}

	/// <summary>
	/// Unlike the other handlers, this one also hides the showroom car before the garage screen
	/// takes over.
	/// </summary>
	void onHSPlayButtonClick(){
		playerVehicle.SetActive(false);
		homeScreen.SetActive(false);
		Persistent<GameManager>.Instance.GetGarageScreen();
	}
	void onHSAchievementButtonClick(){
		services.ShowAchievement();
	}
	void onHSLeaderboardButtonClick(){
		services.ShowLeaderboard();
	}
	void onHSSettingButtonClick(){
		Persistent<GameManager>.Instance.GetSettingScreen();
	}
	void onHSMoreGamesButtonClick(){
		Persistent<GameManager>.Instance.GetMoreGamesScreen();
	}
	void onHSGPlusButtonClick(){
		PlayGameServices.showShareDialog("I LOVE this game!", "https://play.google.com/store/apps/details?id=com.welvedor.racingintraffic");
	}

	/// <summary>
	/// Order matters inside the null check. Skin and preferences must be stored before
	/// createHomeScreen, because it reads the coin balance and skin assets.
	/// </summary>
	public GameObject GetHomeScreen(GUIBaseClass bc, Preferences p, SkinManager s, GameServicesManager gsm){
		if(homeScreen == null){
		skin = s;
		GuiBaseClass = bc;
		preferences = p;
		width = skin.width;
		height = skin.height;
		services = gsm;

		cpAssets = GetComponent<CrossPromoAssets>();

		createHomeScreen();
		CreateHomeScreenCamera();
		}

		hsCounterText.GetComponent<Text>().text = ""+preferences.GetCoinBalance();
		SetPlayerInfo();
		GetVehicleFromObjectPool(0);
		// SetAsLastSibling moves the panel to the end of its parent's children, so it draws over
		// sibling panels.
		homeScreen.SetActive(true);
		homeScreen.transform.SetAsLastSibling();
		return homeScreen;
	}

	/// <summary>
	/// Each field is replaced only when the services manager has a value. Otherwise the "Welcome!
	/// Guest" text and guest sprite from createHomeScreen remain.
	/// </summary>
	void SetPlayerInfo(){
		if(GameServicesManager.profileName != null)
			hsWelcomeMessage.GetComponent<Text>().text = "Welcome! "+GameServicesManager.profileName;
		if(GameServicesManager.profilePicture != null)
			hsPlayerImage.GetComponent<Image>().sprite = GameServicesManager.profilePicture;
	}

	void OnCoinsPlusClick(){
		print("IAP");
		homeScreen.SetActive(false);
		Persistent<GameManager>.Instance.GetIAPScreen();
	}
	/// <summary>
	/// Clearing only the depth buffer at depth -1 lets this camera render before higher-depth
	/// cameras without wiping their colour output. The 20-unit far plane limits it to the nearby
	/// showroom.
	/// </summary>
	void CreateHomeScreenCamera(){
		homeScreenCamera = new GameObject("HomeScreenCamera");
		Camera camera = homeScreenCamera.AddComponent<Camera>();
        homeScreenCamera.AddComponent<GUILayer>();
		homeScreenCamera.AddComponent<FlareLayer>();
		camera.clearFlags = CameraClearFlags.Depth;
    	camera.depth = -1;
    	camera.farClipPlane = 20;
		// The car is placed at (0,-201,0), so it sits one unit below and two units in front of
		// this camera. The 15-degree X rotation tilts the view down toward it.
		camera.transform.position = new Vector3(1,-200,-2);
    	camera.transform.localScale = new Vector3(1,1,1);
		camera.transform.Rotate(new Vector3(15,0,0));
	}

	void GetVehicleFromObjectPool(int i){
		playerVehicle = Persistent<ObjectPool>.Instance.GetPlayerVehicleFromPool(i).gameObject;
		// Disabling the controller and making the rigidbody kinematic keeps input and physics from
		// moving the display car; Refresh alone turns it.
		playerVehicle.GetComponent<CarController>().enabled = false;
		playerVehicle.GetComponent<Rigidbody>().isKinematic = true;
		playerVehicle.transform.position = new Vector3(0,-201,0);
		playerVehicle.transform.GetChild(0).rotation = Quaternion.identity;
		// The garage is requested at the car's position so the two share a pivot when Refresh
		// rotates them.
		garage = Persistent<ObjectPool>.Instance.GetGarage(playerVehicle.transform.position);
		// Renderer.material gives this renderer its own material instance, so the cube map change
		// does not alter the shared asset.
		playerVehicle.transform.GetChild(0).gameObject.GetComponent<Renderer>().material.SetTexture("_Cube", garageCubeMap);
		playerVehicle.transform.FindChild("Shadow").gameObject.SetActive(true);
		playerVehicle.transform.GetChild(6).gameObject.SetActive(false);
		playerVehicle.transform.GetChild(7).gameObject.SetActive(false);
	
	}



	/// <summary>
	/// Builds the full widget tree under skin.trans. Several right-anchored elements use an X
	/// offset of minus half their width: the title is 500 wide at -250, the counter 250 at -125,
	/// and the play button 400 at -200. The header (60 tall at y -30) and footer (100 tall at y 50)
	/// use the same half-size offset vertically.
	/// </summary>
	void createHomeScreen(){

		homeScreen = GuiBaseClass.CreatePanel("HomeScreen", skin.trans);

		//Title Sprite
		titleSprite = GuiBaseClass.CreateImage("Title", homeScreen.transform, skin.title, GUIBaseClass.alignment.MiddleRight, new Vector2(500,500), new Vector3(-250,-20,0));
		GameObject versionText = GuiBaseClass.CreateText(Persistent<DefaultValues>.Instance.versionNo, titleSprite.transform, 
		                                                 skin.font[1], GUIBaseClass.alignment.BottomRight, new Vector2(150,50), new Vector3(-140,90,0), GUIBaseClass.textalign.Right,20,skin.white);
		
		GameObject HSHeader = GuiBaseClass.CreateImage("Header", homeScreen.transform, skin.grad5, GUIBaseClass.alignment.TopStretch, new Vector2(0,60), new Vector3(0,-30,0));
		hsPlayerImage = GuiBaseClass.CreateSprite("PlayerImage", HSHeader.transform,  GUIBaseClass.alignment.MiddleLeft,new Vector2(60,60),new Vector3(50,0,0));
		hsPlayerImage.GetComponent<Image>().sprite = skin.guest;
		hsWelcomeMessage = GuiBaseClass.CreateText("Welcome! Guest",HSHeader.transform,skin.font[1],GUIBaseClass.alignment.MiddleLeft,
		                                           new Vector2(300,50), new Vector3(250,0,0), GUIBaseClass.textalign.Left,25,skin.white);
		
		// The whole coin counter is a button, and clicking anywhere on it, not only the "+" image,
		// opens the purchase screen.
		counterBase = GuiBaseClass.CreateButton("CounterBase", HSHeader.transform,GUIBaseClass.alignment.MiddleRight, new Vector2(250,60), new Vector3(-125,0,0));
		counterBase.GetComponent<Image>().sprite = skin.topBar;
		GameObject coinImage = GuiBaseClass.CreateSprite("CoinImage", counterBase.transform, GUIBaseClass.alignment.MiddleLeft,new Vector2(30,30),new Vector3(40,0,0));
		coinImage.GetComponent<Image>().sprite = skin.coins;	
		
		hsCounterText = GuiBaseClass.CreateText(""+ preferences.GetCoinBalance(),counterBase.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft,
		                                        new Vector2(300,50), new Vector3(225,0,0), GUIBaseClass.textalign.Left,25, skin.white); 
		//the plus button
		GameObject HSYellowImage = GuiBaseClass.CreateImage("Yellow Image", counterBase.transform, skin.grad2, GUIBaseClass.alignment.MiddleRight, new Vector2(60,60), new Vector3(-30,0,0));
		GuiBaseClass.CreateText ("+",HSYellowImage.transform,skin.font[1], GUIBaseClass.alignment.MiddleCenter,
		                         new Vector2(60,60), new Vector3(0,0,0), GUIBaseClass.textalign.Middle,50,skin.black);
		
		rateUsButton = GuiBaseClass.CreateButton("RateUsButton", homeScreen.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(255,80), new Vector3(-120,210,0), skin.white);
		rateUsButton.GetComponent<Image>().sprite = skin.rateUsButtonSprite;

		GameObject HSFooter = GuiBaseClass.CreateImage("Footer", homeScreen.transform, skin.grad4, GUIBaseClass.alignment.BottomStretch, new Vector2(0,100), new Vector3(0,50,0));
		// Footer icons step 120 units apart from x = 70 (70, 190, 310, 430, 550). The share button
		// leaves a wider 150-unit gap at 700.
		hsAchievementButton = GuiBaseClass.CreateButton("AchievementButton", HSFooter.transform,GUIBaseClass.alignment.MiddleLeft, new Vector2(70,70), new Vector3(70,0,0), skin.white);
		hsAchievementButton.GetComponent<Image>().sprite = skin.achievement;
		hsLeaderBoardButton = GuiBaseClass.CreateButton("LeaderBoardButton", HSFooter.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(70,70), new Vector3(190,0,0), skin.white);
		hsLeaderBoardButton.GetComponent<Image>().sprite = skin.leadreBoard;
		hsMoreGamesButton = GuiBaseClass.CreateButton("MoreGamesButton", HSFooter.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(70,70), new Vector3(310,0,0), skin.white);
		hsMoreGamesButton.GetComponent<Image>().sprite = skin.moreGames;
		hsSettingButton = GuiBaseClass.CreateButton("SettingButton", HSFooter.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(70,70), new Vector3(430,0,0), skin.white);
		hsSettingButton.GetComponent<Image>().sprite = skin.setting;
		hsQuestButton = GuiBaseClass.CreateButton("QuestButton", HSFooter.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(70,70), new Vector3(550,0,0), skin.white);
		hsQuestButton.GetComponent<Image>().sprite = skin.questIcon;
		hsGPlusButton = GuiBaseClass.CreateButton("GPlusButton", HSFooter.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(70,70), new Vector3(700,0,0), skin.white);
		hsGPlusButton.GetComponent<Image>().sprite = skin.gPlus;
		hsPlayButton = GuiBaseClass.CreateButton("PlayButton", HSFooter.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(400,100), new Vector3(-200,0,0), skin.white);
		hsPlayButton.GetComponent<Image>().sprite = skin.play;
		GuiBaseClass.CreateText("Play",hsPlayButton.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300,100),new Vector3(0,0,0), GUIBaseClass.textalign.Middle,70,skin.white);
		
		// Resets the panel to its parent's origin at unit scale, whatever CreatePanel left.
		homeScreen.transform.localPosition = new Vector3(0,0,0);
		homeScreen.transform.localScale = new Vector3(1f,1f,1f);
	}

}
