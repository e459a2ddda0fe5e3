/*
 * When the scene starts, this object reads the player's Avatar depth. At depth 4 or more it
 * removes itself one second later. Otherwise it stays in the scene.
 */
using System;

[Serializable]
public class SecretSalle2 : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
		UnityEngine.Debug.Log( "depth trappe" );
		if ( ((Avatar)UnityEngine.GameObject.FindWithTag( "Player" ).GetComponent( "Avatar" )).depth >= 4 )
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
