/*
 * Lets a bullet hit the player. On contact it plays sounds, waits half a second, removes itself,
 * raises the player Avatar's depth by one, hides the player's children and loads the next level.
 * Levels wrap to index 1. Main starts a timer that removes a bullet after seven seconds if it hits
 * nothing.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Bullet : MonoBehaviour
{
	public AudioClip soundColision;

	public AudioClip soundInfraction;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			audio.PlayOneShot(soundColision);
			other.audio.PlayOneShot(soundInfraction);
			StartCoroutine(CollideTheAvatar());
		}
	}

	public virtual IEnumerator Destruction()
	{
		yield return new WaitForSeconds(7);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual IEnumerator CollideTheAvatar()
	{
		yield return new WaitForSeconds(0.5f);
		// Destroy is deferred, so the rest of this step still runs.
		UnityEngine.Object.Destroy(gameObject);
		Component avatar = GameObject.FindWithTag("Player").GetComponent("Avatar");
		// Reads and writes Avatar.depth by name through the runtime helpers; the effect is depth
		// += 1.
		RuntimeServices.SetProperty(avatar, "depth", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(avatar, "depth"), 1));
		Debug.Log("changing world");
		avatar.gameObject.SetActiveRecursively(false);
		avatar.gameObject.active = true;
		int nextLevel = Application.loadedLevel + 1;
		if (nextLevel == Application.levelCount)
		{
			nextLevel = 1;
		}
		Debug.Log("nextLevel");
		Debug.Log(nextLevel);
		Application.LoadLevel(nextLevel);
	}

	public virtual void Main()
	{
		StartCoroutine(Destruction());
	}
}
