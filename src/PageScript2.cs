using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2; //ControlFreak2 2.2.3 Version For MOBILE INPUT

/// <summary>
/// Counts Page-tagged pickups, fades to a texture when all are in, records progress and loads scene
/// 6.
/// </summary>
public class PageScript2 : MonoBehaviour {
	//Number That Represents The Level
	int nextLevel;
	//For GUI Screen Fade
	public Texture2D fade;

    //Images For GUI
    public Texture2D textureIcon;

    //Fonts For GUI
    public GUIStyle pageFont;
    public GUIStyle fontToUse;
	//Checks Whether Looking At Page
	bool looking = false;
	//Number For The Level
	public int levelNumber;
	int collectedPages = 0;

	//Sound For Picking Up Page
	public AudioClip pickupSound;

	//Objectives
	GameObject[] pages;
	float alphaLerp;
	int maxPages;

	//Bool For Checking Whether Page Has Been Collected
	bool pageCollected = false;

	//Once Bool
	bool once = false;

	//Get How Many Objects Have Tag 'Page'
	void Awake()
	{
		pages = GameObject.FindGameObjectsWithTag ("Page");
		// Only active Page-tagged objects at Awake count; with none, both counts are 0 and the
		// level ends at once.
		maxPages = pages.Length;
	}

    //Update Loops Through Every Frame
    void Update()
    {
		//Next Level To Go To (When Completed Level)
		nextLevel = levelNumber + 1;

        //Casts A Ray Forward From Camera
        RaycastHit hit;
        //5f Is How Far The Player Is Away From The Game Object When Looking
        if (Physics.Raycast(transform.position, transform.forward, out hit, 5f))
        {
            //Checks If Tag Is 'Page'
            if (hit.transform.tag == "Page")
            {
                //Shows GUI icon For Item
                looking = true;
                //Allows The Player To Pick Up Item
                //If E key Is Pressed (Control Type CF2Input Is For Mobile Buttons ControlFreak2 2.2.3 Version)
                if (CF2Input.GetButton("Use"))
                {
					//Plays Pickup Sound
                    AudioSource.PlayClipAtPoint(pickupSound, transform.position);
					//For GUI Text
					pageCollected = true;
                    //Destroy Object When Interacted
                    Destroy(hit.transform.gameObject);
					//So Only Adds 1 To Collected Once (If False)
					if (once == false)
					{
						//Turn Once True When Added
						once = true;

						//Add 1 Collected Page To Total
						collectedPages++;
					}
                }
            }
            //If Not Tag Then Not Looking At Item
            else
            {
                looking = false;
            }
        }
        //If Not Tag Then Not Looking At Item
        else
        {
            looking = false;
        }
    }
	//Lerps Alpha of GUI Texture Upwards Until 1f
	void lerpAlpha()
	{
		// Called from OnGUI, which runs more than once per frame, so fade speed depends on GUI
		// events; at 60 fps each call closes about 3% of the gap to 1.
		alphaLerp = Mathf.Lerp (alphaLerp, 1f, Time.deltaTime*2f);
	}

	void OnGUI()
	{
		//If Tag = 'Page' Shows GUI Icon
		if (looking == true) 
		{
			GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 2, Screen.width / 20, Screen.width / 20), textureIcon);
		}
		//If Page Collected Shows GUI Text For Collected
		if (pageCollected == true) 
		{
			GUI.Label (new Rect (Screen.width / 50, Screen.height / 50, Screen.width, Screen.height), "Collected " + collectedPages.ToString () + "/" + maxPages.ToString () + " Presents", fontToUse);
			StartCoroutine (GUIcountdown ());
		}
		//If Collected All Pages Starts Going To MenuLevel 
		if (collectedPages == maxPages) {
			//Lerps Alpha Of Texture
			lerpAlpha ();
			//Alpha Lerp
			GUI.color = new Color(1f,1f,1f,alphaLerp);
			//Draws Lerped Texture
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fade);
			//Shows GUI Text For Collected All Pages
			GUI.Label (new Rect (Screen.width / 50, Screen.height / 50, Screen.width, Screen.height), "Collected " + collectedPages.ToString () + "/" + maxPages.ToString () + " Presents", fontToUse);
			// Screen.height / -300f is a small negative y, e.g. -3.6 on a 1080-high screen,
			// nudging the rect above the top.
			GUI.Label (new Rect (Screen.width / 50, Screen.height / -300f, Screen.width, Screen.height), "All Presents Collected", fontToUse);
			// Started on each GUI pass once complete; every copy writes the pref and loads scene 6
			// after 5 seconds.
			StartCoroutine (waitForMenu ());
		}
	}

	//Countdown For Holding Page Text
	IEnumerator GUIcountdown()
	{
		//So Total Doesn't Keep Adding (Started From Top Of Update A While Back)
		once = false;

		yield return new WaitForSeconds (3);

		pageCollected = false;

	}

	//When Level Completed Goes Back To Menu
	IEnumerator waitForMenu()
	{
		// GetInt returns 0 when 'level' is unset, so the write happens only when levelNumber is no
		// lower than the stored value.
		if (levelNumber >= PlayerPrefs.GetInt ("level")) {
			//Sets PlayerPrefs Int Called Level To Next Level To Go To (When completed)
			PlayerPrefs.SetInt ("level", nextLevel);
		}
		yield return new WaitForSeconds (5);
		//Loads Level 6 (Menu)
		Application.LoadLevel (6);
	}
}
