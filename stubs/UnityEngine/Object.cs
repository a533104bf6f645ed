// Stand-in for the Unity engine's object model: Object, GameObject, Component and Transform, with the lookups, messages and cloning the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool _destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
		public static bool operator ==(Object a, Object b) { return (!a || !b) ? (!a && !b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Destroyed at the end of the frame, as the engine does
		public static void Destroy(Object o) { if (o) PlayerLoop.s_destroyQueue.Add(o); }
		public static void DestroyObject(Object o) { Destroy(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go._keep = true;
		}

		public static Object Instantiate(Object original)
		{
			// A material copy takes its name from the Material copy constructor, which appends "
			// (Instance)"; Unity's Instantiate gives every copy the "(Clone)" suffix instead.
			if (original is Material)
				return new Material((Material)original);
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
			GameObject clone = GameObject.CloneTree(source, null, clones);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in clones)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, clones);
			foreach (Object o in clones.Values)
				if (o is GameObject)
					PlayerLoop.Awaken((GameObject)o);
			return clones[original];
		}

		// Copies what the engine would serialize (public and [SerializeField] fields), each reference into the original pointed at its clone
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> clones)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A field holding a plain class instance or a dictionary is copied by
					// reference here, so the original and the clone share it; Unity deep-copies
					// serializable nested classes and does not carry dictionaries over at all.
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, Remap(f.GetValue(from), clones));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> clones)
		{
			Object clone;
			if (value is Object && clones.TryGetValue((Object)value, out clone))
				return clone;
			IList list = value as IList;
			if (list == null)
				return value;
			IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++)
			{
				if (value is Array)
					copy[i] = Remap(list[i], clones);
				else
					copy.Add(Remap(list[i], clones));
			}
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// Active scene objects only, in an array of the type asked for, as the engine gives it
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.s_all)
			{
				if (!go.live)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go._components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true, _keep, _asset;

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			s_all.Add(this);
		}

		// Alive in the scene: active, not destroyed and not an asset
		internal bool live { get { return _active && !_destroyed && !_asset; } }

		// Unity 3's active: this object alone; SetActiveRecursively reaches the children
		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value)
					return;
				_active = value;
				PlayerLoop.ActiveChanged(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform._children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			_components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake is not called on the new component here, unlike Unity, which runs Awake inside
			// AddComponent before it returns.
			T c = new T();
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return _components.Find(c => type.IsInstanceOfType(c) && !c._destroyed);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		// Passes over inactive objects and what is under them
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : Component
		{
			if (!go._active)
				return;
			foreach (Component c in go._components)
				if (c is T && !c._destroyed)
					found.Add((T)c);
			foreach (Transform child in go.transform._children)
				Collect(child.gameObject, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Calls the method of that name, with the value where it takes one, on each script of an active object
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (_active)
			{
				foreach (Component c in _components.ToArray())
				{
					MethodInfo m = c is MonoBehaviour ? PlayerLoop.FindMethod(c.GetType(), methodName) : null;
					if (m == null)
						continue;
					received = true;
					PlayerLoop.Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			// A leading '/' splits into an empty first name that no parent can match, so a rooted
			// path such as "/Hand" finds nothing here; in Unity the same path finds the root
			// object of that name.
			return s_all.Find(go => go.live && go.transform.EndsWith(path));
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return s_all.Find(go => go.live && go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return s_all.FindAll(go => go.live && go.tag == tag).ToArray();
		}

		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> clones)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, _active = source._active };
			clones[source] = go;
			clones[source.transform] = go.transform;
			go.transform.Copy(source.transform, parent);
			foreach (Component c in source._components)
			{
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType());
					go.Attach(copy);
					clones[c] = copy;
				}
			}
			foreach (Transform child in source.transform._children)
				CloneTree(child.gameObject, go.transform, clones);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Transform : Component
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		// Keeps the world position, rotation and scale, as the engine does
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (_parent != null)
					_parent._children.Remove(this);
				_parent = value;
				if (value != null)
					value._children.Add(this);
				position = p;
				rotation = r;
				_localScale = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		internal void Copy(Transform source, Transform parent)
		{
			_localPosition = source._localPosition;
			_localRotation = source._localRotation;
			_localScale = source._localScale;
			_parent = parent;
			if (parent != null)
				parent._children.Add(this);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 eulerAngles) { _localRotation = _localRotation * Quaternion.Euler(eulerAngles); }

		// A path of child names, inactive ones included
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t._children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }
		public Transform GetChild(int index) { return _children[index]; }
		public int GetChildCount() { return _children.Count; }

		internal bool EndsWith(string[] path)
		{
			Transform t = this;
			for (int i = path.Length - 1; i >= 0; i--, t = t._parent)
				if (t == null || t.name != path[i])
					return false;
			return true;
		}
	}
}
