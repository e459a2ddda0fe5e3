/*
 * Pressing F places a copy of obj one unit above this object, tilted 90 degrees on x. Each copy is
 * destroyed five minutes later. Every press adds another copy with its own timer.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Lighter : MonoBehaviour
{
	public GameObject obj;

	public virtual void Update()
	{
		if (Input.GetKeyDown("f"))
		{
			Debug.Log("instantiate light");
			Vector3 position = transform.position;
			// Only y is shifted, so the copy stays over this object's x and z.
			position.y = position.y + 1;
			GameObject light = (GameObject)UnityEngine.Object.Instantiate(obj, position, Quaternion.identity);
			Vector3 localEulerAngles = light.transform.localEulerAngles;
			localEulerAngles.x = 90;
			light.transform.localEulerAngles = localEulerAngles;
			StartCoroutine(Destruction(light));
		}
	}

	public virtual IEnumerator Destruction(GameObject obj)
	{
		yield return new WaitForSeconds(300);
		UnityEngine.Object.Destroy(obj);
	}

	public virtual void Main()
	{
	}
}
