/*
 * Removes its own object when the left mouse button is released.
 */
using System;

[Serializable]
public class Popup : UnityEngine.MonoBehaviour
{
	public virtual void Update()
	{
		if ( UnityEngine.Input.GetMouseButtonUp( 0 ) )
			UnityEngine.Object.Destroy( gameObject );
	}
}
