using UnityEngine;
using System.Collections;

public class SlenderRespawn : MonoBehaviour {

	public GameObject slenderMan;
	GameObject slender;
	bool waiting;
	public string slenderTag;
    // Update is called once per frame
    void Update() {
        // Find matches active objects by name; a frame with no match starts a 5-second spawn timer
        // unless one is already running.
        slender = GameObject.Find(slenderTag);
        if (slender == null && !waiting)
        {
            waiting = true;
            StartCoroutine(waitforTime());
        }
    }
    // Deactivating the object stops its timer; the next Update with no match starts another.
    void OnDisable() {
        waiting = false;
    }
    IEnumerator waitforTime(){
        yield return new WaitForSeconds(5);
        //Spawns A New Slenderman If None Is Found
        Instantiate(slenderMan,new Vector3(0f,-100f,0f),Quaternion.identity);
        waiting = false;
    }
	}
