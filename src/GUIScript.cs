/*
 * Moves the linked GUI texture every frame, after Update, to the lower-left corner of this
 * camera's viewport rect. Its z value is left as it was.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIScript : MonoBehaviour
{
	public GUITexture guitexture;

	public virtual void LateUpdate()
	{
		Vector3 position = guitexture.transform.position;
		position.x = camera.rect.x;
		position.y = camera.rect.y;
		guitexture.transform.position = position;
	}

	public virtual void Main()
	{
	}
}
