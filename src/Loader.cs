/*
 * Set shows or hides the loader by switching its own GameObject on or off.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
	public void Set(bool show)
	{
		gameObject.SetActive(show);
	}
}
