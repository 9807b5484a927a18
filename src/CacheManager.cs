/*
 * Keeps one PNG file per URL in persistentDataPath, named by the escaped URL, so ":" and "/"
 * become percent codes. It checks whether that file exists, writes a texture's PNG bytes to it,
 * reads it back into a new texture sized by the load, and deletes it.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A file cache of textures in persistentDataPath, one PNG per URL.
/// </summary>
public static class CacheManager
{
	private static string FilePath(string url)
	{
		return Path.Combine(Application.persistentDataPath, Uri.EscapeDataString(url) + ".png");
	}

	public static bool isCached(string url)
	{
		return File.Exists(FilePath(url));
	}

	public static void SaveTexture(Texture2D texture, string url)
	{
		File.WriteAllBytes(FilePath(url), texture.EncodeToPNG());
	}

	public static Texture2D LoadTexture(string url)
	{
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(File.ReadAllBytes(FilePath(url)));
		return texture;
	}

	public static void RemoveTexture(string url)
	{
		File.Delete(FilePath(url));
	}
}
