using UnityEngine;

public class Persistent : MonoBehaviour {



	void Awake () {
	
	DontDestroyOnLoad(gameObject); //Player will persist through scenes to make it easier to make cinematics, less importing etc.
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
