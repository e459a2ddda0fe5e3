/*
 * Hides its own object at start unless the esc achievement is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckEsc : MonoBehaviour
{
	public virtual void Start()
	{
		if (!Achievements.esc)
		{
			gameObject.active = false;
		}
	}

	public virtual void Main()
	{
	}
}
