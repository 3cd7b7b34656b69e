/*
 * Builds the game's two scenes in code and registers them with EngineHost as scenes 0 and 1. Scene
 * 0 is a canvas whose splash image and four disclaimer texts are handed to a LoadMainScene object.
 * Scene 1 makes the camera, the audio sources and one GameManager object that carries every
 * manager and screen. It also fills ObjectPool with car, traffic, city block, background and
 * garage templates, all kept under an inactive Prefabs holder. The order of the AddComponent calls
 * and SetActive switches decides which components wake first, so reordering lines can change what
 * a component finds when it wakes.
 */
using ElvaVo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code as the engine would load them. Art and sound are blank placeholders; the
/// numbers are the inspector values.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// This only registers the builders; each one runs when EngineHost loads its scene number.
		EngineHost.RegisterScene(0, BuildSplash);
		EngineHost.RegisterScene(1, BuildGame);
	}

	/// <summary>
	/// The RectTransform is passed to the constructor so that it becomes the object's transform,
	/// and SetParent with false keeps the zero local position, which places the object at its
	/// parent's origin.
	/// </summary>
	static T UI<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	static void BuildSplash()
	{
		GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		// The loader is added to an active object, so the engine wakes it before the image and
		// disclaimer fields below are filled in.
		LoadMainScene loader = new GameObject("LoadMainScene").AddComponent<LoadMainScene>();
		loader.splashScreen = UI<Image>("SplashImage", canvas.transform);
		Text[] lines = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			lines[i] = UI<Text>("Disclaimer" + (i + 1), canvas.transform);
			lines[i].text = "Disclaimer " + (i + 1);
		}
		loader.Disclaimer1 = lines[0];
		loader.Disclaimer2 = lines[1];
		loader.Disclaimer3 = lines[2];
		loader.Disclaimer4 = lines[3];
	}

	static GameObject Part(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static Transform PlayerCar(int index, Transform holder)
	{
		// The car is built under the inactive Prefabs holder, so none of its components wake here.
		GameObject car = Part("Car" + index, holder);
		Part("Body", car.transform).AddComponent<MeshRenderer>();
		CarController cc = car.AddComponent<CarController>();
		// Body is child 0 because it is the first Part added under the car; adding another child
		// before it would change what vehicleBody points at.
		cc.vehicleBody = car.transform.GetChild(0);
		cc.vehicleWheels = new Transform[4];
		for (int w = 0; w < 4; w++) cc.vehicleWheels[w] = Part("Wheel" + (w + 1), car.transform).transform;
		foreach (string part in new[] { "Shadow", "TailLightLeft", "TailLightRight", "GarageSmokeLeft", "GarageSmokeRight" }) Part(part, car.transform);
		cc.turnSpeed = 2;
		cc.wheelSpeed = 500;
		cc.tilt = 1;
		// These are the same side limits as DefaultValues.carSideMovementLimits in BuildGame.
		cc.limits = new float[] { -4.5f, 4.5f };
		return car.transform;
	}

	static Transform TrafficCar(int index, Transform holder)
	{
		GameObject car = Part("Traffic" + index, holder);
		car.AddComponent<BoxCollider>().size = new Vector3(2, 2, 5);
		// This gives children Part0 to Part5, then IndicatorLeft as child 6 and IndicatorRight as
		// child 7.
		for (int i = 0; i < 8; i++) Part(i == 6 ? "IndicatorLeft" : i == 7 ? "IndicatorRight" : "Part" + i, car.transform);
		return car.transform;
	}

	static Transform[] Blocks(CityGenerator.Level level, CityGenerator.Quality quality, Transform holder)
	{
		Transform[] blocks = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// The name joins the enum names and the index, so country, low and 0 give
			// countryBlocklow0.
			GameObject block = Part(level + "Block" + quality + i, holder);
			block.AddComponent<MeshRenderer>();
			CityGenerator generator = block.AddComponent<CityGenerator>();
			generator.level = level;
			generator.quality = quality;
			// Only country blocks get a Blades child, which RotateBlades turns.
			if (level == CityGenerator.Level.country) Part("Blades", block.transform).AddComponent<RotateBlades>();
			blocks[i] = block.transform;
		}
		return blocks;
	}

	static void BuildGame()
	{
		// Prefabs sit under an inactive holder, so only their copies run.
		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		// The camera stays off while its components are added and set, so Camera and CamersFollow
		// wake only at SetActive(true), with the offsets and rotations already in place.
		camera.SetActive(false);
		camera.AddComponent<Camera>();
		CamersFollow follow = camera.AddComponent<CamersFollow>();
		follow.OffectTypes = new[] { new Vector3(0, 3, -7), new Vector3(0, 6, -12) };
		follow.camRotations = new[] { new Vector3(12, 0, 0), new Vector3(20, 0, 0) };
		camera.SetActive(true);

		// The audio sources wake, and so start, before the manager that indexes them.
		GameObject audio = new GameObject("AudioManager");
		string[] sounds = { "engine", "music", "brake", "questComplete", "crash", "closeCall", "click" };
		for (int i = 0; i < sounds.Length; i++)
		{
			BypassAudioSource source = audio.AddComponent<BypassAudioSource>();
			source.m_audioFile = sounds[i];
			source.audioClip = new AudioClip { name = sounds[i] };
			// engine and music (indices 0 and 1) loop; music is the only source of the music type,
			// and the rest are sfx.
			source.m_loop = i < 2;
			source.currSoundType = i == 1 ? BypassAudioSource.soundType.music : BypassAudioSource.soundType.sfx;
		}

		GameObject manager = new GameObject("GameManager");
		manager.SetActive(false);
		// Moving the still-active AudioManager under the inactive manager turns it off until the
		// manager is activated at the end.
		audio.transform.SetParent(manager.transform, false);

		// The singletons wake first: a car's Awake reads DefaultValues while GameManager.Awake builds the pool.
		DefaultValues values = manager.AddComponent<DefaultValues>();
		values.BlockDistance = 100;
		values.reappearDistance = 200;
		values.trafficDistance = new Vector2(50, 300);
		values.carSideMovementLimits = new float[] { -4.5f, 4.5f };
		values.laneChangeTimeRange = new float[] { 3, 8 };
		values.trafficVehicleSpeedLimit = new Vector2(40, 70);
		values.lanePosition = new float[] { -3.9f, -1.3f, 1.3f, 3.9f };
		values.laneWidth = 2.6f;
		values.baseVehicleSpeed = 45;
		values.trafficDistanceOffset = 100;
		values.laneChangeSpeedFactor = 2;
		values.versionNo = "Ver_1.0.0";
		values.currentVersionQuests = 93;
		values.ScoreCap = 1000000;
		values.vehiclesCosts = new[] { 200, 500, 1000, 2000, 4000, 8000, 15000, 30000 };
		values.levelUnlockCost = 300;
		values.modeUnlockCost = 500;

		ObjectPool pool = manager.AddComponent<ObjectPool>();
		pool.playerVehicles = new Transform[9];
		for (int i = 0; i < 9; i++) pool.playerVehicles[i] = PlayerCar(i, prefabs);
		pool.trafficVehicles = new Transform[8];
		for (int i = 0; i < 8; i++) pool.trafficVehicles[i] = TrafficCar(i, prefabs);
		pool.countryBlocksLow = Blocks(CityGenerator.Level.country, CityGenerator.Quality.low, prefabs);
		pool.countryBlocksHigh = Blocks(CityGenerator.Level.country, CityGenerator.Quality.high, prefabs);
		pool.cityBlocksLow = Blocks(CityGenerator.Level.city, CityGenerator.Quality.low, prefabs);
		pool.cityBlocksHigh = Blocks(CityGenerator.Level.city, CityGenerator.Quality.high, prefabs);
		pool.Backgrounds = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject background = Part("Background" + i, prefabs);
			background.AddComponent<MeshRenderer>();
			background.AddComponent<SetCubeMapRotation>();
			pool.Backgrounds[i] = background.transform;
		}
		GameObject garage = Part("Garage", prefabs);
		garage.AddComponent<MeshRenderer>();
		pool.garage = garage.transform;

		manager.AddComponent<HudScreen>();
		manager.AddComponent<PauseScreen>();
		// audioManager is set while the object is still inactive, so the value is in place before
		// GameManager wakes.
		manager.AddComponent<GameManager>().audioManager = audio;
		manager.AddComponent<SkinManager>().font = new[] { new Font("Regular"), new Font("Bold") };
		manager.AddComponent<GUIBaseClass>();
		manager.AddComponent<Preferences>();
		manager.AddComponent<GameServicesManager>();
		manager.AddComponent<HomeScreen>();
		manager.AddComponent<GarageScreen>();

		// 93 quests: distance, close calls, time at speed and score in turn, first per race and then in
		// total, each round a little harder.
		QuestMaster master = manager.AddComponent<QuestMaster>();
		master.questsType = new QuestMaster.questType[93];
		master.questSubTypes = new QuestMaster.subType[93];
		master.targetValues = new Vector2[93];
		master.rewards = new int[93];
		for (int i = 0; i < 93; i++)
		{
			// For example, i = 5 gives round 2, type 1, subtype b, target 20 and reward 200, and i
			// = 92 gives round 24, type 0, subtype b, target 12000 and reward 2400.
			int round = i / 4 + 1;
			master.questsType[i] = (QuestMaster.questType)(i % 4);
			master.questSubTypes[i] = round % 2 == 1 ? QuestMaster.subType.a : QuestMaster.subType.b;
			float[] targets = { 500 * round, 10 * round, 2 + round, 300 * round };
			// The quest type's numeric value picks its target, so targets must list the four types
			// in enum order.
			master.targetValues[i] = new Vector2(targets[(int)master.questsType[i]], 0);
			master.rewards[i] = 100 * round;
		}

		manager.AddComponent<SplashScreen>();
		manager.AddComponent<MoreGamesScreen>();
		manager.AddComponent<QuestsScreen>();
		manager.AddComponent<SettingScreen>();
		manager.AddComponent<LevelSelectionScreen>();
		manager.AddComponent<LevelModeScreen>();
		manager.AddComponent<GameOverScreen>();
		manager.AddComponent<ConfirmationScreen>();
		manager.AddComponent<IAPScreen>();
		CrossPromoAssets promo = manager.AddComponent<CrossPromoAssets>();
		promo.names = new[] { "Truck Rush", "Sky Hopper", "Block Builder" };
		promo.bundleIds = new[] { "com.example.truckrush", "com.example.skyhopper", "com.example.blockbuilder" };
		promo.imageurls = new[] { "truckrush.png", "skyhopper.png", "blockbuilder.png" };
		manager.AddComponent<DialogueBox>();
		manager.AddComponent<InAppManager>();
		manager.AddComponent<AdsManager>().frequency = 2;
		manager.AddComponent<Achievments>();
		// Turning the manager on wakes all of its components and the AudioManager below it;
		// nothing on this object has woken before this line.
		manager.SetActive(true);
	}
}
