/*
 * Starts GoogleIAB with the stored key and survives scene loads.
 */
using UnityEngine;

namespace Prime31
{
	public class IABUIManager : MonoBehaviourGUI
	{
		private string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		
		
		void Start()
		{
		
			DontDestroyOnLoad (this);
		GoogleIAB.init( key );
		}
	}
}
