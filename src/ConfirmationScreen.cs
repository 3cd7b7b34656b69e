using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes/no dialog that is built once and refilled for each question. The Yes action depends on
/// currType and on the name of the GameObject that opened it.
/// </summary>
public class ConfirmationScreen : MonoBehaviour {

	public enum Type{levelUnlock,modeUnlock,IAP,Exit,carUnlock};			//types to classify the question asked
	
	SkinManager skin;
	GUIBaseClass guiBase;

	GameObject titleBar;
	GameObject window;
	GameObject questionBase;
	GameObject qustionText;
	GameObject yesButton;
	GameObject noButton;

	GameObject titleText;
	GameObject questionText;
	GameObject yesText;
	GameObject noText;
	GameObject costText;
	GameObject coinsImage;

	GameObject ConfirmScreen;
	GameObject whichGO;

	static float width;
	static float height;

	string item;
	string question;
	string cost;

	public Type currType;


	// this function creates the confirmation screen
	public GameObject GetConfirmScreen(GUIBaseClass bc,SkinManager s,int index,GameObject go,int? carCost){ 

		whichGO = go;

		switch (index) {						// if the index is zero types to Levelunlock

		case 0:

			currType = Type.levelUnlock;
			question = "Unlock this level for ";
			cost = Persistent<DefaultValues>.Instance.levelUnlockCost.ToString();

			break;

		case 1:									// if the index is 1 then unlockMode

			currType = Type.modeUnlock;
			question = "Unlock this mode for ";
			cost = Persistent<DefaultValues>.Instance.modeUnlockCost.ToString();

			break;

		case 2:									// if the index is 2 then IAP
			
			currType = Type.IAP;
			question = "Not enough coins. Get coins?";

			break;

		case 3:

			currType = Type.Exit;
			question = "\t\tAre you sure you want to quit?";
			break;

		case 4:									// if the index is 4 then carUnlock
			
			currType = Type.carUnlock;
			question = "Unlock this car for ";
			cost = carCost.ToString();
			break;

		}

		// bc and s are only used on the first call. Later calls reuse the stored references.
		if (ConfirmScreen == null) {					// if the conform screen is not exist then create and assign references

			guiBase = bc;
			skin = s;

			// width and height are static, so every instance shares the values from the last
			// creation.
			width = skin.width;
			height = skin.height;
		
			CreateConfirmScreen();
		}

		UpdateContent();							// call the refrence updater

		ConfirmScreen.SetActive(true);
		// Last sibling draws the dialog above the other panels in the same parent.
		ConfirmScreen.transform.SetAsLastSibling();

		return ConfirmScreen;
	}


	void UpdateContent(){					// function to update the texts based on requirement

		// The tab indents the text, since it is left aligned.
		questionText.GetComponent<Text>().text = "\t" + question;
		costText.GetComponent<Text>().text = cost;

		if (currType == Type.carUnlock || currType == Type.levelUnlock || currType == Type.modeUnlock){

			titleText.GetComponent<Text>().text = "Unlock?";

		}

		else if (currType == Type.Exit){

			titleText.GetComponent<Text>().text = "Quit?";
		}


		else if (currType == Type.IAP){

			titleText.GetComponent<Text>().text = "No Coins?";
		}

		// Exit and IAP have no price, so the cost text and coin icon are hidden. Every other type
		// turns them back on.
		if (currType == Type.Exit || currType == Type.IAP){			// if its the exit of iap screen no need the cost text and coin image

			costText.SetActive(false);
			coinsImage.SetActive(false);

		}

		else{														// for others show the cost and coin image

			costText.SetActive(true);
			coinsImage.SetActive(true);
		}

	}

	void OnEnable(){

		GUIBaseClass.onButtonClickListener += ButtonClickListener;
	}

	void OnDisable(){

		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
	}

	// the function detects the button clicks called be events

	void ButtonClickListener(GameObject go){

		if (go == noButton) {						// if it's no button

			OnCSNoButtonClicked();

		}

		else if (go == yesButton) {					// if its yes button

			OnCSYesButtonClicked();

		}

	}

	void OnCSNoButtonClicked(){						// if the user dediced to not unlock

		Persistent<GameManager>.Instance.BackButtonListener();
	}

	/// <summary>
	/// IAP is checked first, then the name of the opening object. Exit runs only when that name
	/// matches none of the unlock names.
	/// </summary>
	void OnCSYesButtonClicked(){					// if the user wants to unlock
	
		if (currType == Type.IAP) {					// if its not enough coins then 

			Persistent<GameManager>.Instance.GetIAPScreen();

		}

		else if (whichGO.name == "lsCityLevelButton" || whichGO.name == "CityUnlockButton") {			// if its for city level unlock

			// LevelSelectionScreen, LevelModeScreen and GarageScreen must be on this same
			// GameObject for these calls to work.
			GetComponent<LevelSelectionScreen>().UnlockLevel(1);			// unlock city level

			Persistent<GameManager>.Instance.BackButtonListener();
		}

		else if (whichGO.name == "twoWayModeBase" || whichGO.name == "TwoWayUnlockButton") {		// if its for two way mode unlock

			GetComponent<LevelModeScreen>().UnlockMode(1);				// unlock two way mode

			Persistent<GameManager>.Instance.BackButtonListener();
		}


		else if (whichGO.name == "UnlockButton") {									// if its for car screen or other screens all others use the same name

			GetComponent<GarageScreen>().UnlockCar();

			Persistent<GameManager>.Instance.BackButtonListener();

		}

		else if (currType == Type.Exit) {

			Application.Quit();
		}
	}

	void CreateConfirmScreen(){					// screen to create the confiram screen

		// The panel fills the screen with the semi colour behind a 700x300 window at the centre.
		ConfirmScreen = guiBase.CreatePanel("Confirm",skin.semi);

		window = guiBase.CreateSprite("ConfirmDialogueBox",ConfirmScreen.transform,GUIBaseClass.alignment.MiddleCenter,
		                              new Vector2(700,300),new Vector3(0,0,0),skin.white);						// create the confirmation screen
		                                                                                      
		window.GetComponent<Image>().sprite = skin.seamlessBG;				// apply the seamless image
		window.GetComponent<Image>().type = Image.Type.Tiled;				// apply the seamless type as a tiled

		titleBar = guiBase.CreateSprite("TitleBar",window.transform,GUIBaseClass.alignment.TopCenter,new Vector2(700,75),
		                                new Vector3(0,0,0),skin.yellow);					// create the titlebar that contains the title text

		titleText = guiBase.CreateText("Unlock ?",window.transform,skin.font[0],GUIBaseClass.alignment.TopCenter,new Vector2(500,75),
		                               new Vector3(0,0,0),GUIBaseClass.textalign.Middle,50,skin.black);		// create tiltle text

		questionBase = guiBase.CreateSprite("QuestionBG",window.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(700,125),
		                                    new Vector3(0,20,0),skin.semi);				// create a panel fo question text and cost

		// question holds the text from the first request. UpdateContent replaces it straight after
		// creation.
		questionText = guiBase.CreateText(question,questionBase.transform,skin.font[1],GUIBaseClass.alignment.MiddleCenter,new Vector2(650,125),
		                                  new Vector3(0,0,0),GUIBaseClass.textalign.Left,35,skin.white);		// create question text

		costText = guiBase.CreateText("10000",questionBase.transform,skin.font[1],GUIBaseClass.alignment.MiddleCenter,new Vector2(200,100),
		                              new Vector3(180,0,0),GUIBaseClass.textalign.Left,35,skin.yellow); 	// create the cust for the car

		coinsImage = guiBase.CreateImage("Coins",questionBase.transform,skin.coins,GUIBaseClass.alignment.MiddleCenter,new Vector2(50,50),
		                                 new Vector3(260,0,0));										// create the coins suitable for the cost text

		// No and Yes sit 200 units either side of centre and 85 below it, inside the 300-high
		// window.
		noButton = guiBase.CreateButton("NoButton",window.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(220,60),
		                                new Vector3(-200,-85,0),skin.black);						// create no button

		noText = guiBase.CreateText("NO",noButton.transform,skin.font[1],GUIBaseClass.alignment.MiddleCenter,new Vector2(220,60),new Vector3(0,0,0),
		                            GUIBaseClass.textalign.Middle,35,skin.white);					// stick the no text at the middle of the button

		yesButton = guiBase.CreateButton("YesButton",window.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(220,60),
		                                 new Vector3(200,-85,0),skin.black);						// create yes button

		// YES label, centred on the Yes button.
		yesText = guiBase.CreateText("YES",yesButton.transform,skin.font[1],GUIBaseClass.alignment.MiddleCenter,new Vector2(220,60),new Vector3(0,0,0),
		                            GUIBaseClass.textalign.Middle,35,skin.white);

		// Local position and scale are reset so the panel lines up with its parent.
		ConfirmScreen.transform.localPosition = new Vector3(0,0,0);					// set the local position and scale
		ConfirmScreen.transform.localScale = new Vector3(1,1,1);

	}

}
