/*
 * Builds and shows a cross-promotion screen that lists other games, each with an icon, a name and
 * a button that opens that game's Google Play store page. GetMoreGamesScreen is the entry point:
 * the first call stores the GUI helpers and builds the whole panel, and later calls refresh the
 * list and coin balance and bring the panel to the front. Clicks reach ButtonClickListener through
 * a static event on GUIBaseClass, which is subscribed only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MoreGamesScreen : MonoBehaviour {

	/// <summary>
	/// Set on the first GetMoreGamesScreen call; the build and refresh code needs them non-null
	/// before it runs.
	/// </summary>
	GUIBaseClass GuiBaseClass;
	SkinManager skin;
	Preferences preferences;
	CrossPromoAssets cpAssets;

	GameObject moreGamesScreen, content, mgsPlayerImage, mgsWelcomeMessage, mgsCounterText, counterBase, mgsBackButton;
	/// <summary>
	/// Holds the download buttons so a click can be matched against them; rebuilt whenever
	/// SetContent fills the list.
	/// </summary>
	List<GameObject> moreButtons;

	void Start() {

		moreButtons = new List<GameObject> ();
	}
		
	/// <summary>
	/// Pairing the subscription with the removal in OnDisable keeps a disabled screen from reacting
	/// to clicks and stops the handler being added twice when the screen is re-enabled.
	/// </summary>
	void OnEnable() {
		
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
	}

	void OnDisable() {
		
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
	}

	/// <summary>
	/// Every GUI button click arrives here, so each branch first checks that the clicked object
	/// belongs to this screen.
	/// </summary>
	void ButtonClickListener(GameObject go) {

		if (go == mgsBackButton)
			Persistent<GameManager>.Instance.BackButtonListener ();
		
		// Download buttons are named after their bundle id, so the object's name supplies the
		// store id.
		if (moreButtons.Contains (go))
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + go.name);
	}

	public GameObject GetMoreGamesScreen(GUIBaseClass bc, Preferences p, SkinManager s) {
		
		// The first call stores the references and builds the screen, and that build fills the
		// content. Later calls ignore the arguments, refresh the balance and bring the existing
		// screen forward.
		if (moreGamesScreen == null) {

			GuiBaseClass = bc;
			skin = s;
			preferences = p;
			cpAssets = GetComponent<CrossPromoAssets> ();

			CreateMoreGamesScreen ();

			return moreGamesScreen;
		}

		// SetContent only adds rows when the content is empty, so this call does nothing once the
		// list exists.
		SetContent ();
		// The balance may have changed since the screen was last shown, so the label is rewritten
		// on each later call.
		mgsCounterText.GetComponent<Text> ().text = preferences.GetCoinBalance () + "";

		moreGamesScreen.SetActive (true);

		// Moving the panel to the last sibling makes it draw above the other screens under the
		// same parent.
		moreGamesScreen.transform.SetAsLastSibling ();

		return moreGamesScreen;
	}

	void CreateMoreGamesScreen() {
		
		// The background image and the scroll view share this 1000 by 600 area, and both are
		// raised 30 units.
		int h = 600, w = 1000;

		moreGamesScreen = GuiBaseClass.CreatePanel ("MoreGamesScreen", skin.white);
		moreGamesScreen.GetComponent<Image> ().sprite = skin.seamlessBG;
		moreGamesScreen.GetComponent<Image> ().type = Image.Type.Tiled;

		GuiBaseClass.CreateImage("Background", moreGamesScreen.transform, skin.grad4, GUIBaseClass.alignment.MiddleCenter, new Vector2(w,h), new Vector3(0, 30));

		GameObject header = GuiBaseClass.CreateImage ("Header", moreGamesScreen.transform, skin.grad5, GUIBaseClass.alignment.TopStretch, new Vector2(0,60), new Vector3(0, -30));
		mgsPlayerImage = GuiBaseClass.CreateSprite("PlayerImage", header.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(60,60), new Vector3(50, 0));
		mgsPlayerImage.GetComponent<Image> ().sprite = skin.guest;
		mgsWelcomeMessage = GuiBaseClass.CreateText("Welcome! Guest", header.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft, new Vector2(300, 50), new Vector3(250, 0, 0), GUIBaseClass.textalign.Left, 25, skin.white);
		counterBase = GuiBaseClass.CreateButton ("CounterBase", header.transform, GUIBaseClass.alignment.MiddleRight, new Vector2 (250, 60), new Vector3 (-125, 0, 0));
		counterBase.GetComponent<Image> ().sprite = skin.topBar;

		GameObject coinImage = GuiBaseClass.CreateSprite ("CoinImage", counterBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(30,30), new Vector3(40, 0, 0));
		coinImage.GetComponent<Image> ().sprite = skin.coins;
		mgsCounterText = GuiBaseClass.CreateText(preferences.GetCoinBalance() + "", counterBase.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft, new Vector2(300, 50), new Vector3(225, 0, 0), GUIBaseClass.textalign.Left, 25, skin.white);

		GameObject yellowBack = GuiBaseClass.CreateImage ("Yellow Image", counterBase.transform, skin.grad2, GUIBaseClass.alignment.MiddleRight, new Vector2 (60, 60), new Vector3 (-30, 0, 0));
		GuiBaseClass.CreateText ("+", yellowBack.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter, new Vector2 (60, 60), new Vector3 (0, 0, 0), GUIBaseClass.textalign.Middle, 50, skin.black);

		GameObject scrollView = GuiBaseClass.CreateSprite("ScrollView", moreGamesScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(w, h), new Vector3(0, 30), skin.grey);

		// The mask clips the scrolling rows to the scroll view's rectangle, and hiding its graphic
		// keeps the grey sprite from being drawn.
		Mask mask = scrollView.AddComponent<Mask> ();
		mask.showMaskGraphic = false;

		content = GuiBaseClass.CreateScrollableContent("content", scrollView, GUIBaseClass.alignment.TopCenter, new Vector2(w, h));
		// Content must exist before SetContent runs, because SetContent checks its child count.
		SetContent ();

		GameObject footer = GuiBaseClass.CreateImage("Footer", moreGamesScreen.transform, skin.grad4, GUIBaseClass.alignment.BottomStretch, new Vector2(0,100), new Vector3(0, 50));
		mgsBackButton = GuiBaseClass.CreateButton ("BackButton", footer.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (250, 100), new Vector3(125, 0), skin.white);
		mgsBackButton.GetComponent<Image> ().sprite = skin.grad1;
		GuiBaseClass.CreateText ("Back", mgsBackButton.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 100), new Vector3(0, 0), GUIBaseClass.textalign.Middle, 45, skin.white);


		// Forces unit scale and the parent's origin, whatever state the panel was created in.
		moreGamesScreen.transform.localScale = new Vector3 (1, 1, 1);
		moreGamesScreen.transform.localPosition = new Vector3 (0, 0, 0);
	}

	void SetContent() {

		if (content.transform.childCount == 0) {

			moreButtons = new List<GameObject> ();

			// Index i is used in names, bundleIds and imageurls together, so the other arrays need
			// at least as many entries as names.
			for (int i = 0; i < cpAssets.names.Length; i++) {

				// This one bundle id is never listed; any entry that matches it is skipped without
				// a row.
				if (cpAssets.bundleIds [i].Equals ("com.welvedor.racingintraffic"))
					continue;
				
				print (cpAssets.bundleIds [i]);

				GameObject mgsGameBase = GuiBaseClass.CreateImage ("Game" + i, content.transform, skin.grad5, GUIBaseClass.alignment.MiddleCenter, new Vector2 (0, 0), new Vector3 (0, 0, 0));
				GameObject mgsGameImage = GuiBaseClass.CreateSprite ("Game_" + i + "_Icon", mgsGameBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (128, 128), new Vector3 (85, 0, 0), skin.white);
				// The icon loads in a coroutine owned by this component, so it shows up some time
				// after the row does.
				StartCoroutine (cpAssets.LoadAdGraphics (mgsGameImage.GetComponent<Image> (), cpAssets.bannerPath + cpAssets.imageurls [i], 128, 128));
				GameObject mgsGameName = GuiBaseClass.CreateText (cpAssets.names [i] + "", mgsGameBase.transform, skin.font [0], GUIBaseClass.alignment.MiddleLeft, new Vector2 (600, 50), new Vector3 (475, 40, 0), GUIBaseClass.textalign.Left, 35, skin.white);
				// The button's name is set to the bundle id, and ButtonClickListener reads it back
				// to build the store link.
				GameObject downloadNowButton = GuiBaseClass.CreateButton (cpAssets.bundleIds [i], mgsGameBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (200, 50), new Vector3 (275, -30, 0), skin.white);
				downloadNowButton.GetComponent<Image> ().sprite = skin.grad3;
				GuiBaseClass.CreateText ("Download Now!", downloadNowButton.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, new Vector2 (300, 60), new Vector3 (0, 0, 0), GUIBaseClass.textalign.Middle, 25, skin.white);
				GuiBaseClass.MakeItemScrollable (mgsGameBase, 150);

				moreButtons.Add (downloadNowButton);
			}
		}
	}
}
