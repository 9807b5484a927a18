// Stand-in for Unity's uGUI, not Unity: the components' state, with no rendering.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		// Rendering only.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
		// Rendering only: sprites have no size here.
		public void SetNativeSize() { }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		/// <summary>
		/// Holds only persistent calls (target, method, argument); unlike Unity's UnityEvent, there
		/// is no AddListener or Invoke.
		/// </summary>
		public class ButtonClickedEvent
		{
			internal readonly List<object[]> calls = new List<object[]>();
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class ScrollRect : MonoBehaviour
	{
		public float horizontalNormalizedPosition;
	}
}
