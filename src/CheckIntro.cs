/*
 * Hides its own object at start unless the intro achievement is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckIntro : MonoBehaviour
{
	public virtual void Start()
	{
		if (!Achievements.intro)
		{
			gameObject.active = false;
		}
	}

	public virtual void Main()
	{
	}
}
