/*
 * Resets the static tile counter whenever an object holding this component awakes.
 */
using System;

[Serializable]
public class Sequence : UnityEngine.MonoBehaviour
{
	public static int nextSquare;
	
	public virtual void Awake()
	{
		nextSquare = 0;
	}
}
