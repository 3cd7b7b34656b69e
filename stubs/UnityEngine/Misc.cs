// Stand-in for the engine's small services: frame time, input set by the host, saved preferences, the
// application and screen, the log, cameras with a simple perspective projection, and web requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		internal static KeyCode keyDown;
		internal static Touch[] touches = new Touch[0];
		public static Vector3 acceleration { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	// Kept in a JSON file, so a later run reads what an earlier one wrote. The file is the one named by the
	// environment variable PLAYERPREFS_PATH, else playerprefs.json in the working folder.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json"; } }

		static Store Data
		{
			get
			{
				if (store == null) store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}

		internal static void Reload() { store = null; }
		static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }

		public static int GetInt(string key) { int v; return Data.Ints.TryGetValue(key, out v) ? v : 0; }
		public static float GetFloat(string key) { float v; return Data.Floats.TryGetValue(key, out v) ? v : 0; }
		public static string GetString(string key) { string v; return Data.Strings.TryGetValue(key, out v) ? v : ""; }
		public static void SetInt(string key, int value) { Data.Ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Data.Floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Data.Strings[key] = value; Save(); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void OpenURL(string url) { Debug.Log("[open url] " + url); }

		public static void Quit()
		{
			Debug.Log("[application] quit");
			EngineHost.quitRequested = true;
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }
	public static class Screen { public static int sleepTimeout { get; set; } }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	// Projects onto a 1280 x 800 screen with a 60 degree vertical field of view.
	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float depth;
		public float farClipPlane = 1000;
		public int cullingMask = -1;
		const float Width = 1280, Height = 800;
		static readonly float focal = Height / 2 / Mathf.Tan(30 * Mathf.Deg2Rad);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.activeInHierarchy && go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Width / 2 + p.x / p.z * focal, Height / 2 + p.y / p.z * focal, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 dir = new Vector3((position.x - Width / 2) / focal, (position.y - Height / 2) / focal, 1);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	// A real HTTP(S) GET, done when the answer or the error arrives. Images are not decoded here: the
	// texture takes the size a PNG header gives.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		byte[] bytes;
		string failure;
		volatile bool done;

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage answer = await client.GetAsync(url);
					if (!answer.IsSuccessStatusCode) failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
					bytes = await answer.Content.ReadAsByteArrayAsync();
				}
				catch (Exception e) { failure = e.Message; }
				done = true;
			});
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(8, 8);
				LoadImageIntoTexture(tex);
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return;
			tex.width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
			tex.height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
		}

		public void Dispose() { }
	}
}

namespace UnityEngine.SceneManagement
{
	// Scenes are built from what the host registered: LoadScene at the end of this frame, LoadSceneAsync at
	// the end of the next one, as a load in the background.
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Load(sceneBuildIndex, 0); }
		public static void LoadSceneAsync(int sceneBuildIndex) { Load(sceneBuildIndex, 1); }

		static void Load(int index, int frames)
		{
			EngineHost.pendingScene = index;
			EngineHost.pendingFrame = Engine.frame + frames;
		}
	}
}
