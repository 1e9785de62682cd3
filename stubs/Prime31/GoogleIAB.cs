// Stand-in for Prime31's Google in-app billing plugin and its demo GUI base class. There is no
// store: billing starts with the key it is given and nothing is ever bought.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}

	public static class GoogleIAB
	{
		/// <summary>The public key billing was started with; null before init.</summary>
		public static string publicKey { get; private set; }

		public static void init(string publicKey)
		{
			GoogleIAB.publicKey = publicKey;
			Debug.Log("GoogleIAB: billing started, no purchases");
		}
	}
}
