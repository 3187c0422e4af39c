// Stand-in for the Unity engine's player loop, scenes, Resources, Application, Time and coroutines.
// The host (example/) registers the scenes and prefabs the engine would load from its files and
// drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The player loop: Start, Update, coroutines, destroys, then a pending scene load, each frame.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Object> pendingDestroys = new List<Object>();
		private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		private static readonly Dictionary<string, GameObject> loadedPrefabs = new Dictionary<string, GameObject>();
		private static int pendingScene = -1;
		private static bool holdAwake;
		internal static bool buildingAsset;
		internal static int frame;
		internal static double now;

		/// <summary>
		/// True once Application.Quit was called.
		/// </summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>
		/// Adds a scene in build order, with the code that builds its objects.
		/// </summary>
		public static void RegisterScene(string sceneName, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(sceneName, build));
		}

		/// <summary>
		/// Adds the code that builds the prefab Resources.Load finds at this path.
		/// </summary>
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			prefabBuilders[path] = build;
		}

		/// <summary>
		/// Every object now in the scene, parents before their children.
		/// </summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			var stack = new Stack<Transform>();
			for (int i = roots.Count - 1; i >= 0; i--)
				stack.Push(roots[i].transform);
			while (stack.Count > 0) {
				Transform t = stack.Pop();
				yield return t.gameObject;
				for (int i = t.childCount - 1; i >= 0; i--)
					stack.Push(t.GetChild(i));
			}
		}

		/// <summary>
		/// Destroys everything, kept objects too, and forgets scenes, prefabs, time and input; saved
		/// prefs stay, as a device keeps them between launches.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray())
				DestroyNow(go);
			roots.Clear();
			components.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			loadedPrefabs.Clear();
			scenes.Clear();
			prefabBuilders.Clear();
			pendingScene = -1;
			frame = 0;
			now = 0;
			quitRequested = false;
			Application.loadedLevel = -1;
			Input.Clear();
		}

		/// <summary>
		/// Runs one frame of the given length.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			frame++;
			now += deltaTime;
			Time.deltaTime = deltaTime;
			for (int i = 0; i < components.Count; i++) {
				if (components[i] is MonoBehaviour b && b.awoken && !b.started && Runs(b)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			int count = components.Count;
			for (int i = 0; i < count; i++)
				if (components[i] is MonoBehaviour b && b.started && Runs(b))
					Call(b, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (co.Ready && coroutines.Contains(co))
					co.Step();
			while (pendingDestroys.Count > 0) {
				Object obj = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				DestroyNow(obj);
			}
			Input.EndFrame();
			if (pendingScene >= 0)
				LoadScene();
		}

		private static bool Runs(Behaviour b)
		{
			return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
		}

		private static void Call(Component c, string method)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					try {
						m.Invoke(c, null);
					} catch (TargetInvocationException e) {
						Debug.LogError(e.InnerException);
					}
					return;
				}
			}
		}

		internal static void Register(Component c)
		{
			if (!c.gameObject.asset)
				components.Add(c);
		}

		/// <summary>
		/// Calls Awake on the scripts below this object that are active and not yet awake.
		/// </summary>
		internal static void AwakeTree(GameObject go)
		{
			if (holdAwake || go.asset || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour b && !b.awoken && !b.destroyed) {
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (Transform child in go.transform)
				AwakeTree(child.gameObject);
		}

		internal static Object Instantiate(Func<Object> clone)
		{
			holdAwake = true;
			try {
				return clone();
			} finally {
				holdAwake = false;
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !pendingDestroys.Contains(obj))
				pendingDestroys.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform)
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyNow(c);
				go.transform.parent = null;
				roots.Remove(go);
				go.destroyed = go.transform.destroyed = true;
			} else if (obj is Component c) {
				if (c is MonoBehaviour b && b.awoken)
					Call(b, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				coroutines.RemoveAll(co => co.owner == c);
			}
		}

		internal static void RequestScene(int index)
		{
			pendingScene = index;
		}

		internal static int SceneIndex(string sceneName)
		{
			return scenes.FindIndex(s => s.Key == sceneName);
		}

		public static string SceneName(int index)
		{
			return index >= 0 && index < scenes.Count ? scenes[index].Key : string.Empty;
		}

		/// <summary>
		/// Destroys all that is not kept, builds the scene, then wakes what it built.
		/// </summary>
		private static void LoadScene()
		{
			int index = pendingScene;
			pendingScene = -1;
			foreach (GameObject go in roots.ToArray())
				if (!go.kept)
					DestroyNow(go);
			holdAwake = true;
			try {
				scenes[index].Value();
			} finally {
				holdAwake = false;
			}
			Application.loadedLevel = index;
			foreach (GameObject go in roots.ToArray())
				AwakeTree(go);
		}

		internal static GameObject LoadPrefab(string path)
		{
			if (!loadedPrefabs.TryGetValue(path, out GameObject prefab) && prefabBuilders.TryGetValue(path, out Func<GameObject> build)) {
				buildingAsset = true;
				try {
					prefab = build();
				} finally {
					buildingAsset = false;
				}
				loadedPrefabs[path] = prefab;
			}
			return prefab;
		}
	}

	/// <summary>
	/// A running coroutine: resumed by the engine when what it waits for is over.
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		private int stepFrame;
		private double resumeAt;

		internal bool Ready { get { return Engine.frame > stepFrame && Engine.now >= resumeAt - 1e-6; } }

		internal void Step()
		{
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
				more = false;
			}
			if (!more) {
				Engine.coroutines.Remove(this);
				return;
			}
			stepFrame = Engine.frame;
			resumeAt = routine.Current is WaitForSeconds w ? Engine.now + w.seconds : Engine.now;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get; internal set; }
	}

	public enum SystemLanguage { English, Chinese }

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;

		/// <summary>
		/// Chinese when the process's UI culture is Chinese, else English.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get {
				return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
			}
		}

		public static void LoadLevel(string sceneName)
		{
			int index = Engine.SceneIndex(sceneName);
			if (index < 0)
				Debug.LogError("Scene not in the build: " + sceneName);
			else
				Engine.RequestScene(index);
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestScene(index);
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.LoadPrefab(path);
		}

		public static Object Load(string path, Type type)
		{
			Object found = Load(path);
			return type.IsInstanceOfType(found) ? found : null;
		}
	}
}
