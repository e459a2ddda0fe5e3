/*
 * When the scene starts, this object reads the player's Avatar depth. At depth 6 or more it
 * removes itself one second later. Otherwise it stays. Depth grows by one on each failed puzzle or
 * timeout.
 */
using System;

[Serializable]
public class SecretSalleIntro : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
		UnityEngine.Debug.Log( "depth trappe" );
		UnityEngine.Debug.Log( ((Avatar)UnityEngine.GameObject.FindWithTag( "Player" ).GetComponent( "Avatar" )).depth );
		if ( ((Avatar)UnityEngine.GameObject.FindWithTag( "Player" ).GetComponent( "Avatar" )).depth >= 6 )
			StartCoroutine( Destruction() );
		UnityEngine.Debug.Log( "depth" );
		UnityEngine.Debug.Log( ((Avatar)UnityEngine.GameObject.FindWithTag( "Player" ).GetComponent( "Avatar" )).depth );
	}

	public virtual System.Collections.IEnumerator Destruction()
	{
		yield return new UnityEngine.WaitForSeconds( 1 );
		UnityEngine.Object.Destroy( gameObject );
	}
}
