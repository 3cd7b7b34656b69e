// Stand-in for the engine's asset and device holders: renderers, materials, textures, sprites, fonts, sound, lightmaps, Java bridge, inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;

		public Material material
		{
			get { if (mat == null) mat = new Material(); return mat; }
			set { mat = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Shader shader;
		public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public readonly Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

		public Texture mainTexture
		{
			get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; }
			set { textures["_MainTex"] = value; }
		}

		public void SetTexture(string name, Texture tex) { textures[name] = tex; }
		public void SetMatrix(string name, Matrix4x4 m) { matrices[name] = m; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// The stub gives a new Shader for any name, whereas Unity returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Texture : Object
	{
		// Settable so that loading an image can resize the texture.
		public int width { get; set; }
		public int height { get; set; }
	}

	public enum TextureFormat { ETC_RGB4 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot argument is ignored and not stored, whereas a Unity sprite keeps its
			// pivot.
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			return s;
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return Create(texture, rect, pivot);
		}
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		// A blank placeholder clip lasts one second.
		public float length = 1f;
		public AudioClip() { }
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	// No sound device: only whether it plays is kept; a clip that does not loop ends after its length.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake;
		public float pitch = 1f;
		public float volume = 1f;
		public AudioRolloffMode rolloffMode;
		bool playing;

		public bool isPlaying { get { return playing; } }
		bool paused;
		float left;
		public void Play() { playing = true; paused = false; left = clip == null ? 0f : clip.length; }

		void Update()
		{
			if (playing && !loop && (left -= Time.unscaledDeltaTime) <= 0f) playing = false;
		}

		public void Stop() { playing = paused = false; }
		public void Pause() { paused = playing; playing = false; }
		// Only a source that was paused while playing plays on.
		public void UnPause() { playing = playing || paused; paused = false; }
	}

	/// <summary>
	/// Load returns null for every path in the stub, whereas Unity returns the asset stored under a
	/// Resources folder.
	/// </summary>
	public static class Resources
	{
		// No assets here.
		public static Object Load(string path, Type type) { return null; }
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps;
	}

	public class AndroidJavaObject
	{
		/// <summary>
		/// Every member here throws at once, whereas on Android Unity creates and calls the Java
		/// object.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("no Java VM here"); }
		public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException("no Java VM here"); }
		public T GetStatic<T>(string fieldName) { throw new NotSupportedException("no Java VM here"); }
		public T CallStatic<T>(string methodName, params object[] args) { throw new NotSupportedException("no Java VM here"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class GUILayer : Behaviour { }

	public class FlareLayer : Behaviour { }

	public class Canvas : Behaviour { }

	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }
}
