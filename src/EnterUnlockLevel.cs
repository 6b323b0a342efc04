/*
 * When the player enters this trigger, it starts the fade-out animation and raises the unlock
 * level saved under "Level", with no button press needed. Its static value is separate from
 * EndUnlockLevel's, though both read and write the same key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnterUnlockLevel : MonoBehaviour {

    public int releasedLevel;
    public string nextLevel;
    public Animator animator;

    public static int releasedLevelStatic = 1;


    void Awake()
    {

        if (PlayerPrefs.HasKey("Level"))
        {

            releasedLevelStatic = PlayerPrefs.GetInt("Level", releasedLevelStatic);

        }
        
    }


    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {

            FadeToLevel();

            // A lower releasedLevel never overwrites a higher saved one.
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
