/*
 * Shows one category row and its image, reusing a texture cached by CacheManager when the URL
 * stored for this category id still matches, otherwise downloading it. SetInfo must run first,
 * since Download and DownloadImage read info.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CategoriesItem : MonoBehaviour
{
	public CategorieInfo info;

	public RawImage categoryImage;
	public Text categoryName;

	[Space(10)]
	public Text award1;
	public Text award2;
	public Text award3;

	public void SetInfo(CategorieInfo info)
	{
		this.info = info;
		categoryName.text = info.name;

		award1.text = info.award1.ToString();
		award2.text = info.award2.ToString();
		award3.text = info.award3.ToString();

		Download();
	}

	public void Download()
	{
		// PlayerPrefs maps the category id to the full image URL last saved; the appended "?"
		// guarantees Split yields a second element, so "img/a.png?v=3" gives path "img/a.png" and
		// query "v=3", while "img/a.png" gives query "".
		string cachedImageUrl = PlayerPrefs.GetString(info.id.ToString(), string.Empty);
		string cachedPath = (cachedImageUrl + "?").Split('?')[0];
		string cachedQuery = (cachedImageUrl + "?").Split('?')[1];
		string imagePath = (info.imageUrl + "?").Split('?')[0];
		string imageQuery = (info.imageUrl + "?").Split('?')[1];
	
		if (imageQuery.Trim() != cachedQuery.Trim() || imagePath.Trim() != cachedPath.Trim()) {
			CacheManager.RemoveTexture(cachedPath);
		}

		if (CacheManager.isCached(imagePath)) {
			categoryImage.texture = CacheManager.LoadTexture(imagePath);
		} else {
			StartCoroutine(DownloadImage(imagePath));
		}
	}

	IEnumerator DownloadImage(string url) 
	{
		WWW resourceRequest = new WWW(url);
		yield return resourceRequest;
		if (resourceRequest.error == null && resourceRequest.texture != null)
		{
			try
			{
				CacheManager.SaveTexture(resourceRequest.texture, url);
				PlayerPrefs.SetString(info.id.ToString(), info.imageUrl);
				PlayerPrefs.Save();
			}
			catch(System.Exception ex)
			{
				Debug.LogWarning(ex.Message);
			}

			categoryImage.texture = resourceRequest.texture;
		} 
		resourceRequest.Dispose();
	}
}
