/*
 * Hides its own object at start unless the salle5 achievement is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckSalle5 : MonoBehaviour
{
	public virtual void Start()
	{
		if (!Achievements.salle5)
		{
			gameObject.active = false;
		}
	}

	public virtual void Main()
	{
	}
}
