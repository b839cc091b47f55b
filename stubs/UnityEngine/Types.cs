// Stand-in for the Unity engine's value types and services that the scripts call: math, time, input,
// logging, PlayerPrefs, attributes, yield instructions, camera, sound and animation. Not the engine.
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		// equal within a hundred-thousandth, as in Unity
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var toTarget = target - current;
			float distance = toTarget.magnitude;
			return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color white => new Color(1, 1, 1, 1);
		public static Color gray => new Color(.5f, .5f, .5f, 1);
		public static Color grey => gray;
		public static Color green => new Color(0, 1, 0, 1);
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static float Abs(float f) => MathF.Abs(f);
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();
		// both ends included
		public static float Range(float min, float max) => min + s_random.Next((1 << 24) + 1) / (float)(1 << 24) * (max - min);
		public static int Range(int min, int max) => max > min ? s_random.Next(min, max) : min;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// A fixed value here; Unity reports the version set in the project's player settings.
		/// </summary>
		public static string version = "1.0";
		// the stand-in plays the part of the editor's play mode
		public static bool isEditor => true;
	}

	public enum KeyCode { Space, LeftArrow, RightArrow }

	public static class Input
	{
		internal static KeyCode? s_down;
		public static bool GetKeyDown(KeyCode key) => s_down == key;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("log: " + message);
		/// <summary>
		/// Writes an "error: " line to the console, which the tests scan for; Unity sends it to its
		/// own log and console window instead.
		/// </summary>
		public static void LogError(object message) => Console.WriteLine("error: " + message);
	}

	// Kept in the file that PLAYERPREFS_FILE names, playerprefs.txt in the working folder by default.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

		/// <summary>
		/// Unity loads stored preferences by itself; this stub holds nothing until Load runs, and
		/// Load first clears whatever was set before.
		/// </summary>
		internal static void Load()
		{
			s_values.Clear();
			if (!File.Exists(FilePath))
				return;
			foreach (var fields in File.ReadAllLines(FilePath).Select(line => line.Split('\t', 3)))
			{
				s_values[fields[0]] = fields[1] switch
				{
					"int" => int.Parse(fields[2], CultureInfo.InvariantCulture),
					"float" => float.Parse(fields[2], CultureInfo.InvariantCulture),
					_ => fields[2]
				};
			}
		}

		public static void Save() => File.WriteAllLines(FilePath, s_values.Select(pair =>
			pair.Key + "\t" + (pair.Value is int ? "int" : pair.Value is float ? "float" : "string") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));

		static T Get<T>(string key, T defaultValue) => s_values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => s_values[key] = value;
		public static void SetFloat(string key, float value) => s_values[key] = value;
		public static void SetString(string key, string value) => s_values[key] = value;
		public static bool HasKey(string key) => s_values.ContainsKey(key);
		public static void DeleteKey(string key) => s_values.Remove(key);
		public static void DeleteAll() => s_values.Clear();
	}

	public class CreateAssetMenuAttribute : Attribute { public string menuName; }
	/// <summary>
	/// Both attributes drop their text here, while Unity keeps it in a public header or tooltip
	/// field.
	/// </summary>
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class SerializeField : Attribute { }

	public class WaitForSeconds
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
	}

	public class Camera : Component
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		/// <summary>
		/// Only Play sets this and nothing clears it, whereas in Unity it turns false when a
		/// non-looping clip ends or Stop is called.
		/// </summary>
		public bool isPlaying { get; private set; }
		// what this source has sounded and not yet shown; a muted source sounds nothing
		public List<AudioClip> sounded = new List<AudioClip>();

		public void Play()
		{
			isPlaying = true;
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (!mute)
				sounded.Add(oneShot);
		}
	}

	// Plays the states that the start describes: how long each lasts, the method that its end sends to this
	// object (at each loop for a looping state), and whether it moves the object onto or off the screen.
	public class Animator : Component
	{
		public record State(float length, string onEnd = null, bool loop = false, bool? onScreen = null);
		public Dictionary<string, State> states = new Dictionary<string, State>();
		public string state;
		float m_time;

		public void Play(string stateName)
		{
			if (stateName == state)
				return;
			state = stateName;
			m_time = 0;
			if (states.TryGetValue(stateName, out var played) && played.onScreen != null)
				gameObject.m_offScreen = played.onScreen == false;
		}

		internal override void Tick()
		{
			if (state == null || !states.TryGetValue(state, out var playing) || m_time > playing.length)
				return;
			m_time += Time.deltaTime;
			if (m_time >= playing.length)
			{
				if (playing.loop)
					m_time -= playing.length;
				else
					m_time = float.MaxValue;
				if (playing.onEnd != null)
					gameObject.SendMessage(playing.onEnd);
			}
		}
	}
}
