/*
 * Builds and runs the in-race touch HUD: gas, brake and steering buttons, speed, distance and
 * score readouts, sliding feedback and quest banners, camera and pause buttons, a crash overlay
 * and a pool of score popups. GetHudScreen builds the panel on its first call. On every call it
 * refreshes the car controller, control layout and texts before showing the panel, so it must run
 * before any other method that touches these objects. Touches arrive through static GUIBaseClass
 * events: holds set the static gas, brake, left and right flags and raise the gas and brake
 * events, while clicks switch the camera or pause. CarController's live and dead events decide
 * whether UpdateHUDTexts writes anything.
 */
using ElvaVo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudScreen : Persistent<HudScreen>
{

    /// <summary>
    /// Signature for the gas and brake events; the bool is true when the button is pressed and
    /// false when it is released.
    /// </summary>
    public delegate void OnCarControlListener(bool b);
    /// <summary>
    /// Static, so subscribers attach without holding a HudScreen reference; raised only through
    /// BrakeListener and GasListener.
    /// </summary>
    public static event OnCarControlListener onBrakeListener;
    public static event OnCarControlListener onGasListener;

    /// <summary>
    /// Gate for UpdateHUDTexts: set by GameStart when CarController reports the player alive,
    /// cleared by GameOver, and false until the first GameStart.
    /// </summary>
    bool updateHud;

    private SkinManager skin;
    private BypassAudioSource[] sources;
    private Preferences preferences;
    private GUIBaseClass GuiBaseClass;
    private static float  width= 0, height;

    private GameObject hudScreen;
    private CarController carController;

    /// <summary>
    /// Held-control state written from touch events for other code to read; on press, left and
    /// right are kept mutually exclusive.
    /// </summary>
    public static bool gas;
    public static bool brake;
    public static bool left;
    public static bool right;
    /// <summary>
    /// Set true each time GetHudScreen shows the HUD; UpdateQuestPromptText writes only while it is
    /// true.
    /// </summary>
    public static bool active;


    GameObject Shadow;

    //Setting Buttons
    private GameObject TSpeedPlus, TSpeedMinus;
    private GameObject HandlingPlus, HandlingMinus;
    private GameObject BrakePlus, BrakeMinus;
    private GameObject TrafficPlus, TrafficMinus;
    private GameObject TrafficOn, TrafficOff;
    private GameObject DecayPlus, DecayMinus;
    private GameObject Camera;


    //Stat Text for popup
    private List<GameObject> overtakePopUps;
    private GameObject TSpeedInfo, SpeedInfo;
    private GameObject CurrentHandlingInfo, MaxHandlingInfo;
    private GameObject BrakeInfo, MaxBrakeInfo;
    private GameObject TrafficInfo;
    private GameObject DecayInfo, IgnoreTrafficInfo;
    private GameObject TimeInfo;

    private GameObject hudGasButton;
    private GameObject hudBrakeButton;
    private GameObject hudCamButton;
    private GameObject hudPauseButton, hudPlayButton;
    private GameObject DistInfo;
    private GameObject ScoreTxt;
    private GameObject wrongLaneValue;
    private GameObject wrongLaneBG;
    private GameObject TopSpeedTimeBG;
    private GameObject TopSpeedTimeValue;
    private GameObject LeftArrow, RightArrow;
    private GameObject TopSpeedTimeBGD;
    private GameObject wrongLaneBGD;
    private GameObject QuestPromptBG;
    private GameObject QuestPromptBGD;
    private GameObject QuestPromptText;
    private GameObject countDownTxt;
    private GameObject countDownTxtBG;
    private GameObject impact, cam;
    private GameObject questCompleteTick;
    private float showTime;

    /// <summary>
    /// An event with no subscribers is null, so the check keeps raising it from throwing.
    /// </summary>
    private void BrakeListener(bool b)
    {
        if (onBrakeListener != null)
        {
            onBrakeListener(b);
        }
    }

    /// <summary>
    /// Same pattern for gas; ButtTouchedDown and ButtToucedUp are its only callers here.
    /// </summary>
    private void GasListener(bool b)
    {
        if (onGasListener != null)
        {
            onGasListener(b);
        }
    }

    /// <summary>
    /// Each += here is undone in OnDisable; the events are static, so a handler left attached would
    /// keep reaching this component after it is disabled.
    /// </summary>
    void OnEnable()
    {
        GUIBaseClass.onButtonClickListener += ButtonClickListener;
        GUIBaseClass.onEventTriggerUpListener += ButtToucedUp;
        GUIBaseClass.onEventTriggerDownListener += ButtTouchedDown;

        CarController.onPlayerDeadListener += GameOver;
        CarController.onPlayerLiveListener += GameStart;
    }

    void OnDisable()
    {
        GUIBaseClass.onButtonClickListener -= ButtonClickListener;
        GUIBaseClass.onEventTriggerUpListener -= ButtToucedUp;
        GUIBaseClass.onEventTriggerDownListener -= ButtTouchedDown;

        CarController.onPlayerDeadListener -= GameOver;
        CarController.onPlayerLiveListener -= GameStart;
    }

    public void ButtTouchedDown(GameObject go)
    {
        // Press-down raises the listener with true. The matching false comes from touch-up in
        // ButtToucedUp, so a finger that slides off the button also ends the press.
        if (go == hudGasButton)
        {
            GasListener(true);
            gas = true;
        }

        // Gas is tested on its own while brake and the arrows form one chain; each touch names one
        // GameObject, so at most one branch matches either way.
        if (go == hudBrakeButton)
        {
            BrakeListener(true);
            brake = true;
        }
        else if (go == LeftArrow)
        {   
            // Pressing one arrow clears the other, so holding left and then touching right steers
            // right.
            left = true;
            right = false;
        }
        else if (go == RightArrow)
        { 
            right = true;
            left = false;
        }
    }

    public void ButtToucedUp(GameObject go)
    {
        // Touch-up ends a gas or brake press and clears steering. The static gas and brake flags
        // are set on touch-down and never reset in this class.
        if (go == hudGasButton)
            GasListener(false);

        if (go == hudBrakeButton)
            BrakeListener(false);

        if (go == LeftArrow)
            left = false;

        if (go == RightArrow)
            right = false;
    }

    /// <summary>
    /// Handler for CarController's dead event. It stops text updates and clears steering, so an
    /// arrow held at the moment of death does not carry into the next run.
    /// </summary>
    public void GameOver()
    {
        updateHud = false;
        left = false;
        right = false;
    }


    /// <summary>
    /// Handler for CarController's live event; until it runs, UpdateHUDTexts writes nothing.
    /// </summary>
    void GameStart()
    {
        updateHud = true;
    }

    /// <summary>
    /// Camera and pause react to plain clicks; the held controls go through the touch handlers
    /// instead.
    /// </summary>
    void ButtonClickListener(GameObject go)
    {
        if (go == hudCamButton)
            ChangeView();
        if (go == hudPauseButton)
            PauseGame();
    }

    void ChangeView()
    {
        // cam is the object tagged MainCamera, found in GetHudScreen; without a CamersFollow
        // component on it, GetComponent returns null and this call throws.
        cam.GetComponent<CamersFollow>().GetNextCameraAngle();
    }

    /// <summary>
    /// Stops the first audio source, so sources needs at least one element. It requests the pause
    /// screen, idles the car and hides the HUD, and only then sets Time.timeScale to 0, which
    /// freezes scaled-time updates until something restores it.
    /// </summary>
    public void PauseGame()
    {
        sources[0].Stop();
        Persistent<GameManager>.Instance.GetPauseScreen();
        carController.currentState = CarController.playerstates.PlayerIdle;
        hudScreen.SetActive(false);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Requests the home screen and hides the HUD, without touching time scale or car state.
    /// </summary>
    void onHSBackButtonClick()
    {
        Persistent<GameManager>.Instance.GetHomeScreen();
        hudScreen.SetActive(false);
    }

    /// <summary>
    /// Distance arrives in metres and is shown in kilometres with one decimal, so 12500 becomes
    /// "12.5 Km" and 500 becomes "00.5 Km". While updateHud is false the readouts keep the values
    /// UpdateHUD reset them to.
    /// </summary>
    public void UpdateHUDTexts(int speed, float distance, int score)
    {
        if (updateHud)
        {

            SpeedInfo.GetComponent<Text>().text = string.Empty + speed + " Km/h";
            DistInfo.GetComponent<Text>().text = string.Empty + (distance / 1000.0f).ToString("00.0") + " Km";
            ScoreTxt.GetComponent<Text>().text = "Score: " + score.ToString();
        }
    }

    /// <summary>
    /// The four arguments are stored only while hudScreen is still null; later calls ignore them
    /// and reuse the built panel.
    /// </summary>
    public GameObject GetHudScreen(GUIBaseClass bc, Preferences p, SkinManager s, BypassAudioSource[] bas)
    {

        if (hudScreen == null)
        {
            skin = s;
            GuiBaseClass = bc;
            sources = bas;
            preferences = p;
            // main and cam both come from the object tagged MainCamera: main converts world points
            // for popups, and cam switches camera angles.
            main = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
            width = skin.width;
            height = skin.height;
            cam = GameObject.FindWithTag("MainCamera");
            createHudScreen();
            // The traffic object pool is created once, together with the HUD.
            Persistent<ObjectPool>.Instance.createTrafficVehicleObjectPool();
        }
        // Fetched again on every call, so PauseGame and Impact act on the car of the current run.
        carController = Persistent<GameManager>.Instance.GetCarControllerInstance();
        hideQuestTick();
        SetControls();
        UpdateHUD();
        // Short 0.1 second tweens push both feedback panels off screen at the start of each run.
        HideWrongLaneFeedback(0.1f);
        HidTopSpeedFeedback(0.1f);
        hudScreen.SetActive(true);
        // Moving the panel last among its siblings draws it above the other screens under the same
        // parent.
        hudScreen.transform.SetAsLastSibling();
        active = true;
        return hudScreen;
    }

    private void UpdateHUD()
    {

        // Starting values in the same formats UpdateHUDTexts writes.
        SpeedInfo.GetComponent<Text>().text = "0 Km/h";
        DistInfo.GetComponent<Text>().text = "00.0 Km";
        ScoreTxt.GetComponent<Text>().text = "Score: 0";
    }

    void SetControls()
    {
        // Control type 1 shows the arrows at x 100 and 300 from the bottom-left corner, so the
        // brake moves to x 850 to clear them. Any other value hides the arrows and returns the
        // brake to x 150, where it was created.
        if (preferences.GetControlType() == 1)
        {
            hudBrakeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(850, 150, 0);
            LeftArrow.SetActive(true);
            RightArrow.SetActive(true);
        }
        else
        {
            hudBrakeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, 150, 0);
            LeftArrow.SetActive(false);
            RightArrow.SetActive(false);
        }
    }

    void createHudScreen()
    {
        // Every element below is parented under this panel or one of its children, so the panel
        // must exist first, and deactivating it hides the whole HUD.
        hudScreen = GuiBaseClass.CreatePanel("hudScreen", skin.trans);


        //Brake Button
        hudBrakeButton = GuiBaseClass.CreateButton("BrakeButton", hudScreen.transform, GUIBaseClass.alignment.BottomLeft, new Vector2(300, 300), new Vector3(150, 150, 0), skin.white);
        hudBrakeButton.GetComponent<Image>().sprite = skin.brake;

        // Left | Right
        LeftArrow = GuiBaseClass.CreateButton("LeftArrow", hudScreen.transform, GUIBaseClass.alignment.BottomLeft, new Vector2(200, 200), new Vector3(100, 125, 0), skin.white);
        RightArrow = GuiBaseClass.CreateButton("RightArrow", hudScreen.transform, GUIBaseClass.alignment.BottomLeft, new Vector2(200, 200), new Vector3(300, 125, 0), skin.white);

        LeftArrow.GetComponent<Image>().sprite = skin.arrowWhite;
        RightArrow.GetComponent<Image>().sprite = skin.arrowWhite;

        // RightArrow reuses the white arrow sprite; negating the x scale mirrors it to point the
        // other way.
        var tempScale = RightArrow.GetComponent<RectTransform>().localScale;

        tempScale.x *= -1;

        RightArrow.GetComponent<RectTransform>().localScale = tempScale;

        // Only the arrows, brake and gas get event triggers; these are the objects the touch-down
        // and touch-up handlers compare against.
        GuiBaseClass.AddEventTrigger(LeftArrow);
        GuiBaseClass.AddEventTrigger(RightArrow);
        GuiBaseClass.AddEventTrigger(hudBrakeButton);

        //Gas Button
        hudGasButton = GuiBaseClass.CreateButton("GasButton", hudScreen.transform, GUIBaseClass.alignment.BottomRight, new Vector2(300, 300), new Vector3(-150, 150, 0), skin.white);
        hudGasButton.GetComponent<Image>().sprite = skin.accel;
        GuiBaseClass.AddEventTrigger(hudGasButton);

        //speedo Info bg
        GameObject speedInfoBG = GuiBaseClass.CreateSprite("SpeedometerBG", hudScreen.transform, GUIBaseClass.alignment.TopRight, new Vector2(250, 60), new Vector3(-125, -40, 0), skin.semi);
        GameObject speedIconBG = GuiBaseClass.CreateSprite("SpeedoIconBG", speedInfoBG.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(60, 60), new Vector3(-30, 0, 0), skin.customYellow);
        GuiBaseClass.CreateImage("SpeedoIcon", speedIconBG.transform, skin.speedometer, GUIBaseClass.alignment.MiddleRight, new Vector2(40, 40), new Vector3(-27.5f, 0, 0));
        SpeedInfo = GuiBaseClass.CreateText(string.Empty, speedInfoBG.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 60), new Vector3(-20, 0, 0), GUIBaseClass.textalign.Middle, 38, skin.white);

        //Distance info bg
        GameObject distInfoBG = GuiBaseClass.CreateSprite("SpeedometerBG", hudScreen.transform, GUIBaseClass.alignment.TopRight, new Vector2(250, 60), new Vector3(-125, -110, 0), skin.semi);
        GameObject distIconBG = GuiBaseClass.CreateSprite("SpeedoIconBG", distInfoBG.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(60, 60), new Vector3(-30, 0, 0), skin.customYellow);
        GuiBaseClass.CreateImage("SpeedoIcon", distIconBG.transform, skin.distance, GUIBaseClass.alignment.MiddleRight, new Vector2(40, 40), new Vector3(-27.5f, 0, 0));
        DistInfo = GuiBaseClass.CreateText(string.Empty, distInfoBG.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 60), new Vector3(-20, 0, 0), GUIBaseClass.textalign.Middle, 38, skin.white);

        //Score
        GameObject scoreBg = GuiBaseClass.CreateSprite("ScoreBG", hudScreen.transform, GUIBaseClass.alignment.TopLeft, new Vector2(300, 80), new Vector3(150, -50, 0), skin.semi);
        ScoreTxt = GuiBaseClass.CreateText("Score: ", scoreBg.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(350, 80), new Vector3(40, 0, 0), GUIBaseClass.textalign.Left, 45, skin.white);

        //wrongLaneBG
        wrongLaneBG = GuiBaseClass.CreateSprite("wrongLaneBG", hudScreen.transform, GUIBaseClass.alignment.TopLeft, new Vector2(200, 60), new Vector3(100, -135, 0), skin.semi);
        GameObject wrongLaneIconBG = GuiBaseClass.CreateSprite("wrongLaneTextBG", wrongLaneBG.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(60, 60), new Vector3(30, 0, 0), skin.green);
        GuiBaseClass.CreateImage("WLIcon", wrongLaneIconBG.transform, skin.wrongLaneIcon, GUIBaseClass.alignment.MiddleRight, new Vector2(40, 40), new Vector3(-30, 0, 0));
        wrongLaneValue = GuiBaseClass.CreateText("120 Sec", wrongLaneBG.transform, skin.font[0], GUIBaseClass.alignment.MiddleRight, new Vector2(150, 45), new Vector3(-70, 0, 0), GUIBaseClass.textalign.Middle, 25, skin.white);

        //top speed
        TopSpeedTimeBG = GuiBaseClass.CreateSprite("TopSpeedTimeBG", hudScreen.transform, GUIBaseClass.alignment.TopLeft, new Vector2(200, 60), new Vector3(100, -200, 0), skin.semi);
        GameObject TopSpeedIconBG = GuiBaseClass.CreateSprite("TopSpeedTextBG", TopSpeedTimeBG.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(60, 60), new Vector3(30, 0, 0), skin.green);
        GuiBaseClass.CreateImage("TSIcon", TopSpeedIconBG.transform, skin.speedometer, GUIBaseClass.alignment.MiddleRight, new Vector2(40, 40), new Vector3(-30, 0, 0));
        TopSpeedTimeValue = GuiBaseClass.CreateText("120 Sec", TopSpeedTimeBG.transform, skin.font[0], GUIBaseClass.alignment.MiddleRight, new Vector2(150, 45), new Vector3(-70, 0, 0), GUIBaseClass.textalign.Middle, 25, skin.white);

        //fetch popup pos
        TopSpeedTimeBGD = GuiBaseClass.CreateSprite("TopSpeedTimeBGD", hudScreen.transform, GUIBaseClass.alignment.TopLeft, new Vector2(200, 45), new Vector3(100, -200, 0), skin.black);
        TopSpeedTimeBGD.SetActive(false);
        wrongLaneBGD = GuiBaseClass.CreateSprite("wrongLaneBGD", hudScreen.transform, GUIBaseClass.alignment.TopLeft, new Vector2(250, 45), new Vector3(100, -135, 0), skin.black);
        wrongLaneBGD.SetActive(false);
        // camera button
        GameObject hudCamButtonBg = GuiBaseClass.CreateSprite("CamButtBg", hudScreen.transform, GUIBaseClass.alignment.TopRight, new Vector2(100, 60), new Vector3(-50, -190, 0), skin.semi);
        hudCamButton = GuiBaseClass.CreateButton("CamButton", hudScreen.transform, GUIBaseClass.alignment.TopRight, new Vector2(50, 50), new Vector3(-50, -190, 0), skin.white);
        hudCamButton.GetComponent<Image>().sprite = skin.cam;

        //pause button
        GameObject hudPauseButtonBg = GuiBaseClass.CreateSprite("CamButtBg", hudScreen.transform, GUIBaseClass.alignment.TopRight, new Vector2(100, 60), new Vector3(-50, -270, 0), skin.semi);
        hudPauseButton = GuiBaseClass.CreateButton("PauseButton", hudScreen.transform, GUIBaseClass.alignment.TopRight, new Vector2(50, 50), new Vector3(-50, -270, 0), skin.white);
        hudPauseButton.GetComponent<Image>().sprite = skin.pause;

        QuestPromptBG = GuiBaseClass.CreateSprite("QuestBG", hudScreen.transform, GUIBaseClass.alignment.TopCenter, new Vector2(600, 60), new Vector3(0, -30, 0), skin.semi);
        questCompleteTick = GuiBaseClass.CreateSprite("TickBG", QuestPromptBG.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(60, 60), new Vector3(-30, 0, 0), skin.green);
        GuiBaseClass.CreateImage("Tick", questCompleteTick.transform, skin.tickOnQuestComplete, GUIBaseClass.alignment.MiddleCenter, new Vector2(40, 40), null);

        // QuestPromptBGD stays inactive and marks the shown height of the quest banner;
        // ShowQuestPrompt tweens the banner to its y.
        QuestPromptBGD = GuiBaseClass.CreateImage("QuestBGD", hudScreen.transform, skin.grad5, GUIBaseClass.alignment.TopCenter, new Vector2(600, 60), new Vector3(0, -30, 0));
        QuestPromptBGD.SetActive(false);
        QuestPromptText = GuiBaseClass.CreateText("Quest", QuestPromptBG.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(700, 200), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 32, skin.customYellow);
        // Starts the banner at its hidden height before the first race.
        HideQuestPrompt(0.1f);

        //coundownTxt
        countDownTxt = GuiBaseClass.CreateText("CTD", hudScreen.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(500, 500), new Vector3(0, 100, 0), GUIBaseClass.textalign.Middle, 100, skin.white);

        //impact
        impact = GuiBaseClass.CreateImage("Impact", hudScreen.transform, skin.brokenGlass, GUIBaseClass.alignment.StretchAll, null, null);
        impact.SetActive(false);
        // Score Text
        overtakePopUps = new List<GameObject>();
        // Ten popups are built once and reused in turn by ShowPopUp, instead of creating one per
        // overtake.
        for (int i = 0; i < 10; i++)
        {
            GameObject go = GuiBaseClass.CreateText("+100", hudScreen.transform, skin.font[1], GUIBaseClass.alignment.BottomLeft, new Vector2(250, 60), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 45, skin.white);
            go.SetActive(false);
            overtakePopUps.Add(go);
        }
        // Puts the finished panel at its parent's origin with unit scale.
        hudScreen.transform.localPosition = new Vector3(0, 0, 0);
        hudScreen.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// The tick sits at the right end of the quest banner; GetHudScreen hides it again for each new
    /// run.
    /// </summary>
    public void showQuestTick()
    {
        questCompleteTick.SetActive(true);
    }
    public void hideQuestTick()
    {
        questCompleteTick.SetActive(false);
    }

    /// <summary>
    /// Invoke finds Impact by name after one second of scaled time, so renaming Impact breaks the
    /// call, and it will not fire while the time scale is 0.
    /// </summary>
    public void ShowImpact()
    {
        impact.SetActive(true);
        Invoke("Impact", 1.0f);
    }

    /// <summary>
    /// Ends the run: hides the overlay and the HUD, requests the game-over screen, marks the car
    /// dead and resets the static collided flag.
    /// </summary>
    void Impact()
    {
        impact.SetActive(false);
        hudScreen.SetActive(false);
        Persistent<GameManager>.Instance.GetGameOverScreen();
        carController.currentState = CarController.playerstates.PlayerDead;
        CarController.collided = false;
    }

    /// <summary>
    /// Shows whatever string the caller passes in the large centre text.
    /// </summary>
    public void ShowCoundown(string cntr)
    {
        countDownTxt.SetActive(true);
        countDownTxt.GetComponent<Text>().text = cntr;
    }

    public void HideCountdowm()
    {
        countDownTxt.SetActive(false);
    }

    public void HideQuestPrompt(float time)
    {
        // Slides the banner to y 70 over the given seconds, keeping its current x and z.
        iTween.MoveTo(QuestPromptBG, new Vector3(QuestPromptBG.transform.position.x, 70, QuestPromptBG.transform.position.z), time);
    }

    public void ShowQuestPrompt(float time, string disp)
    {
        // The text changes at once, while the banner is still moving in.
        iTween.MoveTo(QuestPromptBG, new Vector3(QuestPromptBG.transform.position.x, QuestPromptBGD.transform.position.y, QuestPromptBG.transform.position.z), time);
        QuestPromptText.GetComponent<Text>().text = disp;
    }

    public void UpdateQuestPromptText(string s)
    {
        if (active)
        {
            QuestPromptText.GetComponent<Text>().text = s;
        }
    }

    public void HideWrongLaneFeedback(float time)
    {
        // Hide and show change only x, so the panel keeps its height while sliding; showing always
        // takes 0.5 seconds.
        iTween.MoveTo(wrongLaneBG, new Vector3(-125, wrongLaneBG.transform.position.y, wrongLaneBG.transform.position.z), time);
    }

    public void ShowWrongLaneFeedback(float value)
    {
        iTween.MoveTo(wrongLaneBG, new Vector3(wrongLaneBGD.transform.position.x, wrongLaneBG.transform.position.y, wrongLaneBG.transform.position.z), 0.5f);
        // The format forces at least two whole digits and two decimals, so 7.5 shows as "07.50
        // Sec".
        wrongLaneValue.GetComponent<Text>().text = string.Empty + value.ToString("00.00") + " Sec";

    }

    public void HidTopSpeedFeedback(float time)
    {
        // Same slide as the wrong-lane panel, using TopSpeedTimeBGD as the shown x.
        iTween.MoveTo(TopSpeedTimeBG, new Vector3(-125, TopSpeedTimeBG.transform.position.y, TopSpeedTimeBG.transform.position.z), time);
    }

    public void ShowTopSpeedFeedback(float value)
    {
        iTween.MoveTo(TopSpeedTimeBG, new Vector3(TopSpeedTimeBGD.transform.position.x, TopSpeedTimeBG.transform.position.y, TopSpeedTimeBG.transform.position.z), 0.5f);
        TopSpeedTimeValue.GetComponent<Text>().text = string.Empty + value.ToString("00.00") + " Sec";
    }

    /// <summary>
    /// Index of the next pooled popup ShowPopUp will use.
    /// </summary>
    int current;
    Camera main;

    public void ShowPopUp(Vector3 position)
    {
        // WorldToScreenPoint gives pixels from the screen's bottom-left, matching the popups'
        // bottom-left anchor; the depth in z is dropped when the point goes into the 2D
        // anchoredPosition.
        Vector3 pos = main.WorldToScreenPoint(position);
        overtakePopUps[current].GetComponent<RectTransform>().anchoredPosition = pos;
        overtakePopUps[current].SetActive(true);
        // Drifts the popup up 10 units over 0.75 seconds, after which iTween calls HidePopUp on
        // this object by name, passing the popup. With ten in the pool, an eleventh popup within
        // 0.75 seconds takes over one that is still showing.
        iTween.MoveBy(overtakePopUps[current], iTween.Hash("y", 10, "time", 0.75f, "oncomplete", "HidePopUp", "oncompletetarget", this.gameObject, "oncompleteparams", overtakePopUps[current]));
        // The index runs through every pooled text and then wraps back to 0.
        if (current == overtakePopUps.Count - 1)
            current = 0;
        else
            current++;
    }

    /// <summary>
    /// Completion callback for the popup tween; hiding the text makes it ready for reuse.
    /// </summary>
    void HidePopUp(GameObject g)
    {
        g.SetActive(false);
    }
}
