/*
 * Toggles a pause overlay. Update watches Escape and Tab through ControlFreak2 input; pausing
 * shows the menu, sets Time.timeScale to 0 and disables the level sound object, and ResumeGame
 * undoes all three. Start calls the Android method "showChap" once when the scene begins.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class PauseMenu : MonoBehaviour {

	public GameObject pauseMenu;
	public bool isPaused;
    public GameObject LevelSound;
	
	void Start () 
	{
		Debug.Log("2020-------PauseMenu--Start");
		// Uses JNI through UnityPlayer's currentActivity, which exists only on Android.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call<string>("showChap",0);


	}
	void Update () 
	{
		if(ControlFreak2.CF2Input.GetKeyDown(KeyCode.Escape))
		{
			// Because both keys are checked in the same frame, pressing both at once toggles twice
			// and leaves the state unchanged.
			if(isPaused)
			{
				ResumeGame();
			}
			else
			{
				isPaused = true;
				pauseMenu.SetActive(true);
				// A timeScale of 0 freezes scaled time and physics, but Update still runs, so the
				// keys can still unpause.
				Time.timeScale = 0;
                LevelSound.SetActive(false);
            }
		}
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Tab))
        {
            if (isPaused)
            {
                ResumeGame();
            }
            else
            {
                isPaused = true;
                pauseMenu.SetActive(true);
                Time.timeScale = 0;
                LevelSound.SetActive(false);
            }
        }

    }

	/// <summary>
	/// Public so that a UI button can call it as well as the key handler.
	/// </summary>
	public void ResumeGame()
	{
		isPaused = false;
		pauseMenu.SetActive(false);
		Time.timeScale = 1;
        LevelSound.SetActive(true);
    }

	public void MainMenu()
	{
		Application.LoadLevel("level0");
		// timeScale is global and persists across scene loads, and LoadLevel completes after this
		// frame, so resetting it here keeps the menu scene from starting frozen.
		Time.timeScale = 1;
	}

    public void MoreGames()
    {
    }

	[DllImport("__Internal")]
	private static extern void openWindow(string url);
	
	
	public void OpenLinkJSPlugin()
	{
	}
}
