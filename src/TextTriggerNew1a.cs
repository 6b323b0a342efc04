/*
 * Each time the Player enters, textObject is shown and hidden again waitTime seconds later, and
 * the trigger stays in place for later entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextTriggerNew1a : MonoBehaviour 
{

	public GameObject textObject;
	public int waitTime;

	void Start()
	{
		textObject.SetActive (false);
	}

	void OnTriggerEnter(Collider player)
	{
		if (player.gameObject.tag == "Player") 
		{
			textObject.SetActive (true);
			StartCoroutine("WaitForSec");
		}
	}

	IEnumerator WaitForSec()
	{
		// waitTime is an int, so the delay is always in whole seconds.
		yield return new WaitForSeconds (waitTime);

		textObject.SetActive (false);
	}

}
