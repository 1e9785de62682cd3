// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the life cycle (Awake,
// OnEnable/OnDisable, Start, the frame messages), coroutines and Invoke, run by Host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject _gameObject;
		internal bool awoken;
		internal bool started;

		internal void Attach(GameObject go)
		{
			_gameObject = go;
			go.components.Add(this);
		}

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		/// <summary>Unity 4: the active state of the component's GameObject.</summary>
		public bool active
		{
			get { return _gameObject.activeInHierarchy; }
			set { _gameObject.SetActive(value); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }

		internal virtual bool isEnabled { get { return true; } }

		/// <summary>Called when the component's object becomes active in a scene.</summary>
		internal void OnBecameActive()
		{
			if (!awoken)
			{
				awoken = true;
				Messages.Call(this, "Awake", null);
				if (isDestroyed || !_gameObject.activeInHierarchy) return;
			}
			if (isEnabled) Messages.Call(this, "OnEnable", null);
		}

		internal void OnBecameInactive()
		{
			if (awoken && isEnabled) Messages.Call(this, "OnDisable", null);
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null) mb.StopAllCoroutines();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		internal override bool isEnabled { get { return enabledValue; } }

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				if (!gameObject.inScene || !gameObject.activeInHierarchy) return;
				if (value)
				{
					if (!awoken) OnBecameActive();
					else Messages.Call(this, "OnEnable", null);
				}
				else if (awoken) Messages.Call(this, "OnDisable", null);
			}
		}
	}

	public sealed class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour owner;
		internal object waitingOn;
		internal bool done;
		/// <summary>The coroutine waiting for this one to end.</summary>
		Coroutine waiter;
		/// <summary>A routine runs at most once a frame, however it was woken.</summary>
		internal int lastStepFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		/// <summary>Runs the routine on to its next yield; false once it has ended.</summary>
		internal bool Step()
		{
			lastStepFrame = Time.frameCount;
			Coroutine inner = waitingOn as Coroutine;
			if (inner != null && !inner.done) return true;
			waitingOn = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					stack.Clear();
					done = true;
					Messages.Report(e);
					return false;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				if (current is Coroutine) ((Coroutine)current).waiter = this;
				waitingOn = current;
				return true;
			}
			done = true;
			if (waiter != null && !waiter.done && waiter.Step() == false) waiter.owner.coroutines.Remove(waiter);
			return false;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			if (c.Step()) coroutines.Add(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Messages.Find(GetType(), methodName, 0).Invoke(this, null));
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			Host.AddInvoke(this, methodName, time);
		}
	}

	/// <summary>Finds and calls the message methods (Awake, Update, OnClick...) of a script by name.</summary>
	static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + argCount;
			lock (cache)
			{
				MethodInfo m;
				if (!cache.TryGetValue(key, out m))
				{
					for (Type t = type; t != null && m == null; t = t.BaseType)
						m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
							.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount);
					cache[key] = m;
				}
				return m;
			}
		}

		/// <summary>A script's exception is logged and the frame goes on, as in Unity (unless the host asks for it).</summary>
		internal static void Report(Exception e)
		{
			Debug.LogException(e);
			if (Host.rethrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
		}

		/// <summary>Calls the method with no argument, or with value where it takes one; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(Component target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			object[] args = null;
			if (m == null && (m = Find(target.GetType(), name, 1)) != null) args = new object[] { value };
			if (m == null) return false;
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return true;
			}
			if (result is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			return true;
		}
	}
}
