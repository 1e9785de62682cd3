/*
 * Relays an NGUI click, press or release to a target object after a real-time delay. Any of the
 * three events starts or restarts the wait, whatever triggerType is. Once delay seconds have
 * passed, Update schedules DoAction, which clears the wait and sends the message chosen by
 * triggerType.
 */
using UnityEngine;
using DG.Tweening;
public class DelayedNGUIAction : MonoBehaviour 
{
	public Trigger triggerType;
	public GameObject target;
	public float delay;

	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease
	}

	bool _waitStarted;
	float timeWaitStarted;

	void OnClick()
	{
		StartWait();
	}

	void OnPress()
	{
		StartWait();
	}

	void OnRelease()
	{
		StartWait();
	}

	void StartWait()
	{
		_waitStarted = true;
		timeWaitStarted = Time.realtimeSinceStartup;
	}

	float timeSinceWaitStarted
	{
		get
		{
			// Uses real time, so the delay keeps running even when timeScale is zero.
			return Time.realtimeSinceStartup - timeWaitStarted;
		}
	}

	void Update()
	{
		if (_waitStarted && timeSinceWaitStarted >= delay)
		{
			Invoke("DoAction", 0);
		}
	}

	void DoAction()
	{
		_waitStarted = false;
		switch (triggerType)
		{
			case Trigger.OnClick:
				target.SendMessage("OnClick");
				break;
			case Trigger.OnPress:
				target.SendMessage("OnPress");
				break;
			case Trigger.OnRelease:
				target.SendMessage("OnRelease");
				break;
		}
	}
}
