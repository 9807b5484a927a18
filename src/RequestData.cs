using UnityEngine;

public class RequestData
{
	public bool isSuccess;
	public JSON Result;

	/// <summary>
	/// Succeeds when there is no transport error and the reply is a JSON object.
	/// </summary>
	public RequestData(WWW www)
	{
		if (string.IsNullOrEmpty(www.error))
		{
			Result = JSON.Parse(www.text);
			isSuccess = Result != null;
		}
	}
}
