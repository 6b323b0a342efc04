using UnityEngine;
using System.Collections;
using ControlFreak2; 

public class MeleeHandler : MonoBehaviour {

private bool check;
private GameObject currentweap;
private string attackAnimName;
private bool canDamage;
private int chosenmelee;
private weaponS activeWeapon;

[System.Serializable]
public class weaponS{
	public string name;
	public KeyCode inputKey = KeyCode.Alpha1;
	public bool have;
	
	public AnimationClip withdrawAnim;
	public AnimationClip idleAnim;
	public AnimationClip walkAnim; //If assigned, Player will have another animation for walking near this weapon.
	public AnimationClip[] attackAnim;
	[HideInInspector] public Transform slot;
	
	public AudioClip hitSfx;
	public AudioClip withdrawSfx;
	public AudioClip attackSfx;
	
	
	public LayerMask hitLayer;
	
	public string damageMethodName="GotHit";
	public float damageAmount=20;
	public float attackDistance=2.5f;
	public float damageDelay=1.5f;
}

public weaponS[] weapons; //Weapons that can be used.


	void Start () {
		if(weapons.Length>0){
		foreach(weaponS _w in weapons){
		_w.slot = Camera.main.transform.Find("Weapons").Find(_w.name); //Finds Weapon Transform/Slot
		_w.slot.gameObject.SetActive(false); //Hides weapon model if assigned.
		
		if(_w.withdrawAnim){
		_w.withdrawAnim.wrapMode=WrapMode.Once; //Weapon withdraw animation will play once when withdrawn.
		}
		
		if(_w.idleAnim){
		_w.idleAnim.wrapMode=WrapMode.Loop; //Idle animation of the weapon will be always on unless the player attacks.
		}
		
		if(_w.walkAnim){
		_w.walkAnim.wrapMode=WrapMode.Loop; //Animation for walking.
		}
		
		if(_w.attackAnim.Length>0){
		foreach(AnimationClip _k in _w.attackAnim){
		_k.wrapMode=WrapMode.Once; //Weapon attack animations will play once when attacked.
		}
		}
		
		}
		}
	}
	
	void Update () {
		
		if(check&&!currentweap.GetComponent<Animation>().isPlaying){
		check=false;	
		currentweap.SetActive(false);
		}
		
		if(canDamage&&activeWeapon!=null&&!currentweap.GetComponent<Animation>().IsPlaying(activeWeapon.attackAnim[chosenmelee].name)){
		canDamage=false;
		}
		
		if(weapons.Length>0){
		foreach(weaponS ws in weapons){
		if(ws.slot.gameObject.activeSelf&&!check){ //If weapon is active in scene:
		
		bool walking=false;
		RaycastHit hit;
		if(Physics.Raycast(ws.slot.position,transform.forward,out hit,ws.attackDistance,ws.hitLayer)&&canDamage){ //If player's attack raycast has hit something that is in hit layer:
		canDamage=false;
		hit.transform.gameObject.SendMessage(ws.damageMethodName, ws.damageAmount, SendMessageOptions.DontRequireReceiver);
			if(ws.hitSfx){
			AudioSource.PlayClipAtPoint(ws.hitSfx, transform.position);
			}
		}
		
		if(GetComponent<CharacterController>().velocity!=Vector3.zero&&!GetComponent<FPSControllerExtended>().isCrouching){ //Check if player is walking.
		if(CF2Input.GetAxis("Horizontal")!=0||CF2Input.GetAxis("Vertical")!=0){ //Check if player is still walking, not standing.
		if(GetComponent<CharacterController>().isGrounded&&ws.walkAnim&&!ws.slot.GetComponent<Animation>().IsPlaying(ws.attackAnim[chosenmelee].name)){ //If player is not in the air, the weapon has walkanimation and weapon is not attacking:
		
		
		if(ws.withdrawAnim){ //If weapon should be equipped before using it.
		if(!ws.slot.GetComponent<Animation>().IsPlaying(ws.withdrawAnim.name)){ //Check if the weapon is already equipped:
		ws.slot.GetComponent<Animation>().Play(ws.walkAnim.name, PlayMode.StopAll); //Play the walk animation if there is no withdraw animation playing at the moment.
		}
		}else{ //If no withdraw animation:
		
		ws.slot.GetComponent<Animation>().Play(ws.walkAnim.name, PlayMode.StopAll); //Play the walk animation because even when there is no withdraw animation, we want to make sure the withdraw animation is complete.
		
		}
		}
		
		walking=true; //If player walks, "idle" animation will be skipped, but attack should work.
		}
		}
		
		if(!walking&&ws.idleAnim&&ws.attackAnim.Length>0&&!ws.slot.GetComponent<Animation>().IsPlaying(ws.attackAnim[chosenmelee].name)){
		
		if(ws.withdrawAnim){
		if(!ws.slot.GetComponent<Animation>().IsPlaying(ws.withdrawAnim.name)){
		ws.slot.GetComponent<Animation>().Play(ws.idleAnim.name, PlayMode.StopAll);
		}
		}else{
		ws.slot.GetComponent<Animation>().Play(ws.idleAnim.name, PlayMode.StopAll);
		}
		
		}
		
		if(CF2Input.GetMouseButtonDown(0)&&!GetComponent<FPInteraction>().isInView&&ws.have){ //If left mouse button pushed and player is not interacting with an interactable object.
		if(ws.withdrawAnim){ //If withdraw animation exists:
		if(!ws.slot.GetComponent<Animation>().IsPlaying(ws.withdrawAnim.name)&&!ws.slot.GetComponent<Animation>().IsPlaying(ws.attackAnim[chosenmelee].name)){ //If the weapon is not in process of withdrawal or player is not attacking:
		
		chosenmelee = UnityEngine.Random.Range(0,ws.attackAnim.Length); //Randomly choose an attack animation.
		currentweap=ws.slot.gameObject; //Set current weapon.
		attackAnimName = ws.attackAnim[chosenmelee].name; //Get attack animation name.
		
		ws.slot.GetComponent<Animation>().CrossFade(ws.attackAnim[chosenmelee].name, 0.3f, PlayMode.StopAll); //Attack.
		ws.slot.GetComponent<Animation>().CrossFadeQueued(ws.idleAnim.name, 0.3f, QueueMode.CompleteOthers); //Return to idle.
		
		StartCoroutine("attack");//Handle the attack - basically waits until delay is done and allows to damage target.
		
		if(ws.attackSfx){ //If attack sfx is assigned:
		GetComponent<AudioSource>().PlayOneShot(ws.attackSfx); //Play attack sfx.
		}
		
			}
		}else{ //If there is no withdrawal animation:
		
		chosenmelee = UnityEngine.Random.Range(0,ws.attackAnim.Length); //Randomly choose an attack animation.
		currentweap=ws.slot.gameObject; //Set current weapon.
		attackAnimName = ws.attackAnim[chosenmelee].name; //Get attack animation name.
		
		ws.slot.GetComponent<Animation>().CrossFade(ws.attackAnim[chosenmelee].name, 0.3f, PlayMode.StopAll); //Attack.
		ws.slot.GetComponent<Animation>().CrossFadeQueued(ws.idleAnim.name, 0.3f, QueueMode.CompleteOthers); //Return to idle.
		
		StartCoroutine("attack");//Handle the attack - basically waits until delay is done and allows to damage target.
		
		if(ws.attackSfx){ //If attack sfx is assigned:
		GetComponent<AudioSource>().PlayOneShot(ws.attackSfx); //Play attack sfx.
		}
		
		}
		}
		}
		
		if(CF2Input.GetKeyDown(ws.inputKey)&&ws.have&&!check){ //If inputkey is pressed, and weapon is unlocked, which means player has it:
		
		
		
		if(!ws.slot.gameObject.activeSelf){ //If weapon is not active.
		HideAllWeapons(); //First make sure all other weapons are hided.
		ws.slot.gameObject.SetActive(true); //Show target weapon in the scene.
		activeWeapon = ws;
		chosenmelee = 0; //The last attack's index may be past this weapon's attack animations.
		
		if(ws.withdrawAnim){ //If weapon has a withdraw animation.
		ws.slot.GetComponent<Animation>()[ws.withdrawAnim.name].speed=1; //Make sure withdrawing animation is playing.
		ws.slot.GetComponent<Animation>().Play(ws.withdrawAnim.name);
		}
		
		if(ws.idleAnim){ //If weapon has an idle animation:
		ws.slot.GetComponent<Animation>().PlayQueued(ws.idleAnim.name, QueueMode.CompleteOthers); //Play idle after withdrawal is done.
		}
		
		if(ws.withdrawSfx){ //If withdraw sfx is assigned:
		GetComponent<AudioSource>().PlayOneShot(ws.withdrawSfx); //Play the withdraw sfx.
		}
		
		}else{ //If weapon is active meaning player wants to hide it.
		
		if(ws.withdrawAnim){ //If withdrawing animation exists:
		if(!ws.slot.GetComponent<Animation>().IsPlaying(ws.attackAnim[chosenmelee].name)&&!ws.slot.GetComponent<Animation>().IsPlaying(ws.withdrawAnim.name)){ //If withdrawing animation is not playing and attacking animation is not playing:
		ws.slot.GetComponent<Animation>()[ws.withdrawAnim.name].speed=-1; //Reverse withdrawing animation to hide it.
		ws.slot.GetComponent<Animation>()[ws.withdrawAnim.name].time = ws.slot.GetComponent<Animation>()[ws.withdrawAnim.name].length; //Animation will start from the end.
		ws.slot.GetComponent<Animation>().Play(ws.withdrawAnim.name, PlayMode.StopAll); //Play withdrawing animation but in reverse.
		currentweap=ws.slot.gameObject; //Set current weapon.
		check=true;
		
		}
		}else{ //If there is no withdraw animation:
		
		ws.slot.gameObject.SetActive(false); //Hide weapon.
		}
		
		activeWeapon = null; //There is no active weapon.
		}
		}
		}
		}
		
		if(GetComponent<FPSControllerExtended>().isLadder){ //Player cannot use weapons if he's on the ladder.
		HideAllWeapons();
		}
	}
	
	void HideAllWeapons(){ //Hides all weapons and then the target Weapon asset can be shown by Update function later on.
	if(weapons.Length>0){
	foreach(weaponS ws in weapons){ //Go through all weapons in weapons array
	ws.slot.gameObject.SetActive(false); //Hide it.
	}
	}
	}
	
	IEnumerator attack () { //Waits until delay is done and allows to damage target.
	yield return new WaitForSeconds(activeWeapon.damageDelay);
	canDamage=true;
    }
}
