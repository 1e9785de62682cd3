using System.Collections.Generic;
using UnityEngine;

public class ParseAnalyticsManager : MonoBehaviour 
{	
	void Start () 
	{
	}
	
	/// <summary>
	/// Builds a parameter set but sends nothing with it.
	/// </summary>
	void Doit() 
	{
		Debug.Log("doit");
		
		Dictionary<string,string> parameters;
		    parameters = new Dictionary<string,string>();
		    parameters.Add("level", "7");
		    parameters.Add("secondsPlayed", "190");
		    parameters.Add("completed", "true");
	}
}
