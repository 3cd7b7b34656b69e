/*
 * Builds and drives a mode-selection panel with a header (player picture, welcome text, coin
 * counter), three mode cards (One Way, Two Way, Time Trial) and a footer Back button.
 * GetLevelModeScreen builds the panel once, on its first call, from the supplied GUIBaseClass,
 * Preferences and SkinManager, then reuses it. Clicks reach ButtonClickListener through the static
 * GUIBaseClass.onButtonClickListener event while this component is enabled, and it routes them by
 * comparing the clicked object with the stored references. Choosing a mode stores the driving
 * mode, raises onGameStartListener, asks GameManager for the HUD and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelModeScreen : MonoBehaviour
{

				//local Variables
				private SkinManager skin;
				private Preferences preferences;
				private GUIBaseClass GuiBaseClass;

				//width and height
				static float width;
				static float height;

				//shortcuts
				private GameObject levelModeScreen;
				private GameObject lmPlayerImage;
				private GameObject lmOneWayMode;
				private GameObject lmOneWayModeSprite;
				private GameObject lmTwoWayMode;
				private GameObject lmTwoWayModeSprite;
				private GameObject lmTWUnlockButton;
				private GameObject lmTimeMode;
				private GameObject lmTimeModeSprite;
				private GameObject lmTMUnlockButton;
				private GameObject lmBackButton;
				private GameObject lmRaceButton;
				private GameObject lmWelcomeMessage;
				private GameObject lmCounterText; 
				private GameObject lmTWUnlockCost;
				private GameObject lmTMUnlockCost;
				private GameObject counterBase;
				private GameObject lmTWUnlockButtonText;
				private GameObject costTWCoinImage;

				public delegate void OnGameStateEvents ();
				/// <summary>
				/// Static event raised just before the HUD opens after a mode is chosen;
				/// subscribers are shared across all instances.
				/// </summary>
				public static event OnGameStateEvents onGameStartListener;

				void GameStartListener ()
				{

								// With no subscribers the event is null, so the check turns
								// raising it into a no-op instead of a NullReferenceException.
								if (onGameStartListener != null) {
												onGameStartListener ();
								}

				}

				void OnEnable ()
				{

								// Subscribing in OnEnable and removing in OnDisable means clicks
								// are only handled while this component is enabled. The removal
								// works with a fresh delegate because delegates to the same method
								// on the same target compare equal.
								GUIBaseClass.onButtonClickListener += new GUIBaseClass.OnButtonClickEvent (ButtonClickListener);
				
				}

				void OnDisable ()
				{
				
								GUIBaseClass.onButtonClickListener -= new GUIBaseClass.OnButtonClickEvent (ButtonClickListener);

				}

				//Event Listeners
				private void ButtonClickListener (GameObject go)
				{

								// Each check compares the clicked object with a stored reference.
								// The referenced objects are distinct, so at most one branch runs,
								// and clicks on unlisted objects such as the Time Trial card do
								// nothing here.
								if (go == lmBackButton) {
												onLMBackButtonClick ();
								}
	
								// counterBase is the whole coin bar in the header, so a click
								// anywhere on it, including the "+" image, opens the purchase
								// screen.
								if (go == counterBase) {
												OnCoinsPlusClick ();
								}

								if (go == lmOneWayMode) {
												onOneWayClick ();
								}

								// Both the card and its unlock button start Two Way mode the same
								// way.
								if (go == lmTwoWayMode || go == lmTWUnlockButton) {
												onTwoWayClick ();
								}
				
				}


				public void OnCoinsPlusClick ()
				{

								// The panel is hidden before GameManager opens the purchase
								// screen.
								levelModeScreen.SetActive (false);
								Persistent<GameManager>.Instance.GetIAPScreen ();
				}

				public GameObject GetLevelModeScreen (GUIBaseClass bc, Preferences p, SkinManager s)
				{

								// Dependencies are stored only on this first call; later calls
								// ignore the bc, p and s arguments and reuse the built panel.
								if (levelModeScreen == null) {
												skin = s;
												GuiBaseClass = bc;
												preferences = p;
												width = skin.width;
												height = skin.height;
												// Building must come before SetPlayerInfo, which
												// writes into the welcome text and player image
												// created here, and preferences must already be set
												// because the build reads the coin balance.
												createLevelModeScreen ();
												SetPlayerInfo ();
								}
	
								levelModeScreen.SetActive (true);
								// Refreshed on every call, so a balance that changed while the
								// panel was hidden shows when it reopens.
								lmCounterText.GetComponent<Text> ().text = "" + preferences.GetCoinBalance();

								// Moving the panel to the last sibling draws it above the other UI
								// under the same parent.
								levelModeScreen.transform.SetAsLastSibling ();
								return levelModeScreen;

				}

				private void CheckModeUnlock (int i)
				{
								// Only index 1 (Two Way) has UI to update; any other index, or a
								// mode that is still locked, leaves everything unchanged.
								if (preferences.GetModeUnlockState (i) && i == 1) {
												lmTWUnlockCost.SetActive (false);
												lmTWUnlockButtonText.SetActive (false);
												lmTWUnlockButton.SetActive (false);
												costTWCoinImage.SetActive (false);
												lmTwoWayModeSprite.GetComponent<UnityEngine.UI.Image> ().sprite = skin.twoWayActive;
								}

				}

				private void SetPlayerInfo ()
				{
								// When no profile name or picture is available, the "Welcome!
								// Guest" text and skin.guest image set during the build stay in
								// place. This runs only on the first build.
								if (GameServicesManager.profileName != null) {
												lmWelcomeMessage.GetComponent<Text> ().text = "Welcome! " + GameServicesManager.profileName;
								}
								if (GameServicesManager.profilePicture != null) {
												lmPlayerImage.GetComponent<Image> ().sprite = GameServicesManager.profilePicture;
								} 
				}

				void onLMBackButtonClick ()
				{

								Persistent<GameManager>.Instance.BackButtonListener ();

				}

	
				void onOneWayClick ()
				{					

								// The driving mode is set before the start event and the HUD
								// request, so listeners and the HUD read the new value; 0 selects
								// One Way.
								Persistent<DefaultValues>.Instance.SetDrivingMode (0);
								GameStartListener ();
								Persistent<GameManager>.Instance.GetHudScreen ();
								levelModeScreen.SetActive (false);

				}

				void onTwoWayClick ()
				{					


								// Same order as onOneWayClick, with driving mode 1 for Two Way.
								Persistent<DefaultValues>.Instance.SetDrivingMode (1);
								GameStartListener ();
								Persistent<GameManager>.Instance.GetHudScreen ();
								levelModeScreen.SetActive (false);
				}

				public void UnlockMode (int i)
				{

								// The cost is subtracted from the stored balance. For example, 500
								// coins with a cost of 200 leaves 300.
								//Decrease Coins by unlock cost
								preferences.SetCoinBalance (preferences.GetCoinBalance () - Persistent<DefaultValues>.Instance.modeUnlockCost);
								//unlock Mode
								preferences.SetModeUnlockState (i, true);
								//Set Coin Count
								lmCounterText.GetComponent<Text> ().text = "" + preferences.GetCoinBalance();

								// Hides the cost, label, button and coin icon of the Two Way
								// unlock and shows the active Two Way artwork, the same changes
								// CheckModeUnlock makes for an already unlocked mode.
								if (i == 1) {
												lmTWUnlockCost.SetActive (false);
												lmTWUnlockButtonText.SetActive (false);
												lmTWUnlockButton.SetActive (false);
												costTWCoinImage.SetActive (false);
												
												lmTwoWayModeSprite.GetComponent<UnityEngine.UI.Image> ().sprite = skin.twoWayActive;
								}

				}

				void onLMRaceButtonClick ()
				{
								// Opens the HUD and hides the panel without setting a driving mode
								// or raising the start event.
								Persistent<GameManager>.Instance.GetHudScreen ();
								levelModeScreen.SetActive (false);
				}


				private void createLevelModeScreen ()
				{

								// The panel background uses a tiled seamless sprite, so it repeats
								// to cover any screen size instead of stretching.
								levelModeScreen = GuiBaseClass.CreatePanel ("LevelModeScreen", skin.white);
								levelModeScreen.GetComponent<UnityEngine.UI.Image> ().sprite = skin.seamlessBG;
								levelModeScreen.GetComponent<UnityEngine.UI.Image> ().type = UnityEngine.UI.Image.Type.Tiled;
					
								//Header---------------------------
								GameObject header = GuiBaseClass.CreateImage ("Header", levelModeScreen.transform, skin.grad5, GUIBaseClass.alignment.TopStretch,
					                                      new Vector2 (0f, 60f), new Vector3 (0f, -60 / 2, 0f));
								//Profile
								lmPlayerImage = GuiBaseClass.CreateSprite ("PlayerImage", header.transform, GUIBaseClass.alignment.MiddleLeft,
								                                           new Vector2 (60f, 60f), new Vector3 (50f, 0f, 0f));
								lmPlayerImage.GetComponent<UnityEngine.UI.Image> ().sprite = skin.guest;
								//Welcome Message
								lmWelcomeMessage = GuiBaseClass.CreateText ("Welcome! Guest", header.transform, skin.font [1], GUIBaseClass.alignment.MiddleLeft,
					                                            new Vector2 (300f, 50f), new Vector3 (250f, 0f, 0f), GUIBaseClass.textalign.Left, 25, skin.white);
					
								// The offset of -125 is half the 250 width, so the coin bar's edge
								// lines up with the header's right side; the Back button below
								// uses 125 the same way on the left.
								counterBase = GuiBaseClass.CreateButton ("CounterBase", header.transform, GUIBaseClass.alignment.MiddleRight,
					                                         new Vector2 (250, 60), new Vector3 (-250 / 2, 0f, 0f));
								counterBase.GetComponent<UnityEngine.UI.Image> ().sprite = skin.topBar;
					
								GameObject counterCoinsImage = GuiBaseClass.CreateSprite ("CoinImage", counterBase.transform, GUIBaseClass.alignment.MiddleLeft,
					                                                          new Vector2 (30f, 30f), new Vector3 (40f, 0f, 0f));
								counterCoinsImage.GetComponent<UnityEngine.UI.Image> ().sprite = skin.coins;
					
								//Counter
								lmCounterText = GuiBaseClass.CreateText (""+preferences.GetCoinBalance(), counterBase.transform, skin.font [1], GUIBaseClass.alignment.MiddleLeft,
					                                         new Vector2 (300f, 40f), new Vector3 (225f, 0f, 0f), GUIBaseClass.textalign.Left, 25, skin.white);
					
								//Coin Plus Button
								GameObject counterPlusBase = GuiBaseClass.CreateImage ("Yellow Image", counterBase.transform, skin.grad2, GUIBaseClass.alignment.MiddleRight,
					                                                       new Vector2 (60f, 60f), new Vector3 (-30f, 0f, 0f));
								//Coin Plus Text
								GuiBaseClass.CreateText ("+", counterPlusBase.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter,
					                         new Vector2 (60, 60), new Vector3 (0f, 0f, 0f), GUIBaseClass.textalign.Middle, 50, skin.black);
						
								//One Way Mode---------------------------
								lmOneWayMode = GuiBaseClass.CreateButton ("oneWayModeBase", levelModeScreen.transform, GUIBaseClass.alignment.MiddleCenter,
					                                            new Vector2 (250, 450f), new Vector3 (-width / 3.5f, 0f, 0f), skin.black);
					
								// Each mode card gets a 50-high header strip offset by -25, half
								// its height, so the strip sits along the card's top edge.
								GameObject oneWayModeSprite = GuiBaseClass.CreateImage ("oneWayModeHeader", lmOneWayMode.transform, skin.grad2, GUIBaseClass.alignment.TopCenter,
						                                new Vector2 (250f, 50f), new Vector3 (0f, -25f, 0f));
								GuiBaseClass.CreateText ("One Way", oneWayModeSprite.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter,
					                         new Vector2 (300f, 50f), new Vector3 (0f, 0f, 0f), GUIBaseClass.textalign.Middle, 35, skin.black);
						        
								lmOneWayModeSprite = GuiBaseClass.CreateSprite ("oneWayModeSprite", lmOneWayMode.transform, GUIBaseClass.alignment.MiddleCenter,
					                                              new Vector2 (100f, 200f), new Vector3 (0f, 0f, 0f));
								lmOneWayModeSprite.GetComponent<UnityEngine.UI.Image> ().sprite = skin.oneWay;
						
						
								//Two Way Mode---------------------------
								lmTwoWayMode = GuiBaseClass.CreateButton ("twoWayModeBase", levelModeScreen.transform, GUIBaseClass.alignment.MiddleCenter,
					                                            new Vector2 (250, 450f), new Vector3 (0f, 0f, 0f), skin.black);
					
								GameObject twoWayModeSprite = GuiBaseClass.CreateImage ("twoWayModeHeader", lmTwoWayMode.transform, skin.grad2, GUIBaseClass.alignment.TopCenter,
						                                new Vector2 (250f, 50f), new Vector3 (0f, -25f, 0f));
								GuiBaseClass.CreateText ("Two Way", twoWayModeSprite.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter,
					                         new Vector2 (300f, 50f), new Vector3 (0f, 0f, 0f), GUIBaseClass.textalign.Middle, 35, skin.black);
						
								lmTwoWayModeSprite = GuiBaseClass.CreateSprite ("twoWayModeSprite", lmTwoWayMode.transform, GUIBaseClass.alignment.MiddleCenter,
					                                              new Vector2 (125f, 200f), new Vector3 (0f, 0f, 0f));
								// Two Way is built with its active artwork; UnlockMode and
								// CheckModeUnlock set the same sprite.
								lmTwoWayModeSprite.GetComponent<UnityEngine.UI.Image> ().sprite = skin.twoWayActive;
				
								//Time Trial Mode---------------------------
								lmTimeMode = GuiBaseClass.CreateSprite ("timeModeBase", levelModeScreen.transform, GUIBaseClass.alignment.MiddleCenter,
					                                        new Vector2 (250, 450f), new Vector3 (width / 3.5f, 0f, 0f), skin.black);
					
								GameObject timeModeSprite = GuiBaseClass.CreateImage ("timeModeHeader", lmTimeMode.transform, skin.grad2, GUIBaseClass.alignment.TopCenter,
						                                new Vector2 (250f, 50f), new Vector3 (0f, -25f, 0f));
								GuiBaseClass.CreateText ("Time Trial", timeModeSprite.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter,
					                         new Vector2 (300f, 50f), new Vector3 (0f, 0f, 0f), GUIBaseClass.textalign.Middle, 35, skin.black);
						
								lmTimeModeSprite = GuiBaseClass.CreateSprite ("timeModeSprite", lmTimeMode.transform, GUIBaseClass.alignment.MiddleCenter,
					                                            new Vector2 (125f, 200f), new Vector3 (0f, 0f, 0f));
								lmTimeModeSprite.GetComponent<UnityEngine.UI.Image> ().sprite = skin.timeModeInactive;

								//Coming Soon
								GameObject timeModeComingSoon = GuiBaseClass.CreateImage ("TwoWayUnlockButton", lmTimeMode.transform, skin.grad3, GUIBaseClass.alignment.BottomCenter,
					                                              new Vector2 (250f, 60f), new Vector3 (0f, 30f, 0f));
								GuiBaseClass.CreateText ("Coming Soon", timeModeComingSoon.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter,
					                         new Vector2 (300f, 200f), new Vector3 (0f, 0f, 0f), GUIBaseClass.textalign.Middle, 25, skin.black);
					
								//Footer
								//--------------------------------------------
								GameObject footer = GuiBaseClass.CreateImage ("Footer", levelModeScreen.transform, skin.grad4, GUIBaseClass.alignment.BottomStretch,
		                                new Vector2 (0f, 100f), new Vector3 (0f, 50f, 0f));
					
								lmBackButton = GuiBaseClass.CreateButton ("LMBackButton", footer.transform, GUIBaseClass.alignment.MiddleLeft,
					                                          new Vector2 (250f, 100f), new Vector3 (250f / 2, 0f, 0f), skin.white);
								// The Back button's sprite is replaced after creation, so its
								// white tint is applied over the gradient image.
								lmBackButton.GetComponent<UnityEngine.UI.Image> ().sprite = skin.grad1;
					
								GuiBaseClass.CreateText ("Back", lmBackButton.transform, skin.font [1], GUIBaseClass.alignment.MiddleCenter,
					                         new Vector2 (300f, 100f), new Vector3 (0f, 0f, 0f), GUIBaseClass.textalign.Middle, 45, skin.white);
					
					
								//skinnings
								levelModeScreen.transform.localPosition = new Vector3 (0, 0, 0);
								// Together with the position reset just above, this places the
								// panel at its parent's origin with unit scale, regardless of the
								// transform values it was created with.
								levelModeScreen.transform.localScale = new Vector3 (1f, 1f, 1f);

				}
}
