// Stand-in for Prime31's Google in-app billing plugin and its demo GUI base class.
using System;
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}

	public static class GoogleIAB
	{
		public static void init(string publicKey) { throw new NotImplementedException(); }
	}
}
