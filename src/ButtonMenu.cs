/*
 * Shows a menu button. It swaps texture while the mouse is over it and plays the roll-over sound
 * once each time the pointer enters. A click loads "intro" at most once, and only while no object
 * tagged "Popup" exists.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonMenu : MonoBehaviour
{
	public Texture2D textureSelected;

	public Texture2D textureUnselected;

	public AudioClip roll_over;

	private bool launched;

	private bool soundPlayed;

	public virtual void Update()
	{
		if (guiTexture.HitTest(Input.mousePosition, Camera.main))
		{
			guiTexture.texture = textureSelected;
			if (!soundPlayed)
			{
				audio.PlayOneShot(roll_over);
				soundPlayed = true;
			}
			Debug.Log("selected");
		}
		else
		{
			guiTexture.texture = textureUnselected;
			soundPlayed = false;
		}
		// FindGameObjectsWithTag sees active objects only, so a shown popup blocks the launch.
		GameObject[] popups = GameObject.FindGameObjectsWithTag("Popup");
		if (Input.GetMouseButtonDown(0))
		{
			if (guiTexture.HitTest(Input.mousePosition, Camera.main))
			{
				if (!launched)
				{
					if (popups.Length == 0)
					{
						// Set before the load so further clicks this frame can't start another
						// load.
						launched = true;
						Application.LoadLevel("intro");
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
