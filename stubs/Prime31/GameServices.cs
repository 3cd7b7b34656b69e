// Stand-in for the phone's sign-in and game services plug-in: signs in the local user, keeps achievements and scores in memory.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Prime31 {
	public class GPGPlayerInfo {
		public string name;
		public string avatarUrl;
	}

	// Some events are only subscribed: nothing here raises them.
#pragma warning disable CS0067
	public static class GPGManager {
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<string, bool> unlockAchievementSucceededEvent;
		public static event Action<string, string> unlockAchievementFailedEvent;
		public static event Action<string> finishedSharingEvent;

		internal static void RaiseAuthenticationSucceeded(string param) {
			if (authenticationSucceededEvent != null) authenticationSucceededEvent(param);
		}
		internal static void RaiseUnlockAchievementSucceeded(string id, bool newlyUnlocked) {
			if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(id, newlyUnlocked);
		}
		internal static void RaiseUnlockAchievementFailed(string id, string error) {
			if (unlockAchievementFailedEvent != null) unlockAchievementFailedEvent(id, error);
		}
		internal static void RaiseFinishedSharing(string errorOrNull) {
			if (finishedSharingEvent != null) finishedSharingEvent(errorOrNull);
		}
	}

	public static class PlayGameServices {
		static GPGPlayerInfo player;
		static readonly HashSet<string> achievements = new HashSet<string>();
		static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

		static void Log(string s) { Debug.Log("[game services] " + s); }

		/// <summary>
		/// The stub always succeeds, signing in as the operating system's user name without any
		/// account or network, whereas the real service can fail and then raise
		/// authenticationFailedEvent.
		/// </summary>
		public static void attemptSilentAuthentication() {
			if (player == null)
				player = new GPGPlayerInfo { name = Environment.UserName, avatarUrl = string.Empty };
			Log("signed in as " + player.name);
			EngineHost.Later(() => GPGManager.RaiseAuthenticationSucceeded(player != null ? player.name : null));
		}

		public static void signOut() {
			player = null;
			Log("signed out");
		}

		public static bool isSignedIn() {
			return player != null;
		}

		public static GPGPlayerInfo getLocalPlayerInfo() {
			return player;
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification) {
			if (player == null) {
				Log("achievement " + achievementId + " not unlocked: not signed in");
				EngineHost.Later(() => GPGManager.RaiseUnlockAchievementFailed(achievementId, "not signed in"));
				return;
			}
			bool newlyUnlocked = achievements.Add(achievementId);
			Log("achievement " + achievementId + (newlyUnlocked ? " unlocked" : " already unlocked"));
			EngineHost.Later(() => GPGManager.RaiseUnlockAchievementSucceeded(achievementId, newlyUnlocked));
		}

		public static void submitScore(string leaderboardId, long score, string metadata) {
			if (player == null) {
				Log("score " + score + " for " + leaderboardId + " not submitted: not signed in");
				return;
			}
			long best;
			// Scores and achievements exist only in these in-memory collections for the life of
			// the process, whereas the real service keeps them on its servers.
			if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
				bestScores[leaderboardId] = best = score;
			Log("score " + score + " submitted to " + leaderboardId + ", best " + best);
		}

		/// <summary>
		/// The stub only logs the list, whereas the real call opens the achievements screen.
		/// </summary>
		public static void showAchievements() {
			Log("achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
		}

		public static void showLeaderboards() {
			var lines = new List<string>();
			foreach (var kv in bestScores)
				lines.Add(kv.Key + " " + kv.Value);
			Log("leaderboards: " + (lines.Count == 0 ? "none" : string.Join(", ", lines)));
		}

		public static void showShareDialog(string prefillText, string urlToShare) {
			Log("share: " + prefillText + " " + urlToShare);
			EngineHost.Later(() => GPGManager.RaiseFinishedSharing(null));
		}
	}

	public static class Utils {
		// Prints the object's public fields on one line.
		public static void logObject(object obj) {
			if (obj == null) {
				Debug.Log("[game services] null");
				return;
			}
			var parts = new List<string>();
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				parts.Add(f.Name + ": " + f.GetValue(obj));
			Debug.Log("[game services] " + obj.GetType().Name + " { " + string.Join(", ", parts) + " }");
		}
	}
}
