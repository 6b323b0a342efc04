/*
 * Handles trigger contact in the same way as the other end-of-level scripts. OnTriggerEnter arms
 * the flag, and OnGUI fades the texture in and starts waitForMenu, which updates the saved
 * "level", waits three seconds and loads scene build index 6.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndLevel5 : MonoBehaviour {
    int nextLevel;
    bool triggerActive;
    float alphaLerp;
    public Texture2D fade;

    public int levelNumber;

    void OnTriggerEnter(Collider other)
    {
        triggerActive = true;
        // Computed here because waitForMenu writes this value to the saved "level".
        nextLevel = levelNumber + 1;
    }

    void lerpAlpha()
    {
        // With alpha at 0.5 and deltaTime 0.02, the step is 0.5 + 0.04·0.5 = 0.52.
        alphaLerp = Mathf.Lerp(alphaLerp, 1, Time.deltaTime * 2);
    }

    void OnGUI()
    {
        if (triggerActive)
        {
            lerpAlpha();
            GUI.color = new Color(1, 1, 1, alphaLerp);
            GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), fade);
            // Every armed OnGUI call starts one more waitForMenu coroutine.
            StartCoroutine(waitForMenu());

        }
    }

    IEnumerator waitForMenu()
    {
        // Writes levelNumber + 1 when levelNumber is at or above the saved "level". Level 5 with
        // saved 5 stores 6.
        if (levelNumber >= PlayerPrefs.GetInt("level"))
        {
            PlayerPrefs.SetInt("level", nextLevel);
        }
        yield return new WaitForSeconds(3f);
        Application.LoadLevel(6);
    }

}
