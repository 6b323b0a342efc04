/*
 * Shows textObject when the Player enters, then after waitTime seconds destroys both the text and
 * this trigger, so the message appears only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextTriggerNew1 : MonoBehaviour 
{

	public GameObject textObject;
	public int waitTime;

	void Start()
	{
		// Hidden at start so it appears only on entry.
		textObject.SetActive (false);
	}

	void OnTriggerEnter(Collider player)
	{
		if (player.gameObject.tag == "Player") 
		{
			textObject.SetActive (true);
			// Started by name; entering again before the timer ends starts a second timer.
			StartCoroutine("WaitForSec");
		}
	}

	IEnumerator WaitForSec()
	{
		yield return new WaitForSeconds (waitTime);

		Destroy (textObject);
		Destroy (gameObject);
	}

}
