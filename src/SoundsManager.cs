using UnityEngine;
using System;
using ControlFreak2; 

public class SoundsManager : MonoBehaviour {

public float pitchRandomness = 0.3f;
public float volumeRandomness = 0.3f;

public float runRate=0.3f;
public float walkRate=0.5f;
public float crouchRate=0.8f;
public float ladderRate=0.5f;

private CharacterController chcon;
private KeyCode sprintkey;
private KeyCode flashkey;
private KeyCode focuskey;
private bool onecrouch;
private bool oneladder;
private bool onetime;

public float walkSfxVolume=0.4f;
public float runSfxVolume=0.8f;
public float crouchVolume=0.1f;
private float currentVolume;

public AudioClip concreteFootsteps;
public AudioClip metalFootsteps;
public AudioClip woodFootsteps;
public AudioClip grassFootsteps;
public AudioClip ladderFootsteps;
public AudioClip dieSfx;

public AudioClip hurtSfx;
private bool isdead;

private AudioClip currentHit;

public AudioClip jumpSfx;
public AudioClip flashlightSfx;

private bool nomore = true; //To make sure there is no mixture of plays.
private bool issprint;
private bool invoki;
public bool muteOnCrouch;
private FPSControllerExtended fpsextended;
private HealthComponent health;
	// Use this for initialization
	void Start () {
	sprintkey = GetComponent<FPSControllerExtended>().sprintKey;
	flashkey = GetComponent<FPSControllerExtended>().flashlightKey;
	focuskey = GetComponent<FPSControllerExtended>().flashlightFocusKey;
	chcon = GetComponent<CharacterController>();
	fpsextended = GetComponent<FPSControllerExtended>();
	health = GetComponent<HealthComponent>();
	currentVolume = walkSfxVolume;
	}
private bool ishurted;

	void Update () {
	if(!isdead){
	if(health.health<=0&&chcon.isGrounded&&!isdead){ //If player is dead.
	isdead=true;
	
	if(Camera.main.transform.Find("Weapons").childCount!=0){ //If there is a weapon on the camera, hide it.
	for(int i=0; i<Camera.main.transform.Find("Weapons").childCount; i++){
	Camera.main.transform.Find("Weapons").GetChild(i).gameObject.SetActive(false);
	}
	
	}
	
	if(dieSfx){ //If there is a death sound, play it.
	GetComponent<AudioSource>().pitch=1;
	GetComponent<AudioSource>().volume=1;
	GetComponent<AudioSource>().PlayOneShot(dieSfx);
	}
	
	GetComponent<CharacterMotor>().canControl=false; //Character will not be able to control itself anymore...
	fpsextended.enabled=false; //Fps Controller Extended will be disabled...
	GetComponent<MouseLook>().enabled=false; //Player's camera will not be able to move...
	Camera.main.gameObject.GetComponent<MouseLook>().enabled=false; //Camera's Mouse Look will also be disabled to prevent camera movements...
	
	if(GetComponent<HealthComponent>().hurtLayout!=null){ //If there is a layout assigned:
	GameObject _h = new GameObject("HurtLayout"); //Create a gameobject.
	_h.transform.position = Vector3.zero;
	_h.AddComponent<GUITexture>();
	_h.GetComponent<GUITexture>().pixelInset = new Rect(0,0,Screen.width,Screen.height);
	_h.GetComponent<GUITexture>().texture=GetComponent<HealthComponent>().hurtLayout; //Add GUITexture and use hurt layout as texture so it will display it when player is dead.
	}
	
	}
	
	RaycastHit falling;
	if(!chcon.isGrounded&&!Physics.Raycast(transform.position,-Vector3.up,out falling,health.hurtDistance)&&!fpsextended.isLadder){ //If player is not grounded and he's falling:
	ishurted=true;
	}
	
	if(ishurted&&chcon.isGrounded&&hurtSfx){ //After player lands:
	ishurted=false;
	SendMessage("SubtractHealth",health.fallingDamage);
	}

		if(chcon.isGrounded){
		if(CF2Input.GetAxis("Horizontal")!=0||CF2Input.GetAxis("Vertical")!=0){
		if(nomore&&!onecrouch&&!GetComponent<FPSControllerExtended>().isCrouching&&!GetComponent<FPSControllerExtended>().isLadder){ //Player is moving on the ground.
		nomore=false; //Not standing.
		currentVolume = walkSfxVolume; //Set volume to walk sfx.
		
		invoki=true;
		}	
		}
		}
		
		
		if(CF2Input.GetAxis("Horizontal")==0&&CF2Input.GetAxis("Vertical")==0&&!onecrouch){ //Stop move so it can stop playing sfx.
		CancelInvoke("playfoot"); //Cancel.
		nomore=true; //It's time to stand still.		
		issprint=false;
		}		
		
		if(CF2Input.GetKeyUp(sprintkey)&&issprint){ 
		CancelInvoke("playfoot"); //Cancel.
		nomore=true; //It's time to stand still.		
		issprint=false;
		}	

		if(invoki){
		invoki=false;
		InvokeRepeating("playfoot",0.2f,walkRate);		
		}
		
		
		if(CF2Input.GetKeyDown(sprintkey)&&!nomore&&!issprint&&!fpsextended.locksprint&&!onecrouch&&CF2Input.GetAxis ("Vertical") > 0.1){ //Sprinting.
		issprint=true;
		CancelInvoke("playfoot");
		currentVolume = runSfxVolume; //Change the volume to run sfx.
		InvokeRepeating("playfoot",0.2f,runRate);
		}
		
		if(chcon.isGrounded&&CF2Input.GetButtonDown("Jump")&&jumpSfx&&!GetComponent<FPSControllerExtended>().isLadder){
		GetComponent<AudioSource>().pitch=1;
	    GetComponent<AudioSource>().volume=1;
		GetComponent<AudioSource>().PlayOneShot(jumpSfx);
		}
		
		if(CF2Input.GetKeyDown(flashkey)&&flashlightSfx&&GetComponent<FPSControllerExtended>().haveFlashlight){
		GetComponent<AudioSource>().pitch=1;
	    GetComponent<AudioSource>().volume=1;
        GetComponent<AudioSource>().PlayOneShot(flashlightSfx);
		}
		
		if(fpsextended.locksprint&&!onetime){ //If sprint is locked.
		onetime=true;
		CancelInvoke("playfoot");
		if(chcon.isGrounded){
		if(CF2Input.GetAxis("Horizontal")!=0||CF2Input.GetAxis("Vertical")!=0){
		currentVolume = walkSfxVolume; //Set volume back to normal walking sfx volume.
		invoki=true;
		}	
		}
		
		}
		
		if(!fpsextended.locksprint){ //Now sprint was unlocked.
		onetime=false;
		}
				
		if(fpsextended.isCrouching&&!onecrouch){ //Crouching.
		if(CF2Input.GetAxis("Horizontal")!=0||CF2Input.GetAxis("Vertical")!=0){
		if(!muteOnCrouch){ //In case player wants to mute sfx while crouching.
		onecrouch=true;
		CancelInvoke("playfoot");
		currentVolume = crouchVolume; //Crouch steps are smaller than walking steps so sfx will be too.
		InvokeRepeating("playfoot",0.2f,crouchRate);
		}
		}
		}
		
		if(fpsextended.isCrouching&&onecrouch&&CF2Input.GetAxis("Horizontal")==0&&CF2Input.GetAxis("Vertical")==0){ //If player stops while crouching:
		CancelInvoke("playfoot");
		onecrouch=false;
		}
		
		if(!fpsextended.isCrouching&&onecrouch){ //Not crouching.
		onecrouch=false;
		CancelInvoke("playfoot");
		if(chcon.isGrounded){
		if(CF2Input.GetAxis("Horizontal")!=0||CF2Input.GetAxis("Vertical")!=0){
		invoki=true;
		}	
		}
		}
		
		if(!chcon.isGrounded){
		CancelInvoke("playfoot");
		nomore=true;
		}
		
		if(fpsextended.isLadder&&!oneladder&&ladderFootsteps){ //While climbing:
		oneladder=true;
		CancelInvoke("playfoot");
		InvokeRepeating("playladder",0.2f,ladderRate);
		}
		
		if(!fpsextended.isLadder&&ladderFootsteps){ //Stop on ladder.
		oneladder=false;
		CancelInvoke("playladder");
		}
		
		if(CF2Input.GetKeyDown(focuskey)&&flashlightSfx&&GetComponent<FPSControllerExtended>().isFlash){
		GetComponent<AudioSource>().pitch=1;
		GetComponent<AudioSource>().volume=1;
		GetComponent<AudioSource>().PlayOneShot(flashlightSfx);
		}	
			
		if(CF2Input.GetKeyUp(focuskey)&&flashlightSfx&&GetComponent<FPSControllerExtended>().isFlash){
		GetComponent<AudioSource>().pitch=1;
		GetComponent<AudioSource>().volume=1;
		GetComponent<AudioSource>().PlayOneShot(flashlightSfx);
		}	
	}else{
	CancelInvoke("playfoot");
	}
	}
	void playfoot(){ //Here is the formula to randomly change pitch and volume of the famous footstep sfx.
		
		GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(1-pitchRandomness,1+pitchRandomness);
		if (GetComponent<AudioSource>().enabled) {
			GetComponent<AudioSource>().PlayOneShot (currentHit, Mathf.Abs (UnityEngine.Random.Range (currentVolume - volumeRandomness, currentVolume + volumeRandomness)));// plays the sound with some random values
		}
		}
		
	void playladder(){ //Plays ladder sfx.
		
		GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(1-pitchRandomness,1+pitchRandomness);
		GetComponent<AudioSource>().PlayOneShot(ladderFootsteps,Mathf.Abs(UnityEngine.Random.Range(currentVolume-volumeRandomness,currentVolume+volumeRandomness)));
		}
		
	void OnControllerColliderHit(ControllerColliderHit hit){ //Get the terrain that character is walking on:
	
	switch(hit.gameObject.tag){ //Possible terrain and sfx are explained below:
		case "Concrete":
		currentHit=concreteFootsteps; //Play concrete step sounds
		break;
		
		case "Wood":
		currentHit=woodFootsteps; //Play wood step sounds
		break;
		
		case "Metal":
		currentHit=metalFootsteps; //Play metal step sounds
		break;
		
		case "Grass":
		currentHit=grassFootsteps; //Play grass step sounds
		break;
		
		default:
		currentHit=concreteFootsteps; //Play default step sounds, which is concrete.
		break;
		}
	}


}
