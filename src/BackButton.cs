/*
 * Loads the scene named in nextLevel whenever the public BackButtonMenu method is invoked.
 */
using UnityEngine.UI;

using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButton : MonoBehaviour {
    public string nextLevel;
    public void BackButtonMenu()
    {

        SceneManager.LoadScene(nextLevel);
    }
}
