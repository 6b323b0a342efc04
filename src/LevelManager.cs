/*
 * Wins the level once no objects tagged "Flesh" remain. Update polls that count every frame and
 * calls ChangeLevel, which marks the win time, waits three seconds, fades the screen in, saves
 * progress and, after three more seconds, loads the level chooser or "Slide1".
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{

    public bool isLast = false;

    bool won;
    float wonTime;
    public GameObject player;
    public Texture2D fadeTexture;
    private int enemyCount;

    public int levelNumber;

    int nextLevel;

    private float time, timeNow;
    bool oneShot;
    float alphaLerp;

    void Update()
    {
        nextLevel = levelNumber + 1;
        timeNow = Time.time;

        // Scans the whole scene by tag on every frame.
        enemyCount = GameObject.FindGameObjectsWithTag("Flesh").Length;
        if (enemyCount < 1)
        {
            // This is called on every frame while the count is zero, so the steps inside use flags
            // to run only once.
            ChangeLevel();
        }
    }

    void OnGUI()
    {
        if (oneShot)
        {
            GUI.color = new Color(1, 1, 1, alphaLerp);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
        }
    }

    void ChangeLevel()
    {
        if (!won)
        {
            wonTime = Time.time;
            won = true;
        }

        // If the win is marked at t = 10, the fade starts after t = 13.
        if (Time.time - wonTime > 3)
        {
            // At a factor of 10·deltaTime the fade is almost complete in about half a second.
            alphaLerp = Mathf.Lerp(alphaLerp, 1f, 10 * Time.deltaTime);

            if (!oneShot)
            {
                // timeNow was set in Update just before this call, so time holds the moment the
                // fade began.
                time = timeNow;
                oneShot = true;
            }

            Debug.Log("won");
            //save current level

            if (levelNumber >= PlayerPrefs.GetInt("level"))
            {
                PlayerPrefs.SetInt("level", nextLevel);
            }

            // The second three-second delay is counted from the start of the fade, so the load
            // happens after t = 16 in the example.
            if (Time.time - time > 3)
            {
                if(!isLast)
                    Application.LoadLevel("LevelChooseScene");
                else
                    Application.LoadLevel("Slide1");
            }
        }
    }

}
