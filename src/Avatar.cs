/*
 * Drives the player object, which persists across levels and carries a depth counter. The counter
 * grows each time the player hits a wrong key. After each level load, the object waits one second,
 * then finds the level's door, lock and spawn point. Depth widens the camera culling mask and
 * darkens the filter, and a depth above 10 ends the run. Update handles step and jump sounds, and
 * key clicks through a raycast from screen centre. A key matching the lock colour opens the door;
 * any other key raises depth and loads the next level. Escape unlocks the esc achievement and
 * returns to the menu.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Avatar : MonoBehaviour
{
	private GameObject door;

	private Color colorKey;

	public AudioClip[] soundStep;

	private int maxDepth;

	public int depth;

	public GUITexture filtre;

	private int step_index;

	private bool nextStepAllow;

	public AudioClip soundDeath;

	public AudioClip soundDoor;

	public AudioClip soundKey;

	public AudioClip soundSaut;

	public AudioClip soundInfraction;

	private bool touchAKey;

	public Avatar()
	{
		nextStepAllow = true;
	}

	public virtual void Awake()
	{
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		// Counts this object too, so any second player removes itself and the first one survives.
		if (players.Length > 1)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	public virtual IEnumerator OnLevelWasLoaded(int level)
	{
		// Brings back the children that a level change left inactive.
		gameObject.SetActiveRecursively(true);
		// The one-second wait comes before the lookups, so door and colorKey keep old values until
		// it ends.
		yield return new WaitForSeconds(1f);
		door = GameObject.FindWithTag("Door");
		Debug.Log(depth);
		// Adds layer 8 (256) to the culling mask past depth 3 and layer 9 (512) past depth 7.
		if (depth > 3)
		{
			Camera.mainCamera.cullingMask = Camera.mainCamera.cullingMask | 256;
		}
		if (depth > 7)
		{
			Camera.mainCamera.cullingMask = Camera.mainCamera.cullingMask | 512;
		}
		if (depth > 10)
		{
			// The coroutine keeps going after this block, so the filter, lock and spawn lines
			// below still run in this frame.
			Achievements.death = true;
			Achievements.popdeath = true;
			PlayerPrefs.SetInt("death", 1);
			audio.PlayOneShot(soundDeath);
			UnityEngine.Object.Destroy(gameObject);
			Application.LoadLevel("Menu");
		}
		Color color = filtre.color;
		// Example: depth 4 gives alpha 0.2, and depth 10 gives 0.5.
		color.a = depth * 0.05f;
		filtre.color = color;
		colorKey = GameObject.FindWithTag("lock").renderer.material.color;
		Transform spawnPoint = GameObject.FindWithTag("Spawn").transform;
		transform.position = spawnPoint.position;
		// Unblocks key clicks after a wrong key led to this load.
		touchAKey = false;
	}

	public virtual void Update()
	{
		if ((Input.GetButton("Horizontal") || Input.GetButton("Vertical")) && nextStepAllow)
		{
			Debug.Log("stepping");
			nextStepAllow = false;
			// NextStep plays soundStep[step_index] before its first yield, so the index moves on
			// only after the current clip is used. With 3 clips the order is 0, 1, 2, 0.
			StartCoroutine(NextStep());
			step_index = step_index + 1;
			if (step_index == soundStep.Length)
			{
				step_index = 0;
			}
		}
		else if (Input.GetKeyDown("space"))
		{
			// Space is only checked in frames that don't start a step.
			Debug.Log("jumping");
			PlayJump();
		}
		if (Input.GetMouseButton(0))
		{
			Ray ray = Camera.mainCamera.ScreenPointToRay(new Vector3(Camera.mainCamera.pixelWidth * 0.5f, Camera.mainCamera.pixelHeight * 0.5f, 0f));
			RaycastHit hit;
			// touchAKey allows one key interaction at a time until it is reset.
			if (Physics.Raycast(ray, out hit, 1000f) && hit.transform.tag == "key" && !touchAKey)
			{
				touchAKey = true;
				// This is an exact colour match against the lock's material colour, read after the
				// level loaded.
				if (colorKey == hit.transform.renderer.material.color)
				{
					door.audio.PlayOneShot(soundDoor);
					hit.transform.audio.PlayOneShot(soundKey);
					((ParticleEmitter)hit.transform.GetComponentInChildren(typeof(ParticleEmitter))).emit = true;
					door.SetActiveRecursively(true);
					StartCoroutine(DestroyAKey(hit.transform.gameObject));
				}
				else
				{
					audio.PlayOneShot(soundInfraction);
					hit.transform.audio.PlayOneShot(soundKey);
					((ParticleEmitter)hit.transform.GetComponentInChildren(typeof(ParticleEmitter))).emit = true;
					StartCoroutine(DestroyAKeyBis(hit.transform.gameObject));
					// The new depth takes effect in OnLevelWasLoaded after DestroyAKeyBis loads
					// the next level.
					depth = depth + 1;
				}
			}
		}
		if (Input.GetKeyDown("escape"))
		{
			Achievements.esc = true;
			Achievements.popesc = true;
			PlayerPrefs.SetInt("esc", 1);
			audio.PlayOneShot(soundDeath);
			StartCoroutine(WinByDeath());
		}
	}

	public virtual IEnumerator NextStep()
	{
		if (!audio.isPlaying)
		{
			audio.PlayOneShot(soundStep[step_index]);
		}
		yield return new WaitForSeconds(0.5f);
		// Lets another step start half a second after this one.
		nextStepAllow = true;
	}

	public virtual IEnumerator DestroyAKey(GameObject obj)
	{
		yield return new WaitForSeconds(1);
		// Allows the next key click once the matching key is gone, and removes the door two
		// seconds later.
		touchAKey = false;
		UnityEngine.Object.Destroy(obj);
		yield return new WaitForSeconds(2);
		UnityEngine.Object.Destroy(door);
	}

	public virtual IEnumerator DestroyAKeyBis(GameObject obj)
	{
		yield return new WaitForSeconds(1);
		UnityEngine.Object.Destroy(obj);
		// Wraps past the last level to index 1, skipping index 0. Example: levelCount 7, loaded 6
		// gives 7, which becomes 1.
		int nextLevel = Application.loadedLevel + 1;
		if (nextLevel == Application.levelCount)
		{
			nextLevel = 1;
		}
		Debug.Log("nextLevel");
		Debug.Log(nextLevel);
		Application.LoadLevel(nextLevel);
		maxDepth = Mathf.Max(depth, maxDepth);
		gameObject.SetActiveRecursively(false);
		// Setting active on the root alone leaves its children inactive until OnLevelWasLoaded
		// reactivates them all.
		gameObject.active = true;
	}

	public virtual void PlayJump()
	{
		if (!audio.isPlaying)
		{
			audio.PlayOneShot(soundSaut);
		}
	}

	public virtual IEnumerator WinByDeath()
	{
		yield return new WaitForSeconds(1);
		UnityEngine.Object.Destroy(gameObject);
		Application.LoadLevel("Menu");
	}

	public virtual void Main()
	{
		door = GameObject.FindWithTag("Door");
		colorKey = GameObject.FindWithTag("lock").renderer.material.color;
	}
}
