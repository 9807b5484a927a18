using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameServer : MonoBehaviour
{
	public static GameServer current;

	/// <summary>
	/// The server's base address, ending in "/". Set in the scene.
	/// </summary>
	public string serverUrl = string.Empty;

	private void Awake()
	{
		// A second lobby load keeps the first server.
		if (current == null)
		{
			current = this;
		}
	}

	public void Request(string path, Action<RequestData> callback)
	{
		Request(path, "GET", null, callback);
	}

	public void Request(string path, string method, Action<RequestData> callback)
	{
		Request(path, method, null, callback);
	}

	public void Request(string path, string method, Dictionary<string, object> parameters, Action<RequestData> callback)
	{
		StartCoroutine(Send(path, method, parameters, callback));
	}

	/// <summary>
	/// Every request carries device_id: in the query for a GET, as a form field for a POST.
	/// </summary>
	private IEnumerator Send(string path, string method, Dictionary<string, object> parameters, Action<RequestData> callback)
	{
		WWW www;
		if (method == "POST")
		{
			WWWForm form = new WWWForm();
			form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> parameter in parameters)
				{
					form.AddField(parameter.Key, parameter.Value.ToString());
				}
			}
			www = new WWW(serverUrl + path, form);
		}
		else
		{
			www = new WWW(serverUrl + path + "?device_id=" + Uri.EscapeDataString(SystemInfo.deviceUniqueIdentifier));
		}
		yield return www;

		RequestData data = new RequestData(www);
		www.Dispose();
		if (callback != null)
		{
			callback(data);
		}
	}
}
