using System.Net.NetworkInformation;

public static class NetTool {
	public static bool IsConnected () {
		return NetworkInterface.GetIsNetworkAvailable();
	}
}
