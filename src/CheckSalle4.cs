/*
 * Hides its own object at start unless the salle4 achievement is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckSalle4 : MonoBehaviour
{
	public virtual void Start()
	{
		if (!Achievements.salle4)
		{
			gameObject.active = false;
		}
	}

	public virtual void Main()
	{
	}
}
