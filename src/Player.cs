/*
 * Init replaces the instance and posts users/login through GameServer.current, so the lobby's
 * GameServer must already be awake. Only a successful reply marks it inited and raises onInited; a
 * failed one leaves it uninited and raises nothing.
 */
using System;
using UnityEngine;

public class Player
{
	public static Player instance;

	public static event Action onInited;

	public bool inited;

	public static void Init()
	{
		instance = new Player();
		GameServer.current.Request("users/login", "POST", instance.OnLogin);
	}

	private void OnLogin(RequestData req)
	{
		if (req.isSuccess)
		{
			inited = true;
			if (onInited != null)
			{
				onInited();
			}
		}
	}
}
