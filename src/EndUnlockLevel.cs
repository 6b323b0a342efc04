/*
 * When the player stands in this trigger and holds Use, it starts the fade-out animation and
 * raises the unlock level saved under the "Level" key. OnFadeComplete, not the trigger, loads the
 * scene named by nextLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ControlFreak2;

public class EndUnlockLevel : MonoBehaviour
{

    public int releasedLevel;
    public string nextLevel;
    public Animator animator;

    /// <summary>
    /// Static, so every instance shares it and it persists across scene loads; it stays 1 until a
    /// saved "Level" key is read.
    /// </summary>
    public static int releasedLevelStatic = 1;


    void Awake()
    {

        if (PlayerPrefs.HasKey("Level"))
        {

            releasedLevelStatic = PlayerPrefs.GetInt("Level", releasedLevelStatic);

        }

    }


    void OnTriggerStay(Collider other)
    {


        if (CF2Input.GetButton("Use") && other.tag == "Player")
        {

            FadeToLevel();

            // The saved level only ever rises: stored 3 with releasedLevel 2 keeps 3, while
            // releasedLevel 4 saves 4.
            if (releasedLevelStatic <= releasedLevel)
            {

                releasedLevelStatic = releasedLevel;
                PlayerPrefs.SetInt("Level", releasedLevelStatic);

            }

        }


    }

    public void FadeToLevel()
    {

        animator.SetTrigger("FadeOut");

    }

    public void OnFadeComplete()
    {

        SceneManager.LoadScene(nextLevel);

    }

    public void ButtonMenu()
    {

        SceneManager.LoadScene("MenuLevel");

    }

}
