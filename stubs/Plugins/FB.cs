// Stand-in for the Facebook SDK: no sign-in service is reachable here. Its user accepts the login
// unless a test sets refuseLogin.
using System;

public class FBResult { }

public static class FB
{
	public static bool refuseLogin;

	public static bool IsLoggedIn { get; private set; }

	public static void Init(Action onInitComplete = null)
	{
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		IsLoggedIn = !refuseLogin;
		Console.WriteLine("Facebook login (" + scope + "): " + (IsLoggedIn ? "accepted" : "refused"));
		if (callback != null)
			callback(new FBResult());
	}
}
