/*
 * On start, compresses the test string and XML-serializes the bytes. It logs that text and writes
 * it to a file relative to the working directory, then logs the three lengths.
 */
using UnityEngine;
using System.IO;

public class TestZip : MonoBehaviour {
	
	public string test;
	void Start () {
		byte[] compressed = ZipHelper.CompressString(test);
		string treatedString = XMLTools.XmlSerializeToString(compressed);
		Debug.Log (treatedString);
		System.IO.File.WriteAllText ("testerrr.cs", treatedString);
		Debug.Log (test.Length+" "+compressed.Length+" "+treatedString.Length);
	}
}
