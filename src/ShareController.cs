using System.IO;
using UnityEngine;

/// <summary>
/// Shares a question's picture and text through Android's share intent.
/// </summary>
public class ShareController
{
	public ShareController(string text, Texture2D texture, QuestionInfo info)
	{
		string path = Path.Combine(Application.persistentDataPath, "share.png");
		File.WriteAllBytes(path, texture.EncodeToPNG());

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
		// The result is typed as AndroidJavaObject because Intent setters return the intent
		// itself.
		intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intent.Call<AndroidJavaObject>("setType", "image/png");

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
		// The shared text is the caller's text, the title and the page URL, joined by single
		// spaces.
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text + " " + info.title + " " + info.detail_page_url);

		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("startActivity", intent);
	}
}
