/*
 * Colours five letter labels and the four dots between them to show how far a player has spelled
 * the word, and can blink the next mark through its TweenColor.
 */
using UnityEngine;

public class SKATELabel : MonoBehaviour
{
	public UILabel[] SKATE;
	public UILabel[] DOTS;
	
	public Color colorLight;
	public Color colorDark;
	
	public void SetSKATELetters( int numOfLettersSpelledOut, bool blinkLastDot)
	{
		//SKATE
		for (int i = 0; i < 5; i ++)
		{
			if (i < numOfLettersSpelledOut)
				SKATE[i].color = colorLight;
			else 
				SKATE[i].color = colorDark;
		}
		
		// Dot i sits after letter i, so with 3 letters the first two dots are lit and the third
		// stays dark.
		for (int i = 0; i < 4; i ++)
		{
			if(i < numOfLettersSpelledOut - 1)
				DOTS[i].color = colorLight;
			else 
				DOTS[i].color = colorDark;
		}
		
		// Blinks dot n-1, the one after the last lit letter. With 0 letters that index is -1, so
		// the first letter blinks instead.
		if(blinkLastDot)
			SetBlinkingCharacter(numOfLettersSpelledOut - 1);
		else
			AllBlinkingOff();
		
	}
	
	void SetBlinkingCharacter( int blinkingChar )
	{
		if(blinkingChar == -1)
			SKATE[0].GetComponent<TweenColor>().enabled = true;
		else
			SKATE[0].GetComponent<TweenColor>().enabled = false;
		
		for (int i = 0; i < DOTS.Length; i ++)
		{
			if (i == blinkingChar)
				DOTS[i].GetComponent<TweenColor>().enabled = true;
			else
				DOTS[i].GetComponent<TweenColor>().enabled = false;
		}
	}
	
	void AllBlinkingOff ()
	{
		for (int i = 0; i < DOTS.Length; i ++)
		{
			DOTS[i].GetComponent<TweenColor>().enabled = false;
		}
		SKATE[0].GetComponent<TweenColor>().enabled = false;
	}
	
}
