/*
 * Fetches a campaign list from a server, shows one campaign's image on a 3D quad and reacts to
 * taps on that quad or its close button. Start, and GetPromoAssets on its first call, run
 * LoadAdData, which sends an MD5 hash of the request type joined to privateKey and, on a reply of
 * at least three lines, replaces names, bundleIds and imageurls. GetPromoAssets builds the quads
 * once and returns the same quad on later calls. ShowCrossPromoBanner picks a campaign and starts
 * LoadAdGraphics, whose MeshRenderer overload writes the image into the quad's material, sets
 * isCrossPromoReady and raises onInterstitialLoadListener. RaycastHitListener, subscribed only
 * while enabled, matches colliders by tag.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;


public class CrossPromoAssets: MonoBehaviour {

	private string serverUrl = "https://www.promo-server.example/server/scripts/GetAdvertisement.php?";
	public string bannerPath = "https://www.promo-server.example/server/assets/banners/";
	private string interstitialPath = "https://www.promo-server.example/server/assets/interstitials/";
	private string closeTag = "closeTag";
	private string interstitialTag = "interstitial";
	private string privateKey = "YOUR_PRIVATE_KEY";

	private GameObject interstitialQuad;
	private GameObject closeQuad;

	private GUIBaseClass GuiBaseClass;
	private SkinManager skin;
	private MeshRenderer mr;
	private float width;
	private float height;

	/// <summary>
	/// Chosen by RequestCrossPromoBanner or RequestCrossPromoInterstitial;
	/// GetCrossPromoInterstitial reads it to pick bannerPath or interstitialPath.
	/// </summary>
	private adtypes currentAdType;
	/// <summary>
	/// Cleared by both request methods and on the first GetPromoAssets call; set to true only after
	/// the MeshRenderer overload of LoadAdGraphics downloads an image.
	/// </summary>
	private bool isCrossPromoReady;
	/// <summary>
	/// Index into bundleIds for the store link; only the Android branch of
	/// GetCrossPromoInterstitial sets it, so elsewhere it keeps its default of 0.
	/// </summary>
	private int shownCampaign;

	public delegate void OnCrossPromoListener();
	public static event OnCrossPromoListener onInterstitialLoadListener;

	[TooltipAttribute("Names of campaign")]
	public string[] names;
	[TooltipAttribute("Bundle Id of campaign")]
	public string[] bundleIds;
	[TooltipAttribute("imageurl of campaign")]
	public string[] imageurls;

	enum adtypes{banner,interstitial};

	/// <summary>
	/// Raises the event only when something has subscribed, since invoking a null event throws.
	/// </summary>
	void OnInterstitialLoadListener(){
		if (onInterstitialLoadListener != null) {
			onInterstitialLoadListener();
		}
	}

	void Start () {

		StartCoroutine(LoadAdData());
	}

	void OnEnable(){
		GUIBaseClass.onRaycastHitListener += RaycastHitListener;

	}
	
	void OnDisable(){
		GUIBaseClass.onRaycastHitListener -= RaycastHitListener;
	}
	
	void RaycastHitListener(Collider col){
		
		// The tags set in createInterstitialScreen choose the action. Tapping the image opens the
		// store page of the campaign whose image was loaded.
		if (col.tag == interstitialTag) {
			
			Application.OpenURL("https://play.google.com/store/apps/details?id="+bundleIds[shownCampaign]);
		}
		if (col.tag == closeTag) {
			
			Persistent<GameManager>.Instance.BackButtonListener();
		}
	}
	public bool IsCrossPromoReady(){
		return isCrossPromoReady;
	}


	public GameObject GetPromoAssets(GUIBaseClass guiBC, SkinManager s){
		print ("get promo assets");

		// A null quad marks the first call, so references, sizes and the quads are set up once and
		// reused afterwards.
		if (interstitialQuad == null){

			GuiBaseClass = guiBC;
			skin = s;			
			
			width = skin.width;
			height = skin.height;
			
			// Sets the ad type to interstitial, so a later ShowCrossPromoBanner loads from
			// interstitialPath unless RequestCrossPromoBanner runs in between.
			RequestCrossPromoInterstitial();
			createInterstitialScreen();
			isCrossPromoReady = false;
			StartCoroutine(LoadAdData());
		}

		interstitialQuad.SetActive(true);
		interstitialQuad.transform.SetAsLastSibling();

		// Only once an image has loaded does iTween turn the quad from its starting rotation back
		// to zero over 2 seconds.
		if(isCrossPromoReady)
			iTween.RotateTo(interstitialQuad,new Vector3(0,0,0),2);
		print ("get promo assets");
		return interstitialQuad;
	}

	private  void createInterstitialScreen (){
		
		// The quad is scaled to 1.25% of the skin size, e.g. a 1280 by 720 skin gives 16 by 9
		// units.
		interstitialQuad = GuiBaseClass.CreateQuad(new Vector3(skin.width*0.0125f,skin.height*0.0125f,1f));
		closeQuad = GuiBaseClass.CreateQuad(new Vector3(1,1,1),new Vector3(7.6f,4.5f,10.9f));

		// Parenting makes the close button move and turn with the interstitial quad.
		closeQuad.transform.parent = interstitialQuad.transform;

		interstitialQuad.transform.localRotation = new Quaternion (0,180.0f,0,0);
		
		MeshRenderer renderer = closeQuad.GetComponent<MeshRenderer>();
		Shader shader = Shader.Find("Unlit/Transparent");

		renderer.material.shader = shader;
		renderer.material.SetTexture("_MainTex", skin.cButton);

		mr = interstitialQuad.GetComponent<MeshRenderer>();	

		// RaycastHitListener compares these tags to tell a tap on the image from a tap on the
		// close button.
		interstitialQuad.gameObject.tag = interstitialTag;
		closeQuad.gameObject.tag = closeTag;
	}



	public void RequestCrossPromoBanner(){
		isCrossPromoReady = false;
		currentAdType = adtypes.banner;
		
	}

	public void RequestCrossPromoInterstitial(){
		isCrossPromoReady = false;

		currentAdType = adtypes.interstitial;
		
	}

	public void ShowCrossPromoBanner(){

		GetCrossPromoInterstitial();
	}

	private void GetCrossPromoInterstitial(){

		string path_to_server = string.Empty;

		
		// On Android this picks the first campaign whose app is not installed, elsewhere the first
		// campaign. bundleIds and imageurls are matched by index, so imageurls must be at least as long.
		if (Application.platform == RuntimePlatform.Android) {
			
			// GetInstalledGames calls Android Java classes, which is why this check sits only in
			// the Android branch.
			for(int i=0;i<bundleIds.Length;i++){
				
				if(!GetInstalledGames(bundleIds[i])){
					
					if(currentAdType == adtypes.banner){
						
						path_to_server = bannerPath+imageurls[i];
					}
					if(currentAdType == adtypes.interstitial){
						
						path_to_server = interstitialPath+imageurls[i];
					}
					shownCampaign = i;
					StartCoroutine(LoadAdGraphics(mr,path_to_server,400,400));
					break;
				}
			}
		} else {
			// The loop breaks after its first pass, so only index 0 is used; with an empty
			// bundleIds nothing loads.
			for(int i=0;i<bundleIds.Length;i++){
			
				if(currentAdType == adtypes.banner){
				
					path_to_server = bannerPath+imageurls[i];
				}
				if(currentAdType == adtypes.interstitial){
				
					path_to_server = interstitialPath+imageurls[i];
				}
				StartCoroutine(LoadAdGraphics(mr,path_to_server,400,400));
				break;

			}
		}

	}

	IEnumerator LoadAdData(){

		int type = 0;
		// The request type 0 is joined to the key before hashing, e.g. Md5Sum("0" + privateKey),
		// and sent beside type in the query.
		string hash = Md5Sum (type + privateKey);

		Debug.Log("type:" + serverUrl + "type=" + type);

		WWW adDataRequest = new WWW(serverUrl + "type=" + type + "&hash=" + hash);

		// Yielding the WWW suspends the coroutine until the download finishes or fails.
		yield return adDataRequest;

		if (adDataRequest.error != null) {

			Debug.Log ("server is not reachable");

		} else {

			// Expects three lines: names, bundle ids and image paths, each split by tabs. Blank
			// lines are dropped. With fewer than three lines the Inspector values stay.
			string[] textlist = adDataRequest.text.Split (new string[]{"\n"}, StringSplitOptions.RemoveEmptyEntries);
			if (textlist.Length >= 3) {
			
				string[] name = textlist[0].Split (new string[]{"\t"}, StringSplitOptions.RemoveEmptyEntries);
				string[] appid = textlist[1].Split (new string[]{"\t"}, StringSplitOptions.RemoveEmptyEntries);
				string[] imagespath = textlist[2].Split (new string[]{"\t"}, StringSplitOptions.RemoveEmptyEntries);


				// Each line is copied into a fresh array of its own length, so the three arrays
				// can differ in length.
				names = new string[name.Length];
				for(int i=0;i<name.Length;i++){
					names[i] = name[i];
				}

				bundleIds = new string[appid.Length];
				for(int i=0;i<appid.Length;i++){
					bundleIds[i] = appid[i];
				}

				imageurls =new string[imagespath.Length];			
				for(int i=0;i<imagespath.Length;i++){
					imageurls[i] = imagespath[i];
				}
			}

		}

		// Dispose runs on both the error and success paths.
		adDataRequest.Dispose();
		adDataRequest = null;

	}


	
	public IEnumerator LoadAdGraphics(Image img,string ImageUrl,int width,int height){

		WWW tex = new WWW(ImageUrl);

		yield return tex;

		if (tex.error != null) {
			
			Debug.Log ("server is not reachable");
			
		} else {

			// The sprite takes a fixed 128 by 128 rect from the texture's bottom-left corner,
			// centred pivot, 100 pixels per unit, whatever width and height were passed.
			img.sprite = Sprite.Create (tex.texture,new Rect (new Vector2(0,0),new Vector2(128,128)),new Vector2 (0.5f, 0.5f),100);
		}

		tex.Dispose ();
		tex = null;
	}
	public IEnumerator LoadAdGraphics(MeshRenderer mr,string ImageUrl,int width,int height){

		WWW tex = new WWW(ImageUrl);

		yield return tex;

		if (tex.error != null) {
			
			Debug.Log ("server is not reachable");
			
		} else {
			
			// A new width by height texture (400 by 400 from the caller) is made, and
			// LoadImageIntoTexture then replaces its contents with the downloaded image.
			mr.material.mainTexture = new Texture2D(width,height,TextureFormat.ETC_RGB4,false);
			tex.LoadImageIntoTexture (mr.material.mainTexture as Texture2D);

			// A failed download leaves isCrossPromoReady false and raises no event.
			isCrossPromoReady = true;
			
			OnInterstitialLoadListener();
		}

		tex.Dispose ();
		tex = null;
	}

	/// <summary>
	/// Each hash byte becomes two lowercase hex digits, e.g. 10 gives "0a"; MD5's 16 bytes give 32
	/// characters, so the final PadLeft adds nothing.
	/// </summary>
	private string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; ++i) {
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}


	/// <summary>
	/// Reads the android_id secure setting through the current activity's content resolver; works
	/// only on Android.
	/// </summary>
	public string GetDeviceID(){
		
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		string deviceId = secure.CallStatic<string>("getString", contentResolver, "android_id");
		return deviceId;
	}
	
	/// <summary>
	/// Returns true when the package manager has a launch intent for the bundle id; a thrown
	/// exception or null counts as not installed, making that campaign eligible.
	/// </summary>
	bool GetInstalledGames(string bundleID){
		
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		
		AndroidJavaObject launchIntent = null;
		
		try {
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);
		} catch (Exception) {
			return false;
		}
		if (launchIntent==null) return false;
		
		return true;
	}

	public string[] GetTestDevices(){
		
		// Six slots are made but index 1 is never assigned, so it holds null; the others hold
		// uppercased MD5 hex strings.
		string[] devicesIds = new string[6];
		
		devicesIds[0]=Md5Sum("57025e6f8da65401").ToUpper();
		devicesIds[2]=Md5Sum("701fa504121418a7").ToUpper();
		devicesIds[3]=Md5Sum("dcb9a4781c58c8ed").ToUpper();
		devicesIds[4]=Md5Sum("20085145bb1050aa").ToUpper();
		devicesIds[5]=Md5Sum("c14a4974cdad9acd").ToUpper();
		
		return devicesIds;
	}


}
