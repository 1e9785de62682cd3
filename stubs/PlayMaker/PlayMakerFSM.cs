// Stand-in for PlayMaker's FSM component and the NGUI-PlayMaker proxy's event names.
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	readonly Fsm _fsm = new Fsm();

	public Fsm Fsm { get { return _fsm; } }
	public FsmVariables FsmVariables { get { return _fsm.Variables; } }

	public void SendEvent(string eventName)
	{
		_fsm.Event(eventName);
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
