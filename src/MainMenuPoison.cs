/*
 * Menu button handlers: PlayGame turns off menu sound and freezes time, shows an ad, then restores
 * both, and QuitGame exits the application.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MainMenuPoison : MonoBehaviour {

    public GameObject MMSound;

    public void PlayGame()
    {
        PauseGame();
        ShowAds();
        ResumeGame();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void PauseGame()
    {
        MMSound.SetActive(false);
        // A timeScale of 0 makes deltaTime 0 and stalls WaitForSeconds timers until ResumeGame
        // sets it back to 1.
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        MMSound.SetActive(true);
        Time.timeScale = 1;
    }

    public void ShowAds()
    {
        Advertisement.Show();
    }
}
