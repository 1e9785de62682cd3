/*
 * Forwards NGUI press and click events to a PlayMaker FSM. It falls back to an FSM on the same
 * object and disables itself if none is found. It also records the first touch's position on press
 * and its movement up to release, and logs touch data each frame.
 */
using UnityEngine;

public class MainMenuButton: MonoBehaviour 
{
	public PlayMakerFSM targetFSM;
	Vector2 downPos;
	Vector2 deltaPos;
	bool holding;

	void OnEnable () 
	{
		if (targetFSM == null)
		{
			targetFSM = GetComponent<PlayMakerFSM>();
		}
		if (targetFSM == null)
		{
			enabled = false;
			Debug.LogWarning("No FSM Target assigned. Disabled");
		}
	}
	
	void ForwardNGUIEvent( NGuiPlayMakerEventsEnum nguiEvent )
	{
		// Guards against events that arrive after OnEnable has disabled the component.
		if( !enabled || targetFSM == null )
		{
			return;
		}
		
		targetFSM.SendEvent( NGuiPlayMakerEvents.GetFsmEventEnumValue( nguiEvent ) );
	}

	void OnPress(bool isDown)
	{
		if (isDown)
		{
			ForwardNGUIEvent(NGuiPlayMakerEventsEnum.OnPress);
		}
		// Touch movement is only tracked for a touch; a mouse, as in the editor, has none.
		if (Input.touches.Length == 0)
		{
			return;
		}
		if (isDown)
		{
			// Reads the first touch only.
			downPos = Input.touches[0].position;
			holding = true;
			Debug.LogError("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx down "+Input.touches[0].position);
		}
		else
		{
			holding = false;
			// Touch movement from press to release, which OnClick logs.
			deltaPos = Input.touches[0].position - downPos;
			Debug.LogError("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx up "+Input.touches[0].position);
		}
	}

	void OnClick()
	{
		ForwardNGUIEvent(NGuiPlayMakerEventsEnum.OnClick);
		if (Input.touches.Length > 0)
		{
			Debug.LogError("click:"+deltaPos+" "+Input.touches[0].deltaPosition);
		}
	}

	void Update()
	{
		if (Input.touches.Length > 0)
		{
			Debug.Log(""+Input.touches[0].position+" "+Input.touches[0].deltaPosition);
		}
	}

}
