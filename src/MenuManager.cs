/*
 * Drives the menus through immediate-mode GUI. meState chooses which of main, play, slide or
 * controls OnGUI draws. Picking a level sets selectedLevel and levelName, shows that level's
 * slides one at a time, and sets load after the last slide. On the next GUI pass, load makes the
 * menu draw the loading texture and load levelName. The PlayerPrefs key "level" holds the count of
 * unlocked levels that the play list shows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using ControlFreak2;

public class MenuManager : MonoBehaviour
{
    
    public bool levelSelect;
    public bool lastLevel;
    public bool load;

    public Texture2D loadTexture;

    public GUIStyle controlsBackground;
    /// <summary>
    /// Indexed by the same position as levelStrings, so entry i holds the slides for level i.
    /// </summary>
    public slideShowClass[] imageClass;

    int currentSlide;
    int selectedLevel;

    string levelName;

    public int currentLevelUnlocked = 1;
    public string[] levelStrings;

    [HideInInspector]
    public menuState meState;

    [System.Serializable]
    public class slideShowClass
    {
        public Texture2D[] imageSlides;
    }

    /// <summary>
    /// The option state has no case in OnGUI, so it draws nothing.
    /// </summary>
    [HideInInspector]
    public enum menuState
    {
        main,
        play,
        slide,
        option,
        controls
    }

    void Awake()
    {
        // ControlFreak2 replaces the cursor API, and these settings release a cursor that a game
        // scene may have locked.
        CFCursor.visible = true;
        CFScreen.lockCursor = false;
        meState = menuState.main;
        if(levelSelect)
            meState = menuState.play;

        currentLevelUnlocked = PlayerPrefs.GetInt("level");
        // A missing key reads as 0, so on a first run the value is raised to 1 and saved, which
        // unlocks one level.
        if (currentLevelUnlocked <= 0)
        {
            currentLevelUnlocked = 1;
            PlayerPrefs.SetInt("level", currentLevelUnlocked);
        }
    }

    void Update()
    {
        // It is re-read every frame so that changes written by other scripts appear without a
        // reload.
        currentLevelUnlocked = PlayerPrefs.GetInt("level");
    }

    void OnGUI()
    {
        if (!lastLevel) {
            switch (meState)
            {
                case menuState.main:
                    mainState();
                    break;

                case menuState.play:
                    playState();
                    break;

                case menuState.slide:
                    slideShowState();
                    break;

                case menuState.controls:
                    controlState();
                    break;
            }
        }
        else
        {
            // last level
            levelName = "Insanity 0";
            // With lastLevel set, selectedLevel keeps its default of 0, so imageClass[0] supplies
            // the slides.
            slideShowState();
        }
    }

    void playState()
    {
        // Buttons stack downward: with a screen height of 900, the first is at y = 150 and each
        // later button is 100 lower.
        for(int i = 0; i < currentLevelUnlocked; i++)
        {
            // With a screen width of 1920 the button starts near x = 850 and is 320 wide.
            if (GUI.Button(new Rect(Screen.width / 1.9f - Screen.width / 12, Screen.height / 6 + Screen.height / 9 * i, Screen.width / 6, Screen.height / 9), levelStrings[i]))
            {
                selectedLevel = i;
                levelName = levelStrings[i];
                meState = menuState.slide;
            }
            if (!levelSelect)
            if (GUI.Button(new Rect(Screen.width / 2.07f - Screen.width / 24, Screen.height / 20, Screen.width / 6, Screen.height / 9), "Return"))
            {
                meState = menuState.main;
            }
        }

    }

    void controlState()
    {
        if (GUI.Button(new Rect(Screen.width / 2.07f - Screen.width / 24, Screen.height / 20, Screen.width / 6, Screen.height / 9), "Return"))
        {
            meState = menuState.main;
        }

        GUI.Box(new Rect(10, Screen.height/6, Screen.width - 20, Screen.height - 130), "", controlsBackground);
    }

    void slideShowState()
    {
        // load is only set after a click, so the loading texture shows for at least one GUI pass
        // before LoadLevel.
        if(load)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadTexture);
            Application.LoadLevel(levelName);
            return;
        }
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), imageClass[selectedLevel].imageSlides[currentSlide]);
            if(GUI.Button(new Rect(Screen.width/1.3f,Screen.height/1.2f,Screen.width/6,Screen.height/9), "Next"))
            {
                currentSlide++;
                // With three slides, the third click makes currentSlide 3, which equals the length
                // and sets load.
                if(currentSlide>= imageClass[selectedLevel].imageSlides.Length)
                {
                load = true;
                }
            }
    }

    void mainState(){

        // The divisors place the buttons at one third, one half and two thirds of the screen
        // height.
        if(GUI.Button(new Rect(Screen.width/1.7f-Screen.width/7,Screen.height/3,Screen.width/6,Screen.height/8), "Play"))
        {
            meState = menuState.play;
        }
        if(GUI.Button(new Rect(Screen.width/1.7f-Screen.width/7,Screen.height/2,Screen.width/6,Screen.height/8), "Controls"))
        {
            meState = menuState.controls;
        }
        if(GUI.Button(new Rect(Screen.width/1.7f-Screen.width/7,Screen.height/1.5f,Screen.width/6,Screen.height/8), "Exit"))
        {
            Application.Quit();

        }
    }
}
