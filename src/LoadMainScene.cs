/*
 * Shows the splash image for two seconds, then hides it, reveals four disclaimer texts and starts
 * loading scene index 1 in the background.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#region Class LoadMainScene
/// <summary>
/// Load main scene.
/// </summary>
public class LoadMainScene : MonoBehaviour {
	public Image splashScreen;
	public Text Disclaimer1;
	public Text Disclaimer2;
	public Text Disclaimer3;
	public Text Disclaimer4;
	void Start () {
		Disclaimer1.enabled = false;
		Disclaimer2.enabled = false;
		Disclaimer3.enabled = false;
		Disclaimer4.enabled = false;
		// Invoke finds the method by its name string, so renaming ShowDisclaimer silently stops
		// the switch.
		Invoke ("ShowDisclaimer", 2f);
	}

	void ShowDisclaimer () {
		splashScreen.enabled = false;
		Disclaimer1.enabled = true;
		Disclaimer2.enabled = true;
		Disclaimer3.enabled = true;
		Disclaimer4.enabled = true;
		SceneManager.LoadSceneAsync (1);
	}
}
#endregion
