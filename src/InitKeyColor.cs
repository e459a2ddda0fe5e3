using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Colours its object from a fixed seven-colour list using colorIndex, which must be in 0 to 6 or
/// the lookup fails. Objects tagged "key" then play a sparkle sound again and again.
/// </summary>
[Serializable]
public class InitKeyColor : MonoBehaviour
{
	public int colorIndex;

	public AudioClip soundScintille;

	private UnityScript.Lang.Array colors;

	public InitKeyColor()
	{
		colors = new Color[]
		{
			new Color(1f, 0f, 0f, 1f),
			new Color(1f, 0f, 1f, 1f),
			new Color(1f, 1f, 0f, 1f),
			new Color(1f, 1f, 1f, 1f),
			new Color(0f, 0f, 0f, 1f),
			new Color(0f, 1f, 0f, 1f),
			new Color(0f, 0f, 1f, 1f),
		};
	}

	public virtual void Start()
	{
		transform.renderer.material.color = (Color)colors[colorIndex];
		if (transform.tag == "key")
		{
			StartCoroutine(Interval());
		}
	}

	public virtual void Scintille()
	{
		audio.PlayOneShot(soundScintille);
		StartCoroutine(Interval());
	}

	public virtual IEnumerator Interval()
	{
		// The integer Range excludes the upper bound, so each wait is 20 to 39 seconds. Scintille
		// starts the next wait, so the loop runs for as long as the object lives.
		yield return new WaitForSeconds(UnityEngine.Random.Range(20, 40));
		Scintille();
	}

	public virtual void Main()
	{
	}
}
