/*
 * Tracks one active quest per race, measures the player's progress toward it, and drives the HUD
 * quest prompt. Initialize copies the inspector arrays into the quests slots and reads the saved
 * quest index from Preferences. Refresh is meant to run every frame: it steps the prompt through a
 * timed show and hide sequence, calls RunningStats to update the derived counters, then calls the
 * Check method for the current quest's type. CarController's static death and respawn events move
 * control into GameOver, which saves the next quest index, and StartOver, which reloads that index
 * and clears per-race state.
 */
using UnityEngine;
using ElvaVo;

public class QuestMaster : MonoBehaviour
{
	/// Quest slots
	public QuestLib[] quests = new QuestLib[93];

	/// Generic propetries
	private float WLInDistance;
	/// <summary>
	/// TSInDistance, like WLInDistance above, holds CarController.distance at the frame the current
	/// run of its condition began, so RunningStats can measure the distance covered since then.
	/// </summary>
	private float TSInDistance;
	private float WLandTSinDis;
	/// <summary>
	/// The checkpoint flags are true while a run of their condition is in progress; RunningStats
	/// sets each on the first frame of a run and clears it on the first frame the condition fails.
	/// </summary>
	private bool WLcheckpoint;
	private bool TScheckpoint;
	private bool WLandTScheckpoint;
	/// <summary>
	/// Collected from child objects in Initialize; element 3 is played by every completion branch
	/// of the Check methods.
	/// </summary>
	private BypassAudioSource []sources;

    /// Scored variables
    public int ScoreAtTS;
    /// <summary>
    /// The Prev fields hold score already banked from earlier runs, and ScoreAtTS adds the current
    /// run on top; the Total variants survive StartOver and are cleared only by
    /// ResetAllQuestVariables.
    /// </summary>
    public int ScoreAtTSPrev;
    public int ScoreAtTStotal;
    public int ScoreAtTStotalPrev;
    public int ScoreAtTSinWL;
    public int ScoreAtTSinWLPrev;
    public int ScoreAtTSinWLTotal;
    public int ScoreAtTSinWLTotalPrev;
    /// <summary>
    /// finalScore at the frame the current run began; RunningStats subtracts it to get the score
    /// earned during the run.
    /// </summary>
    public int TSinScore;
    public int TSinWLScore;

	/// To be checked at run-time
	public float distanceInWronLaneCurr;
	public float distanceAtTopSpeedCurr;
	/// <summary>
	/// The Last fields hold distance folded in from finished runs; the LastTotal fields do the same
	/// but are kept across races until a quest is completed.
	/// </summary>
	public float distanceInWronLaneLast;
	public float distanceInWronLaneLastTotal;
	public float TSandWLDistance;
	public float TSandWLDistanceLast;
	public float distanceInWronLaneTotal;
	public float distanceAtTopSpeedTotal;
	public float distanceAtTopSpeedLast;
	public float distanceAtTopSpeedLastTotal;
	public float topSpeedTimeInWL;
	public float topSpeedTimeTotal;
	public float topSpeedTimeInWLTotal;
	public float wrongLaneTimeTotal;
	public float topSpeedInWLTime;
	public float topSpeedInWLTimeTotal;
	public float overtakeDistanceLimit;

	/// <summary>
	/// Set only by SetQuest; nothing else in this class reads it.
	/// </summary>
	public questType currQuest;
	/// <summary>
	/// Index into quests of the active quest, reloaded from Preferences on Initialize, on StartOver
	/// and on the first prompt hide in Refresh.
	/// </summary>
	public int current;

    /// <summary>
    /// Parallel inspector arrays; element i of each one feeds quests[i] in Initialize.
    /// </summary>
    public questType []questsType;
    public subType[] questSubTypes;
    public Vector2[] targetValues;
    public int [] rewards;
    public GameObject playerCar;
    public bool questOver;
    /// <summary>
    /// Static, so it is shared by every QuestMaster; once true, Refresh stops pushing y into
    /// CarController.overtakeDistanceLimit. Only Initialize sets it back to false.
    /// </summary>
    public static bool targetDisSet;
    /// <summary>
    /// Set when CarController.gameOver is seen in Refresh: the quest reward if it was completed,
    /// otherwise 0.
    /// </summary>
    public int reward;

    private CarController cc;
	private Preferences preferences;

    /// <summary>
    /// promptHidden, showOnce, showTwice and onceFlag together track how far the prompt has got
    /// through the timed sequence in Refresh and ShowAndHidePrompt.
    /// </summary>
    private bool promptHidden;
    private bool showOnce;
    private bool showTwice;
    private bool onceFlag;
    private float timeSinceBegin;
    private float timeSinceAccomplish;

    // Quest type enum
    public enum questType
	{
		Distance,
		Time,
		Overtakes,
        Score
    }

    // Quest sub-type enum
    public enum subType
    {
        a,
        b,
        c,
        d,
        e,
        f,
        g,
        h,
        i,
        j,
        k,
        l
    }

    // Event Handler
    public delegate void OnQuestOver();
    /// <summary>
    /// Static event raised from StartOver when the race that just ended completed a quest.
    /// </summary>
    public static event OnQuestOver onQuestOver;

    /// <summary>
    /// The null check keeps the call from throwing a NullReferenceException when nothing is
    /// subscribed.
    /// </summary>
    void QuestOverListener()
    {
        if (onQuestOver != null)
            onQuestOver();
    }

	// Struct for quest objects
	public struct QuestLib
	{
        /// <summary>
        /// type and subtype together choose which counter the Check methods compare with x and
        /// which text ResolveQuestStatement builds.
        /// </summary>
        public questType type;
        public subType subtype;
		/// <summary>
		/// x is the target value; y is read only for Overtakes subtypes e to h, as the distance
		/// limit passed to CarController and shown in kms.
		/// </summary>
		public float x;
		public float y;
        public int reward;
        /// <summary>
        /// Last progress value written by a Check method while the quest is not yet reached; it is
        /// not cleared anywhere in this class.
        /// </summary>
        public float status;
	}

	// Initialization before every start
    public void Initialize()
	{
		// Get quest completion sources
		sources = GetComponentsInChildren<BypassAudioSource>();
		
		// Get preferences
		preferences = GetComponent<Preferences>();

        // Each inspector array must have at least quests.Length entries, or indexing throws
        // IndexOutOfRangeException.
        for (int i=0; i<quests.Length; i++)
        {
            quests[i].type = questsType[i];
            quests[i].subtype = questSubTypes[i];
            quests[i].x = targetValues[i].x;
            quests[i].y = targetValues[i].y;
            quests[i].reward = rewards[i];
        }

        // The saved index must be below quests.Length once Refresh indexes quests with it.
        current = preferences.GetCurrentQuestIndex();

        questOver = false;
        promptHidden = false;
        timeSinceBegin = 0.0f;
        showOnce = false;
        showTwice = false;
        // Clearing the static flag lets the next overtake quest push its distance limit again.
        targetDisSet = false;
        onceFlag = false;
        timeSinceAccomplish = 0.0f;

        distanceAtTopSpeedCurr = 0.0f;
		distanceInWronLaneCurr = 0.0f;
		distanceAtTopSpeedTotal = 0.0f;
		distanceInWronLaneTotal = 0.0f;
		distanceInWronLaneLast = 0.0f;
		topSpeedTimeTotal = 0.0f;
		WLInDistance = 0.0f;
		TSInDistance = 0.0f;
        WLandTSinDis = 0.0f;
		distanceInWronLaneLastTotal = 0.0f;
		distanceAtTopSpeedLastTotal = 0.0f;
        topSpeedInWLTime = 0.0f;
		topSpeedInWLTimeTotal = 0.0f;
		TSandWLDistance = 0.0f;
		TSandWLDistanceLast = 0.0f;
		wrongLaneTimeTotal = 0.0f;
		WLcheckpoint = false;
		TScheckpoint = false;
		WLandTScheckpoint = false;
		// Every counter and flag is zeroed here, including the Total fields that StartOver keeps
		// between races.
		overtakeDistanceLimit = -1.0f;

        ScoreAtTS = 0;
        ScoreAtTSPrev = 0;
        ScoreAtTStotal = 0;
        ScoreAtTStotalPrev = 0;
        ScoreAtTSinWL = 0;
        ScoreAtTSinWLPrev = 0;
        ScoreAtTSinWLTotal = 0;
        ScoreAtTSinWLTotalPrev = 0;
	}
    /// <summary>
    /// Subscribing on enable and removing the same handlers in OnDisable keeps the static events
    /// from calling into a disabled or destroyed component.
    /// </summary>
    void OnEnable()
    {
        CarController.onPlayerLiveListener += this.StartOver;
        CarController.onPlayerDeadListener += this.GameOver;
    }

	void OnDisable()
	{
        CarController.onPlayerLiveListener -= this.StartOver;
        CarController.onPlayerDeadListener -= this.GameOver;
	}

	/// <summary>
	/// Runs on CarController's death event; a finished quest is persisted as done by saving the
	/// next index.
	/// </summary>
	void GameOver()
	{
        if (questOver)
        {
            // The index saved here is the one StartOver reads back, so the next race starts on the
            // following quest. The analytics event reports the index of the quest just finished.
            preferences.SetCurrentQuestIndex(current + 1);
                              GoogleAnalytics.Client.SendEventHit("Engagement", "Current Quest", "Quest no: " + current, 1);
        }
	}

	/// <summary>
	/// Runs on CarController's respawn event. A completed quest triggers the onQuestOver event and
	/// a full counter reset, so the next quest's Total counters start from zero.
	/// </summary>
	void StartOver()
	{
        if (questOver)
        {
            QuestOverListener();
            ResetAllQuestVariables();
        }

        // Reading the index after GameOver has saved it picks up the next quest when the last one
        // was completed.
        current = preferences.GetCurrentQuestIndex();
        questOver = false;
        promptHidden = false;
        showOnce = false;
        showTwice = false;
        // Only per-race values are cleared here; the Total, LastTotal and Prev fields are left as
        // they are, so quests that use them keep accumulating across races until one is completed.
        distanceAtTopSpeedCurr = 0.0f;
        distanceInWronLaneCurr = 0.0f;
        WLInDistance = 0.0f;
        WLandTSinDis = 0.0f;
        WLcheckpoint = false;
        TScheckpoint = false;
        WLandTScheckpoint = false;
        onceFlag = false;
        distanceInWronLaneLast = 0.0f;
        distanceAtTopSpeedLast = 0.0f;
        topSpeedInWLTime = 0.0f;
        TSandWLDistance = 0.0f;
        TSandWLDistanceLast = 0.0f;
        overtakeDistanceLimit = -1.0f;
        timeSinceBegin = 0.0f;
        ScoreAtTS = 0;
        ScoreAtTSinWL = 0;
        questOver = false;

    }

    /// <summary>
    /// Clears every counter, including the cross-race totals; StartOver calls it only after a quest
    /// is completed.
    /// </summary>
    private void ResetAllQuestVariables()
    {
        WLInDistance = 0.0f;
        WLandTSinDis = 0.0f;
        WLcheckpoint = false;
        TScheckpoint = false;
        WLandTScheckpoint = false;
        overtakeDistanceLimit = -1.0f;
        timeSinceBegin = 0.0f;
        ScoreAtTS = 0;
        ScoreAtTSPrev = 0;
        ScoreAtTStotal = 0;
        ScoreAtTStotalPrev = 0;
        ScoreAtTSinWL = 0;
        ScoreAtTSinWLPrev = 0;
        ScoreAtTSinWLTotal = 0;
        ScoreAtTSinWLTotalPrev = 0;
        TSinScore = 0;
        TSinWLScore = 0;
        distanceInWronLaneCurr = 0.0f;
        distanceAtTopSpeedCurr = 0.0f;
        distanceInWronLaneLast = 0.0f;
        distanceInWronLaneLastTotal = 0.0f;
        TSandWLDistance = 0.0f;
        TSandWLDistanceLast = 0.0f;
        distanceInWronLaneTotal = 0.0f;
        distanceAtTopSpeedTotal = 0.0f;
        distanceAtTopSpeedLast = 0.0f;
        distanceAtTopSpeedLastTotal = 0.0f;
        topSpeedTimeInWL = 0.0f;
        topSpeedTimeTotal = 0.0f;
        topSpeedTimeInWLTotal = 0.0f;
        wrongLaneTimeTotal = 0.0f;
        topSpeedInWLTime = 0.0f;
        topSpeedInWLTimeTotal = 0.0f;
    }

	/// <summary>
	/// Per-frame driver. The prompt steps use timeSinceBegin, which only advances while
	/// CarController.gameStart is true: hide at start, show the quest statement at 1 s, hide at 4
	/// s, then ShowAndHidePrompt shows progress from 5 s.
	/// </summary>
	public void Refresh()
	{
		// Nothing runs once current reaches currentVersionQuests, so there is no quest left to
		// track.
		if (current < Persistent<DefaultValues>.Instance.currentVersionQuests)
		{
			if(CarController.gameStart)
        	{
	            // First frame of a race: the index is read again and any prompt or tick left over
	            // from the last race is hidden quickly.
	            if (!promptHidden && !showOnce && !showTwice)
	            {
	            	current = preferences.GetCurrentQuestIndex();
	                Persistent<HudScreen>.Instance.HideQuestPrompt(0.1f);
	                promptHidden = true;
                   Persistent<HudScreen>.Instance.hideQuestTick();
	                
	            }

	            // Frame time accumulates only after gameStart, so the prompt timings count from
	            // race start.
	            timeSinceBegin += Time.deltaTime;

                // Overtakes subtypes e to h set CarController's overtake distance limit from quest
                // y, once, until Initialize clears targetDisSet.
                if (!targetDisSet)
                {
                    if (quests[current].type == questType.Overtakes)
                    {
                        if (quests[current].subtype == subType.e ||
                            quests[current].subtype == subType.f ||
                            quests[current].subtype == subType.g ||
                            quests[current].subtype == subType.h)
                        {
                            CarController.overtakeDistanceLimit = quests[current].y;
                            targetDisSet = true;

                        }
                    }
                }
        	}

	        // onceFlag stays true until StartOver, so after a game over resets showOnce the
	        // statement is not shown again within the same race.
	        if (timeSinceBegin >= 1.0f && promptHidden && !showOnce && !onceFlag)
	        {
				Persistent<HudScreen>.Instance.ShowQuestPrompt(1.0f, ResolveQuestStatement(quests[current]));	
                promptHidden = false;
                showOnce = true;
                onceFlag = true;
            }

            // Hides the statement from 4 s, before ShowAndHidePrompt shows it again with progress
            // text at 5 s.
            if (timeSinceBegin >= 4.0f && !promptHidden && showOnce && !showTwice)
            {
            	Persistent<HudScreen>.Instance.HideQuestPrompt(1.0f);
                promptHidden = true;
            }

			// Completion overrides the prompt text each frame and shows the tick; once more than 2
			// s have passed since completion, the prompt is hidden on each frame.
			if (questOver)
            {
                Persistent<HudScreen>.Instance.UpdateQuestPromptText("Quest complete!");
                timeSinceAccomplish += Time.deltaTime;
                Persistent<HudScreen>.Instance.showQuestTick();
                if (timeSinceAccomplish > 2.0f) {
                    Persistent<HudScreen>.Instance.HideQuestPrompt(2.0f);
                }
            }

			// When CarController reports game over, the prompt sequence is reset and the reward is
			// fixed from the completion state.
			if (CarController.gameOver)
			{
                timeSinceBegin = 0.0f;
                timeSinceAccomplish = 0.0f;
                showOnce = false;
                showTwice = false;
                promptHidden = false;

                if (questOver) reward = quests[current].reward;
                else reward = 0;
			}
            // RunningStats runs before the check so the derived counters include this frame; it
            // stops once the quest is over, which also freezes the Total counters until the next
            // reset.
            if (!questOver)
            {
                RunningStats();
            }
			// Check for completion
			if (playerCar != null && !questOver)
			{
				// The type selects the Check method, which receives the target x and the subtype.
				// Each call runs only while the quest is not yet over, so completion is recorded
				// at most once per race.
				switch(quests[current].type)
				{
				case questType.Distance:
	                if (!questOver)
	                	CheckDistanceQuest(quests[current].x, quests[current].subtype);
					break;
				case questType.Time:
	                if (!questOver)
	                	CheckTimeQuest(quests[current].x, quests[current].subtype);
					break;
				case questType.Overtakes:
	                if (!questOver)
	                	CheckOvertakesQuest(quests[current].x, quests[current].subtype);
					break;
                case questType.Score:
                    if (!questOver)
                        CheckScoreQuest(quests[current].x, quests[current].subtype);
                    break;
				}
			}
		}
	}

	/// <summary>
	/// Called each frame by the Check methods with the current progress text. From 5 s it shows the
	/// prompt a second time, then keeps replacing its text so the progress stays live until
	/// completion.
	/// </summary>
	void ShowAndHidePrompt(string s)
	{
        // Requires the prompt to have been shown once and hidden again, which Refresh does at 1 s
        // and 4 s.
        if (timeSinceBegin >= 5.0f && promptHidden && showOnce && !showTwice)
        {
            Persistent<HudScreen>.Instance.ShowQuestPrompt(1.5f, s);
            promptHidden = false;
            showTwice = true;
        }
        if (showOnce && showTwice && !questOver)
        {
            Persistent<HudScreen>.Instance.UpdateQuestPromptText(s);
        }

	}

	/// <summary>
	/// Compares one distance counter, chosen by the subtype, with the target in metres; the prompt
	/// shows both values in kms. Reaching the target marks the quest over and plays the completion
	/// sound; otherwise the counter is stored as the quest's status.
	/// </summary>
	void CheckDistanceQuest(float targetDistance, subType st)
	{
		switch(st)
		{
		case subType.a:
            // Example: distance 2300 with target 5000 gives "Distance: 2.3/5.0".
            ShowAndHidePrompt("Distance: " + (CarController.distance / 1000.0f).ToString("0.0") + "/" + (targetDistance / 1000.0f).ToString("0.0"));
			if (CarController.distance >= targetDistance) 
			{
                // questOver stops further checks and RunningStats updates in Refresh until
                // StartOver clears it.
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.distance;
            break;
		case subType.b:
            ShowAndHidePrompt("Distance: " + (CarController.totalDistance / 1000.0f).ToString("0.0") + "/" + (targetDistance / 1000.0f).ToString("0.0"));
			if (CarController.totalDistance >= targetDistance)
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.totalDistance;
			break;
		case subType.c:
            ShowAndHidePrompt("Distance: " + (distanceInWronLaneCurr / 1000.0f).ToString("0.0") + "/" + (targetDistance / 1000.0f).ToString("0.0"));
			if (distanceInWronLaneCurr >= targetDistance) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = distanceInWronLaneCurr;
			break;
		case subType.d:
            ShowAndHidePrompt("Distance: " + (distanceInWronLaneTotal / 1000.0f).ToString("0.0") + "/" + (targetDistance / 1000.0f).ToString("0.0"));
			if (distanceInWronLaneTotal >= targetDistance)
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = distanceInWronLaneTotal;
			break;
		case subType.e:
            ShowAndHidePrompt("Distance: " + (distanceAtTopSpeedCurr / 1000.0f).ToString("0.0") + "/" + (targetDistance / 1000.0f).ToString("0.0"));
			if (distanceAtTopSpeedCurr >= targetDistance)
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = distanceAtTopSpeedCurr;
			break;
		case subType.f:
            ShowAndHidePrompt("Distance: " + (distanceAtTopSpeedTotal / 1000.0f).ToString("0.0") + "/" + (targetDistance / 1000.0f).ToString("0.0"));
            if (distanceAtTopSpeedTotal >= targetDistance)
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = distanceAtTopSpeedTotal;
			break;
		case subType.g:
            ShowAndHidePrompt("Distance: " + (TSandWLDistance / 1000.0f).ToString("0.0") + "/" + (targetDistance / 1000.0f).ToString("0.0"));
			if (TSandWLDistance >= targetDistance)
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = TSandWLDistance;
			break;

		// Any other subtype, h to l included, records neither progress nor completion.
		default:
			break;
		}
	}

	/// <summary>
	/// Same pattern as CheckDistanceQuest, with time counters in seconds; subtypes c and e read
	/// CarController's values directly, while d, f, g and h use the totals kept by RunningStats.
	/// </summary>
	void CheckTimeQuest(float targetTime, subType st)
	{
		switch(st)
		{
		case subType.a:
            // The "00.00" format pads to two integer digits, so 7.5 s against 30 prints "Time:
            // 07.50/30.00".
            ShowAndHidePrompt("Time: " + CarController.elapsedTime.ToString("00.00") + "/" + targetTime.ToString("00.00"));
			if (CarController.elapsedTime >= targetTime) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.elapsedTime;
			break;
		case subType.b:
            ShowAndHidePrompt("Time: " + CarController.totalElapsedTime.ToString("00.00") + "/" + targetTime.ToString("00.00"));
			if (CarController.totalElapsedTime >= targetTime) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.totalElapsedTime;
			break;
		case subType.c:
            ShowAndHidePrompt("Time: " + CarController.topSpeedTime.ToString("00.00") + "/" + targetTime.ToString("00.00"));
			if (CarController.topSpeedTime >= targetTime) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.topSpeedTime;
			break;
		case subType.d:
            ShowAndHidePrompt("Time: " + topSpeedTimeTotal.ToString("00.00") + "/" + targetTime.ToString("00.00"));
			if (topSpeedTimeTotal >= targetTime) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = topSpeedTimeTotal;
			break;
		case subType.e:
            ShowAndHidePrompt("Time: " + CarController.wrongLaneTime.ToString("00.00") + "/" + targetTime.ToString("00.00"));
			if (CarController.wrongLaneTime >= targetTime) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.wrongLaneTime;
			break;
		case subType.f:
            ShowAndHidePrompt("Time: " + wrongLaneTimeTotal.ToString("00.00") + "/" + targetTime.ToString("00.00"));
			if (wrongLaneTimeTotal >= targetTime) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = wrongLaneTimeTotal;
			break;
		case subType.g:
            ShowAndHidePrompt("Time: " + topSpeedInWLTime.ToString("00.00") + "/" + targetTime.ToString("00.00"));
			if (topSpeedInWLTime >= targetTime) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = topSpeedInWLTime;
			break;
		case subType.h:
            ShowAndHidePrompt("Time: " + topSpeedInWLTimeTotal.ToString("00.00") + "/" + targetTime.ToString("00.00"));
			if (topSpeedInWLTimeTotal >= targetTime) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = topSpeedInWLTimeTotal;
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Same pattern for close-call counts, all read from CarController; subtypes e to h rely on the
	/// distance limit that Refresh pushed from quest y.
	/// </summary>
	void CheckOvertakesQuest(float targetOvertakes, subType st)
	{
		switch(st)
		{
		case subType.a:
			ShowAndHidePrompt ("Close Calls: " + CarController.overtakes + "/" + targetOvertakes);
            if (CarController.overtakes >= targetOvertakes)
            {
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.overtakes;
			break;
		case subType.b:
			ShowAndHidePrompt ("Close Calls: " + CarController.totalOvertakes + "/" + targetOvertakes);
			if (CarController.totalOvertakes >= targetOvertakes) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.totalOvertakes;
			break;
		case subType.c:
			ShowAndHidePrompt ("Close Calls: " + CarController.overtakesInWLCurr + "/" + targetOvertakes);
            if (CarController.overtakesInWLCurr >= targetOvertakes)
            {
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.overtakesInWLCurr;
			break;
		case subType.d:
			ShowAndHidePrompt ("Close Calls: " + CarController.overtakesInWLTotal + "/" + targetOvertakes);
			if (CarController.overtakesInWLTotal >= targetOvertakes) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.overtakesInWLTotal;
			break;
		case subType.e:
			ShowAndHidePrompt ("Close Calls: " + CarController.overtakesWithinDisCurr + "/" + targetOvertakes);
			if (CarController.overtakesWithinDisCurr >= targetOvertakes)
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.overtakesWithinDisCurr;
			break;
		case subType.f:
			ShowAndHidePrompt ("Close Calls: " + CarController.overtakesWithinDisTotal + "/" + targetOvertakes);
			if (CarController.overtakesWithinDisTotal >= targetOvertakes)
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.overtakesWithinDisTotal;
			break;
		case subType.g:
			ShowAndHidePrompt ("Close Calls: " + CarController.overtakesWithinDisCurrWL + "/" + targetOvertakes);
			if (CarController.overtakesWithinDisCurrWL >= targetOvertakes) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.overtakesWithinDisCurrWL;
			break;
		case subType.h:
			ShowAndHidePrompt ("Close Calls: " + CarController.overtakesWithinDisTotalWL + "/" + targetOvertakes);
			if (CarController.overtakesWithinDisTotalWL >= targetOvertakes) 
			{
                questOver = true;
                sources[3].Play();
            }
			else quests[current].status = CarController.overtakesWithinDisTotalWL;
			break;

		// Subtypes i to l have a statement in ResolveQuestStatement but no counter here, so
		// progress and completion are not recorded for them.
		default:
			break;
		}
	}

    /// <summary>
    /// Scores a and b come from CarController; c to f use the running scores that RunningStats
    /// builds for its top-speed runs.
    /// </summary>
    void CheckScoreQuest(float targetScore, subType st)
    {
        switch (st)
        {
            case subType.a:
                ShowAndHidePrompt("Score: " + CarController.finalScore + "/" + targetScore);
                if (CarController.finalScore >= targetScore)
                {
                    questOver = true;
                    sources[3].Play();
                }
                else quests[current].status = CarController.finalScore;
                break;
            case subType.b:
                ShowAndHidePrompt("Score: " + CarController.totalScore + "/" + targetScore);
                if (CarController.totalScore >= targetScore)
                {
                    questOver = true;
                    sources[3].Play();
                }
                else quests[current].status = CarController.totalScore;
                break;
            case subType.c:
                ShowAndHidePrompt("Score: " + ScoreAtTS + "/" + targetScore);
                if (ScoreAtTS >= targetScore)
                {
                    questOver = true;
                    sources[3].Play();
                }
                else quests[current].status = ScoreAtTS;
                break;
            case subType.d:
                ShowAndHidePrompt("Score: " + ScoreAtTStotal + "/" + targetScore);
                if (ScoreAtTStotal >= targetScore)
                {
                    questOver = true;
                    sources[3].Play();
                }
                else quests[current].status = ScoreAtTStotal;
                break;
            case subType.e:
                ShowAndHidePrompt("Score: " + ScoreAtTSinWL + "/" + targetScore);
                if (ScoreAtTSinWL >= targetScore)
                {
                    questOver = true;
                    sources[3].Play();
                }
                else quests[current].status = ScoreAtTSinWL;
                break;
            case subType.f:
                ShowAndHidePrompt("Score: " + ScoreAtTSinWLTotal + "/" + targetScore);
                if (ScoreAtTSinWLTotal >= targetScore)
                {
                    questOver = true;
                    sources[3].Play();
                }
                else quests[current].status = ScoreAtTSinWLTotal;
                break;
            default:
                break;
        }
    }

    // Accessor for current quest index
	public int GetQuest()
	{
		// Returns the active quest index, which may already have been replaced by the saved one on
		// the last StartOver.
		return current;
	}

    public questType GetCurrentQuestType()
    {
        // Throws IndexOutOfRangeException if current is not below quests.Length.
        return quests[current].type;
    }

	// Modifer for target values at the start-up
	public void SetTargetValues(int type, int i, int j)
	{
        // Writes only to the inspector array; the quests slots pick these values up the next time
        // Initialize runs, so this must be called before Initialize to take effect. type is used
        // as the slot index.
        targetValues [type].x = i;
        targetValues [type].y = j;
	}

	// Quest setter
	public void SetQuest(int i)
	{
		// Maps 1 to 4 onto the quest types, the inverse of ResolveQuestType; any other value
		// leaves currQuest unchanged.
		switch (i)
		{
		case 1:
			currQuest = questType.Distance;
			break;
		case 2:
			currQuest = questType.Time;
			break;
		case 3:
			currQuest = questType.Overtakes;
			break;
        case 4:
            currQuest = questType.Score;
            break;
		default:
			break;
		}
	}

	// Resolves the quest statement
	public string ResolveQuestStatement(QuestLib quest)
	{
		// Builds the prompt text for a quest from its type, subtype and targets. Any pair not
		// listed returns an empty string.
		string retVal = string.Empty;

		switch (quest.type)
		{
		case questType.Distance:
			switch (quest.subtype)
			{
			case subType.a:
				// Distances are stored in metres and shown in kms with one decimal: x of 2500
				// prints "2.5".
				retVal = "Travel " + (quest.x / 1000.0f).ToString("0.0") + " kms in one race. ";
				break;
			case subType.b: 
				retVal = "Travel " + (quest.x / 1000.0f).ToString("0.0") + "kms";
				break;
			case subType.c:
				retVal = "Travel " + (quest.x / 1000.0f).ToString("0.0") + " kms in wrong lane in One race";
				break;
			case subType.d:
				retVal = "Travel " + (quest.x / 1000.0f).ToString("0.0") + " kms in wrong lane";
				break;
			case subType.e:
				retVal = "Travel " + (quest.x / 1000.0f).ToString("0.0") + " kms at top speed in One race";
				break;
			case subType.f:
				retVal = "Travel " + (quest.x / 1000.0f).ToString("0.0") + " kms at top speed";
				break;
			case subType.g:
				retVal = "Travel " + (quest.x / 1000.0f).ToString("0.0") + " kms at top speed in wrong lane in One race";
				break;
			default:
				break;
			}
			break;
		case questType.Time:
			switch (quest.subtype)
			{
			case subType.a:
				// Time and count targets are printed with float's default formatting, so 30 prints
				// as "30".
				retVal = "Travel " + quest.x + " seconds in one race. ";
				break;
			case subType.b:
				retVal = "Travel " + quest.x + " seconds";
				break;
			case subType.c:
				retVal = "Travel " + quest.x + " seconds at top speed in One race";
				break;
			case subType.d:
				retVal = "Travel " + quest.x + " seconds at top speed";
				break;
			case subType.e:
				retVal = "Travel " + quest.x + " seconds in wrong lane in One race";
				break;
			case subType.f:
				retVal = "Travel " + quest.x + " seconds in wrong lane";
				break;
			case subType.g:
				retVal = "Travel " + quest.x + " seconds at top speed in wrong lane in One race";
				break;
			case subType.h:
				retVal = "Travel " + quest.x + " seconds at top speed in wrong lane";
				break;
			default:
				break;
			}
			break;
		case questType.Overtakes:
			switch (quest.subtype)
			{
			case subType.a:
				retVal = string.Empty + quest.x + " Close Calls in one race.";
				break;
			case subType.b:
				retVal = string.Empty + quest.x + " Close Calls.";
				break;
			case subType.c:
				retVal = string.Empty + quest.x + " Close Calls in One race in wrong lane.";
				break;
			case subType.d:
				retVal = string.Empty + quest.x + " Close Calls in wrong lane.";
				break;
			case subType.e:
				// y is in metres and printed in kms, as the distance quests are.
				retVal = string.Empty + quest.x + " Close Calls within " + (quest.y / 1000.0f).ToString("0.0") + " kms. in one race";
				break;
			case subType.f:
				retVal = string.Empty + quest.x + " Close Calls within " + (quest.y / 1000.0f).ToString("0.0") + " kms.";
				break;
			case subType.g:
				retVal = string.Empty + quest.x + " Close Calls within " + (quest.y / 1000.0f).ToString("0.0") + " kms. in wrong lane in one race.";
				break;
			case subType.h:
				retVal = string.Empty + quest.x + " Close Calls within " + (quest.y / 1000.0f).ToString("0.0") + " kms. in wrong lane.";
				break;
			case subType.i:
				retVal = string.Empty + quest.x + " Close Calls of a specific vehicle in one race.";
				break;
			case subType.j:
				retVal = string.Empty + quest.x + " Close Calls of a specific vehicle.";
				break;
			case subType.k:
				retVal = string.Empty + quest.x + " Close Calls of a specific vehicle in wrong lane in one race.";
				break;
			case subType.l:
				retVal = string.Empty + quest.x + " Close Calls of a specific vehicle in wrong lane.";
				break;
			default:
				break;
			}
			break;
        case questType.Score:
            switch (quest.subtype)
            {
                case subType.a:
                    retVal = "Score " + quest.x + " points in one race. "; 
                    break;
                case subType.b:
                    retVal = "Score " + quest.x + " points.";
                    break;
                case subType.c:
                    retVal = "Score " + quest.x + " points at top speed in One race.";
                    break;
                case subType.d:
                    retVal = "Score " + quest.x + " points at top speed.";
                    break;
                case subType.e:
                    retVal = "Score " + quest.x + " points at top speed in wrong lane in One race";
                    break;
                case subType.f:
                    retVal = "Score " + quest.x + " points at top speed in wrong lane.";
                    break;

                default:
                    break;
            }
            break;
        default:
			retVal = string.Empty;
			break;
		}

		return retVal;
	}

	// Resolves the quest type
	public int ResolveQuestType(questType quest)
	{
		// Returns 1 to 4 for the four quest types and -1 for any other value.
		int retVal;
		switch (quest)
		{
		case questType.Distance:
			retVal = 1;
			break;
		case questType.Time:
			retVal = 2;
			break;
		case questType.Overtakes:
			retVal = 3;
			break;
        case questType.Score:
            retVal = 4;
            break;
		default:
			retVal = -1;
			break;
		}
		return retVal;
	}

	/// <summary>
	/// Keeps the derived counters that the Check methods read, using three conditions:
	/// CarController.wrongLane, currSpeed at or above minTopSpeed, and both together. Each
	/// condition accumulates time while it holds and measures distance or score as segments: at the
	/// start of a run the current value is recorded, during the run the gain since then is added to
	/// what earlier runs banked, and when the run ends the result is banked.
	/// </summary>
	void RunningStats()
	{
		if (CarController.wrongLane)
		{
			wrongLaneTimeTotal += Time.deltaTime;
			// Recording the distance only on the first frame of the run keeps the base fixed for
			// the whole run.
			if (!WLcheckpoint)
			{
				WLInDistance = CarController.distance;
				WLcheckpoint = true;
			}
			// Example: a run from 1000 to 1300 gives 300, which is banked on leaving; a new run
			// entered at 2000 reads 2100 - 2000 + 300 = 400 at distance 2100.
			distanceInWronLaneCurr = CarController.distance - WLInDistance + distanceInWronLaneLast;
			distanceInWronLaneTotal = CarController.distance - WLInDistance + distanceInWronLaneLastTotal;
		}
		else 
		{
			// Banking on every frame outside the run keeps Last equal to the latest value, so the
			// next run continues from it.
			distanceInWronLaneLast = distanceInWronLaneCurr;
    		distanceInWronLaneLastTotal = distanceInWronLaneTotal;
			WLcheckpoint = false;
		}

		// The top-speed block uses the same banking for distance and for score, with the score
		// base taken from finalScore.
		if (CarController.currSpeed >= CarController.minTopSpeed)
		{
			topSpeedTimeTotal += Time.deltaTime;
	        if (!TScheckpoint) {
	            TSInDistance = CarController.distance;
                TSinScore = CarController.finalScore;
	            TScheckpoint = true;
	        }
	        distanceAtTopSpeedCurr = CarController.distance - TSInDistance + distanceAtTopSpeedLast;
	        distanceAtTopSpeedTotal = CarController.distance - TSInDistance + distanceAtTopSpeedLastTotal;

            // Example: entering the run at score 100 with 50 banked, a score of 180 gives 180 -
            // 100 + 50 = 130.
            ScoreAtTS = CarController.finalScore - TSinScore + ScoreAtTSPrev;
            ScoreAtTStotal = CarController.finalScore - TSinScore + ScoreAtTStotalPrev;
        }
		else 
		{
			distanceAtTopSpeedLast = distanceAtTopSpeedCurr;
		    distanceAtTopSpeedLastTotal = distanceAtTopSpeedTotal;
            ScoreAtTSPrev = ScoreAtTS;
            ScoreAtTStotalPrev = ScoreAtTStotal;
		    TScheckpoint = false;
		}

        // Runs only while both conditions hold; time is added to the per-race and the total
        // counters, while distance is kept per race only.
        if (CarController.wrongLane && CarController.currSpeed >= CarController.minTopSpeed)
        {
        	topSpeedInWLTime += Time.deltaTime;
			topSpeedInWLTimeTotal += Time.deltaTime;
			if (!WLandTScheckpoint) 
			{
				WLandTScheckpoint = true;
				WLandTSinDis = CarController.distance;
                TSinWLScore = CarController.finalScore;
			}
			TSandWLDistance = CarController.distance - WLandTSinDis + TSandWLDistanceLast;

            ScoreAtTSinWL = CarController.finalScore - TSinWLScore + ScoreAtTSinWLPrev;
            ScoreAtTSinWLTotal = CarController.finalScore - TSinWLScore + ScoreAtTSinWLTotalPrev;
        }
		else 
		{
			// Leaving either condition banks the combined distance and scores so the next combined
			// run continues from them.
			TSandWLDistanceLast = TSandWLDistance;
            ScoreAtTSinWLPrev = ScoreAtTSinWL;
            ScoreAtTSinWLTotalPrev = ScoreAtTSinWLTotal;
			WLandTScheckpoint = false;
		}
    }

}
