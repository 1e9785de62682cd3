// Stand-in for PlayMaker: an FSM of named states made of actions. Entering a state calls its
// actions' OnEnter, leaving it their OnExit; an event moves along the current state's transition.
// Events sent are remembered in order. FSM graphs are scene data, so the host builds them
// (AddState, AddTransition, Start).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; internal set; }
		public bool Finished { get; private set; }

		public virtual void OnEnter() { }
		public virtual void OnExit() { }
		public virtual string ErrorCheck() { return null; }

		public void Finish()
		{
			Finished = true;
		}

		internal void Enter()
		{
			Finished = false;
			OnEnter();
		}
	}

	public class FsmEvent
	{
		public string Name { get; private set; }

		public FsmEvent(string name)
		{
			Name = name;
		}
	}

	public class FsmEventTarget
	{
	}

	public class Fsm
	{
		readonly Dictionary<string, FsmStateAction[]> states = new Dictionary<string, FsmStateAction[]>();
		readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

		public readonly List<string> sentEvents = new List<string>();
		public FsmVariables Variables { get; private set; } = new FsmVariables();
		public string ActiveStateName { get; private set; }

		public void AddState(string name, params FsmStateAction[] actions)
		{
			foreach (FsmStateAction a in actions) a.Fsm = this;
			states[name] = actions;
		}

		public void AddTransition(string fromState, string eventName, string toState)
		{
			transitions[fromState + "/" + eventName] = toState;
		}

		public void Start(string state)
		{
			ActiveStateName = state;
			foreach (FsmStateAction a in states[state]) a.Enter();
		}

		public void Event(FsmEvent fsmEvent)
		{
			Event(fsmEvent == null ? null : fsmEvent.Name);
		}

		public void Event(string fsmEventName)
		{
			sentEvents.Add(fsmEventName);
			string next;
			if (ActiveStateName == null || fsmEventName == null || !transitions.TryGetValue(ActiveStateName + "/" + fsmEventName, out next)) return;
			foreach (FsmStateAction a in states[ActiveStateName]) a.OnExit();
			Start(next);
		}
	}

	public abstract class NamedVariable
	{
		public string Name;
	}

	public class FsmFloat : NamedVariable { public float Value { get; set; } }
	public class FsmInt : NamedVariable { public int Value { get; set; } }
	public class FsmBool : NamedVariable { public bool Value { get; set; } }
	public class FsmGameObject : NamedVariable { public GameObject Value { get; set; } }
	public class FsmVector3 : NamedVariable { public Vector3 Value { get; set; } }

	/// <summary>Named variables; asking for a name that is not there adds it with its default.</summary>
	public class FsmVariables
	{
		readonly Dictionary<string, NamedVariable> variables = new Dictionary<string, NamedVariable>();

		public static FsmVariables GlobalVariables { get; } = new FsmVariables();

		T Get<T>(string name) where T : NamedVariable, new()
		{
			NamedVariable v;
			if (!variables.TryGetValue(name, out v) || !(v is T)) variables[name] = v = new T { Name = name };
			return (T)v;
		}

		public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
		public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
		public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }
		public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }
	}

	public enum UIHint
	{
		None,
		Variable
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class UIHintAttribute : Attribute
	{
		public UIHintAttribute(UIHint hint) { }
	}
}
