// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only the members this project calls, written from those calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		/// <summary>
		/// Copies a GameObject with its children into the scene, then wakes the copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here; a component passed in fails the cast. Unity
			// instead copies that component's object and returns the copied component. The copy
			// also keeps the source's name, where Unity adds "(Clone)".
			var copy = (GameObject)Engine.Instantiate(() => {
				var map = new Dictionary<object, object>();
				GameObject made = CloneTree((GameObject)original, null, map);
				foreach (object o in map.Values)
					if (o is Component c && !(o is Transform))
						RepointFields(c, map);
				return made;
			});
			Engine.AwakeTree(copy);
			return copy;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				// Every field is copied as it is, private ones too, so lists and arrays stay
				// shared with the original. Unity copies only serialized fields and gives the copy
				// its own lists.
				var cc = (Component)c.MemberwiseClone();
				cc.gameObject = copy;
				if (cc is MonoBehaviour mb)
					mb.awoken = mb.started = false;
				copy.components.Add(cc);
				Engine.Register(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Points every field that refers into the copied hierarchy (delegates too) at the copy.
		/// </summary>
		private static void RepointFields(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					if (value is Delegate d && d.Target != null && map.TryGetValue(d.Target, out object target))
						f.SetValue(c, Delegate.CreateDelegate(d.GetType(), target, d.Method));
					else if (value != null && map.TryGetValue(value, out object mapped))
						f.SetValue(c, mapped);
				}
			}
		}

		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : (GameObject)obj;
			go.kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			// Transforms and GameObjects never enter this list, so asking for either type gives
			// null here, unlike Unity.
			foreach (Component c in Engine.components)
				if (type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy)
					return c;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private readonly Transform ownTransform;
		private bool active = true;
		internal readonly bool asset;
		internal bool kept;

		public int layer;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			ownTransform = new Transform { gameObject = this };
			asset = Engine.buildingAsset;
			if (!asset)
				Engine.roots.Add(this);
		}

		public Transform transform { get { return ownTransform; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			Engine.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			Engine.Register(c);
			Engine.AwakeTree(this);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			if (type.IsInstanceOfType(transform))
				return transform;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		/// <summary>
		/// The first active scene object with this name.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.AllObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// Scripts: Awake, Start, Update and OnDestroy are found by name and called by the engine.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.coroutines.RemoveAll(co => co.routine == routine);
		}
	}

	/// <summary>
	/// Place, size and turn of an object in its parent, and the parent-child hierarchy.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set {
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				else
					Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				else if (!gameObject.asset)
					Engine.roots.Add(gameObject);
				Engine.AwakeTree(gameObject);
			}
		}

		/// <summary>
		/// The world scale: the parents' scales times the local scale.
		/// </summary>
		internal Vector3 lossyScale
		{
			get {
				if (parent == null)
					return localScale;
				Vector3 p = parent.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		/// <summary>
		/// World place: the parent's place plus the parent's scale times the local place.
		/// </summary>
		public Vector3 position
		{
			get {
				if (parent == null)
					return localPosition;
				// Only the parents' scales are applied and their rotation is ignored, unlike
				// Unity, which also turns the local place by the parents' rotation.
				Vector3 s = parent.lossyScale;
				return parent.position + new Vector3(s.x * localPosition.x, s.y * localPosition.y, s.z * localPosition.z);
			}
			set {
				if (parent == null) {
					localPosition = value;
					return;
				}
				Vector3 s = parent.lossyScale, d = value - parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string childName)
		{
			return children.Find(c => c.name == childName);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public void Rotate(Vector3 axis, float angle)
		{
			// The angle is added to the kept Euler angles, whereas Unity composes quaternions, so
			// turns about several axes can end differently.
			localRotation = Quaternion.Euler(localRotation.eulerAngles + axis * angle);
		}
	}
}
