/*
 * Base for each screen: it holds the loader and calls the screen's own OnBackClick on each frame
 * that Escape goes down.
 */
using UnityEngine;

public abstract class UIBaseScreen : MonoBehaviour
{
	public Loader loader;

	public virtual void Awake()
	{
	}

	public abstract void OnBackClick();

	void Update()
	{
		// The Android back key.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackClick();
		}
	}
}
