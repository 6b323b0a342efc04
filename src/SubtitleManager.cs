/*
 * Draws a subtitle label, over an optional background strip, along the bottom of the screen while
 * showtext is set; textCount sets that flag for texttime seconds, then clears it.
 */
using UnityEngine;
using System.Collections;


public class SubtitleManager : MonoBehaviour {


[HideInInspector]public float texttime;
[HideInInspector]public string text;
[HideInInspector]public bool showtext;

public Texture2D backgroundTexture;

[HideInInspector] public GUIStyle style = new GUIStyle();

/// <summary>
/// SampleInventory halts this by name with StopCoroutine("textCount"), so the method name must stay
/// unchanged.
/// </summary>
IEnumerator textCount() {
		showtext=true;
		yield return new WaitForSeconds(texttime);
		showtext=false;
    }
	
	void OnGUI(){
		if(showtext){
		
		if(backgroundTexture){ //If there is a background texture for subs:
		GUI.DrawTexture(new Rect(0,Screen.height-90,Screen.width,85),backgroundTexture);
		}
		GUI.Label (new Rect ((Screen.width/2)-100,Screen.height-100,200,100), text, style); //Provide texture.
		}
	}
	
}
