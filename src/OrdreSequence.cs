/*
 * Each tile of an ordered floor puzzle checks the player's step against the static counter
 * Sequence.nextSquare. A step onto the tile whose id equals the counter advances the counter. A
 * wrong step sends the player to another scene after half a second. Stepping onto the final tile
 * shows the door and then removes it.
 */
using System;

[Serializable]
public class OrdreSequence : UnityEngine.MonoBehaviour
{
	public int id;
	
	public UnityEngine.AudioClip soundInfraction;
	public UnityEngine.AudioClip soundDalle;
	public UnityEngine.AudioClip soundDoor;
	
	public virtual void OnTriggerEnter( UnityEngine.Collider other )
	{
		// The else below pairs with the id test, so colliders that are not the player do nothing.
		if ( other.tag == "Player" )
			if ( id == Sequence.nextSquare )
			{
				audio.PlayOneShot( soundDalle );
				Sequence.nextSquare += 1;
				// Removing the collider stops this tile from firing again, so it cannot advance
				// the counter twice.
				UnityEngine.Object.Destroy( gameObject.collider );
			}
			else
			{
				audio.PlayOneShot( soundInfraction );
				StartCoroutine( BadChoice() );
			}
			
		// Five correct tiles (ids 0 to 4) open the door, once: on the player's step onto tile 4.
		if ( Sequence.nextSquare == 5 && other.tag == "Player" && id == 4 )
		{
			UnityEngine.GameObject door = UnityEngine.GameObject.FindWithTag( "Door" );
			audio.PlayOneShot( soundDoor );
			door.SetActiveRecursively( true );
			StartCoroutine( DestroyADoor( door ) );
		}
		
		// Setting 1024 turns on culling layer 10.
		if ( Sequence.nextSquare == 6 )
			UnityEngine.Camera.mainCamera.cullingMask |= 1024;
	}

	public virtual System.Collections.IEnumerator BadChoice()
	{
		yield return new UnityEngine.WaitForSeconds( 0.5f );
		UnityEngine.GameObject avatar = UnityEngine.GameObject.FindWithTag( "Player" );
		((Avatar)avatar.GetComponent( "Avatar" )).depth += 1;
		UnityEngine.Debug.Log( "changing world" );
		avatar.SetActiveRecursively( false );
		avatar.active = true;
		// Level indices wrap to 1 rather than 0: with 5 levels, leaving level 4 gives 5, which
		// becomes 1.
		int nextLevel = UnityEngine.Application.loadedLevel + 1;
		if ( nextLevel == UnityEngine.Application.levelCount )
			nextLevel = 1;
		UnityEngine.Debug.Log( "nextLevel" );
		UnityEngine.Debug.Log( nextLevel );
		UnityEngine.Application.LoadLevel( nextLevel );
	}

	public virtual System.Collections.IEnumerator DestroyADoor( UnityEngine.GameObject door )
	{
		yield return new UnityEngine.WaitForSeconds( 3 );
		UnityEngine.Object.Destroy( door );
	}
}
