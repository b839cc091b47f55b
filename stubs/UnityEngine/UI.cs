// Stand-in for the Unity engine's UI, video, legacy GUIText and scene loading: the members that the scripts
// call, and a Button whose click the start wires to a script's method. Not the engine.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class GUIText : Component
	{
		public string text = "";
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Component
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Slider : Component
	{
		float m_value;
		public float value { get => m_value; set => m_value = Math.Clamp(value, 0f, 1f); }
	}

	public class Button : Component
	{
		public bool interactable = true;
		// the script method that a click calls, with its argument
		public Component target;
		public string method;
		public object argument;

		public void Click() => PlayMode.Call(target, method, argument);
	}
}

namespace UnityEngine.Video
{
	// Plays for the clip length that the start sets, or until stopped if looping.
	public class VideoPlayer : Component
	{
		public Camera targetCamera;
		public bool playOnAwake = true;
		public bool isLooping;
		public float length;
		float m_time;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			m_time = 0;
		}

		internal override void OnWake()
		{
			if (playOnAwake)
				Play();
		}

		internal override void Tick()
		{
			if (isPlaying && !isLooping && (m_time += Time.deltaTime) >= length)
				isPlaying = false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		// Loads a scene that the start registered in PlayMode.Scenes, once allowSceneActivation is true.
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => PlayMode.LoadSceneAsync(sceneName);
	}
}
