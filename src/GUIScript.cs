using System;
using UnityEngine;

/// <summary>
/// Keeps the GUI texture placed at this camera's viewport origin every frame.
/// </summary>
[Serializable]
public class GUIScript : MonoBehaviour
{
	public GUITexture guitexture;

	public virtual void LateUpdate()
	{
		float x = camera.rect.x;
		float y = camera.rect.y;
		Vector3 position = guitexture.transform.position;
		position.x = x;
		guitexture.transform.position = position;
		position = guitexture.transform.position;
		position.y = y;
		guitexture.transform.position = position;
	}

	public virtual void Main()
	{
	}
}
