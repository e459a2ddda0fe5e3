/*
 * Ends a level when the player reaches this trigger. It plays the escape sound and looks up the
 * current scene name. For intro or salle1 to salle5, it sets the unlock flag, the pop flag and the
 * PlayerPrefs key. It then destroys the player and loads "Menu", where Achievements shows the
 * popup. Scenes with other names only return to the menu.
 */
using System;
using UnityEngine;

[Serializable]
public class Escaping : MonoBehaviour
{
	public AudioClip soundEscape;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			audio.PlayOneShot(soundEscape);
			if (Application.loadedLevelName == "intro")
			{
				Achievements.intro = true;
				Achievements.popintro = true;
				// The value isn't saved here; Achievements.OnLevelWasLoaded calls PlayerPrefs.Save
				// on the next load.
				PlayerPrefs.SetInt("intro", 1);
			}
			else if (Application.loadedLevelName == "salle1")
			{
				Achievements.salle1 = true;
				Achievements.popsalle1 = true;
				PlayerPrefs.SetInt("salle1", 1);
			}
			else if (Application.loadedLevelName == "salle2")
			{
				Achievements.salle2 = true;
				Achievements.popsalle2 = true;
				PlayerPrefs.SetInt("salle2", 1);
			}
			else if (Application.loadedLevelName == "salle3")
			{
				Achievements.salle3 = true;
				Achievements.popsalle3 = true;
				PlayerPrefs.SetInt("salle3", 1);
			}
			else if (Application.loadedLevelName == "salle4")
			{
				Achievements.salle4 = true;
				Achievements.popsalle4 = true;
				PlayerPrefs.SetInt("salle4", 1);
			}
			else if (Application.loadedLevelName == "salle5")
			{
				Achievements.salle5 = true;
				Achievements.popsalle5 = true;
				PlayerPrefs.SetInt("salle5", 1);
			}
			// Destroying the persistent player means a new one must exist when play starts again.
			UnityEngine.Object.Destroy(other.gameObject);
			Application.LoadLevel("Menu");
		}
	}

	public virtual void Main()
	{
	}
}
