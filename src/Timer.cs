/*
 * A countdown label shows the minutes and seconds left in the current level and follows the main
 * camera's viewport corner. Under 30 seconds, the attached audio plays once as a warning. At zero,
 * the infraction sound plays once and the same depth increase and level change as a wrong tile
 * follow.
 */
using System;

[Serializable]
public class Timer : UnityEngine.MonoBehaviour
{
	public int timeRemaining;
	public int timeLimit = 120;
	public UnityEngine.AudioClip soundInfraction;
	bool isPlayingSound;
	bool timeEnded;

	public virtual void Awake()
	{
	}
	
	public virtual void Update()
	{
		timeRemaining = (int)(timeLimit - UnityEngine.Time.timeSinceLevelLoad);
		// For 75 seconds left, 75 / 60 is integer division giving 1, and 75 % 60 gives 15, so the
		// label reads "1 min 15 sec".
		guiText.text = UnityEngine.Mathf.Floor(timeRemaining / 60) + " min " + (timeRemaining % 60) + " sec";
		UnityEngine.Debug.Log(guiText.text);
		
		// Once time is up, timeEnded lets the sound and the level change happen once.
		if ( timeLimit - UnityEngine.Time.timeSinceLevelLoad <= 0 )
		{
			if (!timeEnded)
			{
				audio.PlayOneShot( soundInfraction );
				timeEnded = true;
				StartCoroutine(TimeOut());
			}
		}
		else if ( timeLimit - UnityEngine.Time.timeSinceLevelLoad < 30 && ! isPlayingSound )
		{
			// The flag stops the warning audio from restarting every frame.
			isPlayingSound = true;
			audio.Play();
		}
			
		UnityEngine.Vector3 position = guiText.transform.position;
		// The label is placed at the main camera's viewport rect origin, which keeps it in that
		// camera's corner.
		position.x = UnityEngine.Camera.mainCamera.rect.x;
		position.y = UnityEngine.Camera.mainCamera.rect.y;
		guiText.transform.position = position;
	}
	
	public virtual System.Collections.IEnumerator TimeOut()
	{
		yield return new UnityEngine.WaitForSeconds( 0.5f );
		UnityEngine.GameObject avatar = UnityEngine.GameObject.FindWithTag( "Player" );
		((Avatar)avatar.GetComponent( "Avatar" )).depth += 1;
		UnityEngine.Debug.Log( "changing world" );
		avatar.SetActiveRecursively( false );
		avatar.active = true;
		// The level index wraps as with a wrong tile: past the last index it returns to 1.
		int nextLevel = UnityEngine.Application.loadedLevel + 1;
		if ( nextLevel == UnityEngine.Application.levelCount )
			nextLevel = 1;
		UnityEngine.Debug.Log( "nextLevel" );
		UnityEngine.Debug.Log( nextLevel );
		UnityEngine.Application.LoadLevel( nextLevel );
	}
}
