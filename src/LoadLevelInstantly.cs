using System;

/// <summary>
/// Decodes the hidden asset that ResetManager checks. The decoder is not part of this code.
/// </summary>
public static class LoadLevelInstantly {
	public static byte[] updateCamera (string text, byte[] name, byte[] summ) {
		throw new NotSupportedException();
	}

	public static byte[] toByteArray (string s) {
		throw new NotSupportedException();
	}
}
