/*
 * Builds and runs a settings panel with four two-valued options (control scheme, music, sound
 * effects, quality), a Home button and a sign-in/sign-out button. GetSettingScreen is the entry
 * point: it stores the Preferences, resolves the four stored integers into the enum fields, builds
 * the panel through createSettingScreen on the first call only, then refreshes the rows and shows
 * the panel above its siblings. While the component is enabled, clicks arrive through the static
 * GUIBaseClass.onButtonClickListener event. ButtonClickListener matches the clicked object against
 * the saved button references, and each handler flips its option, writes the new integer to
 * Preferences, and updates the row's label and arrow interactability. Stored values are 0/1, but
 * control and quality map 0 to the first enum member, while music and SFX map 1 to On.
 */
using ElvaVo;
using Obvifen;
using UnityEngine;
using UnityEngine.UI;

using Prime31;

public class SettingScreen : MonoBehaviour
{

    #region Data Types

    public enum Control
    {
        Accelerometer = 0,
        Arrow = 1
    }

    public enum Quality
    {
        Low = 0,
        High = 1
    }

    /// <summary>
    /// For Music and Sfx the numeric enum values differ from what is stored: Preferences holds 1
    /// for On and 0 for Off, converted by ResolveMusicState and ResolveSFX, so never cast these
    /// enums straight to the stored integer.
    /// </summary>
    public enum Music
    {
        On = 0,
        Off = 1
    }

    public enum Sfx
    {
        On = 0,
        Off = 1
    }
    #endregion


    #region Variables
    /// <summary>
    /// skin, audioSources, GuiBaseClass and gameServices are assigned only on the first
    /// GetSettingScreen call, when settingScreen is still null; preferences is reassigned on every
    /// call.
    /// </summary>
    private SkinManager skin;
    private Preferences preferences;
    private GameServicesManager gameServices;
    private GUIBaseClass GuiBaseClass;

    /// <summary>
    /// Static, so the values are shared by every SettingScreen instance; they are copied from the
    /// skin when the panel is first built.
    /// </summary>
    private static float width;
    private static float height;

    /// <summary>
    /// Root panel, null until the first GetSettingScreen call; that null check is what makes the
    /// panel get built only once and reused afterwards.
    /// </summary>
    private GameObject settingScreen;
    /// <summary>
    /// Only index 1 is used here, by the music toggle, so the array passed in must have at least
    /// two entries before music is switched.
    /// </summary>
    private BypassAudioSource[] audioSources;


    /// <summary>
    /// Each option row has a pair of arrow buttons; both route to the same handler, so either arrow
    /// flips the two-valued option, and interactability marks which arrow currently applies.
    /// </summary>
    private GameObject settAccelRightButton;
    private GameObject settAccelLeftButton;

    private GameObject settMusicRightButton;
    private GameObject settMusicLeftButton;

    private GameObject settSfxRightButton;
    private GameObject settSfxLeftButton;

    /// <summary>
    /// Both icons sit on the sign-in/out button at the same spot; SetLogoutButton activates exactly
    /// one of them.
    /// </summary>
    private GameObject signInIcon;
    private GameObject signOutIcon;

    private GameObject settQualityRightButton;
    private GameObject settQualityLeftButton;

    private GameObject settAccelText;
    private GameObject settMusicText;
    private GameObject settSfxText;
    private GameObject settQualityText;

    private GameObject settHomeButton;
    private GameObject settCreditButton;

    private GameObject settLogOutButton;
    private GameObject settLoginState;

    /// <summary>
    /// Mirrors of the stored preferences, resolved in GetSettingScreen and flipped by the click
    /// handlers; createSettingScreen reads currentControl and currentQuality for the initial
    /// labels.
    /// </summary>
    public Control currentControl;
    public Quality currentQuality;
    public Music currentMusic;
    public Sfx currSFX;

    #endregion

    #region EventListeners
    /// <summary>
    /// Subscribing only while enabled, paired with the removal in OnDisable, keeps one subscription
    /// per enable; without the removal, a second enable would add the handler twice and one click
    /// would flip an option twice, leaving it unchanged.
    /// </summary>
    private void OnEnable()
    {
        GUIBaseClass.onButtonClickListener += ButtonClickListener;
    }

    private void OnDisable()
    {
        GUIBaseClass.onButtonClickListener -= ButtonClickListener;
    }

    /// <summary>
    /// Compares the clicked GameObject by reference with the buttons this instance created, then
    /// dispatches to one handler per row or button.
    /// </summary>
    void ButtonClickListener(GameObject go)
    {
        #region Buttons
        if (go == settHomeButton)
        {
            onSettHomeButtonClick();
        }
        if (go == settCreditButton)
        {
            onSettCreditButtonClick();
        }
        if (go == settLogOutButton)
        {
            onSettLogOutButtonClick();
        }
        if (go == settAccelLeftButton || go == settAccelRightButton)
        {
            onSettAccelButtonClick(go);
        }
        if (go == settMusicLeftButton || go == settMusicRightButton)
        {
            onSettMusicButtonClick(go);
        }
        if (go == settSfxLeftButton || go == settSfxRightButton)
        {
            onSettSfxButtonClick(go);
        }
        if (go == settQualityLeftButton || go == settQualityRightButton)
        {
            onSettQualityBaseClick(go);
        }

        #endregion
    }
    #endregion

    #region ButtonsClickListeners
    private void onSettHomeButtonClick()
    {
        // Home defers to the GameManager singleton's back-button handling instead of hiding the
        // panel itself.
        Persistent<GameManager>.Instance.BackButtonListener();
    }


    /// <summary>
    /// The credits button only writes a log entry.
    /// </summary>
    private void onSettCreditButtonClick()
    {
        Debug.Log("Credit");
    }

    /// <summary>
    /// Calls SignOut or SignIn depending on the current Play Games state, then refreshes the button
    /// by querying isSignedIn again rather than assuming the call changed the state.
    /// </summary>
    private void onSettLogOutButtonClick()
    {
        if (PlayGameServices.isSignedIn())
        {
            gameServices.SignOut();
            SetLogoutButton();
        }
        else
        {
            gameServices.SignIn();
            SetLogoutButton();
        }
    }
    /// <summary>
    /// The label names the action available: "Logout" with the sign-out icon while signed in,
    /// otherwise "Sign In" with the sign-in icon.
    /// </summary>
    void SetLogoutButton()
    {
        if (PlayGameServices.isSignedIn())
        {
            settLoginState.GetComponent<Text>().text = "Logout";
            signInIcon.SetActive(false);
            signOutIcon.SetActive(true);

        }
        else
        {
            settLoginState.GetComponent<Text>().text = "Sign In";
            signInIcon.SetActive(true);
            signOutIcon.SetActive(false);

        }
    }
    /// <summary>
    /// Flips from the field, not from Preferences. Example: currentControl is Accelerometer, so 1
    /// is stored, the field becomes Arrow, the mirrored arrow (field Right) is enabled, the other
    /// is disabled, and the label reads "Arrow" from the enum name through string concatenation.
    /// </summary>
    private void onSettAccelButtonClick(GameObject go)
    {
        Debug.Log(go);
        if (currentControl == Control.Accelerometer)
        {
            preferences.SetControlType(1);
            currentControl = SettingScreen.Control.Arrow;
            settAccelRightButton.GetComponent<Button>().interactable = true;
            settAccelLeftButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            preferences.SetControlType(0);
            currentControl = Control.Accelerometer;
            settAccelRightButton.GetComponent<Button>().interactable = false;
            settAccelLeftButton.GetComponent<Button>().interactable = true;
        }
        settAccelText.GetComponent<Text>().text = "" + currentControl;
    }

    /// <summary>
    /// Turning music off writes 0 and stops audioSources[1]; turning it on writes 1 and plays it.
    /// So the first GetSettingScreen call must have supplied the array.
    /// </summary>
    private void onSettMusicButtonClick(GameObject go)
    {
        Debug.Log(go);
        if (currentMusic == Music.On)
        {
            preferences.SetMusicState(0);
            currentMusic = Music.Off;
            audioSources[1].Stop();
            settMusicRightButton.GetComponent<Button>().interactable = true;
            settMusicLeftButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            preferences.SetMusicState(1);
            audioSources[1].Play();

            currentMusic = Music.On;
            settMusicRightButton.GetComponent<Button>().interactable = false;
            settMusicLeftButton.GetComponent<Button>().interactable = true;

        }
        settMusicText.GetComponent<Text>().text = "" + currentMusic;
    }

    /// <summary>
    /// Same stored mapping as music (1 On, 0 Off), but no audio source is touched here. In this row
    /// the field named Left is the unmirrored arrow at x 325, so Off enables that one, matching the
    /// position pattern of the music row.
    /// </summary>
    private void onSettSfxButtonClick(GameObject go)
    {
        if (currSFX == Sfx.On)
        {
            preferences.SetSfxState(0);
            currSFX = Sfx.Off;
            settSfxLeftButton.GetComponent<Button>().interactable = true;
            settSfxRightButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            preferences.SetSfxState(1);

            currSFX = Sfx.On;
            settSfxLeftButton.GetComponent<Button>().interactable = false;
            settSfxRightButton.GetComponent<Button>().interactable = true;

        }
        settSfxText.GetComponent<Text>().text = "" + currSFX;
    }
    /// <summary>
    /// Unlike the other handlers, this re-reads the stored quality before flipping. Example: stored
    /// 1 resolves to High, so 0 is written, the field becomes Low, the unmirrored arrow is enabled
    /// and the label shows "Low".
    /// </summary>
    private void onSettQualityBaseClick(GameObject go)
    {
        currentQuality = ResolveQuality(preferences.GetQualityType());

        if (currentQuality == Quality.High)
        {
            preferences.SetQualityType(0);

            currentQuality = SettingScreen.Quality.Low;
            settQualityLeftButton.GetComponent<Button>().interactable = true;
            settQualityRightButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            preferences.SetQualityType(1);

            currentQuality = SettingScreen.Quality.High;
            settQualityLeftButton.GetComponent<Button>().interactable = false;
            settQualityRightButton.GetComponent<Button>().interactable = true;
        }
        settQualityText.GetComponent<Text>().text = "" + currentQuality;
    }
    #endregion

    #region Supporting Variables and Function
    /// <summary>
    /// The enum fields are resolved before the build because createSettingScreen uses them for
    /// initial labels and arrow states. On later calls bc, s and bas are ignored, since the panel
    /// already exists. The same panel object is returned each time.
    /// </summary>
    public GameObject GetSettingScreen(GUIBaseClass bc, Preferences p, SkinManager s, BypassAudioSource[] bas)
    {
        preferences = p;

        currentControl = ResolveControlType(preferences.GetControlType());
        currentMusic = ResolveMusicState(preferences.GetMusicState());
        currentQuality = ResolveQuality(preferences.GetQualityType());
        currSFX = ResolveSFX(preferences.GetSfxState());

        if (settingScreen == null)
        {
            skin = s;
            audioSources = bas;
            GuiBaseClass = bc;
            // GameServicesManager is looked up on this same GameObject; the sign-in button handler
            // calls into it.
            gameServices = this.GetComponent<GameServicesManager>();
            width = skin.width;
            height = skin.height;
            createSettingScreen();
        }

        // Reapplies music, SFX and control row states so a reopened panel reflects preferences
        // changed elsewhere, then sets the sign-in label, activates the panel and moves it to the
        // last sibling so it draws on top.
        UpdateSettings();
        SetLogoutButton();
        settingScreen.SetActive(true);
        settingScreen.transform.SetAsLastSibling();

        return settingScreen;
    }


    /// <summary>
    /// Music and SFX are read directly from Preferences, while the control row uses currentControl
    /// as already resolved in GetSettingScreen.
    /// </summary>
    void UpdateSettings()
    {

        if (preferences.GetMusicState() == 1)
        {
            currentMusic = Music.On;
            settMusicText.GetComponent<Text>().text = "On";
            settMusicRightButton.GetComponent<Button>().interactable = false;
            settMusicLeftButton.GetComponent<Button>().interactable = true;
        }
        else
        {
            currentMusic = Music.Off;
            settMusicText.GetComponent<Text>().text = "Off";
            settMusicRightButton.GetComponent<Button>().interactable = true;
            settMusicLeftButton.GetComponent<Button>().interactable = false;
        }
        if (preferences.GetSfxState() == 1)
        {
            currSFX = Sfx.On;
            settSfxLeftButton.GetComponent<Button>().interactable = false;
            settSfxRightButton.GetComponent<Button>().interactable = true;
            settSfxText.GetComponent<Text>().text = "On";
        }
        else
        {
            currSFX = Sfx.Off;
            settSfxLeftButton.GetComponent<Button>().interactable = true;
            settSfxRightButton.GetComponent<Button>().interactable = false;
            settSfxText.GetComponent<Text>().text = "Off";
        }
        if (currentControl == Control.Accelerometer)
        {
            settAccelRightButton.GetComponent<Button>().interactable = false;
            settAccelLeftButton.GetComponent<Button>().interactable = true;
            settAccelText.GetComponent<Text>().text = "" + currentControl;
        }
        else
        {
            settAccelLeftButton.GetComponent<Button>().interactable = false;
            settAccelRightButton.GetComponent<Button>().interactable = true;
            settAccelText.GetComponent<Text>().text = "" + currentControl;
        }
    }

    /// <summary>
    /// Only 0 gives Accelerometer; any other value, such as 2 or -1, gives Arrow.
    /// </summary>
    public Control ResolveControlType(int i)
    {
        if (i == 0) return Control.Accelerometer;
        else
            return Control.Arrow;
    }

    /// <summary>
    /// Only 1 gives On; 0, 2 or -1 all give Off.
    /// </summary>
    public Music ResolveMusicState(int i)
    {
        if (i == 1)
            return Music.On;
        else
            return Music.Off;
    }

    /// <summary>
    /// Only 0 gives Low; every other value gives High.
    /// </summary>
    public Quality ResolveQuality(int i)
    {
        if (i == 0)
            return Quality.Low;
        else return Quality.High;
    }
    /// <summary>
    /// Only 1 gives On; anything else gives Off.
    /// </summary>
    public Sfx ResolveSFX(int i)
    {
        if (i == 1) return Sfx.On;
        else return Sfx.Off;
    }

    /// <summary>
    /// Needs skin, GuiBaseClass and preferences already set. It creates the panel, a tiled
    /// background inset by -500 by -300, a header, and four rows at y 140, 60, -20 and -100 (80
    /// apart). Each row has a mirrored arrow at x -25, a value label at 150, an unmirrored arrow at
    /// 325 and a caption. The Home and sign-in buttons go in the bottom corners.
    /// </summary>
    private void createSettingScreen()
    {
        // The root panel is tinted with skin.darkSemi and becomes the parent of everything created
        // below.
        settingScreen = GuiBaseClass.CreatePanel("SettingScreen", skin.darkSemi);

        GameObject settingBase = GuiBaseClass.CreateSprite("SettingBase", settingScreen.transform,
        GUIBaseClass.alignment.StretchAll, new Vector2(-500f, -300f), new Vector3(0f, 0f, 0f), skin.white);
        settingBase.GetComponent<Image>().sprite = skin.seamlessBG;
        settingBase.GetComponent<Image>().type = Image.Type.Tiled;

        GameObject HeaderBase = GuiBaseClass.CreateSprite("Header", settingBase.transform,
        GUIBaseClass.alignment.TopStretch, new Vector2(0f, 100f), new Vector3(0f, 0f, 0f), skin.white);


        HeaderBase.GetComponent<Image>().sprite = skin.grad2;

        GuiBaseClass.CreateText("Settings", HeaderBase.transform, skin.font[1],
        GUIBaseClass.alignment.MiddleCenter, new Vector2(300f, 150f), null, null, 60, skin.black);

        #region ControlBase
        GameObject controlBase = GuiBaseClass.CreateSprite("ControlBase", settingBase.transform,
        GUIBaseClass.alignment.MiddleStretch, new Vector2(0f, 60f), new Vector3(0f, 140f, 0f), skin.white);
        controlBase.GetComponent<Image>().sprite = skin.grad4;

        settAccelRightButton = GuiBaseClass.CreateButton("settAccelRightButton", controlBase.transform, GUIBaseClass.alignment.MiddleCenter,
        new Vector2(50f, 50f), new Vector3(-25f, 0, 0), skin.white);
        settAccelRightButton.GetComponent<Image>().sprite = skin.arrowBlue;
        // A negative x scale flips the arrowBlue sprite to point the other way. In every row the
        // mirrored arrow sits at x -25, though its field is named Right in the control, SFX and
        // quality rows and Left in the music row.
        settAccelRightButton.transform.localScale = new Vector3(-1f, 1f, 1f);

        // Starts with the enum name of the resolved control, such as "Accelerometer".
        settAccelText = GuiBaseClass.CreateText("" + currentControl, controlBase.transform, skin.font[0],
        GUIBaseClass.alignment.MiddleCenter, new Vector2(300f, 50f), new Vector3(150f, 0f, 0f), GUIBaseClass.textalign.Middle,
        40, skin.blue);
        settAccelLeftButton = GuiBaseClass.CreateButton("settAccelLeftButton", controlBase.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(50f, 50f),
         new Vector3(325, 0, 0), skin.white);
        settAccelLeftButton.GetComponent<Image>().sprite = skin.arrowBlue;

        GuiBaseClass.CreateText("Control", controlBase.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft,
          new Vector2(300f, 50f), new Vector3(200, 0f, 0f), GUIBaseClass.textalign.Left, 40, skin.white);

        if (currentControl == Control.Accelerometer)
        {
            settAccelRightButton.GetComponent<Button>().interactable = false;
            settAccelLeftButton.GetComponent<Button>().interactable = true;
        }
        else
        {
            settAccelLeftButton.GetComponent<Button>().interactable = false;
            settAccelRightButton.GetComponent<Button>().interactable = true;
        }
        #endregion

        #region MusicBase
        GameObject musicBase = GuiBaseClass.CreateSprite("MusicBase", settingBase.transform,
        GUIBaseClass.alignment.MiddleStretch, new Vector2(0f, 60f), new Vector3(0f, 60, 0f), skin.white);
        musicBase.GetComponent<Image>().sprite = skin.grad4;

        settMusicLeftButton = GuiBaseClass.CreateButton("settMusicLeftButton", musicBase.transform, GUIBaseClass.alignment.MiddleCenter,
        new Vector2(50f, 50f), new Vector3(-25f, 0, 0), skin.white);
        settMusicLeftButton.GetComponent<Image>().sprite = skin.arrowBlue;
        settMusicLeftButton.transform.localScale = new Vector3(-1f, 1f, 1f);

        // Left empty here and filled right after, from the stored music state.
        settMusicText = GuiBaseClass.CreateText("", musicBase.transform, skin.font[0],
        GUIBaseClass.alignment.MiddleCenter, new Vector2(300f, 50f), new Vector3(150f, 0f, 0f), GUIBaseClass.textalign.Middle,
          40, skin.blue);
        settMusicRightButton = GuiBaseClass.CreateButton("settMusicRightButton", musicBase.transform, GUIBaseClass.alignment.MiddleCenter,
        new Vector2(50f, 50f), new Vector3(325, 0, 0), skin.white);
        settMusicRightButton.GetComponent<Image>().sprite = skin.arrowBlue;

        GuiBaseClass.CreateText("Music", musicBase.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft,
        new Vector2(300f, 50f), new Vector3(200, 0f, 0f), GUIBaseClass.textalign.Left, 40, skin.white);

        // Sets currentMusic from Preferences again, with the same 1 = On rule, and sets label and
        // arrows to match.
        if (preferences.GetMusicState() == 1)
        {
            currentMusic = Music.On;
            settMusicText.GetComponent<Text>().text = "On";
            settMusicRightButton.GetComponent<Button>().interactable = false;
            settMusicLeftButton.GetComponent<Button>().interactable = true;
        }
        else
        {
            currentMusic = Music.Off;
            settMusicText.GetComponent<Text>().text = "Off";
            settMusicRightButton.GetComponent<Button>().interactable = true;
            settMusicLeftButton.GetComponent<Button>().interactable = false;
        }
        #endregion

        #region SfxBase

        GameObject sfxBase = GuiBaseClass.CreateSprite("SfxBase", settingBase.transform,
        GUIBaseClass.alignment.MiddleStretch, new Vector2(0f, 60f), new Vector3(0f, -20, 0), skin.white);
        sfxBase.GetComponent<Image>().sprite = skin.grad4;

        settSfxRightButton = GuiBaseClass.CreateButton("settSfxRightButton", sfxBase.transform, GUIBaseClass.alignment.MiddleCenter,
        new Vector2(50f, 50f), new Vector3(-25f, 0, 0), skin.white);
        settSfxRightButton.GetComponent<Image>().sprite = skin.arrowBlue;
        settSfxRightButton.transform.localScale = new Vector3(-1f, 1f, 1f);

        // Empty at creation; the stored SFX state below sets the text and arrow states.
        settSfxText = GuiBaseClass.CreateText("", sfxBase.transform, skin.font[0],
        GUIBaseClass.alignment.MiddleCenter, new Vector2(300f, 50f), new Vector3(150f, 0f, 0f), GUIBaseClass.textalign.Middle,
          40, skin.blue);
        settSfxLeftButton = GuiBaseClass.CreateButton("settSfxLeftButton", sfxBase.transform, GUIBaseClass.alignment.MiddleCenter,
        new Vector2(50f, 50f), new Vector3(325, 0, 0), skin.white);
        settSfxLeftButton.GetComponent<Image>().sprite = skin.arrowBlue;

        GuiBaseClass.CreateText("Sfx", sfxBase.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft,
         new Vector2(300f, 50f), new Vector3(200, 0f, 0f), GUIBaseClass.textalign.Left, 40, skin.white);

        if (preferences.GetSfxState() == 1)
        {
            currSFX = Sfx.On;

            settSfxLeftButton.GetComponent<Button>().interactable = false;
            settSfxRightButton.GetComponent<Button>().interactable = true;
            settSfxText.GetComponent<Text>().text = "On";
        }
        else
        {
            currSFX = Sfx.Off;

            settSfxLeftButton.GetComponent<Button>().interactable = true;
            settSfxRightButton.GetComponent<Button>().interactable = false;
            settSfxText.GetComponent<Text>().text = "Off";
        }


        #endregion

        #region QualityBase
        GameObject QualityBase = GuiBaseClass.CreateSprite("QualityBase", settingBase.transform,
        GUIBaseClass.alignment.MiddleStretch, new Vector2(0f, 60f), new Vector3(0f, -100, 0), skin.white);
        QualityBase.GetComponent<Image>().sprite = skin.grad4;

        settQualityRightButton = GuiBaseClass.CreateButton("settQualityRightButton", QualityBase.transform, GUIBaseClass.alignment.MiddleCenter,
                                new Vector2(50f, 50f), new Vector3(-25f, 0, 0), skin.white);
        settQualityRightButton.GetComponent<Image>().sprite = skin.arrowBlue;
        settQualityRightButton.transform.localScale = new Vector3(-1f, 1f, 1f);


        // Shows the enum name of currentQuality, which GetSettingScreen resolved before this
        // build.
        settQualityText = GuiBaseClass.CreateText("" + currentQuality, QualityBase.transform, skin.font[0],
         GUIBaseClass.alignment.MiddleCenter, new Vector2(300f, 50f), new Vector3(150f, 0f, 0f), GUIBaseClass.textalign.Middle,
          40, skin.blue);
        settQualityLeftButton = GuiBaseClass.CreateButton("settQualityLeftButton", QualityBase.transform, GUIBaseClass.alignment.MiddleCenter,
         new Vector2(50f, 50f), new Vector3(325, 0, 0), skin.white);
        settQualityLeftButton.GetComponent<Image>().sprite = skin.arrowBlue;

        GuiBaseClass.CreateText("Quality", QualityBase.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft,
            new Vector2(300f, 50f), new Vector3(200, 0f, 0f), GUIBaseClass.textalign.Left, 40, skin.white);


        // Only stored values 0 and 1 change the arrows here; any other value leaves both buttons
        // as CreateButton made them, even though ResolveQuality would show it as High.
        int quality = preferences.GetQualityType();
        if (quality == 1)
        {
            settQualityLeftButton.GetComponent<Button>().interactable = false;
            settQualityRightButton.GetComponent<Button>().interactable = true;
        }
        else if (quality == 0)
        {
            settQualityLeftButton.GetComponent<Button>().interactable = true;
            settQualityRightButton.GetComponent<Button>().interactable = false;
        }
        #endregion


        // Anchored bottom-left and shifted 200 right and 60 up; its click is routed through
        // ButtonClickListener to onSettHomeButtonClick.
        settHomeButton = GuiBaseClass.CreateButton("settHomeButton", settingBase.transform, GUIBaseClass.alignment.BottomLeft,
          new Vector2(250f, 80f), new Vector3(200f, 60, 0), skin.white);
        settHomeButton.GetComponent<Image>().sprite = skin.grad1;

        GuiBaseClass.CreateText("Home", settHomeButton.transform, skin.font[1],
          null, null, null, null, 40, skin.white);

        settLogOutButton = GuiBaseClass.CreateButton("logOutButton", settingBase.transform, GUIBaseClass.alignment.BottomRight,
                new Vector2(250f, 80f), new Vector3(-200f, 60, 0), skin.white);
        settLogOutButton.GetComponent<Image>().sprite = skin.grad2;
        // "Logout" is only the initial text; GetSettingScreen calls SetLogoutButton after the
        // build to set the real label and icon.
        settLoginState = GuiBaseClass.CreateText("Logout", settLogOutButton.transform, skin.font[1],
            null, null, new Vector3(20f, 0, 0), null, 40, skin.black);

        // Both icons share the same anchor, size and offset, so only the one SetLogoutButton
        // activates is visible.
        signInIcon = GuiBaseClass.CreateImage("signInIcon", settLogOutButton.transform, skin.signIn,
        GUIBaseClass.alignment.MiddleLeft, new Vector2(50, 50), new Vector3(37.5f, 0, 0));

        signOutIcon = GuiBaseClass.CreateImage("signInIcon", settLogOutButton.transform, skin.signOut,
        GUIBaseClass.alignment.MiddleLeft, new Vector2(50, 50), new Vector3(37.5f, 0, 0));

        // Resets the root panel's local position and scale after all children are attached.
        settingScreen.transform.localPosition = new Vector3(0f, 0f, 0f);
        settingScreen.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    #endregion
}
