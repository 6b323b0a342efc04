/*
 * Advances an on-screen slide. It first calls the Java method "showChap" with argument 0 on the
 * current Android activity, then hides one slide image and level object and shows the next pair.
 */
using UnityEngine.UI;
using UnityEngine;

public class NextSlideButton : MonoBehaviour {
    public GameObject slideImage;
    public GameObject slide2Image;
    public GameObject nextSlideLevel;
    public GameObject oldSlideLevel;

    public void ButtonNextSlide(){
        Debug.Log("2020-------NextSlideButton--ButtonNextSlide");
        // Reaches the activity through UnityPlayer's static currentActivity field; this works only
        // in an Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
        jo.Call<string>("showChap",0);


        // The swap runs after the Java call, so an exception there leaves the slides unchanged.
        slideImage.SetActive(false);
        slide2Image.SetActive(true);
        nextSlideLevel.SetActive(true);
        oldSlideLevel.SetActive(false);
    }

}
