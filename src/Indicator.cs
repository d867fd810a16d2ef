/*
 * Shows or hides an icon by starting its panel's bring-in or dismiss transition.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
	[SerializeField] private UIPanel panelIcon;

	public void Show()
	{
		panelIcon.BringIn();
	}

	public void Hide()
	{
		panelIcon.Dismiss();
	}
}
