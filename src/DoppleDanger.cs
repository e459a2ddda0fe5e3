/*
 * Sends the player to the next level right away on contact. It plays collision sounds, hides the
 * player's children and wraps past the last level to index 1. Unlike the bullet, it leaves depth
 * unchanged.
 */
using UnityEngine;

[System.Serializable]
public class DoppleDanger : MonoBehaviour
{
	public AudioClip soundInfraction;
	public AudioClip soundColision;
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			this.audio.PlayOneShot(soundColision);
			other.audio.PlayOneShot(soundInfraction);
			// Hides the children but keeps the root active, so the persistent Avatar can
			// reactivate them after the load.
			other.gameObject.SetActiveRecursively(false);
			other.gameObject.active = true;
			int nextLevel = Application.loadedLevel + 1;
			if (nextLevel == Application.levelCount)
				nextLevel = 1;
			Debug.Log("nextLevel");
			Debug.Log(nextLevel);
			Application.LoadLevel(nextLevel);
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
