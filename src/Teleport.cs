using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Sends the player to the next level when it enters this trigger. Start reads the player Avatar's
/// depth by name when the scene starts. On contact the trigger plays a sound, then waits half a
/// second. It then hides the player's children and loads the next level, wrapping past the last one
/// to index 1.
/// </summary>
[Serializable]
public class Teleport : MonoBehaviour
{
	private int depth;

	private Vector3 positionToTeleport;

	private Transform avatar;

	public AudioClip soundColision;

	public Teleport()
	{
		positionToTeleport = new Vector3(-1000f, 1000f, 1000f);
	}

	public virtual void Start()
	{
		// Requires an object tagged "Player" with an Avatar component when this starts; the boxed
		// depth is unboxed to int.
		depth = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(GameObject.FindWithTag("Player").GetComponent("Avatar"), "depth"));
		Debug.Log(depth);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			audio.PlayOneShot(soundColision);
			StartCoroutine(LoadingLevel(other.gameObject));
		}
	}

	public virtual IEnumerator LoadingLevel(GameObject obj)
	{
		yield return new WaitForSeconds(0.5f);
		int nextLevel = Application.loadedLevel + 1;
		if (nextLevel == Application.levelCount)
		{
			nextLevel = 1;
		}
		obj.SetActiveRecursively(false);
		// Keeps the root active while its children are hidden, as Avatar expects to reactivate
		// them after the load.
		obj.active = true;
		Debug.Log("nextLevel");
		Debug.Log(nextLevel);
		Application.LoadLevel(nextLevel);
	}

	public virtual void Main()
	{
	}
}
