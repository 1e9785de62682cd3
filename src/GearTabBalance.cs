/*
 * Animates the star balance counting down to the real total. StartCountDown stores the player's
 * stars and a step count. Each NextCountDownStep call replays both fades and shows stars plus the
 * remaining steps. For example, no = 3 and 10 stars show 12, 11 and 10 over three calls, and later
 * calls change nothing.
 */
using UnityEngine;

public class GearTabBalance : MonoBehaviour {
	
	public TweenAlpha starAlphaTweener;
	public TweenAlpha savingsAlphaTweener;
	public UILabel savingsLabel;
	
	public UIM20MenuManager gearMenuManager;
	
	private int _savings;
	private int _count = 20;
	
	
	#region Properties
	
	public int currencyHeld {
		set {
			savingsLabel.text = value.ToString();
		}
	}
	#endregion
	
	#region Public Interface
	
	public bool StartCountDown(int no)
	{
		_count = no;
		
		_savings = PlayerManager.stars;
		
		NextCountDownStep();
		
		return true;
	}
	
	public void NextCountDownStep()
	{
		if(_count > 0)
		{
			_count --;
			starAlphaTweener.tweenFactor = 0f;
			savingsAlphaTweener.tweenFactor = 0f;
			starAlphaTweener.PlayForward();
			savingsAlphaTweener.PlayForward();
			currencyHeld = _savings + _count;
		}
	}
	#endregion 
	
	
	void OnEnable()
	{
		// Factor 1 leaves both fades at their end state until a step restarts them from 0.
		starAlphaTweener.tweenFactor = 1f;
		savingsAlphaTweener.tweenFactor = 1f;
	}
}
