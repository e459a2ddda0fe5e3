/*
 * Shows the popup only while the "FirstTime" preference is 0 or unset, since GetInt then returns
 * 0, and a click dismisses it.
 */
using System;

[Serializable]
public class PopupControl : UnityEngine.MonoBehaviour
{
	public virtual void Awake()
	{
		if ( UnityEngine.PlayerPrefs.GetInt( "FirstTime" ) != 0 )
			UnityEngine.Object.Destroy( gameObject );
	}
	
	public virtual void Update()
	{
		if ( UnityEngine.Input.GetMouseButtonUp( 0 ) )
			UnityEngine.Object.Destroy( gameObject );
	}
}
