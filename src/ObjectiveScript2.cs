using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2; //ControlFreak2 2.2.3 Version For MOBILE INPUT

/// <summary>
/// Same look-and-Use pickup as the photo script, for objects tagged DVD; completion activates a
/// single object.
/// </summary>
public class ObjectiveScript2 : MonoBehaviour {

    //Images For GUI
    public Texture2D textureIcon;

    //Fonts For GUI
    public GUIStyle keyFont;
    public GUIStyle fontToUse;
	//Active False When Collected DVDs
	public GameObject ObjTrigger;
	bool looking = false;
	int collectedKeys = 0;

	//Sound For Collecting DVDs
	public AudioClip pickupSound;

	//Used For Objective
	GameObject[] keys;
	int maxKeys;

	//Checks If DVDs Has Been Collected
	bool keyCollected = false;

	bool once = false;
	bool once2 = false;

	void Awake()
	{
		//Number Of DVDs
		keys = GameObject.FindGameObjectsWithTag ("DVD");
		// Only active DVD-tagged objects count; with none, maxKeys is 0 and the completion labels
		// show from the first GUI pass.
		maxKeys = keys.Length;
	}

    private void Update()
    {
        //Casts Ray From Camera Forward
        RaycastHit hit;
        //5f Is How Far Distance You Are From The DVD To Collect (You Can Change This To Make It Higher Or Lower Etc)
        if (Physics.Raycast(transform.position, transform.forward, out hit, 5f))
        {
            //Tag Of DVD Gameobject
            if (hit.transform.tag == "DVD")
            {
                //Is Looking = True
                looking = true;
                //If E Button Is Hit ControlFreak2 2.2.3 Version for MOBILE INPUT
                if (CF2Input.GetButton("Use"))
                {
                    //Plays Sound
                    AudioSource.PlayClipAtPoint(pickupSound, transform.position);
                    //Key Collected = True For GUI
                    keyCollected = true;
                    //Destroys Gameobject
                    Destroy(hit.transform.gameObject);
                    //Only Adds Total Once
                    if (once == false)
                    {
                        once = true;

                        collectedKeys++;
                    }
                }       
            }
            //If Not Tag Of DVD Then false
            else
            {
                looking = false;
            }
        }
        //If Not Tag Of DVD Then false
        else
        {
            looking = false;
        }
    }

    void OnGUI()
    {
        //Shows Texture Icon In Middle Of Screen
        if (looking == true)
        {
            // Icon's top-left corner sits at screen centre; width and height are both a twentieth
            // of screen width.
            GUI.DrawTexture(new Rect(Screen.width / 2, Screen.height / 2, Screen.width / 20, Screen.width / 20), textureIcon);
        }
        //Shows How Many DVDs You Have Collected
        if (keyCollected == true)
        {
            GUI.Label(new Rect(Screen.width / 100, Screen.height / 10, Screen.width, Screen.height), "Collected " + collectedKeys.ToString() + "/" + maxKeys.ToString() + " DVDs", fontToUse);
            StartCoroutine(GUIcountdown());
        }
		//If All DVDs Have Been Collected Shows This GUI
		if (collectedKeys == maxKeys && keyCollected == false && once2 == false) {
			GUI.Label (new Rect (Screen.width/100, Screen.height/10, Screen.width, Screen.height), "Collected " + collectedKeys.ToString () + "/" + maxKeys.ToString () + " DVDs", fontToUse);
			// Screen.height / -10 puts this rect above the top edge, e.g. y = -108 on a 1080-high
			// screen.
			GUI.Label(new Rect(Screen.width / 100, Screen.height / -10, Screen.width, Screen.height), "All DVDs Collected. Get Back To The Bunker Entrance!", fontToUse);
			StartCoroutine(GUIcountdown());
			StartCoroutine(waitForObj());
			StartCoroutine(GUIcountdown2());
		}

    }

    //GUI Countdown
    IEnumerator GUIcountdown()
    {
        // Clearing once lets the next pickup count again; the first pending countdown to finish
        // hides the label.
        once = false;

        yield return new WaitForSeconds(3);

        keyCollected = false;

    }

	IEnumerator GUIcountdown2()
	{

		yield return new WaitForSeconds(3);

		once2 = true;

	}

	//Activates Object When All DVDs Have Been Collected
	IEnumerator waitForObj()
	{
		yield return new WaitForSeconds (1);

		ObjTrigger.SetActive (true);

	}

}
