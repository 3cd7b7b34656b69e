using UnityEngine;

/// <summary>
/// Road block that asks the pool for the next block when the player reaches its trigger, and hides
/// itself on restart, home or level selection.
/// </summary>
public class CityGenerator : MonoBehaviour 
{
	private const int LayerBlock = 10;
	private Transform currentCityBlock;

	public enum Level
	{
		country,
		city,
		desert,
		beach,
	}
	public enum Quality
	{
		low,
		high,
	}

	public Level level;
	public Quality quality;

	// Use this for initialization
	void Start () 
	{
		gameObject.tag = ("city");
		gameObject.layer = LayerBlock;
		if (GetComponents<BoxCollider> ().Length == 0) 
		{
			gameObject.AddComponent<BoxCollider> ();
			GetComponent<BoxCollider>().isTrigger = true;
			// The trigger sits 45 units behind the block's origin, so the next block is requested
			// while the player is still on this one.
			GetComponent<BoxCollider>().size = new Vector3 (20, 5, 1);
			GetComponent<BoxCollider>().center = new Vector3 (0, 0, -45);
		}
	}

	void OnEnable()
	{
		GameOverScreen.onGameRestartListener += GameOver;
		GameOverScreen.OnHomeListener += GameOver;
		PauseScreen.onGameRestartListener += GameOver;
		PauseScreen.OnHomeListener += GameOver;
		LevelSelectionScreen.onLevelSelectionEnter += GameOver;
	}

	void OnDisable()
	{
		GameOverScreen.onGameRestartListener -= GameOver;
		GameOverScreen.OnHomeListener -= GameOver;
		PauseScreen.onGameRestartListener -= GameOver;
		PauseScreen.OnHomeListener -= GameOver;
		LevelSelectionScreen.onLevelSelectionEnter -= GameOver;
	}
	/*
	 * This method fires if the player reaches anywhere in the colliding distance with the collider.
	 * Then the upcomming cityblock for this level and quality is requested from the object pool.
	 */
	void OnTriggerEnter (Collider col) 
	{
		// Contains is used, so any tag that includes "Player" fires the request.
		if (col.tag.Contains("Player")) 
		{
			Persistent<ObjectPool>.Instance.GetLevelBlockObjectPool((int)level, (int)quality);
		}
	}

	public void GameOver()
	{
		gameObject.SetActive(false);
	}
}
