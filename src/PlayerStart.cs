using UnityEngine;

public class PlayerStart : MonoBehaviour {

public GameObject originalPlayerPrefab;

	void Awake () {
		
		if(GameObject.FindGameObjectWithTag("Player")){ //If there is already a player in the game:
		
		GameObject.FindGameObjectWithTag("Player").transform.position = transform.position; //Teleport the player to this empty object in the scene.
		
		}else{ //If player was not found.
		
		Instantiate(originalPlayerPrefab,transform.position,Quaternion.identity); //Spawn player in the scene using player prefab.

}

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDrawGizmos(){ //Green sphere around the empty object to indicate where player will be spawned.
	Gizmos.color=Color.green;
	Gizmos.DrawWireSphere(transform.position,0.5f);
	}
	
}
