/*
 * Turns a hovered menu object red and plays a hover sound, restores its colour on exit, and plays
 * a click sound on press.
 */
using UnityEngine;

public class MainMenuItem : MonoBehaviour
{
	Color original_color;
	public AudioClip hoverSound, clickSound;

	void OnMouseEnter()
	{
		original_color = renderer.material.color;
		renderer.material.color = Color.red;
		audio.PlayOneShot(hoverSound);
	}

	void OnMouseExit()
	{
		renderer.material.color = original_color;
	}

	void OnMouseDown()
	{
		audio.PlayOneShot(clickSound);
	}
}
