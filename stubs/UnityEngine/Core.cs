// Stand-in for the Unity engine, not Unity: values, the engine's services and the device, with no rendering.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }

		public static Color LerpUnclamped(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Max(0, Math.Min(1, t)); }
		public static float PingPong(float t, float length) { t %= 2 * length; return t > length ? 2 * length - t : t; }
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	public class HideInInspectorAttribute : Attribute { }

	public enum SystemLanguage { English = 10 }
	public enum KeyCode { Escape = 27 }

	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "quiz");

		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string loadedLevelName { get; internal set; }

		/// <summary>The host may point it at another folder; it is made on first use.</summary>
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(dataPath).FullName; }
			// Unity's persistentDataPath is read-only, while in this stub the host can set it.
			set { dataPath = value; }
		}

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index) { Host.pendingLevel = index; }
		public static void Quit() { Host.quit = true; }
		/// <summary>
		/// Prints the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// A fixed 1/30 s every frame, unlike Unity's measured frame time, so timing is the same on
		/// every run.
		/// </summary>
		public static float deltaTime { get { return 1 / 30f; } }
	}

	public static class Input
	{
		/// <summary>Escape is down for one frame after the host presses back.</summary>
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && Host.escape; }
	}

	public static class Debug
	{
		public static void LogWarning(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		// Nothing is loaded without rendering, so nothing is unloaded.
		public static void UnloadUnusedAssets() { }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The machine name, not a device identifier as in Unity.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	/// <summary>Kept in a file in persistentDataPath, written on Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Only Save writes the file here; Unity also writes prefs when the application quits.
		/// </summary>
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void Save() { File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value)); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}

	/// <summary>Real HTTP. The reply is awaited in the constructor, so the request is done when a coroutine yields it.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false });
		readonly byte[] bytes = new byte[0];

		public string text { get; private set; }
		public string error { get; private set; }
		public Texture2D texture { get { Texture2D t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage reply = form == null ? http.GetAsync(url).Result : http.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				bytes = reply.Content.ReadAsByteArrayAsync().Result;
				if (!reply.IsSuccessStatusCode)
					error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
			text = Encoding.UTF8.GetString(bytes);
		}

		/// <summary>
		/// Does nothing, unlike Unity, where disposing a WWW frees the request.
		/// </summary>
		public void Dispose() { }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	/// <summary>No pixels: width and height come from the PNG's header, and the PNG is kept as it came.</summary>
	public class Texture2D : Texture
	{
		byte[] png;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data)
		{
			// Only PNG is accepted, checked by the letters at bytes 1 to 3; Unity's LoadImage also
			// decodes JPG.
			if (data.Length < 24 || Encoding.ASCII.GetString(data, 1, 3) != "PNG")
				return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			png = data;
			return true;
		}

		/// <summary>
		/// Returns the bytes last loaded, or null if LoadImage never succeeded, where Unity encodes
		/// the current pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return png; }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Canvas : Behaviour { }

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Prints the clip's name instead of playing it.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
	}

	/// <summary>The device's stand-in: Java calls are printed, and what they return is named after the call.</summary>
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string method, params object[] args) { Call<AndroidJavaObject>(method, args); }

		public T Call<T>(string method, params object[] args)
		{
			Console.WriteLine("java " + className + "." + method + "(" + string.Join(", ", args) + ")");
			return Result<T>(method);
		}

		public T GetStatic<T>(string field) { return Result<T>(field); }

		protected T Result<T>(string member)
		{
			string name = className + "." + member;
			return (T)(typeof(T) == typeof(string) ? name : (object)new AndroidJavaObject(name));
		}

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T CallStatic<T>(string method, params object[] args) { return Call<T>(method, args); }
	}
}
