/*
 * Downloads an image into a RawImage and resizes it to fit inside maxWidth by maxHeight while
 * keeping its aspect ratio.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameImageContainer : MonoBehaviour
{
	public RawImage image;

	internal Texture2D texture;
	public bool imageIsLoaded = false;

	public float maxWidth = 700;
	public float maxHeight = 700;

	public void Download(string urlImage)
	{
		if (image.texture != null)
		{
			image.texture = null;
		}

		StartCoroutine(DownloadImage(urlImage));
	}

	IEnumerator DownloadImage(string url)
	{
		WWW resourceRequest = new WWW(url);
		yield return resourceRequest;

		if (resourceRequest.error == null)
		{
			texture = resourceRequest.texture;

			int w = texture.width;
			int h = texture.height;

			float cw = maxWidth / w;
			float ch = maxHeight / h;

			image.texture = texture;
			
			// The smaller ratio wins: 1400x700 gives 0.5 and 1.0, so 700x350; 350x350 gives 2, so
			// it is enlarged to 700x700.
			float scale_c = Mathf.Min(cw, ch);
			image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w * scale_c);
			image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h * scale_c);
		}
		// Set even when the request fails, so callers polling it stop waiting.
		imageIsLoaded = true;
		resourceRequest.Dispose();
	}

	void OnDestroy()
	{
		texture = null;
		image.texture = null;
	}
}
