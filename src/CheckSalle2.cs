/*
 * Hides its own object at start unless the salle2 achievement is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckSalle2 : MonoBehaviour
{
	public virtual void Start()
	{
		if (!Achievements.salle2)
		{
			gameObject.active = false;
		}
	}

	public virtual void Main()
	{
	}
}
