using UnityEngine;

public static class InternetConnectionStatus
{
	public static bool IsInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
