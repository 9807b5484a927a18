/*
 * Base for a dialog, which must handle a back click itself.
 */
using UnityEngine;

public abstract class UIBaseDialog : MonoBehaviour
{
	public abstract void OnBackClick();
}
