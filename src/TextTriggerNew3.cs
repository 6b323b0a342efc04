using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2; //For MOBILE INPUT

public class TextTriggerNew3 : MonoBehaviour 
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
			StartCoroutine("WaitForSec");
		}
	}

	IEnumerator WaitForSec()
	{
		yield return new WaitForSeconds (waitTime);
		// Destroying this object stops the other stacked timers, so only the first one runs to the
		// end.
		Destroy (textObject);
		Destroy (gameObject);
	}

}
