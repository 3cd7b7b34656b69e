/*
 * Builds the quest list screen once, on the first GetQuestsScreen call, then keeps the panel and
 * refreshes it on every later call. GetQuestsScreen stores the GUI builder, preferences and skin,
 * and draws the panel once. It then restyles the quest rows from the saved quest index, refreshes
 * the coin balance and brings the panel to the front. Start must run before the first call,
 * because SetContent reads master and noOfQuests. Clicks arrive through the static GUIBaseClass
 * event: the back button goes to GameManager, and the coin counter hides this panel and opens the
 * purchase screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuestsScreen : MonoBehaviour {

	SkinManager skin;
	Preferences preferences;
	GUIBaseClass GuiBaseClass;
	float width, height;

	GameObject questsScreen;

	GameObject qsPlayerImage;
	GameObject qsWelcomeMessage;
	GameObject counterBase;
	GameObject qsCounterText;

	GameObject qsBackButton;

	GameObject content;

	int noOfQuests;
	QuestMaster master;

	void OnEnable(){
		// The event is static, so the handler is removed in OnDisable; otherwise a disabled or
		// destroyed screen would still receive every button click.
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
	}

	void OnDisable(){
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
	}

	void Start() {
		master = GetComponent<QuestMaster> ();
		noOfQuests = Persistent<DefaultValues>.Instance.currentVersionQuests;
	}

	/// <summary>
	/// Every click raised through the shared event reaches this handler, so the clicked object is
	/// matched by reference against this screen's own buttons.
	/// </summary>
	void ButtonClickListener (GameObject go){
		if(go == qsBackButton){
			Persistent<GameManager>.Instance.BackButtonListener();
		}
		if(go == counterBase){
			OnCoinsPlusClick();
		}
	}

	public void OnCoinsPlusClick(){
		// The panel is hidden first so the purchase screen is not drawn with this screen behind
		// it.
		questsScreen.SetActive (false);
		Persistent<GameManager>.Instance.GetIAPScreen ();
	}

	public GameObject GetQuestsScreen(GUIBaseClass bc, Preferences p, SkinManager s){
		// The builder, preferences and skin are stored only on the first call; arguments passed to
		// later calls are ignored.
		if (questsScreen == null) {
			skin = s;
			preferences = p;
			GuiBaseClass = bc;
			width = skin.width;
			height = skin.height;
			createQuestsScreen ();
		}
		// Runs on every open so marker states follow the current quest index and the balance
		// follows the shop and quest rewards.
		SetContent (noOfQuests);
		// Concatenating with string.Empty turns the numeric balance into its text form.
		qsCounterText.GetComponent<Text> ().text = string.Empty + preferences.GetCoinBalance();
		questsScreen.SetActive (true);
		// Moving the panel to the last sibling makes it draw on top of the other panels under the
		// same parent.
		questsScreen.transform.SetAsLastSibling ();
		return questsScreen;
	}

	void createQuestsScreen(){

		// The background, scroll view and content share these sizes so that they overlap exactly.
		int scrollBarWidth = 1000;
		int scrollBarHeight = 600;

		questsScreen = GuiBaseClass.CreatePanel ("QuestsScreen", skin.white);
		questsScreen.GetComponent<Image> ().sprite = skin.seamlessBG;
		questsScreen.GetComponent<Image>().type = Image.Type.Tiled;

		GuiBaseClass.CreateImage ("Background", questsScreen.transform, skin.grad4, GUIBaseClass.alignment.MiddleCenter, new Vector2 (scrollBarWidth, scrollBarHeight), new Vector3 (0f, 30f, 0f));

		GameObject qsHeader = GuiBaseClass.CreateImage ("Header", questsScreen.transform, skin.grad5, GUIBaseClass.alignment.TopStretch, new Vector2 (0f, 60f), new Vector3 (0f, -30f, 0f));

		qsPlayerImage = GuiBaseClass.CreateSprite ("PlayerImage", qsHeader.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (60f, 60f), new Vector3 (50f, 0f, 0f));
		qsPlayerImage.GetComponent<Image> ().sprite = skin.guest;

		qsWelcomeMessage = GuiBaseClass.CreateText ("Welcome! Guest", qsHeader.transform, skin.font [0], GUIBaseClass.alignment.MiddleLeft, new Vector2 (300f, 50f), new Vector3 (250f, 0f, 0f), GUIBaseClass.textalign.Left, 25, skin.white);
		// The whole counter, including the "+" box, is one button, and a click on it opens the
		// coin purchase screen.
		counterBase = GuiBaseClass.CreateButton ("CounterBase", qsHeader.transform, GUIBaseClass.alignment.MiddleRight, new Vector2 (250f, 60f), new Vector3 (-125f, 0f, 0f));
		counterBase.GetComponent<Image> ().sprite = skin.topBar;
		GameObject qsCounterIcon = GuiBaseClass.CreateSprite ("CoinImage", counterBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (30f, 30f), new Vector3 (40f, 0f, 0f));
		qsCounterIcon.GetComponent<Image> ().sprite = skin.coins;
		qsCounterText = GuiBaseClass.CreateText (string.Empty + preferences.GetCoinBalance(), counterBase.transform, skin.font [1], GUIBaseClass.alignment.MiddleLeft, new Vector2 (300f, 50f), new Vector3 (225f, 0f, 0f), GUIBaseClass.textalign.Left, 25, skin.white);
		GameObject qsCounterPlusBase = GuiBaseClass.CreateImage ("Yellow Image", counterBase.transform, skin.grad2, GUIBaseClass.alignment.MiddleRight, new Vector2 (60f, 60f), new Vector3 (-30f, 0f, 0f));
		GuiBaseClass.CreateText ("+", qsCounterPlusBase.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter, new Vector2 (60f, 60f), new Vector3 (0f, 0f, 0f), GUIBaseClass.textalign.Middle, 50, skin.black);


		GameObject scrollView = GuiBaseClass.CreateSprite ("ScrollView", questsScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (scrollBarWidth, scrollBarHeight), new Vector3 (0f, 30f, 0f), skin.grey);
		// The mask clips the quest rows to the scroll view's rectangle, and hiding its graphic
		// keeps the grey sprite from showing.
		Mask mask = scrollView.AddComponent<Mask> ();
		mask.showMaskGraphic = false;
		content = GuiBaseClass.CreateScrollableContent ("content", scrollView, GUIBaseClass.alignment.TopCenter, new Vector2 (scrollBarWidth, scrollBarHeight));
		// This first call builds the rows, so the call that follows in GetQuestsScreen takes the
		// restyling branch.
		SetContent (noOfQuests);

		// An x of 510 puts the 10-wide bar just past the right edge of the 1000-wide view, whose
		// half width is 500, and a y of 30 matches the view's offset.
		GameObject scrollbar = GuiBaseClass.CreateScrollBar (questsScreen.transform, new Vector3 (510f, 30f, 0f), new Vector2 (10f, 600f), skin.green, skin.white);
		scrollView.GetComponent<ScrollRect>().verticalScrollbar = scrollbar.GetComponent<Scrollbar>();

		GameObject qsFooter = GuiBaseClass.CreateImage ("Footer", questsScreen.transform, skin.grad4, GUIBaseClass.alignment.BottomStretch, new Vector2 (0f, 100f), new Vector3 (0f, 50f, 0f));

		qsBackButton = GuiBaseClass.CreateButton ("BackButton", qsFooter.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2 (250f, 100f), new Vector3 (125f, 0f, 0f),skin.white);
		qsBackButton.GetComponent<Image> ().sprite = skin.grad1;
		GuiBaseClass.CreateText("Back", qsBackButton.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(300f, 100f), new Vector3(0f, 0f, 0f), GUIBaseClass.textalign.Middle, 45, skin.white);

		questsScreen.transform.localScale = new Vector3 (1f, 1f, 1f);
	    questsScreen.transform.localPosition = new Vector3 (0f, 0f, 0f);
	}

	/// <summary>
	/// length must not exceed master.quests or the number of existing rows. A row below the current
	/// index counts as completed, the row at the index is active, and rows above it are upcoming.
	/// </summary>
	void SetContent(int length){
		int currentQuestIndex = preferences.GetCurrentQuestIndex ();
		// An empty content object means this is the first call, so the rows are created. Later
		// calls restyle the existing rows in place.
		if (content.transform.childCount == 0) {
			QuestMaster.QuestLib[] allQuests = master.quests;
			for (int i = 0; i < length; i++) {
				// Quest numbers start at 1, so index 0 is shown as "1. ".
				string questLine = (i + 1).ToString () + ". " + master.ResolveQuestStatement (allQuests [i]);
				int questReward = allQuests[i].reward;

				GameObject questBase = GuiBaseClass.CreateImage ("Quest" + i, content.transform, skin.grad5, GUIBaseClass.alignment.MiddleCenter, new Vector2 (0f, 0f), new Vector3 (0f, 0f, 0f));
				GameObject message = GuiBaseClass.CreateText (string.Empty + questLine, questBase.transform, skin.font [0], GUIBaseClass.alignment.MiddleLeft, new Vector2 (800f, 50f), new Vector3 (405f, 0f, 0f), GUIBaseClass.textalign.Left, 35, skin.white);
				GameObject reward = GuiBaseClass.CreateText (string.Empty + questReward, questBase.transform, skin.font [0], GUIBaseClass.alignment.MiddleRight, new Vector2 (200f, 50f), new Vector3 (-100f, 0f), GUIBaseClass.textalign.Middle, 35, skin.white);
				GameObject coinIconMarker = GuiBaseClass.CreateImage ("Coins", questBase.transform, skin.coins, GUIBaseClass.alignment.MiddleRight, new Vector2 (50f, 50f), new Vector3 (-30f, 0f, 0f));
				// Each row's children must be created in this order (message, reward, coin icon,
				// completion marker), because the restyling branch finds them by child index 0 to
				// 3.
				GameObject completedMarker = GuiBaseClass.CreateImage ("Coins", questBase.transform, skin.missionComplete, GUIBaseClass.alignment.MiddleRight, new Vector2 (55.5f, 50f), new Vector3 (-50f, 0f, 0f));

				GuiBaseClass.MakeItemScrollable (questBase, 40 + 20);
				// With current index 3, rows 0 to 2 turn green, hide the reward and coin and show
				// the completion marker, row 3 turns yellow, and rows 4 and up read "Upcoming
				// quest".
				if(i < currentQuestIndex){
					message.GetComponent<Text>().text = questLine;
					message.GetComponent<Text> ().color = skin.green;
					reward.SetActive (false);
					coinIconMarker.SetActive (false);
					completedMarker.SetActive (true);
				}
				else if(i == currentQuestIndex){
					message.GetComponent<Text>().color = skin.yellow;
					reward.GetComponent<Text>().color = skin.yellow;
					completedMarker.SetActive (false);
				} else {
					message.GetComponent<Text> ().color = skin.white;
					// Upcoming quests have their statement replaced so it is not shown ahead of
					// time.
					message.GetComponent<Text> ().text = (i + 1).ToString () + ". Upcoming quest" ;
					reward.GetComponent<Text> ().color = skin.white;
					completedMarker.SetActive (false);
				}
			}
		} else {
			for (int i = 0; i < length; i++) {
				// Each child of content is one quest row in creation order, and index i of a row
				// matches index i of the quest.
				Transform message = content.transform.GetChild (i);
				if(i < currentQuestIndex){
					message.GetChild(0).gameObject.GetComponent<Text>().text = (i + 1).ToString () + ". " + master.ResolveQuestStatement (master.quests [i]);
					message.GetChild(0).gameObject.GetComponent<Text>().color = skin.green;
					message.GetChild (1).gameObject.SetActive (false);
					message.GetChild (2).gameObject.SetActive (false);
					message.GetChild (3).gameObject.SetActive (true);
				}
				else if(i == currentQuestIndex){
					message.GetChild(0).gameObject.GetComponent<Text>().text = (i + 1).ToString () + ". " + master.ResolveQuestStatement (master.quests [i]);
					message.GetChild(0).gameObject.GetComponent<Text>().color = skin.yellow;
					message.GetChild(1).gameObject.GetComponent<Text>().color = skin.yellow;
					message.GetChild (3).gameObject.SetActive (false);
					message.GetChild (2).gameObject.SetActive (true);
				} else {
					// Only the colours and markers change here. The message keeps the text it had
					// before.
					message.GetChild(0).gameObject.GetComponent<Text>().color = skin.white;
					message.GetChild(1).gameObject.GetComponent<Text>().color = skin.white;
					message.GetChild (2).gameObject.SetActive (true);
					message.GetChild (3).gameObject.SetActive (false);
				}
			}
		}

		// Scroll offset rests on 60 units per row: with length 10 and current index 7, pos = 60 *
		// (7 - 4 - 5) = -120. It can be negative.
		var pos = 60 * (currentQuestIndex - 4 - length/2);
		// Setting anchoredPosition scrolls the list so that rows near the current quest are in
		// view.
		content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,pos);
	}
}
