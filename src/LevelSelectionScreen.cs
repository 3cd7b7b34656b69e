/*
 * Builds a level-selection panel through the GUIBaseClass factory on the first request and reuses
 * it on later requests, refreshing the coin count and the City lock state each time it is shown.
 * Clicks arrive through the static GUIBaseClass.onButtonClickListener event, which is subscribed
 * only while this component is enabled. ButtonClickListener routes each click by comparing the
 * clicked object with the stored references. Country always opens the level-mode screen with level
 * index 0. City either opens a confirmation screen or, once unlocked, opens level mode with index
 * 1. UnlockLevel persists an unlock, deducts its cost and hides the City lock elements.
 */
using UnityEngine;
using UnityEngine.UI;
using P31;

public class LevelSelectionScreen : MonoBehaviour
{
    private SkinManager skin;
    private Preferences preferences;
    private GUIBaseClass GuiBaseClass;
    /// <summary>
    /// Static, so these values are shared by every instance and are overwritten by each instance
    /// that builds its panel.
    /// </summary>
    private static float width;
    private static float height;
    /// <summary>
    /// Root panel; it stays null until GetLevelSelectionScreen first builds it, and that null check
    /// decides whether the UI is created.
    /// </summary>
    private GameObject levelSelectionScreen;
    private GameObject lsPlayerImage;
    private GameObject lsBackButton;
    private GameObject lsWelcomeMessage;
    private GameObject lsCounterText;
    private GameObject CityLevel;
    private GameObject lsCityLevel;
    private GameObject lsCityLevelSprite;
    private GameObject lsCountryLevel;
    private GameObject lsCountryLevelSprite;
    private GameObject lsDesertLevel;
    private GameObject lsDLUnlockButton;
    private GameObject lsCLUnlockButton;
    private GameObject lsCLUnlockCost;
    private GameObject lsBeachLevel;
    private GameObject lsBeachLevelSprite;
    private GameObject lsDLUnlockCost;
    private GameObject lsDLUnlockButtonText;
    private GameObject lsCLUnlockButtonText;
    private GameObject lsBeachLevelButton;
    private GameObject lsDesertLevelButton;
    private GameObject lsCountryLevelButton;
    private GameObject lsCityLevelButton;
    private GameObject costCLCoinImage;
    private GameObject counterBase;
    private GameObject lockOverlay;

    //Level Selection Screen Events
    public static event OnLevelSelectionEnter onLevelSelectionEnter;
    public delegate void OnLevelSelectionEnter();

    /// <summary>
    /// The null check skips raising the static event when nobody has subscribed.
    /// </summary>
    public void LevelSelectionEnter()
    {
        if (onLevelSelectionEnter != null)
        {
            onLevelSelectionEnter();
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled component from reacting to
    /// clicks and stops a second handler being added when it is re-enabled.
    /// </summary>
    void OnEnable()
    {
        GUIBaseClass.onButtonClickListener += ButtonClickListener;
    }

    void OnDisable()
    {
        GUIBaseClass.onButtonClickListener -= ButtonClickListener;
    }

    /// <summary>
    /// Each branch is a separate if rather than else-if, but the stored references are distinct
    /// objects, so a click runs at most one handler.
    /// </summary>
    void ButtonClickListener(GameObject go)
    {
        if (go == lsBackButton)
        {
            onLSBackButtonClick();
        }
        if (go == lsCountryLevel)
        {
            onCountrySelectClick();
        }
        // Both the City card and its "Unlock Now" button go to the same handler, which decides
        // between unlocking and playing.
        if (go == lsCLUnlockButton || go == lsCityLevel)
        {
            onCitySelectClick();
        }
        if (go == lsDesertLevel)
        {
            onDesertSelectClick();
        }
        if (go == lsBeachLevel)
        {
            onBeachSelectClick();
        }
        // counterBase is the whole coin counter in the header, including the "+" image, so a tap
        // anywhere on it opens the purchase screen.
        if (go == counterBase)
        {
            OnCoinsPlusClick();
        }
    }

    /// <summary>
    /// Hides this panel before asking GameManager for the in-app purchase screen.
    /// </summary>
    public void OnCoinsPlusClick()
    {
        levelSelectionScreen.SetActive(false);
        Persistent<GameManager>.Instance.GetIAPScreen();
    }

    /// <summary>
    /// The balance is read once and the cost is subtracted from that value. For example, 500 coins
    /// with a levelUnlockCost of 200 stores 300.
    /// </summary>
    public void UnlockLevel(int i)
    {
        int coin = preferences.GetCoinBalance();
        preferences.SetLevelUnlockState(i, true);
        preferences.SetCoinBalance( coin - Persistent<DefaultValues>.Instance.levelUnlockCost);
        // The label is refreshed from the stored balance, so it shows the value that was actually
        // saved.
        lsCounterText.GetComponent<Text>().text = "" + preferences.GetCoinBalance();
        // Only index 1 (City) has lock elements on this panel. Any other index is only written to
        // preferences.
        if (i == 1)
        {
            lsCLUnlockCost.SetActive(false);
            lsCLUnlockButtonText.SetActive(false);
            lsCLUnlockButton.SetActive(false);
            costCLCoinImage.SetActive(false);
            lockOverlay.SetActive(false);
            // Sends a Google Analytics event with category "Engagement", action "Level Unlock",
            // label "City" and value 1.
            GoogleAnalytics.Client.SendEventHit("Engagement", "Level Unlock", "City", 1);
        }
        
    }

    public GameObject GetLevelSelectionScreen(GUIBaseClass bc, Preferences p ,SkinManager s)
    {
        // The skin, preferences and GUI factory are captured only on the first call. Later calls
        // ignore the arguments and reuse the cached panel.
        if(levelSelectionScreen == null)
        {
            skin = s;
            preferences = p;
            GuiBaseClass = bc;
            width = skin.width;
            height = skin.height;
            createLevelSelectionScreen();
            SetPlayerInfo();
        }
        // Raised on every call, including repeat visits, before the panel is activated.
        LevelSelectionEnter();
        levelSelectionScreen.SetActive(true);
        // Re-read on every show, so a balance changed elsewhere while the panel was hidden is
        // displayed.
        lsCounterText.GetComponent<Text>().text = "" + preferences.GetCoinBalance();
        // Hides the City lock elements again if preferences now report the level as unlocked.
        CheckUnlockState( 1);
        // Moving the panel to the last sibling makes Unity UI draw it above the other children of
        // the same parent.
        levelSelectionScreen.transform.SetAsLastSibling();
        return levelSelectionScreen;
    }

    /// <summary>
    /// Runs only when the panel is first built. When either profile field is null, the "Welcome!
    /// Guest" text or the guest sprite set at creation stays in place.
    /// </summary>
    private void SetPlayerInfo()
    {
        if (GameServicesManager.profileName != null)
        {
            lsWelcomeMessage.GetComponent<Text>().text = "Welcome! " + GameServicesManager.profileName;
        }
        if(GameServicesManager.profilePicture != null)
        {
            lsPlayerImage.GetComponent<Image>().sprite = GameServicesManager.profilePicture;
        }
    }

    void onLSBackButtonClick()
    {
        Persistent<GameManager>.Instance.BackButtonListener();
    }

    /// <summary>
    /// The lock elements are created visible, so this only ever hides them. A level that is still
    /// locked keeps its lock UI.
    /// </summary>
    private void CheckUnlockState( int i)
    {
        if (preferences.GetLevelUnlockState(i))
        {
            lsCLUnlockCost.SetActive(false);
            lsCLUnlockButtonText.SetActive(false);
            lsCLUnlockButton.SetActive(false);
            costCLCoinImage.SetActive(false);
            lockOverlay.SetActive(false);
        }
    }

    void onLSUnlockButtonClick()
    {
    }

    /// <summary>
    /// Index 0 selects the Country background and block pool. The pool is chosen by the stored
    /// quality type.
    /// </summary>
    void onCountrySelectClick()
    {
        Persistent<GameManager>.Instance.GetLevelModeScreen();
        levelSelectionScreen.SetActive(false);
        // CamersFollow.background is a static field, so this sets the background for whatever
        // reads it next.
        CamersFollow.background = Persistent<ObjectPool>.Instance.GetBGforLevel(0).gameObject;
        Persistent<ObjectPool>.Instance.GetLevelBlockObjectPool(0, preferences.GetQualityType());
    }

    void onCitySelectClick()
    {
        if (!preferences.GetLevelUnlockState(1))
        {
            // The comparison is strict. With a cost of 200, a balance of 201 takes the first
            // branch (argument 0), while a balance of exactly 200 takes the second branch
            // (argument 2).
            if (preferences.GetCoinBalance() > Persistent<DefaultValues>.Instance.levelUnlockCost)
            {
                Persistent<GameManager>.Instance.GetConfiramtionScreen(0, lsCityLevel, 0);
            }else
            {
                Persistent<GameManager>.Instance.GetConfiramtionScreen(2, lsCityLevel, 0);
            }
                
        }
        else
        {
            // When City is already unlocked, the same flow as Country runs with index 1.
            Persistent<GameManager>.Instance.GetLevelModeScreen();
            levelSelectionScreen.SetActive(false);
            CamersFollow.background = Persistent<ObjectPool>.Instance.GetBGforLevel(1).gameObject;
            Persistent<ObjectPool>.Instance.GetLevelBlockObjectPool(1, preferences.GetQualityType());
        }
    }

    /// <summary>
    /// Desert and Beach only log a message. Their cards are built with a dark overlay and a "Coming
    /// Soon" banner.
    /// </summary>
    void onDesertSelectClick()
    {
        Debug.Log("Desert Selected");
    }

    void onBeachSelectClick()
    {
        Debug.Log("Beach Selected");
    }

    private void createLevelSelectionScreen()
    {
        // The root panel gets a tiled background sprite, so the texture repeats to fill whatever
        // size the panel has.
        levelSelectionScreen = GuiBaseClass.CreatePanel("LevelSelectionScreen", skin.white);
        levelSelectionScreen.GetComponent<Image>().sprite = skin.seamlessBG;
        levelSelectionScreen.GetComponent<Image>().type = Image.Type.Tiled;
        // The header is stretched across the top and is 60 tall. Its -30 offset is half its
        // height, so it sits flush against the top edge.
        GameObject header = GuiBaseClass.CreateImage("Header", levelSelectionScreen.transform, skin.grad5, GUIBaseClass.alignment.TopStretch, new Vector2(0, 60), new Vector3(0, -30, 0));
        lsPlayerImage= GuiBaseClass.CreateSprite("PlayerImage", header.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(60f, 60f), new Vector3(50, 0, 0));
        lsPlayerImage.GetComponent<Image>().sprite = skin.guest;
        lsWelcomeMessage = GuiBaseClass.CreateText("Welcome! Guest", header.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft, new Vector2(300, 50), new Vector3(250, 0, 0), GUIBaseClass.textalign.Left, 25, skin.white);
        counterBase = GuiBaseClass.CreateButton("CounterBase", header.transform,GUIBaseClass.alignment.MiddleRight,new Vector2(250f,60f),new Vector3(-125,0,0));
        counterBase.GetComponent<Image>().sprite = skin.topBar;
        GameObject coinImage = GuiBaseClass.CreateSprite("CoinImage", counterBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(30f, 30f), new Vector3(40, 0, 0));
        coinImage.GetComponent<Image>().sprite = skin.coins;
        // Sets the initial counter text. GetLevelSelectionScreen overwrites it every time the
        // panel is shown.
        lsCounterText = GuiBaseClass.CreateText("" + preferences.GetCoinBalance(), counterBase.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft, new Vector2(300, 50), new Vector3(225, 0, 0), GUIBaseClass.textalign.Left, 25, skin.white);
        GameObject coinPlus = GuiBaseClass.CreateImage("Yellow Image", counterBase.transform, skin.grad2, GUIBaseClass.alignment.MiddleRight, new Vector2(60f, 60f), new Vector3(-30, 0, 0));
        GuiBaseClass.CreateText("+", coinPlus.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(60f, 60f), new Vector3(0, 0, 0),GUIBaseClass.textalign.Middle, 50, skin.black);

        //country level button
        lsCountryLevel = GuiBaseClass.CreateButton("lsCountryLevelButton", levelSelectionScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(250, 450), new Vector3(-450, 0, 0) ,skin.black);
        // The button is created black, then given a sprite and a white tint so the sprite shows in
        // its own colours.
        lsCountryLevel.GetComponent<Image>().sprite = skin.countryLS;
        lsCountryLevel.GetComponent<Image>().color = skin.white;
        GameObject countryLevelHeader = GuiBaseClass.CreateImage("CountryLevelHeader", lsCountryLevel.transform,skin.grad2,GUIBaseClass.alignment.TopCenter,new Vector2(250,50),new Vector3(0,-25,0));
        GuiBaseClass.CreateText("Country", countryLevelHeader.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.black);

        // desert level 
        lsDesertLevel = GuiBaseClass.CreateButton("lsDesertLevelButton", levelSelectionScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(250, 450),new Vector3(150,0,0) ,skin.white);
        lsDesertLevel.GetComponent<Button>().image.sprite = skin.desertLS;
        GameObject desertOverlay = GuiBaseClass.CreateSprite("DesertOverlay", lsDesertLevel.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(250, 450), new Vector3(), skin.darkSemi );
        GameObject desertComingSoon = GuiBaseClass.CreateImage("DesertComingSoon", lsDesertLevel.transform, skin.grad3, GUIBaseClass.alignment.BottomCenter, new Vector2(250,60),new Vector3(0,30,0));
        GameObject desertLevelHeader = GuiBaseClass.CreateImage("DesertLevelHeader", lsDesertLevel.transform, skin.grad2, GUIBaseClass.alignment.TopCenter, new Vector2(250, 50), new Vector3(0, -25, 0));
        GuiBaseClass.CreateText("Desert", desertLevelHeader.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.black);
        GuiBaseClass.CreateText("Coming Soon", desertComingSoon.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 200), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 25, skin.black);

        //city level
        lsCityLevel = GuiBaseClass.CreateButton("lsCityLevelButton", levelSelectionScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(250, 450), new Vector3(-150, 0, 0), skin.black);
        lsCityLevel.GetComponent<Image>().sprite = skin.cityLS;
        lsCityLevel.GetComponent<Image>().color = skin.white;
        // The overlay is anchored at the top centre and offset by -225, half the card's 450
        // height, so it covers the whole City card. UnlockLevel and CheckUnlockState hide it once
        // the level is unlocked.
        lockOverlay = GuiBaseClass.CreateSprite("lockOverkay", lsCityLevel.transform, GUIBaseClass.alignment.TopCenter, new Vector2(250, 450), new Vector3(0, -225, 0), skin.semi);
        GameObject CityLevelHeader = GuiBaseClass.CreateImage("CityLevelHeader", lsCityLevel.transform, skin.grad2, GUIBaseClass.alignment.TopCenter, new Vector2(250, 50), new Vector3(0, -25, 0));
        GuiBaseClass.CreateText("City", CityLevelHeader.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.black);
        // The unlock button is anchored at the bottom and raised 30, half its 60 height, so it
        // sits flush with the card's lower edge.
        lsCLUnlockButton = GuiBaseClass.CreateButton("CityUnlockButton", lsCityLevel.transform, GUIBaseClass.alignment.BottomCenter, new Vector2(250, 60), new Vector3(0f, 30f, 0f),skin.white);
        lsCLUnlockButton.GetComponent<Image>().sprite = skin.grad3;
        lsCLUnlockButtonText = GuiBaseClass.CreateText("Unlock Now", lsCLUnlockButton.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300f, 50f), new Vector3(0f, 0f, 0f), GUIBaseClass.textalign.Middle, 25, skin.black);
        // The cost text and its coin icon are children of the unlock button but are raised 100
        // units, so they appear above the button on the card. The cost is read from DefaultValues
        // once, at build time.
        lsCLUnlockCost =GuiBaseClass.CreateText(""+ Persistent<DefaultValues>.Instance.levelUnlockCost, lsCLUnlockButton.transform, skin.font[1], GUIBaseClass.alignment.BottomCenter, new Vector2(300f, 50f), new Vector3(-10f, 100f, 0f), GUIBaseClass.textalign.Middle, 35, skin.white);
        costCLCoinImage = GuiBaseClass.CreateSprite("CoinImage", lsCLUnlockButton.transform, GUIBaseClass.alignment.BottomCenter, new Vector2(30f, 30f), new Vector3(60, 100, 0));
        costCLCoinImage.GetComponent<Image>().sprite = skin.coins;

        //beach level
        lsBeachLevel = GuiBaseClass.CreateButton("lsBeachLevelButton", levelSelectionScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(250, 450), new Vector3(450, 0, 0), skin.white);
        lsBeachLevel.GetComponent<Image>().sprite = skin.beachLS;
        GameObject beachOverlay = GuiBaseClass.CreateSprite("DesertOverlay", lsBeachLevel.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(250, 450), new Vector3(), skin.darkSemi);
        GameObject beachLevelHeader = GuiBaseClass.CreateImage("BeachLevelHeader", lsBeachLevel.transform, skin.grad2, GUIBaseClass.alignment.TopCenter, new Vector2(250, 50), new Vector3(0, -25, 0));
        GuiBaseClass.CreateText("Beach", beachLevelHeader.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.black);
        GameObject beachComingSoon = GuiBaseClass.CreateImage("BeachComingSoon", lsBeachLevel.transform, skin.grad3, GUIBaseClass.alignment.BottomCenter, new Vector2(250, 60), new Vector3(0, 30, 0));
        GuiBaseClass.CreateText("Coming Soon", beachComingSoon.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 200), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 25, skin.black);


        // footer 
        GameObject footer = GuiBaseClass.CreateImage("Footer", levelSelectionScreen.transform, skin.grad4, GUIBaseClass.alignment.BottomStretch, new Vector2(0f, 100f), new Vector3(0, 50,0));
        lsBackButton = GuiBaseClass.CreateButton("BackButton", footer.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(250f, 100f), new Vector3(125f, 0, 0), skin.white);
        lsBackButton.GetComponent<Image>().sprite = skin.grad1;
        GuiBaseClass.CreateText("Back", lsBackButton.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 100f), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 45, skin.white);

        // Resets local position and scale after all children are added, so the panel sits at its
        // parent's origin at unit scale.
        levelSelectionScreen.transform.localPosition = new Vector3(0,0,0);
        levelSelectionScreen.transform.localScale= new Vector3(1,1,1);

    }

}
