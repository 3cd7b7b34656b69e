using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A one-button message box that is built once and reused. OK goes back the same way as the other
/// dialogs.
/// </summary>
public class DialogueBox : MonoBehaviour {

	
	SkinManager skin;
	GUIBaseClass guiBase;

	GameObject titleBar;
	GameObject window;
	GameObject questionBase;
	GameObject OkButton;
	GameObject noButton;

	GameObject titleText;
	GameObject questionText;
	GameObject OkText;

	GameObject DialoguBox;
	GameObject whichGO;

	static float width;
	static float height;

	string item;
	string question;

	void OnEnable(){

		GUIBaseClass.onButtonClickListener += ButtonClickListener;
	}

	void OnDisable(){

		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
	}

	// the function detects the button clicks called be events
	
	void ButtonClickListener(GameObject go){
		
		if (go == OkButton) {						// if it's ok button
			
			OnOKClicked();	
		}
	}

	void OnOKClicked(){
	
		Persistent<GameManager>.Instance.BackButtonListener();
	}

	// this function creates the dialogue box
	public GameObject GetDialoguBox(GUIBaseClass bc,SkinManager s,string message){ 
		

		// bc and s are only used on the first call. After that the first references are reused.
		if (DialoguBox == null) {					// if the dialogue box does not exist then create and assign references
			
			guiBase = bc;
			skin = s;
			
			width = skin.width;
			height = skin.height;
			
			CreateDialogueBox();

		}

		// The message is set on every call, since the box is reused.
		questionText.GetComponent<Text>().text = message;
	
		DialoguBox.SetActive(true);
		// Last sibling keeps the box above the other panels.
		DialoguBox.transform.SetAsLastSibling();

		return DialoguBox;
	}

	void CreateDialogueBox(){					// function to create the dialogue box
		
		DialoguBox = guiBase.CreatePanel("DialoguBox",skin.semi);
	
		// A 700x400 window, taller than the confirm dialog, to fit longer messages.
		window = guiBase.CreateSprite("DialogueBox",DialoguBox.transform,GUIBaseClass.alignment.MiddleCenter,
		                              new Vector2(700,400),new Vector3(0,0,0),skin.white);						// create the dialogue window
		
		window.GetComponent<Image>().sprite = skin.seamlessBG;				// apply the seamless image
		window.GetComponent<Image>().type = Image.Type.Tiled;				// apply the seamless type as a tiled
		
		titleBar = guiBase.CreateSprite("TitleBar",window.transform,GUIBaseClass.alignment.TopCenter,new Vector2(700,75),
		                                new Vector3(0,0,0),skin.yellow);					// create the titlebar that contains the title text
		
		titleText = guiBase.CreateText("Message",window.transform,skin.font[1],GUIBaseClass.alignment.TopCenter,new Vector2(500,75),
		                               new Vector3(0,0,0),GUIBaseClass.textalign.Middle,50,skin.black);		// create tiltle text

		questionBase = guiBase.CreateSprite("QuestionBG",window.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(700,200),
		                                    new Vector3(0,12.5f,0),skin.semi);				// create a panel for the message text
		
		questionText = guiBase.CreateText(question,questionBase.transform,skin.font[1],GUIBaseClass.alignment.MiddleCenter,new Vector2(650,200),
		                                  new Vector3(0,0,0),GUIBaseClass.textalign.Middle,35,skin.white);		// create message text

		// OK sits 110 below centre, near the bottom of the 400-high window.
		OkButton = guiBase.CreateButton("OkButton",window.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(220,60),
		                                new Vector3(0,-110,0),skin.black);						// create ok button
		
		OkText = guiBase.CreateText("OK",OkButton.transform,skin.font[1],GUIBaseClass.alignment.MiddleCenter,new Vector2(220,60),
		                            new Vector3(0,0,0),GUIBaseClass.textalign.Middle,35,skin.white);		// stick the ok text at the middle of the button
	
		// Local position and scale are reset so the box lines up with its parent.
		DialoguBox.transform.localPosition = new Vector3(0,0,0);					// set the local position and scale
		DialoguBox.transform.localScale = new Vector3(1,1,1);
	}
}
