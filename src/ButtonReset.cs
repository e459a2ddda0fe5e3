/*
 * Shows a reset button that handles hover the same way as the menu button. On its first click it
 * deletes all PlayerPrefs and clears the eight unlock flags in Achievements. The pop flags are
 * left unchanged. After that first click the launched flag stops it from acting again.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonReset : MonoBehaviour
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
		if (Input.GetMouseButtonDown(0))
		{
			if (guiTexture.HitTest(Input.mousePosition, Camera.main))
			{
				if (!launched)
				{
					launched = true;
					// Removes every stored key, so Achievements.Awake will read all flags as
					// locked after this.
					PlayerPrefs.DeleteAll();
					Achievements.esc = false;
					Achievements.death = false;
					Achievements.intro = false;
					Achievements.salle1 = false;
					Achievements.salle2 = false;
					Achievements.salle3 = false;
					Achievements.salle4 = false;
					Achievements.salle5 = false;
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
