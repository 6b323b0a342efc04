/*
 * Any collider entering, with no tag check, hides ObjTrigger and destroys this object, so it fires
 * only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewEnterTriggerFalse : MonoBehaviour 
{

	public GameObject ObjTrigger;

	void OnTriggerEnter(Collider other)
	{
		ObjTrigger.SetActive (false);

		Destroy (this.gameObject);

	}

}
