using UnityEngine;
using UnityEngine.UI;
using ControlFreak2; //For MOBILE INPUT

public class NewTriggerFalse : MonoBehaviour {

	public GameObject ObjTrigger;

	void OnTriggerStay(Collider other)
	{
		//If E Button Is Hit ControlFreak2 2.2.3 Version for MOBILE INPUT
		if (CF2Input.GetButton("Use") && other.tag == "Player") {

			//Hides Trigger GameObject
			ObjTrigger.SetActive (false);
			//Destroys This GameObject
			Destroy (this.gameObject);

		}

	}

}
