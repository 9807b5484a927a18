using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits beside a ScrollRect whose content holds one page per screen, and eases it to the current screen.
/// </summary>
public class HorizontalScrollSnap : MonoBehaviour
{
	public int Screens = 1;
	public int currentScreen;
	/// <summary>
	/// The last screen that may be reached.
	/// </summary>
	public int lastEnableScreen;
	public float snapSpeed = 10;

	public event Action<int> OnScreenChange;

	private ScrollRect scrollRect;
	private float[] targets = new float[]{ 0 };

	private void Awake()
	{
		scrollRect = GetComponent<ScrollRect>();
	}

	private void Start()
	{
		RecalcTargets();
	}

	private void Update()
	{
		scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targets[currentScreen], snapSpeed * Time.deltaTime);
	}

	public void DragNext()
	{
		MoveTo(currentScreen + 1);
	}

	public void DragPrev()
	{
		MoveTo(currentScreen - 1);
	}

	private void MoveTo(int screen)
	{
		screen = Mathf.Clamp(screen, 0, Mathf.Min(lastEnableScreen, Screens - 1));
		if (screen != currentScreen)
		{
			currentScreen = screen;
			if (OnScreenChange != null)
			{
				OnScreenChange(currentScreen);
			}
		}
	}

	/// <summary>
	/// Each screen's normalized scroll position: 0 for the first, 1 for the last.
	/// </summary>
	public void RecalcTargets()
	{
		targets = new float[Screens];
		for (int i = 0; i < Screens; i++)
		{
			targets[i] = Screens > 1 ? (float) i / (Screens - 1) : 0;
		}
	}

	public void Reinit()
	{
		RecalcTargets();
		scrollRect.horizontalNormalizedPosition = targets[currentScreen];
	}
}
