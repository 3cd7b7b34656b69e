using UnityEngine;
#region Class Persistent
/// <summary>
/// SIngleton Pattern.
/// </summary>
public class Persistent<T> : MonoBehaviour where T : Component {
	#region Variables
	/// <summary>
	/// The instance.
	/// </summary>
	private static T instance;
	#endregion
	#region Singleton Methodology
	/// <summary>
	/// Gets the manager instance.
	/// </summary>
	/// <value>The instance.</value>
	public static T Instance {
		get {
			// Searches the scene on first access and creates a bare GameObject with T if none
			// exists, so Instance is never null.
			if (instance == null) {
				instance = FindObjectOfType<T> ();
				if (instance == null) {
					GameObject obj = new GameObject ();
					instance = obj.AddComponent<T> ();
				}
			}
			return instance;
		}
	}
	/// <summary>
	/// Checks for existing instance in the hierarchy else destroys the instance of the gameobject allowing single instance of two objects.
	/// </summary>
	public virtual void Awake () {
		if (instance == null) {
			instance = this as T;
		} else if (instance != this) {
			// Destroys the entire duplicate GameObject, not only this component. Nothing here
			// keeps the instance alive across scene loads.
			Destroy (gameObject);
		}
	}
	#endregion
}
#endregion
