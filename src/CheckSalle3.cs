/*
 * Hides its own object at start unless the salle3 achievement is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckSalle3 : MonoBehaviour
{
	public virtual void Start()
	{
		if (!Achievements.salle3)
		{
			gameObject.active = false;
		}
	}

	public virtual void Main()
	{
	}
}
