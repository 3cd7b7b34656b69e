using UnityEngine;
using UnityEngine.SceneManagement;
#region Class ScenesManager
/// <summary>
/// Scenes Loading manager.
/// </summary>
public class ScenesManager : Persistent<ScenesManager> {
	/// <summary>
	/// Changes the game type.
	/// </summary>
	public void ChangeLevelMode ()
	{
		// One-way mode loads scene 1 and any other mode loads scene 0, so the build order of
		// scenes decides which mode each scene is.
		if (Persistent<DefaultValues>.Instance.mode == DefaultValues.levelmode.oneway) {
			SceneManager.LoadScene (1);
		} else {
			SceneManager.LoadScene (0);
		}
	}
}
#endregion
