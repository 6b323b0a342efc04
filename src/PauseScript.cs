using UnityEngine;
using ControlFreak2; //ControlFreak2 2.2.3 Version For MOBILE INPUT

/// <summary>
/// Escape sets timeScale to 0, which also freezes every WaitForSeconds timer in the scene until
/// Return or Main Menu sets it back to 1.
/// </summary>
public class PauseScript : MonoBehaviour {
    //Bool For Pause
    //Global Bool
    public bool pause = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        //If Escape (Control Type CF2Input For Mobile Buttons ControlFreak2 2.2.3 Version)
        if (CF2Input.GetKeyDown(KeyCode.Escape))
        {
            //Pause Bool True
            pause = true;
            //Pauses Game
            Time.timeScale = 0f;
            //Enables Cursor
            CFScreen.lockCursor = false;

        }
	}

    /// <summary>
    /// Buttons respond while paused since OnGUI ignores timeScale; at 1920 wide both are 640 wide,
    /// at x 96 and about 1097.
    /// </summary>
    void OnGUI()
    {
        //If Paused
        if (pause == true)
        {
            //Draws Button For Menu
            if (GUI.Button(new Rect(Screen.width / 20, Screen.height / 4, Screen.width / 3, Screen.height / 4), "Main Menu"))
            {
                //Loads Level 0 (Main Menu Screen)
                Application.LoadLevel(0);
                Time.timeScale = 1;
            }
            //Draw Button For Continue
            if (GUI.Button(new Rect(Screen.width / 1.75f, Screen.height / 4, Screen.width / 3, Screen.height / 4), "Return"))
            {

                //Resumes Game
                Time.timeScale = 1;
                //Pause Is False
                pause = false;


            }
        }
    }
}
