/*
 * Forwards a minimap button press to its parent switch's click handling.
 */
using UnityEngine;

public class SwitchMinimapButtonHandler : MonoBehaviour
{
	internal Switch ParentSwitch;

	public void OnMouseDownManual()
	{
		ParentSwitch.OnMouseDown();
	}
}
