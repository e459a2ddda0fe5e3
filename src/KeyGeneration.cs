using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Sets a random colour on its object in Awake, taken from the same seven-colour list the keys use.
/// </summary>
[Serializable]
public class KeyGeneration : MonoBehaviour
{
	public UnityScript.Lang.Array colors;

	public KeyGeneration()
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

	public virtual void Awake()
	{
		// Range(1, 6) with integers gives 1 to 5, so colours at indices 0 and 6 are never chosen.
		transform.renderer.material.color = (Color)colors[UnityEngine.Random.Range(1, colors.length - 1)];
		Debug.Log("Generated color is : ");
		Debug.Log(transform.renderer.material.color);
	}

	public virtual void Main()
	{
	}
}
