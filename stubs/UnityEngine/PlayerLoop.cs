// Stand-in for the Unity player loop: behaviours (Awake, OnEnable, Start, Update, LateUpdate, OnDisable), coroutines, InvokeRepeating, Time and the end-of-frame Destroy. The start and the tests run frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb._awoken && gameObject.live)
					PlayerLoop.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;
		readonly List<Coroutine> _coroutines = new List<Coroutine>();
		readonly List<float[]> _invokeTimes = new List<float[]>();
		readonly List<string> _invokeNames = new List<string>();

		// Runs to its first yield now, then on in the frames after
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			if (c.Step())
				_coroutines.Add(c);
			return c;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			_invokeNames.Add(methodName);
			_invokeTimes.Add(new float[] { Time.time + time, repeatRate });
		}

		internal void StopAllCoroutines()
		{
			foreach (Coroutine c in _coroutines)
				c.done = true;
			_coroutines.Clear();
		}

		internal void Tick()
		{
			for (int i = 0; i < _invokeNames.Count; i++)
			{
				for (float[] t = _invokeTimes[i]; Time.time >= t[0] - 1e-4f && gameObject.live; t[0] += t[1])
					PlayerLoop.Call(this, _invokeNames[i]);
			}
			foreach (Coroutine c in _coroutines.ToArray())
				if (gameObject.live && c.Ready() && !c.Step())
					_coroutines.Remove(c);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;
		float _until;
		int _frame;
		internal bool done;

		internal Coroutine(IEnumerator routine) { _stack.Push(routine); }

		// What it yielded lets it go on: a frame has passed, the seconds are up, the WWW or the other coroutine is done
		internal bool Ready()
		{
			if (_frame == Time.frameCount)
				return false;
			if (_wait is WaitForSeconds)
				return Time.time >= _until - 1e-4f;
			if (_wait is WWW)
				return ((WWW)_wait).isDone;
			if (_wait is Coroutine)
				return ((Coroutine)_wait).done;
			return true;
		}

		// Runs to the next yield; false once finished
		internal bool Step()
		{
			_frame = Time.frameCount;
			while (_stack.Count > 0)
			{
				IEnumerator top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					break;
				}
				if (!more)
				{
					_stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator)
				{
					_stack.Push((IEnumerator)top.Current);
					continue;
				}
				_wait = top.Current;
				if (_wait is WaitForSeconds)
					_until = Time.time + ((WaitForSeconds)_wait).seconds;
				return true;
			}
			done = true;
			return false;
		}
	}

	public static class Time
	{
		static double s_time;

		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get { return (float)s_time; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			s_time += deltaTime;
		}

		internal static void Reset()
		{
			frameCount = 0;
			s_time = 0;
		}
	}

	public static class PlayerLoop
	{
		internal static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		// One frame: Awake and OnEnable for what came alive, Start, Update, invokes and coroutines, LateUpdate, then what was destroyed goes
		public static void RunFrame()
		{
			Time.Advance();
			foreach (GameObject go in GameObject.s_all.ToArray())
				Awaken(go);
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.gameObject.live && b.enabled && !b._started)
				{
					b._started = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if (routine != null)
						b.StartCoroutine(routine);
				}
			}
			foreach (MonoBehaviour b in behaviours)
				if (b._started && b.gameObject.live && b.enabled)
					Call(b, "Update");
			foreach (MonoBehaviour b in behaviours)
				b.Tick();
			foreach (MonoBehaviour b in behaviours)
				if (b._started && b.gameObject.live && b.enabled)
					Call(b, "LateUpdate");
			FlushDestroyed();
		}

		// Frames for that many seconds of game time; while a WWW is on its way, the frames go on (in real time, up to 15 s) until it is done
		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += Time.deltaTime)
				RunFrame();
			Stopwatch clock = Stopwatch.StartNew();
			bool waited = false;
			while (WWW.s_pending > 0 && clock.Elapsed.TotalSeconds < 15)
			{
				waited = true;
				Thread.Sleep(5);
				RunFrame();
			}
			if (waited)
				RunFrame();
		}

		// A new world: every object gone, the clock, prefs and assets cleared
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_all)
			{
				go._destroyed = true;
				go._components.ForEach(c => c._destroyed = true);
			}
			GameObject.s_all.Clear();
			s_destroyQueue.Clear();
			Time.Reset();
			PlayerPrefs.s_ints.Clear();
			Resources.s_assets.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (go.live)
					foreach (Component c in go._components.ToArray())
						if (c is MonoBehaviour && !c._destroyed)
							list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void Awaken(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b._awoken && go.live)
				{
					b._awoken = true;
					Call(b, "Awake");
					if (b.enabled && go.live)
						Call(b, "OnEnable");
				}
			}
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (go._asset)
				return;
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || !b._awoken || !b.enabled)
					continue;
				if (!go._active)
					b.StopAllCoroutines();
				Call(b, go._active ? "OnEnable" : "OnDisable");
			}
			if (go._active)
				Awaken(go);
		}

		static void FlushDestroyed()
		{
			List<GameObject> gone = new List<GameObject>();
			foreach (Object o in s_destroyQueue.ToArray())
			{
				if (o is GameObject)
					Subtree(((GameObject)o).transform, gone);
				else if (o is Component)
				{
					o._destroyed = true;
					((Component)o).gameObject._components.Remove((Component)o);
				}
				else
					o._destroyed = true;
			}
			s_destroyQueue.Clear();
			Destroy(gone);
		}

		// OnDisable for all first, then all are gone
		internal static void Destroy(List<GameObject> gone)
		{
			foreach (GameObject go in gone)
				if (go.live)
					go.active = false;
			foreach (GameObject go in gone)
			{
				go._destroyed = true;
				go._components.ForEach(c => c._destroyed = true);
				GameObject.s_all.Remove(go);
				if (go.transform.parent != null)
					go.transform.parent._children.Remove(go.transform);
			}
		}

		internal static void Subtree(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t._children)
				Subtree(child, into);
		}

		// The most derived method of that name that takes at most one argument, private ones included
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && found == null)
						found = m;
			return s_methods[key] = found;
		}

		internal static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			return m == null || m.GetParameters().Length > 0 ? null : Call(b, m, null);
		}

		// An exception in a script is logged and the frame goes on, as in the engine
		internal static object Call(Component c, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
