using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2; //ControlFreak2 2.2.3 Version For MOBILE INPUT

/// <summary>
/// Counts Photo pickups made by looking at them within 5 units and holding Use, then shows seven
/// objects once all are found.
/// </summary>
public class ObjectiveScript : MonoBehaviour {

    //Images For GUI
    public Texture2D textureIcon;

    //Fonts For GUI
    public GUIStyle keyFont;
    public GUIStyle fontToUse;
	//All Active False When Collected Photos
	public GameObject ObjTrigger;
	public GameObject ObjTrigger2;
	public GameObject ObjTrigger3;
	public GameObject ObjTrigger4;
	public GameObject ObjTrigger5;
	public GameObject ObjTrigger6;
	public GameObject ObjTrigger7;
	bool looking = false;
	int collectedKeys = 0;

	//Sound For Collecting Photos
	public AudioClip pickupSound;

	//Used For Objective
	GameObject[] keys;
	int maxKeys;

	//Checks If Photos Has Been Collected
	bool keyCollected = false;

	bool once = false;
	bool once2 = false;

	void Awake()
	{
		//Number Of Photos
		keys = GameObject.FindGameObjectsWithTag ("Photo");
		// Only active objects tagged Photo count; with none, maxKeys is 0 and the all-collected
		// branch matches from the start.
		maxKeys = keys.Length;
	}

    private void Update()
    {
        //Casts Ray From Camera Forward
        RaycastHit hit;
        //5f Is How Far Distance You Are From The Photo To Collect (You Can Change This To Make It Higher Or Lower Etc)
        if (Physics.Raycast(transform.position, transform.forward, out hit, 5f))
        {
            //Tag Of Photo Gameobject
            if (hit.transform.tag == "Photo")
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
            //If Not Tag Of Photo Then false
            else
            {
                looking = false;
            }
        }
        //If Not Tag Of Photo Then False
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
            // The rect starts at screen centre, so the icon's top-left corner sits there:
            // 1920x1080 gives a 96x96 icon at (960,540).
            GUI.DrawTexture(new Rect(Screen.width / 2, Screen.height / 2, Screen.width / 20, Screen.width / 20), textureIcon);
        }
        //Shows How Many Photos You Have Collected
        if (keyCollected == true)
        {
            GUI.Label(new Rect(Screen.width / 100, Screen.height / 10, Screen.width, Screen.height), "Collected " + collectedKeys.ToString() + "/" + maxKeys.ToString() + " Photos", fontToUse);
            // OnGUI runs several times per frame, so this starts a new countdown on each pass
            // while the label shows, and each one clears once right away.
            StartCoroutine(GUIcountdown());
        }
		//If All Photos Have Been Collected Shows This GUI
		if (collectedKeys == maxKeys && keyCollected == false && once2 == false) {
			// Screen.height / -10 is negative, e.g. -108 on a 1080-high screen, so the rect begins
			// above the top edge.
			GUI.Label(new Rect(Screen.width / 100, Screen.height / -10, Screen.width, Screen.height), "All Photos Collected. Go To The Asylum Entrance!", fontToUse);
			// Started on every GUI pass until once2 turns true 3 seconds later; repeated
			// SetActive(true) calls change nothing further.
			StartCoroutine(waitForObj());
			StartCoroutine(GUIcountdown2());
		}

    }

    //GUI Countdown
    IEnumerator GUIcountdown()
    {
        once = false;

        yield return new WaitForSeconds(3);

        keyCollected = false;

    }

	IEnumerator GUIcountdown2()
	{

		yield return new WaitForSeconds(3);

		once2 = true;

	}

	//Shows Instructions GameObjects When All Photos Collected
	IEnumerator waitForObj()
	{
		yield return new WaitForSeconds (1);

		ObjTrigger.SetActive (true);
		ObjTrigger2.SetActive (true);
		ObjTrigger3.SetActive (true);
		ObjTrigger4.SetActive (true);
		ObjTrigger5.SetActive (true);
		ObjTrigger6.SetActive (true);
		ObjTrigger7.SetActive (true);

	}

}
