// Stand-in for PlayMaker: an FSM of named states made of actions. Entering a state calls its
// actions' OnEnter, leaving it their OnExit; an event moves along the current state's transition,
// and FINISHED is sent once every action of the state has called Finish. Events sent are remembered
// in order. FSM graphs are scene data, so the host builds them (AddState, AddTransition); the first
// state added is the start state, entered when the component starts (or by Start(state)).
using System;
using System.Collections.Generic;
using System.Linq;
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
			if (Fsm != null) Fsm.ActionFinished();
		}

		internal void Enter()
		{
			Finished = false;
			OnEnter();
		}

		internal object Copy()
		{
			return MemberwiseClone();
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
		Dictionary<string, FsmStateAction[]> states = new Dictionary<string, FsmStateAction[]>();
		Dictionary<string, string> transitions = new Dictionary<string, string>();
		bool entering;

		public readonly List<string> sentEvents = new List<string>();
		public FsmVariables Variables { get; private set; } = new FsmVariables();
		public string StartState { get; private set; }
		public string ActiveStateName { get; private set; }
		/// <summary>The FSM component this graph belongs to; a copied component makes its own copy.</summary>
		internal object Owner { get; private set; }

		internal Fsm(object owner)
		{
			Owner = owner;
		}

		public void AddState(string name, params FsmStateAction[] actions)
		{
			foreach (FsmStateAction a in actions) a.Fsm = this;
			states[name] = actions;
			if (StartState == null) StartState = name;
		}

		public void AddTransition(string fromState, string eventName, string toState)
		{
			transitions[fromState + "/" + eventName] = toState;
		}

		/// <summary>Enters the state; an event sent from an OnEnter that leaves it skips the actions after.</summary>
		public void Start(string state)
		{
			ActiveStateName = state;
			entering = true;
			foreach (FsmStateAction a in states[state])
			{
				a.Enter();
				if (ActiveStateName != state) return;
			}
			entering = false;
			ActionFinished();
		}

		internal void ActionFinished()
		{
			if (!entering && ActiveStateName != null && states[ActiveStateName].All(a => a.Finished)) Event("FINISHED");
		}

		public void Event(FsmEvent fsmEvent)
		{
			Event(fsmEvent == null ? null : fsmEvent.Name);
		}

		public void Event(string fsmEventName)
		{
			if (fsmEventName == null) return;
			sentEvents.Add(fsmEventName);
			string next;
			if (ActiveStateName == null || !transitions.TryGetValue(ActiveStateName + "/" + fsmEventName, out next)) return;
			string leaving = ActiveStateName;
			ActiveStateName = null;
			foreach (FsmStateAction a in states[leaving]) a.OnExit();
			Start(next);
		}

		/// <summary>The same graph and variable values for another component, not yet started.</summary>
		internal Fsm CopyFor(object owner)
		{
			Fsm copy = new Fsm(owner);
			copy.transitions = new Dictionary<string, string>(transitions);
			foreach (KeyValuePair<string, FsmStateAction[]> state in states)
				copy.AddState(state.Key, state.Value.Select(a => (FsmStateAction)a.Copy()).ToArray());
			copy.StartState = StartState;
			copy.Variables = Variables.Copy();
			return copy;
		}
	}

	public abstract class NamedVariable
	{
		public string Name;

		internal NamedVariable Copy()
		{
			return (NamedVariable)MemberwiseClone();
		}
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

		internal FsmVariables Copy()
		{
			FsmVariables copy = new FsmVariables();
			foreach (NamedVariable v in variables.Values) copy.variables[v.Name] = v.Copy();
			return copy;
		}

		public static FsmVariables GlobalVariables { get; } = new FsmVariables();

		T Get<T>(string name) where T : NamedVariable, new()
		{
			NamedVariable v;
			if (!variables.TryGetValue(name, out v) || !(v is T)) variables[name] = v = new T { Name = name };
			return (T)v;
		}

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
