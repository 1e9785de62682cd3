using System.IO;

public static class FileIO {
	public static void WriteStringToFileFullPath (string text, string fullPath) {
		File.WriteAllText(fullPath, text);
	}
}
