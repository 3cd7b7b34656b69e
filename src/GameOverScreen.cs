/*
 * Builds and runs the end-of-run results panel: it lays out a score header, a quest banner, a
 * five-row coin breakdown and three navigation buttons once, then refreshes and animates them on
 * every game over. GetGameOverScreen marks the car dead, passes its run stats to
 * updateGameOverScreen and raises the achievement events. updateGameOverScreen fills in the quest
 * and stat text, credits the earned coins and records any new high score. It then drops the panel
 * in, and iTween completion callbacks pass control between ShowMilestoneBase and
 * HideMilestoneBase, which share the hideOnce flag. The buttons only reappear at the end of that
 * chain, and each button handler clears hideOnce so the next game over runs the full sequence
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour
{
    /// <summary>
    /// Colours, fonts, sprites and screen size used by the layout; set by the first
    /// GetGameOverScreen call only, since later calls skip the build.
    /// </summary>
    SkinManager skin;
    GUIBaseClass GuiBaseClass;
    /// <summary>
    /// Static, so every instance shares them; they are copied from the skin just before the layout
    /// that sizes the stat cells from them is built.
    /// </summary>
    static float width, height;

    /// <summary>
    /// The panel itself and an invisible panel whose position marks where the drop-in animation
    /// stops.
    /// </summary>
    GameObject gameOverScreen, goScreenDummy;

    bool changeColor;

    Preferences preferences;

    /// <summary>
    /// Pairs of text objects for each stat row: the raw value shown in the middle cell and the
    /// coins it earned shown in the right cell.
    /// </summary>
    GameObject goMValue, goMCoin;
    GameObject goDValue, goDCoin;
    GameObject goCCValue, goCCCoin;
    GameObject goTSValue, goTSCoin, goWLValue, goWLCoin;
    GameObject goTotalCoins;
    GameObject goTotalScore;
    GameObject goHighScore;
    GameObject rewardTitle;
    GameObject goMilestoneQuestText;
    GameObject goMilestoneStatusText, goMilestoneRewardText;
    GameObject goHomeButton, goChangeModeButton, goReplayButton;
    /// <summary>
    /// MilestoneBase is the sliding quest banner, and milestoneBaseDummy is an invisible marker
    /// whose x is the banner's slide-in target.
    /// </summary>
    GameObject MilestoneBase, milestoneBaseDummy, tickIcon, questLeftSideTxt, coinsIconOnReward;
    /// <summary>
    /// Invisible copy of the banner's off-screen starting rect, used to put the banner back before
    /// each showing.
    /// </summary>
    GameObject milestoneStartDummy;

    CarController cc;

    /// <summary>
    /// False on the first banner pass and true once the banner has slid out after a completed
    /// quest. It decides whether ShowMilestoneBase swaps in the next quest and whether
    /// HideMilestoneBase shows the buttons.
    /// </summary>
    bool hideOnce;
    /// <summary>
    /// Quest data from a QuestMaster on the same GameObject; updateGameOverScreen reads its current
    /// index, questOver flag and quest list.
    /// </summary>
    QuestMaster master;

    /// <summary>
    /// Static events, so subscribers hear restart and home clicks from any instance without holding
    /// a reference to it.
    /// </summary>
    public delegate void OnGameStateEvents();
	public static event OnGameStateEvents onGameRestartListener;
    public static event OnGameStateEvents OnHomeListener;

    //achievements
    public delegate void OnDistanceAchievmentCheck(float dis);
    /// <summary>
    /// Raised once per game over with the run's distance, score and close-call count, after the
    /// coins have been credited.
    /// </summary>
    public static event OnDistanceAchievmentCheck onDistanceAchievmentCheck;
    public delegate void OnScoreAchievmentCheck(int score);
    public static event OnScoreAchievmentCheck onScoreAchievmentCheck;
    public delegate void OnNearMissAchievmentCheck(int nearMiss);
    public static event OnNearMissAchievmentCheck onNearMissAchievmentCheck;

    /// <summary>
    /// The null check skips the call when nothing has subscribed; the other raise helpers below
    /// follow the same pattern.
    /// </summary>
    void DistanceAchievmentCheck(float dist)
    {
        if(onDistanceAchievmentCheck != null)
        {
            onDistanceAchievmentCheck(dist);
        }
    }

    void ScoreAchievmentCheck(int score)
    {
        if (onScoreAchievmentCheck != null)
        {
            onScoreAchievmentCheck(score);
        }
    }

    void NearMissAchievmentCheck(int nm)
    {
        if (onNearMissAchievmentCheck != null)
        {
            onNearMissAchievmentCheck(nm);
        }
    }

    /// <summary>
    /// master is fetched here, so GetGameOverScreen must not run before Start or it dereferences a
    /// null QuestMaster.
    /// </summary>
    private void Start()
    {
        master = GetComponent<QuestMaster>();
        changeColor = false;
        hideOnce = false;
    }

    void GameRestartListener()
	{
		if(onGameRestartListener != null)
		{
			onGameRestartListener();
		}
	}

    void HomeListener()
    {
        if (OnHomeListener != null)
        {
            OnHomeListener();
        }
    }

    /// <summary>
    /// Clicks arrive through GUIBaseClass's shared static event; unsubscribing in OnDisable keeps
    /// that static event from calling a disabled or destroyed object.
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
    /// Every GUI click in the program is reported here, so the sender is matched by reference
    /// against this screen's three buttons and any other object is ignored.
    /// </summary>
    void ButtonClickListener(GameObject go)
    {
        if (go == goChangeModeButton)
        {
            onGOChangeModeButtonClick();
        }

        if (go == goReplayButton)
        {
            onGOReplayButtonClick();
        }

        if (go == goHomeButton)
        {
            onGOHomeButtonClick();

        }
    }

    /// <summary>
    /// Builds the panel on the first call only; later calls reuse it and the skin, GUI base and
    /// preferences passed the first time, and ignore these arguments.
    /// </summary>
    public GameObject GetGameOverScreen(GUIBaseClass bc, Preferences p, SkinManager s)
    {
        if(gameOverScreen == null)
        {
            skin = s;
            GuiBaseClass = bc;
            preferences = p;
            width = skin.width;
            height = skin.height;
            createGameOverScreen();
        }

        // Puts the banner back off screen and back to orange, because a completed quest on the
        // previous game over left it moved and turned green.
        MilestoneBase.transform.position = milestoneStartDummy.transform.position;
        MilestoneBase.GetComponent<UnityEngine.UI.Image>().color = skin.orange;

        // Buttons stay hidden until the banner animation chain finishes and HideMilestoneBase
        // turns them back on.
        SetButtons(false);

        cc = Persistent<GameManager>.Instance.GetCarControllerInstance();
        // The car is put into the dead state before its stats are read and credited.
        cc.currentState = CarController.playerstates.PlayerDead;
        // Only whether the quest reward is passed matters. updateGameOverScreen replaces it with
        // the current quest's reward, or with 0 when the quest is not over.
        updateGameOverScreen(cc.GetInitScore(), master.reward, CarController.overtakes, cc.GetTotalDistanceTravelled(), cc.GetTotalTimeWithTopSpeed(), cc.GetTotalTimeInWrongLane());
        // Achievement checks receive the same totals that were just displayed and turned into
        // coins.
        DistanceAchievmentCheck(cc.GetTotalDistanceTravelled());
        ScoreAchievmentCheck(cc.GetInitScore());
        NearMissAchievmentCheck(CarController.overtakes);
        gameOverScreen.SetActive(true);
        // Moving it to the last sibling makes it draw above the other UI under the same parent.
        gameOverScreen.transform.SetAsLastSibling();
        return gameOverScreen;
    }

    /// <summary>
    /// Shows or hides all three buttons together.
    /// </summary>
    void SetButtons(bool value)
    {
        goHomeButton.SetActive(value);
        goChangeModeButton.SetActive(value);
        goReplayButton.SetActive(value);
    }

    /// <summary>
    /// Raises the home event first, then switches screens and clears the countdown and banner flags
    /// so the next run and game over start fresh.
    /// </summary>
    void onGOHomeButtonClick()
    {
        HomeListener();
        Persistent<GameManager>.Instance.GetHomeScreen();
        gameOverScreen.SetActive(false);
        CarController.countDownDone = false;
        hideOnce = false;
    }

    /// <summary>
    /// Restart listeners hear the event before the pool replays and the HUD returns.
    /// </summary>
    void onGOReplayButtonClick()
    {
        GameRestartListener();
        Persistent<ObjectPool>.Instance.Replay();
        Persistent<GameManager>.Instance.GetHudScreen();
        gameOverScreen.SetActive(false);
        CarController.countDownDone = false;
        hideOnce = false;
    }

    /// <summary>
    /// Switches to the level mode screen and replays the pool; it clears hideOnce but not
    /// CarController.countDownDone.
    /// </summary>
    void onGOChangeModeButtonClick()
    {
        Persistent<GameManager>.Instance.GetLevelModeScreen();
        gameOverScreen.SetActive(false);
        Persistent<ObjectPool>.Instance.Replay();
        hideOnce = false;
    }

    /// <summary>
    /// Runs once per instance. The texts created with placeholder strings such as "8888" and "-"
    /// are overwritten on every game over by updateGameOverScreen.
    /// </summary>
    void createGameOverScreen()
    {
        gameOverScreen = GuiBaseClass.CreatePanel("GameOverScreen", skin.darkSemi);
        // Transparent panel; updateGameOverScreen only reads its y as the end point of the drop
        // animation.
        goScreenDummy = GuiBaseClass.CreatePanel("Dummy", skin.trans);

        GuiBaseClass.CreateText("Score", gameOverScreen.transform, skin.font[0], GUIBaseClass.alignment.TopCenter, new Vector2(300, 200), new Vector3(0, -50, 0), null, 40, skin.white);
        goTotalScore = GuiBaseClass.CreateText("8888", gameOverScreen.transform, skin.font[0], GUIBaseClass.alignment.TopCenter, new Vector2(600, 200), new Vector3(0, -125, 0), null, 120, skin.green);
        goHighScore = GuiBaseClass.CreateText( "Best: ", gameOverScreen.transform, skin.font[0], GUIBaseClass.alignment.TopCenter, new Vector2(300, 200), new Vector3(0, -200, 0), null, 30, skin.white);


        // The banner starts 1500 units to the left; its yellow left block, translucent status
        // strip and black reward block are children, so they slide with it.
        MilestoneBase = GuiBaseClass.CreateSprite("MilestoneBase", gameOverScreen.transform, GUIBaseClass.alignment.MiddleStretch, new Vector2(0, 125), new Vector3(-1500, 100, 0), skin.orange);
        // Zero-size, transparent marker at x 0; ShowMilestoneBase slides the banner to its world
        // x.
        milestoneBaseDummy = GuiBaseClass.CreateSprite("MilestoneBaseDummy", gameOverScreen.transform, GUIBaseClass.alignment.MiddleStretch, new Vector2(0, 0), new Vector3(0, 100, 0), skin.trans);
        milestoneStartDummy = GuiBaseClass.CreateSprite("MilestoneBaseStartDummy", gameOverScreen.transform, GUIBaseClass.alignment.MiddleStretch, new Vector2(0, 125), new Vector3(-1500, 100, 0), skin.trans);
        GuiBaseClass.CreateSprite("MilestoneLeftYellowBase", MilestoneBase.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(200, 125), new Vector3(100, 00, 0), skin.yellow);
        GameObject milestoneStatusBase = GuiBaseClass.CreateSprite("MilestoneLowerTransBase", MilestoneBase.transform, GUIBaseClass.alignment.BottomStretch, new Vector2(0, 62.5f), new Vector3(0, 31.25f, 0), skin.lightSemi);
        GameObject milestoneRewardBase = GuiBaseClass.CreateSprite("MilestoneRightBlackBase", MilestoneBase.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(250, 125), new Vector3(-125, 0, 0), skin.black);
        questLeftSideTxt = GuiBaseClass.CreateText("Current Quest", milestoneStatusBase.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft, new Vector2(200, 150), new Vector3(100, 30, 0), null, 40, skin.black);
        GuiBaseClass.CreateImage("Tick", milestoneStatusBase.transform, skin.blackArrow, GUIBaseClass.alignment.MiddleLeft, new Vector2(40,40), new Vector3(210.25f, 30, 0));

        rewardTitle = GuiBaseClass.CreateText("Reward", milestoneRewardBase.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft, new Vector2(200, 100), new Vector3(125, 30, 0), GUIBaseClass.textalign.Left, 30, skin.white);
        tickIcon = GuiBaseClass.CreateImage("Tick", milestoneRewardBase.transform, skin.missionComplete, GUIBaseClass.alignment.MiddleCenter, new Vector2(100, 90), new Vector3(0, 0, 0));

        goMilestoneQuestText = GuiBaseClass.CreateText("Get 5 close calls", MilestoneBase.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft, new Vector2(700, 100), new Vector3(600, 25, 0), GUIBaseClass.textalign.Middle, 36, skin.white);
        goMilestoneStatusText = GuiBaseClass.CreateText("Complete 2/5", MilestoneBase.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft, new Vector2(600, 100), new Vector3(600, -35, 0), GUIBaseClass.textalign.Middle, 30, skin.white);

        goMilestoneRewardText = GuiBaseClass.CreateText("1000", milestoneRewardBase.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft, new Vector2(200, 100), new Vector3(125, -20, 0), GUIBaseClass.textalign.Left, 45, skin.white);
        coinsIconOnReward = GuiBaseClass.CreateImage("Coins", milestoneRewardBase.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter, new Vector2(40,40), new Vector3(65, -20, 0));

        // Backing for the five stat rows and the total row, which are spaced 50 units apart down
        // from its top.
        GameObject statBase = GuiBaseClass.CreateSprite("Statistics", gameOverScreen.transform, GUIBaseClass.alignment.MiddleStretch, new Vector2(0, 300), new Vector3(0, -125, 0), skin.white);
        statBase.GetComponent<Image>().sprite = skin.grad4;

        //Small labels
        GameObject mBase1 = GuiBaseClass.CreateSprite( "MilestoneBonusBase1", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(-width / 3f - 10, -25, 0), skin.white);
        mBase1.GetComponent<Image>().sprite = skin.grad5;
        GameObject mBase2 = GuiBaseClass.CreateSprite( "MilestoneBonusBase2", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 4, 45), new Vector3(0, -25, 0), skin.white);
        mBase2.GetComponent<Image>().sprite = skin.grad5;
        GameObject mBase3 = GuiBaseClass.CreateSprite( "MilestoneBonusBase3", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(width / 3f + 10, -25, 0), skin.white);
        mBase3.GetComponent<Image>().sprite = skin.grad5;


        GameObject dBase1 = GuiBaseClass.CreateSprite( "DistanceBase1", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(-width / 3f - 10, -75, 0), skin.white);
        dBase1.GetComponent<Image>().sprite = skin.grad5;
        GameObject dBase2 = GuiBaseClass.CreateSprite( "DistanceBase2", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 4, 45), new Vector3(0, -75, 0), skin.white);
        dBase2.GetComponent<Image>().sprite = skin.grad5;
        GameObject dBase3 = GuiBaseClass.CreateSprite( "DistanceBase3", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(width / 3f + 10, -75, 0), skin.white);
        dBase3.GetComponent<Image>().sprite = skin.grad5;

        GameObject ccBase1 = GuiBaseClass.CreateSprite( "CloseCallBase1", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(-width / 3f - 10, -125, 0), skin.white);
        ccBase1.GetComponent<Image>().sprite = skin.grad5;
        GameObject ccBase2 = GuiBaseClass.CreateSprite( "CloseCallBase2", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 4, 45), new Vector3(0, -125, 0), skin.white);
        ccBase2.GetComponent<Image>().sprite = skin.grad5;
        GameObject ccBase3 = GuiBaseClass.CreateSprite( "CloseCallBase3", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(width / 3f + 10, -125, 0), skin.white);
        ccBase3.GetComponent<Image>().sprite = skin.grad5;

        GameObject tsBase1 = GuiBaseClass.CreateSprite( "TopSpeedBase1", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(-width / 3f - 10, -175, 0), skin.white);
        tsBase1.GetComponent<Image>().sprite = skin.grad5;
        GameObject tsBase2 = GuiBaseClass.CreateSprite( "TopSpeedBase2", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 4, 45), new Vector3(0, -175, 0), skin.white);
        tsBase2.GetComponent<Image>().sprite = skin.grad5;
        GameObject tsBase3 = GuiBaseClass.CreateSprite( "TopSpeedBase3", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(width / 3f + 10, -175, 0), skin.white);
        tsBase3.GetComponent<Image>().sprite = skin.grad5;

        GameObject wlBase1 = GuiBaseClass.CreateSprite( "WrongLaneBase1", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(-width / 3f - 10, -225, 0), skin.white);
        wlBase1.GetComponent<Image>().sprite = skin.grad5;
        GameObject wlBase2 = GuiBaseClass.CreateSprite( "WrongLaneBase2", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 4, 45), new Vector3(0, -225, 0), skin.white);
        wlBase2.GetComponent<Image>().sprite = skin.grad5;
        GameObject wlBase3 = GuiBaseClass.CreateSprite( "WrongLaneBase3", statBase.transform, GUIBaseClass.alignment.TopCenter, new Vector2(width / 2.5f + 20, 45), new Vector3(width / 3f + 10, -225, 0), skin.white);
        wlBase3.GetComponent<Image>().sprite = skin.grad5;

        // Stretches across the full stat area, below the fifth row at -225.
        GameObject totalScoreBase = GuiBaseClass.CreateSprite( "TotalScore", statBase.transform, GUIBaseClass.alignment.TopStretch, new Vector2(0, 45), new Vector3(0, -275, 0), skin.white);
        totalScoreBase.GetComponent<Image>().sprite = skin.grad1;

		//Quest bonus
		GuiBaseClass.CreateText( "Quest Bonus", mBase1.transform, skin.font[0], GUIBaseClass.alignment.MiddleRight, new Vector2(300, 50), new Vector3(-200, 0, 0), GUIBaseClass.textalign.Right, 25, skin.white);
		// No position is given, so the value text sits in the middle of its cell.
		goMValue = GuiBaseClass.CreateText( "-", mBase2.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), null, GUIBaseClass.textalign.Middle, 25, skin.blue);


		goMCoin = GuiBaseClass.CreateText( "-", mBase3.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft, new Vector2(100, 50), new Vector3(50, 0, 0), GUIBaseClass.textalign.Right, 25, skin.yellow);
		GuiBaseClass.CreateImage( "Coins", mBase3.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter, new Vector2(25, 25), new Vector3(-125, 0, 0));


		//DistanceTravelled
		GuiBaseClass.CreateText( "Distance", dBase1.transform, skin.font[0], GUIBaseClass.alignment.MiddleRight, new Vector2(300, 50), new Vector3(-200, 0, 0), GUIBaseClass.textalign.Right, 25, skin.white);
		goDValue = GuiBaseClass.CreateText( "-", dBase2.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), null, GUIBaseClass.textalign.Middle, 25, skin.blue);

		//DistanceTravelled Coin
		goDCoin = GuiBaseClass.CreateText( "-", dBase3.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft, new Vector2(100, 50), new Vector3(50, 0, 0), GUIBaseClass.textalign.Right, 25, skin.yellow);
		GuiBaseClass.CreateImage( "Coins", dBase3.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter, new Vector2(25, 25), new Vector3(-125, 0, 0));



		//CloseCall
		GuiBaseClass.CreateText( "Close calls", ccBase1.transform, skin.font[0], GUIBaseClass.alignment.MiddleRight, new Vector2(300, 50), new Vector3(-200, 0, 0), GUIBaseClass.textalign.Right, 25, skin.white);
		goCCValue = GuiBaseClass.CreateText( "-", ccBase2.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), null, GUIBaseClass.textalign.Middle, 25, skin.blue);

		//CloseCall Coin
		goCCCoin = GuiBaseClass.CreateText( "-", ccBase3.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft, new Vector2(100, 50), new Vector3(50, 0, 0), GUIBaseClass.textalign.Right, 25, skin.yellow);
		GuiBaseClass.CreateImage( "Coins", ccBase3.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter, new Vector2(25, 25), new Vector3(-125, 0, 0));



		//Top Speed
		GuiBaseClass.CreateText( "Top speed", tsBase1.transform, skin.font[0], GUIBaseClass.alignment.MiddleRight, new Vector2(300, 50), new Vector3(-200, 0, 0), GUIBaseClass.textalign.Right, 25, skin.white);
		goTSValue = GuiBaseClass.CreateText( "-", tsBase2.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), null, GUIBaseClass.textalign.Middle, 25, skin.blue);

		//Top Speed Coin
		goTSCoin = GuiBaseClass.CreateText( "-", tsBase3.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft, new Vector2(100, 50), new Vector3(50, 0, 0), GUIBaseClass.textalign.Right, 25, skin.yellow);
		GuiBaseClass.CreateImage( "Coins", tsBase3.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter, new Vector2(25, 25), new Vector3(-125, 0, 0));


		//Wrong Lane
		GuiBaseClass.CreateText( "Wrong lane", wlBase1.transform, skin.font[0], GUIBaseClass.alignment.MiddleRight, new Vector2(300, 50), new Vector3(-200, 0, 0), GUIBaseClass.textalign.Right, 25, skin.white);
		goWLValue = GuiBaseClass.CreateText( "-", wlBase2.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), null, GUIBaseClass.textalign.Middle, 25, skin.blue);

		//Wrong lane Coin
		goWLCoin = GuiBaseClass.CreateText( "-", wlBase3.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft, new Vector2(100, 50), new Vector3(50, 0, 0), GUIBaseClass.textalign.Right, 25, skin.yellow);
		GuiBaseClass.CreateImage( "Coins", wlBase3.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter, new Vector2(25, 25), new Vector3(-125, 0, 0));



		//Total Score
		GuiBaseClass.CreateText( "Total coins:", totalScoreBase.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(300, 50), new Vector3(-100, 0, 0), GUIBaseClass.textalign.Right, 40, skin.white);
		// Later shows the coins gained in this run, not the balance.
		goTotalCoins = GuiBaseClass.CreateText( "+250", totalScoreBase.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(200, 50), new Vector3(100, 0, 0), GUIBaseClass.textalign.Right, 40, skin.yellow);
		GuiBaseClass.CreateImage( "Coins", totalScoreBase.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter, new Vector2(35, 35), new Vector3(225, 0, 0));



        // Home and Replay are anchored to the bottom corners and pushed 325 units inward, with
        // Change Mode centred between them; all three sit 75 units up.
        goHomeButton = GuiBaseClass.CreateButton("HomeButton", gameOverScreen.transform, GUIBaseClass.alignment.BottomLeft, new Vector2(250, 75), new Vector3(325, 75, 0), skin.white);
        goHomeButton.GetComponent<UnityEngine.UI.Image>().sprite = skin.grad6;
        GuiBaseClass.CreateText("Home", goHomeButton.transform, skin.font[1], null, null, null, null, 30, skin.black);
        
        goChangeModeButton = GuiBaseClass.CreateButton("ChangeModeButton", gameOverScreen.transform, GUIBaseClass.alignment.BottomCenter, new Vector2(250, 75), new Vector3(0, 75, 0), skin.white);
        goChangeModeButton.GetComponent<UnityEngine.UI.Image>().sprite = skin.grad6;
        GuiBaseClass.CreateText("Change Mode", goChangeModeButton.transform, skin.font[1], null, new Vector2(200, 60), null, null, 28, skin.black);

        goReplayButton = GuiBaseClass.CreateButton("ReplayButton", gameOverScreen.transform, GUIBaseClass.alignment.BottomRight, new Vector2(250, 75), new Vector3(-325, 75, 0), skin.green);
        goReplayButton.GetComponent<UnityEngine.UI.Image>().sprite = skin.grad3;
        GuiBaseClass.CreateText("Replay", goReplayButton.transform, skin.font[1], null, null, null, null, 30, skin.white);


		// Resets the new panel's local offset and scale so its placement does not depend on where
		// it was created.
		gameOverScreen.transform.localPosition = new Vector3(0, 0, 0);
		gameOverScreen.transform.localScale = new Vector3(1, 1, 1);
	}


	/// <summary>
	/// Any stat passed as null leaves its row untouched. mValue only selects whether the quest row
	/// is written; its number is not used. Coins earned by every non-null stat are summed into diff
	/// and added to the saved balance, so each call credits coins again.
	/// </summary>
	public void updateGameOverScreen(int initScore, int? mValue=null, int? ccValue=null, float? dValue=null, float? tsValue=null, float? wlValue=null)
    {
        // master.current indexes the active quest; once it reaches currentVersionQuests there is
        // no quest to show, and the banner shows the coming-soon text.
        int q = master.current;
        if (q < Persistent<DefaultValues>.Instance.currentVersionQuests)
        {
            goMilestoneQuestText.GetComponent<UnityEngine.UI.Text>().text = "" + master.ResolveQuestStatement(master.quests[q]);
            goMilestoneRewardText.GetComponent<UnityEngine.UI.Text>().text = "+" + master.quests[q].reward;
            goMilestoneRewardText.GetComponent<UnityEngine.UI.Text>().color = skin.yellow;
            // An open quest shows its progress and reward. A finished one shows a tick on a green
            // banner, and its reward is credited in the quest bonus row below.
            if (!master.questOver)
            {
                goMilestoneStatusText.SetActive(true);
                // Progress prints as completed count over target, e.g. "COMPLETED: 2/5"; the count
                // is cast to int first.
                goMilestoneStatusText.GetComponent<UnityEngine.UI.Text>().text = "COMPLETED: " + (int)master.quests[q].status + "/" + master.quests[q].x;
                questLeftSideTxt.GetComponent<UnityEngine.UI.Text>().text = "Current Quest";
                tickIcon.SetActive(false);
                goMilestoneRewardText.SetActive(true);
                rewardTitle.SetActive(true);
                coinsIconOnReward.SetActive(true);
            }
            else
            {
                goMilestoneStatusText.SetActive(false);
                questLeftSideTxt.GetComponent<UnityEngine.UI.Text>().text = "Quest complete";
                MilestoneBase.GetComponent<UnityEngine.UI.Image>().color = skin.green;
                tickIcon.SetActive(true);
                rewardTitle.SetActive(false);
                goMilestoneRewardText.SetActive(false);
                coinsIconOnReward.SetActive(false);
            }
        }
        else
        {
            // Every quest text and reward element is blanked or hidden.
            goMilestoneQuestText.GetComponent<UnityEngine.UI.Text>().text = "More quests Coming soon!";
            goMilestoneRewardText.GetComponent<UnityEngine.UI.Text>().text = "";
            goMilestoneStatusText.GetComponent<UnityEngine.UI.Text>().text = "";
            questLeftSideTxt.GetComponent<UnityEngine.UI.Text>().text = "";
            tickIcon.SetActive(false);
            rewardTitle.SetActive(false);
            goMilestoneRewardText.SetActive(false);
            coinsIconOnReward.SetActive(false);
        }

        if (gameOverScreen == null)
        {
            return;
        }

        // Running total of coins earned this run; it is added to the balance and shown as the
        // total row.
        int diff = 0;
        if (mValue.HasValue)
        {
            int v = mValue.Value;
            // The quest reward only counts when the quest is over; otherwise the row shows 0 and
            // nothing is added.
            if (master.questOver)
            {
                v = master.quests[q].reward;
                diff += master.quests[q].reward;
                goMCoin.GetComponent<UnityEngine.UI.Text>().text = "+" + v.ToString();
            }
            else
            {
                v = 0;
                goMCoin.GetComponent<UnityEngine.UI.Text>().text = v.ToString();
            }
        }

        if (ccValue.HasValue)
        {
            // 20 coins per close call, e.g. 7 close calls earn 140.
            int v = (int)(ccValue * 20);
            diff += v;
            goCCValue.GetComponent<UnityEngine.UI.Text>().text = ccValue.Value.ToString();
            goCCCoin.GetComponent<UnityEngine.UI.Text>().text = "+" + v.ToString();
        }

        if (dValue.HasValue)
        {
            // Distance is divided by 1000 to show kilometres and pays 50 coins per km, truncated.
            // For example, 2500 gives 2.5 km, 125 coins and the text "02.50 km".
            int v = (int)(((float)(dValue / 1000f)) * 50f);
            diff += v;
            goDValue.GetComponent<UnityEngine.UI.Text>().text = ((float)(dValue / 1000f)).ToString("00.00") + " km";
            goDCoin.GetComponent<UnityEngine.UI.Text>().text = "+" + v.ToString();
        }

        if (tsValue.HasValue)
        {
            // 10 coins per second at top speed, truncated, e.g. 12.34 sec earns 123.
            int v = (int)(((float)(tsValue)) * 10f);
            diff += v;
            goTSValue.GetComponent<UnityEngine.UI.Text>().text = tsValue.Value.ToString("00.00") + " sec";
            goTSCoin.GetComponent<UnityEngine.UI.Text>().text = "+" + v.ToString();
        }

        if (wlValue.HasValue)
        {
            // Wrong-lane time pays 4 coins per second only in two-way mode, e.g. 7.9 sec earns 31.
            // Other modes show "-" and add nothing.
            if (Persistent<DefaultValues>.Instance.mode == DefaultValues.levelmode.twoway)
            {
                int v = (int)(((float)(wlValue)) * 4f);
                diff += v;
                goWLValue.GetComponent<UnityEngine.UI.Text>().text = wlValue.Value.ToString("00.00") + " sec";
                goWLCoin.GetComponent<UnityEngine.UI.Text>().text = "+" + v.ToString();
            }
            else
            {
                goWLValue.GetComponent<UnityEngine.UI.Text>().text = "-";
                goWLCoin.GetComponent<UnityEngine.UI.Text>().text = "-";
            }
        }

        GameServicesManager gsm;

        // Only a strictly higher score is saved and sent to the game services component on this
        // GameObject; a tie shows the stored best.
        if(initScore > preferences.GetHighScore())
        {
            gsm = GetComponent<GameServicesManager>();
            preferences.SetHighScore(initScore);
            // One-way scores go to the one-way board, and every other mode goes to the two-way
            // board.
            switch (Persistent<DefaultValues>.Instance.mode)
            {
                case DefaultValues.levelmode.oneway:
                    gsm.OneWayHighScore(initScore);
                    break;
                default:
                    gsm.TwoWayHighScore(initScore);
                    break;
            }
            goHighScore.GetComponent<UnityEngine.UI.Text>().text = "New Best: " + initScore;
        }
        else
        {
            goHighScore.GetComponent<UnityEngine.UI.Text>().text = "Best: " + preferences.GetHighScore().ToString();
        }

        // The balance is read, increased by diff and written back.
        int total = preferences.GetCoinBalance();
		total += diff;
        preferences.SetCoinBalance(total);

        goTotalCoins.GetComponent<UnityEngine.UI.Text>().text = "+" + diff.ToString();
        goTotalScore.GetComponent<UnityEngine.UI.Text>().text = initScore.ToString();
        changeColor = true;
        // The panel is raised to world y 100 and the banner set to world x -200, so the animations
        // start from known positions.
        gameOverScreen.transform.position = new Vector3(gameOverScreen.transform.position.x, 100, gameOverScreen.transform.position.z);
        MilestoneBase.transform.position = new Vector3(-200, MilestoneBase.transform.position.y, gameOverScreen.transform.position.z);


        // Drops the panel to the dummy's y over one second with a bounce. iTween then calls
        // ShowMilestoneBase on this GameObject by name, which starts the banner sequence.
        iTween.MoveTo(gameOverScreen, iTween.Hash("y", goScreenDummy.transform.position.y, "time", 1, "easeType", iTween.EaseType.easeOutBounce, "oncomplete", "ShowMilestoneBase", "oncompletetarget", gameObject));

    }


    /// <summary>
    /// Called by iTween when the drop or the banner's slide-out ends. On the second pass after a
    /// completed quest, it relabels the banner for the next quest before sliding it in again.
    /// </summary>
    public void ShowMilestoneBase()
    {
        if (hideOnce)
        {
            // A next quest exists only while current + 1 is below currentVersionQuests; otherwise
            // the banner reads coming soon.
            if (master.current + 1 < Persistent<DefaultValues>.Instance.currentVersionQuests)
            {
                MilestoneBase.transform.position = new Vector3(-200, MilestoneBase.transform.position.y, MilestoneBase.transform.position.z);
                MilestoneBase.GetComponent<UnityEngine.UI.Image>().color = skin.orange;
                goMilestoneQuestText.GetComponent<UnityEngine.UI.Text>().text = "" + master.ResolveQuestStatement( master.quests[master.current+1]);
                goMilestoneRewardText.GetComponent<UnityEngine.UI.Text>().text = "+" + master.quests[master.current + 1].reward;
                questLeftSideTxt.GetComponent<UnityEngine.UI.Text>().text = "Next Quest!";
                goMilestoneRewardText.SetActive(true);
                tickIcon.SetActive(false);
                rewardTitle.SetActive(true);
                coinsIconOnReward.SetActive(true);
            }
            else
            {
                MilestoneBase.transform.position = new Vector3(-200, MilestoneBase.transform.position.y, MilestoneBase.transform.position.z);
                MilestoneBase.GetComponent<UnityEngine.UI.Image>().color = skin.orange;
                goMilestoneQuestText.GetComponent<UnityEngine.UI.Text>().text = "More quests Coming soon!";
                goMilestoneRewardText.GetComponent<UnityEngine.UI.Text>().text = "";
                goMilestoneStatusText.GetComponent<UnityEngine.UI.Text>().text = "";
                questLeftSideTxt.GetComponent<UnityEngine.UI.Text>().text = "";
            }
        }
        // Slides the banner to the marker's x in half a second, then hands control to
        // HideMilestoneBase.
        iTween.MoveTo(MilestoneBase, iTween.Hash("x", milestoneBaseDummy.transform.position.x, "easetype", iTween.EaseType.easeOutBack, "time", 0.5f, "oncomplete", "HideMilestoneBase", "oncompletetarget", gameObject));
    }


    /// <summary>
    /// For a finished quest, the first call slides the banner out and back through
    /// ShowMilestoneBase, and the second call shows the buttons. For an open quest, the buttons
    /// appear at once.
    /// </summary>
    public void HideMilestoneBase()
    {
        if(master.questOver && !hideOnce)
        {
            hideOnce = true;
            // Holds the completed banner for 1.5 seconds, then moves it to world x 200 before
            // ShowMilestoneBase brings it back in.
            iTween.MoveTo(MilestoneBase, iTween.Hash("x", 200, "time", 0.5f, "delay", 1.5f, "oncomplete", "ShowMilestoneBase", "oncompletetarget", gameObject));
        }
        else if(hideOnce)
        {
            // Reached on the call that follows the next-quest slide-in, which ends the chain for a
            // completed quest.
            SetButtons(true);
        }

        // Without a finished quest there is no second pass, so the buttons return after the first
        // slide-in.
        if(!master.questOver)
        {
            SetButtons(true);
        }
    }

}
