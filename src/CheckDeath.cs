/*
 * Hides its own object at start unless the death achievement is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckDeath : MonoBehaviour
{
	public virtual void Start()
	{
		if (!Achievements.death)
		{
			gameObject.active = false;
		}
	}

	public virtual void Main()
	{
	}
}
