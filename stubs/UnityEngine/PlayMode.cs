// Stand-in for the Unity player loop, in the part of the editor's play mode: scenes that the start registers,
// frames on a simulated clock, Awake/OnEnable/Start/Update, coroutines, Instantiate and Destroy. Not the engine.
using System.Collections;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
	public static class PlayMode
	{
		// Builders of the scenes, by name, filled by the start.
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		static int frameCount;

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Object> s_destroyed = new List<Object>();
		internal static string s_building, s_scene;
		static List<Routine> s_routines = new List<Routine>();
		static AsyncOperation s_loading;
		static string s_loadingName;

		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public int frame;
		}

		// Every object of the loaded scene that is active, in the order it was made.
		public static IEnumerable<GameObject> Objects => s_objects.Where(go => !go.m_destroyed && go.m_scene != null && go.activeInHierarchy).ToList();

		// Starts afresh: no objects, the clock at 0, the saved preferences read again.
		public static void Reset()
		{
			s_objects.ForEach(go => go.m_destroyed = true);
			s_objects.Clear();
			s_destroyed.Clear();
			s_routines.Clear();
			Scenes.Clear();
			s_loading = null;
			s_scene = null;
			frameCount = 0;
			Time.time = 0;
			Application.targetFrameRate = -1;
			Input.s_down = null;
			Advertisement.Reset();
			PlayerPrefs.Load();
		}

		public static void LoadScene(string name)
		{
			foreach (var go in s_objects.Where(go => go.m_scene != null && go.transform.parent == null).ToList())
				DestroyNow(go);
			s_building = name;
			Scenes[name]();
			s_building = null;
			s_scene = name;
			foreach (var go in s_objects.Where(go => go.m_scene == name && go.transform.parent == null).ToList())
				Wake(go);
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			s_loadingName = name;
			return s_loading = new AsyncOperation();
		}

		public static void PressKey(KeyCode key)
		{
			Input.s_down = key;
			Frame();
		}

		public static void Run(float seconds)
		{
			// Runs frames back to back on the simulated clock without waiting in real time, unlike
			// Unity's player; the half-frame margin keeps float error from adding a frame: at 30
			// frames a second, Run(.1f) runs 3 frames.
			for (float end = Time.time + seconds - Time.deltaTime / 2; Time.time < end;)
				Frame();
		}

		public static void Frame()
		{
			// A scene requested with LoadSceneAsync is built whole at the start of the first frame
			// after its activation is allowed, unlike Unity, which loads it over several frames.
			if (s_loading != null && s_loading.allowSceneActivation)
			{
				LoadScene(s_loadingName);
				s_loading.isDone = true;
				s_loading = null;
			}
			frameCount++;
			// The clock advances by a fixed step of 1/targetFrameRate, or 1/30 of a second when no
			// rate is set, unlike Unity, which measures the real time between frames.
			Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.time += Time.deltaTime;

			var live = Objects;
			foreach (var script in live.SelectMany(go => go.m_components).OfType<MonoBehaviour>().ToList())
			{
				if (!script.m_started && script.m_enabled)
				{
					script.m_started = true;
					if (Call(script, "Start") is IEnumerator routine)
						StartCoroutine(script, routine);
				}
			}
			foreach (var go in live)
			{
				foreach (var component in go.m_components.ToArray())
				{
					if (!go.m_destroyed && go.activeInHierarchy)
						component.Tick();
				}
			}
			foreach (var routine in s_routines.ToList())
			{
				if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
					s_routines.Remove(routine);
				else if (routine.frame < frameCount && Ready(routine))
					Step(routine);
			}
			foreach (var obj in s_destroyed.ToList())
				DestroyNow(obj);
			s_destroyed.Clear();
			Input.s_down = null;
		}

		static void DestroyNow(Object obj)
		{
			if (obj is Component component)
			{
				component.gameObject.m_components.Remove(component);
				component.m_destroyed = true;
			}
			else if (obj is GameObject go && !go.m_destroyed)
			{
				go.transform.SetParent(null);
				foreach (var each in Tree(go))
				{
					each.m_destroyed = true;
					each.m_components.ForEach(c => c.m_destroyed = true);
					s_objects.Remove(each);
				}
			}
		}

		static IEnumerable<GameObject> Tree(GameObject go) =>
			new[] { go }.Concat(go.transform.m_children.ToList().SelectMany(child => Tree(child.gameObject)));

		// Awake and OnEnable for the scripts that have just become active.
		internal static void Wake(GameObject go)
		{
			if (go.m_scene == null || go.m_destroyed || !go.activeInHierarchy)
				return;
			foreach (var component in go.m_components.ToArray())
				component.OnWake();
			foreach (var child in go.transform.m_children.ToList())
				Wake(child.gameObject);
		}

		internal static void Disable(GameObject go)
		{
			foreach (var each in Tree(go))
				each.m_components.OfType<MonoBehaviour>().ToList().ForEach(script => script.m_enabled = false);
		}

		// A fresh copy of a prefab, with its own children and components; references inside the prefab
		// point into the copy, lists and arrays are copied.
		internal static GameObject Clone(GameObject original)
		{
			var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyTree(original, copies);
			// the copies' transforms already hold their own hierarchy
			foreach (var component in copies.Values.OfType<Component>().Where(c => c is not Transform))
			{
				for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(component, CopyValue(field.GetValue(component), copies));
				}
			}
			Wake(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<object, object> copies)
		{
			var copy = new GameObject(original.name) { tag = original.tag, m_scene = s_scene, m_offScreen = original.m_offScreen };
			copy.SetActive(original.activeSelf);
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			foreach (var component in original.m_components.Where(c => c is not Transform))
			{
				var part = component.Copy();
				part.m_gameObject = copy;
				copy.m_components.Add(part);
				copies[component] = part;
			}
			foreach (var child in original.transform.m_children)
				CopyTree(child.gameObject, copies).transform.SetParent(copy.transform, false);
			return copy;
		}

		static object CopyValue(object value, Dictionary<object, object> copies)
		{
			if (value != null && copies.TryGetValue(value, out var copy))
				return copy;
			if (value is Array array)
			{
				var fresh = (Array)array.Clone();
				for (int i = 0; i < fresh.Length; i++)
					fresh.SetValue(CopyValue(fresh.GetValue(i), copies), i);
				return fresh;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var fresh = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
					fresh.Add(CopyValue(item, copies));
				return fresh;
			}
			return value;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var each = new Routine { owner = owner };
			each.stack.Push(routine);
			s_routines.Add(each);
			Step(each);
		}

		static bool Ready(Routine routine) => routine.wait switch
		{
			WaitForSeconds => Time.time >= routine.until,
			AsyncOperation operation => operation.isDone,
			_ => true
		};

		// Runs a coroutine to its next yield.
		static void Step(Routine routine)
		{
			routine.frame = frameCount;
			while (routine.stack.Count > 0)
			{
				var top = routine.stack.Peek();
				try
				{
					if (!top.MoveNext())
					{
						routine.stack.Pop();
						continue;
					}
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					break;
				}
				if (top.Current is IEnumerator nested)
				{
					routine.stack.Push(nested);
					continue;
				}
				routine.wait = top.Current;
				if (top.Current is WaitForSeconds wait)
					routine.until = Time.time + wait.m_seconds;
				return;
			}
			s_routines.Remove(routine);
		}

		internal static MethodInfo Find(object target, string methodName) =>
			target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		internal static object Call(object target, string methodName, object value = null)
		{
			var method = Find(target, methodName);
			return method == null ? null : Invoke(target, method, value);
		}

		// An exception in a script is logged and the frame goes on.
		internal static object Invoke(object target, MethodInfo method, object value)
		{
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (Exception e)
			{
				Debug.LogError(e.InnerException ?? e);
				return null;
			}
		}
	}
}
