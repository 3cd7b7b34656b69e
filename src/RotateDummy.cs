/*
 * Each RotateCube call toggles the X rotation between 90 and 0 degrees, animated by iTween over
 * half a second.
 */
using UnityEngine;

public class RotateDummy : MonoBehaviour {

	bool once;
	// Use this for initialization
	void Start () {
		once = false;
	}
	
	public void RotateCube () {
		float z;
		if (once) {
			z = 0f;
			once = false;
		} else {
			z = 90f;
			once = true;
		}

		iTween.RotateTo(gameObject, iTween.Hash ("name", "accelerateAnim","x", z, "easetype", iTween.EaseType.easeOutBack, "time",0.5f));
	}
}
