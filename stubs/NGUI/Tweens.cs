// Stand-in for NGUI 3's tweens: while enabled they move tweenFactor over duration on the simulated
// clock and apply the value between from and to. At its end a Once tween disables itself and sends
// callWhenFinished to eventReceiver; a Loop tween starts over, a PingPong tween turns back.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Style style = Style.Once;
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float _factor;
	int _direction = 1;

	public float tweenFactor
	{
		get { return _factor; }
		set { _factor = Mathf.Clamp(value, 0, 1); OnUpdate(_factor); }
	}

	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float step = duration > 0 ? Time.deltaTime / duration : 1;
		float next = _factor + step * _direction;
		if (_direction > 0 ? next < 1 : next > 0)
		{
			tweenFactor = next;
			return;
		}
		if (style == Style.Loop)
		{
			tweenFactor = Mathf.Repeat(next, 1);
			return;
		}
		if (style == Style.PingPong)
		{
			_direction = -_direction;
			tweenFactor = next > 1 ? 2 - next : Mathf.Abs(next);
			return;
		}
		tweenFactor = next;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
	}

	public void Play(bool forward)
	{
		_direction = forward ? 1 : -1;
		enabled = true;
	}

	public void Play()
	{
		Play(true);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void ResetToBeginning()
	{
		tweenFactor = _direction > 0 ? 0 : 1;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to = 1;
	float _value = 1;

	public float value
	{
		get { return _value; }
		set
		{
			_value = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
		}
	}

	public float alpha
	{
		get { return value; }
		set { this.value = value; }
	}

	protected override void OnUpdate(float factor)
	{
		value = from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor, from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}
}
