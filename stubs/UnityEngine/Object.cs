// Stand-in for the Unity engine's objects: Object, GameObject, Component, Transform, MonoBehaviour and
// ScriptableObject, written from the scripts' calls so that they build and run outside the editor.
using System.Collections;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		// Unity's null rule: a destroyed object equals null and is false.
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object obj) => !IsNull(obj);
		static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.m_destroyed;

		public static T Instantiate<T>(T original) where T : Object => (T)(Object)PlayMode.Clone(original as GameObject);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var copy = PlayMode.Clone(original as GameObject);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)(Object)copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) => PlayMode.s_destroyed.Add(obj);

		public static T FindObjectOfType<T>() where T : Object =>
			PlayMode.Objects.SelectMany(go => go.m_components).OfType<T>().FirstOrDefault();
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal string m_scene = PlayMode.s_building;		//null for a prefab
		internal bool m_offScreen;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayMode.s_objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// False while an animation has moved this object or a parent off the screen.
		public bool onScreen => !m_offScreen && (transform.parent == null || transform.parent.gameObject.onScreen);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { m_gameObject = this };
			m_components.Add(component);
			return component;
		}

		public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			if (value)
				PlayMode.Wake(this);
			else
				PlayMode.Disable(this);
		}

		public static GameObject FindGameObjectWithTag(string tag) => PlayMode.Objects.FirstOrDefault(go => go.tag == tag);

		// Calls the method on every script of this object, private ones too.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (var component in m_components.ToArray())
			{
				// as in Unity, a message reaches a method only when its parameter takes the value's type
				var method = PlayMode.Find(component, methodName);
				if (method != null && method.GetParameters().All(parameter => parameter.ParameterType.IsInstanceOfType(value)))
				{
					received = true;
					PlayMode.Invoke(component, method, value);
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.transform;

		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => m_gameObject.SendMessage(methodName, value);

		internal Component Copy() => (Component)MemberwiseClone();
		// called each time the object becomes active, and once a frame while it is
		internal virtual void OnWake() { }
		internal virtual void Tick() { }
	}

	public class Transform : Component
	{
		internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent { get; private set; }
		public int childCount => m_children.Count;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform GetChild(int index) => m_children[index];

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			var world = position;
			parent?.m_children.Remove(this);
			parent = newParent;
			newParent?.m_children.Add(this);
			if (worldPositionStays)
				position = world;
		}

		public void SetSiblingIndex(int index)
		{
			parent.m_children.Remove(this);
			parent.m_children.Insert(Math.Clamp(index, 0, parent.m_children.Count), this);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_awoken, m_enabled, m_started;

		public void StartCoroutine(IEnumerator routine) => PlayMode.StartCoroutine(this, routine);
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)PlayMode.Call(this, methodName));

		internal override void OnWake()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				PlayMode.Call(this, "Awake");
			}
			if (!m_enabled && !m_destroyed)
			{
				m_enabled = true;
				PlayMode.Call(this, "OnEnable");
			}
		}

		internal override void Tick()
		{
			if (m_started)
				PlayMode.Call(this, "Update");
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}
}
