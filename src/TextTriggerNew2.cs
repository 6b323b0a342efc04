using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2; //For MOBILE INPUT

public class TextTriggerNew2 : MonoBehaviour 
{

	public GameObject textObject;
	public int waitTime;

	void Start()
	{
		textObject.SetActive (false);
	}

	void OnTriggerStay(Collider other)
	{
		//If E Button Is Hit ControlFreak2 2.2.3 Version for MOBILE INPUT
		if (CF2Input.GetButton("Use") && other.tag == "Player") 
		{
			textObject.SetActive (true);
			// Each physics step with Use held adds a timer; the first to end hides the text, which
			// reappears if Use is still held.
			StartCoroutine("WaitForSec");
		}
	}

	IEnumerator WaitForSec()
	{
		yield return new WaitForSeconds (waitTime);

		textObject.SetActive (false);
	}

}
