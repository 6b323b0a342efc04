/*
 * Keeps the player's health, lowers it through SubtractHealth while showing a full-screen hurt
 * texture for hurtLayoutTime seconds and playing a hurt sound, and reloads a scene after health
 * reaches zero, which Update checks every frame.
 */
using UnityEngine;
using System.Collections;
public class HealthComponent : MonoBehaviour
{


    SoundsManager soundmgr;
    public float fallingDamage = 5f;
    public float health = 100f;
    GameObject go;
    public string loadSceneOnDeath;
    public float loadDelay = 5f;
    public Texture2D hurtLayout;
    public float hurtDistance = 4f;
    public float hurtLayoutTime = 0.3f;
    void Start()
    {
        soundmgr = GetComponent<SoundsManager>();
        // Overrides any Inspector value with the current level's name, so death reloads the same
        // scene.
        loadSceneOnDeath = Application.loadedLevelName;
    }
    void Update()
    {



        if (health <= 0)
        {
            if (loadSceneOnDeath != string.Empty )
            {
                // Waiting for the AudioSource to stop lets the last hurt sound finish before the
                // delayed reload begins.
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    StartCoroutine("loadScene");
                }
            }
        }
    


    }

    void SubtractHealth(float healthAmount)
    {


        if (hurtLayout)
        {

            go = new GameObject("HurtLayout");
            go.transform.position = Vector3.zero;




            go.AddComponent(typeof(GUITexture));
            go.GetComponent<GUITexture>().pixelInset = new Rect(0, 0,
            Screen.width, Screen.height);
            StartCoroutine("showhurt");
            



        }

        health = health - healthAmount;

        if (soundmgr.hurtSfx)
        {

            GetComponent<AudioSource>().PlayOneShot(soundmgr.hurtSfx);

        }




    }
    IEnumerator showhurt()
    {


        // Copying go into a local keeps this coroutine tied to its own overlay even if another hit
        // replaces go before the wait ends.
        GameObject hurt = go;
        hurt.GetComponent<GUITexture>().texture = hurtLayout;
        yield return new WaitForSeconds(hurtLayoutTime);
        hurt.GetComponent<GUITexture>().texture = null;
        Destroy(hurt);
    }

    IEnumerator loadScene()
    {
        yield return new WaitForSeconds(loadDelay);
        Application.LoadLevel(loadSceneOnDeath);
    }

}
