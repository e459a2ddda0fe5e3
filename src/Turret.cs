/*
 * Fires bullets in an endless loop. Each cycle waits delay seconds, spawns a bullet at the turret
 * and pushes it with shotDirection. After two more seconds it starts again. With a delay of 1, it
 * shoots every 3 seconds.
 */
using System;

[Serializable]
public class Turret : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject bullet;
	public UnityEngine.Vector3 shotDirection;
	public float delay;
	public UnityEngine.AudioClip soundShot;
	
	public virtual void Start()
	{
		StartCoroutine( Shot() );
	}

	public virtual System.Collections.IEnumerator Shot()
	{
		yield return new UnityEngine.WaitForSeconds( delay );
		audio.PlayOneShot( soundShot );
		UnityEngine.GameObject bul = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( bullet, transform.position, UnityEngine.Quaternion.identity );
		// The bullet prefab needs a Rigidbody for this force to act.
		bul.rigidbody.AddForce( shotDirection );
		yield return new UnityEngine.WaitForSeconds( 2 );
		// Rest starts a fresh Shot coroutine, which keeps the firing cycle going.
		Rest();
	}
	
	public virtual void Rest()
	{
		StartCoroutine( Shot() );
	}
}
