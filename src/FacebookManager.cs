/*
 * Keeps the first instance as current and starts the SDK on Awake. After a login request, it
 * raises OnFacebookLogin with whether the user is now logged in.
 */
using System;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
	public static FacebookManager current;

	public static event Action<bool> OnFacebookLogin;

	private void Awake()
	{
		if (current == null)
		{
			current = this;
		}
		FB.Init();
	}

	public void Login()
	{
		FB.Login("public_profile", OnLogin);
	}

	private void OnLogin(FBResult result)
	{
		if (OnFacebookLogin != null)
		{
			OnFacebookLogin(FB.IsLoggedIn);
		}
	}
}
