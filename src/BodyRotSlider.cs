/*
 * Positions and fills an on-screen slider that shows how far the body has rotated.
 * UpdateBodyRotSlider stores the rotation, hides the widget within 15 of zero, and otherwise maps
 * the magnitude onto the slider fill and thumb. LerpBodyRotSlider eases toward a target each frame
 * through the same update. SetScreenPos reads the stored rotation and fill, so it reflects the
 * most recent update.
 */
using UnityEngine;

public class BodyRotSlider : MonoBehaviour {

	public UIRoot uiRoot;
	public float yOffset;
	private float _bodyRot;
	public UISlider slider;
	public Transform controllerThumb;

	public void SetScreenPos(Vector2 pos)
	{
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		// In the macOS editor, the screen size comes from QualityManager's editor resolution
		// instead of Screen.
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			screenHeight = QualityManager.Instance.editorScreenRes.y;
			screenWidth = QualityManager.Instance.editorScreenRes.x;
		}
		// The screen fraction is scaled to the UI width and centred on zero. It is then shifted by
		// 380 times the fill, toward positive x when the rotation is negative and toward negative
		// x otherwise.
		float finalX = QualityManager.Instance.newScreenWidth*(pos.x/screenWidth)-QualityManager.Instance.newScreenWidth/2f + (_bodyRot < 0 ? -1 : 1) * -380*slider.sliderValue;
		float finalY = -(uiRoot.manualHeight - uiRoot.manualHeight*(pos.y/screenHeight)) + yOffset;
		// Clamped so the widget never sits higher than -180 in local y.
		finalY = Mathf.Clamp(finalY, float.NegativeInfinity, -180f);
		transform.localPosition = new Vector3(finalX, finalY, 0);
	}

	public void LerpBodyRotSlider(float bodyRotTarget)
	{
		// Moves by the fraction damp*deltaTime of the remaining gap: going from 100 toward 0 with
		// a product of 0.1 gives 90.
		float newBodyPos = _bodyRot - (_bodyRot - bodyRotTarget)*PlayerController.Instance.bodySpinCatchDamp*Time.deltaTime;
		UpdateBodyRotSlider (newBodyPos);
	}

	public void UpdateBodyRotSlider(float bodyRot)
	{
		_bodyRot = bodyRot;
		if (Mathf.Abs(bodyRot) > 15)
		{
			transform.active = true;
			// The fill is |rotation|/380, so a rotation of 190 gives 0.5, and values above 380
			// push it past 1.
			slider.sliderValue = Mathf.Abs(bodyRot)/380f;
			controllerThumb.localPosition = new Vector3(-380*slider.sliderValue,0,0);
			// A negative rotation keeps normal scale, while a positive one mirrors the widget on
			// x.
			if (bodyRot < 0)
			{
				transform.localScale = new Vector3(1,1,1);
			}
			else
			{
				transform.localScale = new Vector3(-1,1,1);
			}
		}
		else
		{
			transform.active = false;
			slider.sliderValue = 0;
		}
	}
}
