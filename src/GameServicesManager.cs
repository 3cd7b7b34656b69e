/*
 * Connects the game to Google Play Games services. It signs in silently, unlocks achievements by
 * ID, submits scores to two leaderboards and opens the native achievement and leaderboard screens.
 * When authentication succeeds, it reads the local player's info. It stores the name in the static
 * profileName and downloads the avatar into the static profilePicture, so any script can read them
 * without holding this component.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class GameServicesManager : MonoBehaviour
{

    GPGPlayerInfo playerInfo;
    public static Sprite profilePicture;
    public static string profileName;

    void OnEnable()
    {

        // Listen to all important events to be notified of changes
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
        GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
        GPGManager.finishedSharingEvent += finishedSharingEvent;
    }


    void OnDisable()
    {
        // Remove all event handlers
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
        GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
        GPGManager.finishedSharingEvent -= finishedSharingEvent;
    }

    #region event listeners

    /// <summary>
    /// Player info is fetched only after sign-in succeeds, so profileName and profilePicture stay
    /// unset until then.
    /// </summary>
    void authenticationSucceededEvent(string param)
    {
        GetPlayerInfo();
        Debug.Log("authenticationSucceededEvent: " + param);
    }


    void authenticationFailedEvent(string error)
    {
        Debug.Log("authenticationFailedEvent: " + error);
    }


    void unlockAchievementFailedEvent(string achievementId, string error)
    {
        Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
    }

    void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
    {
        Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
    }


    void finishedSharingEvent(string param)
    {
        Debug.Log("finishedSharingEvent: " + param);
    }


    void loadPlayerCompletedEvent(GPGPlayerInfo PlayerInfo, string param)
    {
        Debug.Log("loadPlayerCompletedEvent-1: " + PlayerInfo);
        Debug.Log("loadPlayerCompletedEvent-2: " + param);
    }

    #endregion


    /// <summary>
    /// Initialization consists only of a silent sign-in attempt, so no sign-in screen is shown.
    /// </summary>
    public void Initialize()
    {
        SignIn();
    }

    public void SignOut()
    {
        if (PlayGameServices.isSignedIn())
        {
            PlayGameServices.signOut();
        }
    }

    public void SignIn()
    {
        PlayGameServices.attemptSilentAuthentication();

    }

    /// <summary>
    /// Each Unlock method sends one fixed achievement ID with true as the second argument. Results
    /// arrive through unlockAchievementSucceededEvent and unlockAchievementFailedEvent, which only
    /// log them.
    /// </summary>
    public void UnlockFullScore()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_FULLSCORE_ID", true);
    }

    public void UnlockHobbyist()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_HOBBYIST_ID", true);
    }

    public void UnlockTourist()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_TOURIST_ID", true);
    }

    public void UnlockDaredevil()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_DAREDEVIL_ID", true);
    }

    public void UnlockCollector()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_COLLECTOR_ID", true);
    }

    public void UnlockTraveller()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_TRAVELLER_ID", true);
    }

    public void UnlockFearless()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_FEARLESS_ID", true);
    }

    public void UnlockGlobeTrotter()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_GLOBETROTTER_ID", true);
    }

    public void UnlockMillionaire()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_MILLIONAIRE_ID", true);
    }

    public void UnlockChampion()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_CHAMPION_ID", true);
    }


    /// <summary>
    /// Both score methods send the score with an empty tag string.
    /// </summary>
    public void OneWayHighScore(int score)
    {
        PlayGameServices.submitScore("YOUR_LEADERBOARD_ONEWAY_HIGHSCORE_ID", score, string.Empty);
    }

    public void TwoWayHighScore(int score)
    {
        PlayGameServices.submitScore("YOUR_LEADERBOARD_TWOWAY_HIGHSCORE_ID", score, string.Empty);
    }

    /// <summary>
    /// When signed out, this only starts a silent sign-in and shows nothing. The caller has to
    /// invoke it again once signed in to open the screen.
    /// </summary>
    public void ShowAchievement()
    {
        if (!PlayGameServices.isSignedIn())
        {
            PlayGameServices.attemptSilentAuthentication();
        }
        else
        {
            PlayGameServices.showAchievements();
        }
    }
    public void ShowLeaderboard()
    {
        if (!PlayGameServices.isSignedIn())
        {
            PlayGameServices.attemptSilentAuthentication();
        }
        else
        {
            PlayGameServices.showLeaderboards();
        }
    }

    void GetPlayerInfo()
    {
        playerInfo = PlayGameServices.getLocalPlayerInfo();
        Utils.logObject(playerInfo);

        profileName = playerInfo.name;
        StartCoroutine(LoadImage(playerInfo.avatarUrl));
    }

    /// <summary>
    /// Polls the WWW request once a frame until it finishes. On success it builds a Sprite covering
    /// the whole texture with a centred pivot. On error it logs the error and leaves profilePicture
    /// as it was. The request is disposed in both cases.
    /// </summary>
    IEnumerator LoadImage(string url)
    {
        var www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;
        }
        if (www.error == null)
        {
            Texture2D texture = www.texture;
            profilePicture = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            Debug.Log("Error downloading image: " + www.error);
        }
        www.Dispose();
    }

}
