// Stand-in for the Unity engine's player loop: the part of the engine that owns every object, sends the
// script callbacks in Unity's order, runs coroutines, destroys objects and loads scenes. The host (the start
// example or a test) drives it frame by frame (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameTime = 1f / 60f;		// seconds of game time per frame (before timeScale)
		public static Action<string> SceneBuilder;		// builds a scene's objects after a load, given its name
		public static List<string> SceneNames = new List<string>();	// build order: LoadLevel(int), loadedLevel
		public static float MoviePlaying;				// seconds of a full-screen movie still to play; the game is paused meanwhile
		public static bool QuitRequested;				// Application.Quit was called
		public static readonly List<Exception> Exceptions = new List<Exception>();	// exceptions thrown by callbacks (also logged)

		internal static event Action<float> FixedStep;		// after FixedUpdate of each fixed step (arg: fixed dt)
		internal static event Action<float> FrameUpdate;	// after LateUpdate each frame (arg: Time.deltaTime)
		internal static event Action GUIBegin, GUIEnd;
		internal static event Action Resetting;				// others clear their static state here

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static double gameClock, fixedClock, realClock;	// Time's clocks, kept in double so long runs do not drift
		static int building;
		static bool inEndOfFrame;
		static string pendingLevel;
		static int pendingIndex;
		static AsyncOperation pendingOperation;

		// The frame loop

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

		public static void RunSeconds(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds - FrameTime / 2f;
			while (Time.realtimeSinceStartup < end && !QuitRequested) Frame();
		}

		public static void Frame()
		{
			if (QuitRequested) return;
			Time.unscaledDeltaTime = FrameTime;
			realClock += FrameTime;
			Time.realtimeSinceStartup = (float)realClock;
			if (MoviePlaying > 0f)
			{
				MoviePlaying = Math.Max(0f, MoviePlaying - FrameTime);
				return;
			}
			Time.frameCount++;
			float dt = Math.Min(FrameTime, Time.maximumDeltaTime) * Time.timeScale;
			gameClock += dt;
			Time.time = (float)gameClock;
			Time.deltaTime = dt;
			SendStarts();

			while (fixedClock + Time.fixedDeltaTime <= gameClock + 1e-6)
			{
				fixedClock += Time.fixedDeltaTime;
				Time.time = Time.fixedTime = (float)fixedClock;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				if (FixedStep != null) FixedStep(Time.fixedDeltaTime);
				RunCoroutines(2);
			}
			Time.time = (float)gameClock;
			Time.deltaTime = dt;

			SendStarts();
			Each("Update");
			RunCoroutines(0);
			Each("LateUpdate");
			if (FrameUpdate != null) FrameUpdate(Time.deltaTime);
			if (GUIBegin != null) GUIBegin();
			Each("OnGUI");
			if (GUIEnd != null) GUIEnd();
			inEndOfFrame = true;
			RunCoroutines(1);
			inEndOfFrame = false;
			EndOfFrame();
			Input.EndFrame();
		}

		static void SendStarts()
		{
			foreach (Component c in components.ToArray())
				if (c.m_enableSent && !c.m_started && !c.m_destroyed)
				{
					c.m_started = true;
					Send(c, "Start", null);
				}
		}

		static void Each(string callback)
		{
			foreach (Component c in components.ToArray())
				if (c.m_enableSent && c.m_started && !c.m_destroyed && Method(c.GetType(), callback, false) != null)
					Send(c, callback, null);
		}

		// Sends a message to every active script; used for the application events.
		internal static void SendToAll(string message, object value)
		{
			foreach (Component c in components.ToArray())
				if (c.m_enableSent && !c.m_destroyed && c is MonoBehaviour) Send(c, message, value);
		}

		public static void SendFocus(bool focus) { SendToAll("OnApplicationFocus", focus); }

		// Objects made inside build get Awake and OnEnable only when build returns, as a scene's objects do
		// after the scene is loaded (so fields can be set first). Instantiate and scene loads use it.
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally
			{
				if (--building == 0)
					foreach (GameObject go in objects.ToArray())
						if (!go.m_destroyed)
							foreach (Component c in go.m_components.ToArray()) Refresh(c);
			}
		}

		// A GameObject that is an asset, as a prefab is: it and what is parented under it get no callbacks, are
		// not found and not unloaded; Instantiate makes live copies. Add its parts inside Build, or parent a
		// child before adding components to it.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_asset = true;
			return go;
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Register(Component c) { components.Add(c); }
		internal static void Replace(Component old, Component c) { components[components.IndexOf(old)] = c; old.m_destroyed = true; }

		// Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity.
		internal static void Refresh(Component c)
		{
			if (building > 0 || c.m_destroyed) return;
			GameObject go = c.m_gameObject;
			if (!go.activeInHierarchy && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
			if (!c.m_awoken && go.activeInHierarchy)
			{
				c.m_awoken = true;
				Send(c, "Awake", null);
			}
			bool enable = go.activeInHierarchy && !c.m_destroyed && (!(c is Behaviour) || ((Behaviour)c).m_enabled);
			if (enable && !c.m_enableSent)
			{
				c.m_enableSent = true;
				Send(c, "OnEnable", null);
			}
			else if (!enable && c.m_enableSent)
			{
				c.m_enableSent = false;
				Send(c, "OnDisable", null);
			}
		}

		internal static void Refresh(GameObject go)
		{
			if (building > 0 || go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.m_children.ToArray()) Refresh(child.gameObject);
		}

		// Callbacks and messages, found by reflection (public or private, declared by the script or a base).

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo Method(Type type, string name, bool withValue)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				found = new MethodInfo[2];	// [0]: no parameter, [1]: one parameter
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						int n = m.GetParameters().Length;
						if (m.Name == name && n < 2 && found[n] == null && !m.IsGenericMethodDefinition) found[n] = m;
					}
				byName[name] = found;
			}
			return withValue ? found[1] ?? found[0] : found[0] ?? found[1];
		}

		// Calls the method and returns its result; an exception is logged, as Unity does, and kept in Exceptions.
		internal static object Call(Component c, string name, object value)
		{
			MethodInfo m = Method(c.GetType(), name, value != null);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			try { return m.Invoke(c, ps.Length == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogException(e.InnerException);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": " + e.Message);
				return null;
			}
		}

		// A callback or message: a method returning IEnumerator runs as a coroutine.
		static bool Send(Component c, string name, object value)
		{
			if (Method(c.GetType(), name, value != null) == null) return false;
			object r = Call(c, name, value);
			if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			return true;
		}

		internal static bool Message(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed) received |= Send(c, name, value);
			return received;
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner) co.done = true;
			coroutines.RemoveAll(co => co.done);
		}

		// Runs a coroutine until it yields something to wait for, or ends.
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Exceptions.Add(e);
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count > 0) continue;
					co.done = true;
					// Whoever waits for this coroutine goes on at once.
					foreach (Coroutine w in coroutines.ToArray())
						if (w.waitFor == co && !w.done) Step(w);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitFor = y;
				co.waitFrame = Time.frameCount;
				co.waitInEnd = inEndOfFrame;
				co.waitUntil = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0f;
				return;
			}
		}

		// phase 0: after Update; 1: end of frame; 2: after a fixed step.
		static void RunCoroutines(int phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.m_destroyed || co.owner.m_gameObject.m_destroyed) { co.done = true; continue; }
				object w = co.waitFor;
				bool ready;
				if (w is WaitForEndOfFrame) ready = phase == 1 && !(co.waitFrame == Time.frameCount && co.waitInEnd);
				else if (w is WaitForFixedUpdate) ready = phase == 2;
				else if (phase != 0) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.waitUntil;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else ready = Time.frameCount > co.waitFrame;
				if (ready) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		// Destroying

		internal static void QueueDestroy(Object o, float time)
		{
			if (time <= Time.time) o.m_destroyPending = true;
			destroyQueue.Add(new KeyValuePair<Object, float>(o, time));
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				List<Component> all = new List<Component>();
				foreach (Component c in go.GetComponentsInChildren(typeof(Component), true)) all.Add(c);
				foreach (Component c in all)
					if (c.m_enableSent) { c.m_enableSent = false; Send(c, "OnDisable", null); }
				foreach (Component c in all)
				{
					if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
					if (c.m_awoken) Send(c, "OnDestroy", null);
				}
				foreach (Component c in all)
				{
					c.m_destroyed = true;
					components.Remove(c);
					if (c is Transform) { c.m_gameObject.m_destroyed = true; objects.Remove(c.m_gameObject); }
				}
				Transform p = go.transform.parent;
				if (p != null) p.m_children.Remove(go.transform);
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				if (comp.m_enableSent) { comp.m_enableSent = false; Send(comp, "OnDisable", null); }
				if (comp is MonoBehaviour) StopCoroutines((MonoBehaviour)comp);
				if (comp.m_awoken) Send(comp, "OnDestroy", null);
				comp.m_destroyed = true;
				components.Remove(comp);
				comp.m_gameObject.m_components.Remove(comp);
			}
			o.m_destroyed = true;
		}

		static void EndOfFrame()
		{
			for (int i = 0; i < destroyQueue.Count; i++)
				if (destroyQueue[i].Value <= Time.time)
				{
					Object o = destroyQueue[i].Key;
					destroyQueue.RemoveAt(i--);
					DestroyNow(o);
				}
			if (pendingOperation != null && !pendingOperation.isDone)
			{
				pendingOperation.progress = 0.9f;
				if (pendingOperation.allowSceneActivation && pendingOperation.frames++ > 0)
				{
					LoadLevelNow(pendingOperation.levelName, pendingOperation.levelIndex);
					pendingOperation.isDone = true;
					pendingOperation.progress = 1f;
					pendingOperation = null;
				}
			}
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(name, pendingIndex);
			}
		}

		// Scene loads

		internal static void RequestLoad(string name, int index) { pendingLevel = name; pendingIndex = index; }

		internal static AsyncOperation RequestLoadAsync(string name, int index)
		{
			pendingOperation = new AsyncOperation();
			pendingOperation.levelName = name;
			pendingOperation.levelIndex = index;
			return pendingOperation;
		}

		static void LoadLevelNow(string name, int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_keepOnLoad && !go.m_asset) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			Time.levelLoadTime = Time.time;
			RenderSettings.Reset();	// each scene brings its own lighting
			Build(delegate { if (SceneBuilder != null) SceneBuilder(name); });
			SendToAll("OnLevelWasLoaded", index);
		}

		// Starts over: destroys every object (also those kept across loads and assets), resets time, input,
		// screen, application and prefs state, and lets the other parts clear theirs.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.m_destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			pendingOperation = null;
			building = 0;
			MoviePlaying = 0f;
			QuitRequested = false;
			gameClock = fixedClock = realClock = 0.0;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			Exceptions.Clear();
			if (Resetting != null) Resetting();
		}
	}
}
