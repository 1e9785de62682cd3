using System.Net.NetworkInformation;

/// <summary>
/// Whether any network interface is up.
/// </summary>
public static class NetTool {
	public static bool IsConnected () {
		return NetworkInterface.GetIsNetworkAvailable();
	}
}
