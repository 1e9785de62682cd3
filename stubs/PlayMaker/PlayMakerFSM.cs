// Stand-in for PlayMaker's FSM component and the NGUI-PlayMaker proxy's event names.
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	Fsm _fsm;

	/// <summary>Instantiate copies the field; the copy then takes a graph of its own.</summary>
	public Fsm Fsm
	{
		get
		{
			if (_fsm == null) _fsm = new Fsm(this);
			else if (!ReferenceEquals(_fsm.Owner, this)) _fsm = _fsm.CopyFor(this);
			return _fsm;
		}
	}

	public FsmVariables FsmVariables { get { return Fsm.Variables; } }

	void Start()
	{
		if (Fsm.ActiveStateName == null && Fsm.StartState != null) Fsm.Start(Fsm.StartState);
	}

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
	}
}

public enum NGuiPlayMakerEventsEnum
{
	OnClick,
	OnPress
}

public class NGuiPlayMakerEvents
{
	/// <summary>The FSM event that carries the NGUI event: its name.</summary>
	public static string GetFsmEventEnumValue(Enum value)
	{
		return value.ToString();
	}
}
