/*
 * When any collider enters this trigger, the fade texture is drawn full screen with rising alpha,
 * the saved progress is updated, and scene index 3 loads three seconds later.
 */
using UnityEngine;
using System.Collections;

public class EndLevel2 : MonoBehaviour {

	public Texture2D fade;
	public int levelNumber;

	private int nextLevel;
	private bool triggerActive = false;
	float alphaLerp;

	void OnTriggerEnter(Collider other){
		triggerActive = true;
		nextLevel = levelNumber + 1;
	}

	void lerpAlpha(){
		// Eases alpha toward 1: from 0 with deltaTime 0.05, one call gives 0.1.
		alphaLerp = Mathf.Lerp (alphaLerp, 1f, Time.deltaTime * 2);
	}

	void OnGUI(){
		if (triggerActive) {
			lerpAlpha ();
			GUI.color = new Color (1f, 1f, 1f, alphaLerp);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fade);
			StartCoroutine (waitForMenu ());

		}
	}

	IEnumerator waitForMenu(){
		// Only raises the saved level: stored 2 with levelNumber 2 becomes 3.
		if (levelNumber >= PlayerPrefs.GetInt("level")) {
			PlayerPrefs.SetInt ("level", nextLevel);
		}
		yield return new WaitForSeconds (3);
		Application.LoadLevel(3);
	}
}
