/*
 * Keeps the player's saved progress and settings in PlayerPrefs. Mode, level and car unlock flags
 * and per-car upgrade digits are held in memory as digit strings. WakeUp creates the codec and
 * builders and loads them, decrypting stored values with the salt, so it must run before
 * Initialize or any unlock or upgrade accessor. The builders are written back encrypted when the
 * app pauses or the component is disabled. Coins, high scores and the premium flag are encrypted
 * and read or written on each call, while settings and the quest index are plain ints.
 */
using UnityEngine;
using System.Text;

public class Preferences:MonoBehaviour{

	public delegate void OnAllQuestOverListener();
	/// <summary>
	/// Static, so every listener shares it regardless of which instance raises it.
	/// </summary>
	public static event OnAllQuestOverListener onAllQuestOverListener;
	
	private EnDec codec;
	/// <summary>
	/// In these three strings, position i is one item and '0' means locked; any other character
	/// counts as unlocked.
	/// </summary>
	private StringBuilder modeState;
	private StringBuilder levelState;
	private StringBuilder carState;
	/// <summary>
	/// Each character is one decimal digit, read by GetCarUpgradeType as that car's upgrade type.
	/// </summary>
	private StringBuilder upgradeState;
	private string salt="SALT_PLACEHOLDER";
	
	public void AllQuestsCompleted(){
		// An event with no subscribers is null, so invoking it without this check would throw.
		if(Preferences.onAllQuestOverListener!=null)
			Preferences.onAllQuestOverListener();
	}
	
	public void WakeUp(){
		codec=new EnDec();
		// Fresh builders are needed because GetPreferences only appends; reusing the old ones
		// would double the stored strings.
		modeState=new StringBuilder();
		levelState=new StringBuilder();
		carState=new StringBuilder();
		upgradeState=new StringBuilder();
		GetPreferences();
	}
	
	public void Initialize(){
		// carState is only appended here, never replaced. So Initialize must run after WakeUp.
		// When progress was loaded from storage and newDefault is still 0, this adds 13 locked car
		// slots to the end once, and sets newDefault.
		if(PlayerPrefs.GetInt("newDefault")==0){
			carState.Append("0000000000000");
			PlayerPrefs.SetInt("newDefault",1);
		}
		// GetInt returns 0 for a missing key, so this branch runs only until "Default" has been
		// set. SetHighScore here seeds only the key for the current mode.
		if(PlayerPrefs.GetInt("Default")==0){
			SetQualityType(1);
			PlayerPrefs.SetInt("Default",1);
			SetCoinBalance(0);
			SetCurrentQuestIndex(0);
			SetHighScore(0);
			SetMusicState(1);
			SetSfxState(1);
		}
	}
	
	//Save Preferences on Pause
	void OnApplicationPause(bool pauseStatus){
		// Saves when the app is paused, not when it resumes.
		if(pauseStatus==true)
			SetPreferences();
	}
	
	void OnEnable(){
	}
	
	void OnDisable(){
		this.SetPreferences();
	}
	
	//Decrypt and Update Preferences
	private void GetPreferences(){
		// An empty result means nothing was saved, so a default is used; "100" leaves only the
		// first of three modes unlocked.
		if(PlayerPrefs.GetString("modeState")==string.Empty)
			modeState.Append("100");
		else
			modeState.Append(codec.Decrypt(PlayerPrefs.GetString("modeState"),salt));
		if(PlayerPrefs.GetString("levelState")==string.Empty)
			levelState.Append("1000");
		else
			levelState.Append(codec.Decrypt(PlayerPrefs.GetString("levelState"),salt));
		if(PlayerPrefs.GetString("carState")==string.Empty){
			carState.Append("10000000000000000000");
			// A fresh install already has its full car string, so Initialize is kept from
			// appending more.
			PlayerPrefs.SetInt("newDefault",1);
		}else{
		 	carState.Append(codec.Decrypt(PlayerPrefs.GetString("carState"),salt));
		}
		if(PlayerPrefs.GetString("upgradeState")==string.Empty)
			upgradeState.Append("0000000");
		else
			upgradeState.Append(codec.Decrypt(PlayerPrefs.GetString("upgradeState"),salt));
	}
	
	//Encrypt and Save Updated Preferences
	private void SetPreferences(){
		PlayerPrefs.SetString("modeState",codec.Encrypt(modeState.ToString(),salt));
		PlayerPrefs.SetString("levelState",codec.Encrypt(levelState.ToString(),salt));
		PlayerPrefs.SetString("carState",codec.Encrypt(carState.ToString(),salt));
		PlayerPrefs.SetString("upgradeState",codec.Encrypt(upgradeState.ToString(),salt));
	}

	/////////////////////////////////////////////////
	//Functions For Accessing and Modifying Stored Data

	public bool IsPremiumUser(){
		if(PlayerPrefs.GetString("PremiumUser")==string.Empty)
		{
			// A missing flag is stored as encrypted "false"; any decrypted text other than "true"
			// also yields false.
			PlayerPrefs.SetString("PremiumUser",codec.Encrypt("false",salt));
			return false;
		}
		else if(codec.Decrypt(PlayerPrefs.GetString("PremiumUser"),salt)=="false")
			return false;
		else if(codec.Decrypt(PlayerPrefs.GetString("PremiumUser"),salt)=="true")
			return true;
		return false;
	}

	public void SetUserPrevilage( string s ){
		PlayerPrefs.SetString("PremiumUser",codec.Encrypt(s,salt));
	}
	
	//Car Specific
	public bool GetCarUnlockState(int index){
		// The index must be below carState.Length or the indexer throws.
		if(carState[index].Equals('0'))
			return false;
		return true;
	}

	public void SetCarUnlockState(int index, bool state){
		// Passing false leaves the slot unchanged. Changes stay in memory until SetPreferences
		// saves them.
		if(state==true)
			carState[index]='1';
	}

	//Level Specific
	public bool GetLevelUnlockState(int index){
		if(levelState[index].Equals('0'))
			return false;
		return true;
	}
	
	public void SetLevelUnlockState(int index, bool state){
		if(state==true)
			levelState[index]='1';
	}

	//Mode Specific
	public bool GetModeUnlockState(int index){
		if(modeState[index].Equals('0'))
			return false;
		return true;
	}
	
	public void SetModeUnlockState(int index, bool state){
		if(state==true)
			modeState[index]='1';
	}
	
	//Upgrades
	public int GetCarUpgradeType(int index){
		// Example: with the default "0000000", every index from 0 to 6 returns 0.
		return int.Parse(upgradeState[index].ToString());
	}

	public void SetCarUpgradeType(int index, int type){
	}

	//High Score Specific
	public void SetHighScore(int Score){		
		// One-way uses the "HighScore" key, and two-way uses "HighScoreTwoWay".
		if(Persistent<DefaultValues>.Instance.mode==DefaultValues.levelmode.oneway)
			PlayerPrefs.SetString("HighScore",codec.Encrypt(Score.ToString(),salt));
		else
			PlayerPrefs.SetString("HighScoreTwoWay",codec.Encrypt(Score.ToString(),salt));
	}
	
	public int GetHighScore(){
		if(Persistent<DefaultValues>.Instance.mode==DefaultValues.levelmode.oneway){
			if(PlayerPrefs.GetString("HighScore")==string.Empty){
				PlayerPrefs.SetString("HighScore",codec.Encrypt("0",salt));
				return 0;
			}
			// int.Parse throws if the decrypted text is not a whole number.
			return int.Parse(codec.Decrypt(PlayerPrefs.GetString("HighScore"),salt));
		}else{
			if(PlayerPrefs.GetString("HighScoreTwoWay")==string.Empty)
			{
				PlayerPrefs.SetString("HighScoreTwoWay",codec.Encrypt("0",salt));
				return 0;
			}
			return int.Parse(codec.Decrypt(PlayerPrefs.GetString("HighScoreTwoWay"),salt));
		}
	}
	
	//Coin Balance Specific
	public void SetCoinBalance(int Coins){		
		PlayerPrefs.SetString("CoinBalance",codec.Encrypt(Coins.ToString(),salt));
	}
	
	public int GetCoinBalance(){
		// A missing balance is seeded as encrypted "0" so later reads can decrypt it.
		if(PlayerPrefs.GetString("CoinBalance")==string.Empty){
			PlayerPrefs.SetString("CoinBalance",codec.Encrypt("0",salt));
			return 0;
		}
		return int.Parse(codec.Decrypt(PlayerPrefs.GetString("CoinBalance"),salt));
	}
	
	public int GetControlType(){
		// Returns 0 when the key was never set.
		return PlayerPrefs.GetInt("Control");
	}

	public void SetControlType(int type){
		PlayerPrefs.SetInt("Control",type);
	}
	
	public int GetMusicState(){
		return PlayerPrefs.GetInt("Music");
	}
	
	public void SetMusicState(int type){
		PlayerPrefs.SetInt("Music",type);
	}
	
	public int GetSfxState(){
		return PlayerPrefs.GetInt("Sfx");
	}
	
	public void SetSfxState(int type){
		PlayerPrefs.SetInt("Sfx",type);
	}
	
	public int GetQualityType(){
		return PlayerPrefs.GetInt("Quality");
	}
	
	public void SetQualityType(int type){
		PlayerPrefs.SetInt("Quality",type);
	}
	
	public int GetCurrentQuestIndex(){
		return PlayerPrefs.GetInt("CurrentQuest");
	}
	
	public void SetCurrentQuestIndex(int index){
		// Example: index 93 raises the event before it is stored, while 92 does not raise it.
		if(index > 92)
			AllQuestsCompleted();
		PlayerPrefs.SetInt("CurrentQuest",index);
	}
}
