/*
 * Keeps one persistent record of unlocked achievements and shows their popups. Unlock flags live
 * in static fields that outlast scene loads; Awake fills them from PlayerPrefs. Other scripts set
 * the matching pop flag when an event happens. On the next scene load, OnLevelWasLoaded shows each
 * flagged popup once and then clears every pop flag. Because the fields are static, every instance
 * sees the same state.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Achievements : MonoBehaviour
{
	/// <summary>
	/// Unlock flags are only ever set to true in this class. The reset button's script is what sets
	/// them back to false.
	/// </summary>
	public static bool intro;

	public static bool salle1;

	public static bool salle2;

	public static bool salle3;

	public static bool salle4;

	public static bool salle5;

	public static bool death;

	public static bool esc;

	/// <summary>
	/// Pop flags mean "show this popup on the next scene load". They are cleared right after that
	/// load.
	/// </summary>
	public static bool popesc;

	public static bool popdeath;

	public static bool popintro;

	public static bool popsalle1;

	public static bool popsalle2;

	public static bool popsalle3;

	public static bool popsalle4;

	public static bool popsalle5;

	public virtual void Awake()
	{
		// Keeps this object alive across loads, then removes it again if another object tagged
		// "Achiev" already exists, so only one copy is left.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		Debug.Log("Nb Levels");
		Debug.Log(Application.levelCount);
		GameObject[] instances = GameObject.FindGameObjectsWithTag("Achiev");
		if (instances.Length > 1)
		{
			// Destroy is deferred, so a duplicate still runs the prefs loading below in this call;
			// that only sets the shared statics again.
			UnityEngine.Object.Destroy(gameObject);
		}
		// A missing key reads as 0, so that flag keeps its current value.
		if (PlayerPrefs.GetInt("intro") == 1)
		{
			intro = true;
		}
		if (PlayerPrefs.GetInt("salle1") == 1)
		{
			salle1 = true;
		}
		if (PlayerPrefs.GetInt("salle2") == 1)
		{
			salle2 = true;
		}
		if (PlayerPrefs.GetInt("salle3") == 1)
		{
			salle3 = true;
		}
		if (PlayerPrefs.GetInt("salle4") == 1)
		{
			salle4 = true;
		}
		if (PlayerPrefs.GetInt("salle5") == 1)
		{
			salle5 = true;
		}
		if (PlayerPrefs.GetInt("death") == 1)
		{
			death = true;
		}
		if (PlayerPrefs.GetInt("esc") == 1)
		{
			esc = true;
		}
	}

	public virtual void OnLevelWasLoaded(int level)
	{
		// The save comes before the "FirstTime" write, so that write is not flushed by this call.
		PlayerPrefs.Save();
		PlayerPrefs.SetInt("FirstTime", 1);
		if (popesc)
		{
			PopEsc();
		}
		if (popdeath)
		{
			PopDeath();
		}
		if (popintro)
		{
			PopIntro();
		}
		if (popsalle1)
		{
			PopSalle1();
		}
		if (popsalle2)
		{
			PopSalle2();
		}
		if (popsalle3)
		{
			PopSalle3();
		}
		if (popsalle4)
		{
			PopSalle4();
		}
		if (popsalle5)
		{
			PopSalle5();
		}
		// Clearing every pop flag after the checks means each popup shows on one load only.
		popesc = false;
		popdeath = false;
		popintro = false;
		popsalle1 = false;
		popsalle2 = false;
		popsalle3 = false;
		popsalle4 = false;
		popsalle5 = false;
		if (Application.loadedLevelName == "Menu")
		{
			Debug.Log("achievements");
			Debug.Log(intro);
			Debug.Log(salle1);
			Debug.Log(salle2);
			Debug.Log(salle3);
			Debug.Log(salle4);
			Debug.Log(salle5);
		}
	}

	public virtual void PopEsc()
	{
		Debug.Log("pop up!");
		// The loaded scene must hold an active object named "PopupEsc". GameObject.Find returns
		// null otherwise, and the guiTexture access then throws.
		GameObject.Find("PopupEsc").guiTexture.enabled = true;
	}

	public virtual void PopDeath()
	{
		Debug.Log("pop up!");
		GameObject.Find("PopupDeath").guiTexture.enabled = true;
	}

	public virtual void PopIntro()
	{
		Debug.Log("pop up!");
		GameObject.Find("PopupIntro").guiTexture.enabled = true;
	}

	public virtual void PopSalle1()
	{
		Debug.Log("pop up!");
		GameObject.Find("PopupSalle1").guiTexture.enabled = true;
	}

	public virtual void PopSalle2()
	{
		Debug.Log("pop up!");
		GameObject.Find("PopupSalle2").guiTexture.enabled = true;
	}

	public virtual void PopSalle3()
	{
		Debug.Log("pop up!");
		GameObject.Find("PopupSalle3").guiTexture.enabled = true;
	}

	public virtual void PopSalle4()
	{
		Debug.Log("pop up!");
		GameObject.Find("PopupSalle4").guiTexture.enabled = true;
	}

	public virtual void PopSalle5()
	{
		Debug.Log("pop up!");
		GameObject.Find("PopupSalle5").guiTexture.enabled = true;
	}
}
