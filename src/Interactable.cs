using UnityEngine;

//Marks an object the player can examine or use; FPInteraction and SampleInventory read its settings.
public class Interactable : MonoBehaviour {

public enum Type {
	Static,
	Physical_Grab,
	Key_Pickup,
	Door,
	First_Aid_Kit,
	Document,
	Battery_recharge,
	Flashlight,
	Trigger,
	Camera_Cut,
	Weapon
}

public enum msgtype {
	Int,
	Float,
	String
}

public Type objectType;
public string examineText = "Examine text here..."; //Left as is, the text counts as not set.
public bool isHighlightable;
public Color highlightColor;

//Physical grab.
public bool isPull; //Dragged along the ground instead of held.
public float dragSpeed;
public AudioClip dragSfx;

//Key.
public string keyTargetName; //Name of the door this key unlocks.
public AudioClip keyPickupSfx;

//Door.
public bool locked;
public bool physicalDoor; //Swings with the mouse instead of playing animations.
public bool isClosed = true;
public bool onetimelocked;
public AudioClip unlockSfx;
public string openedText;
public string doorOpenAnimation;
public AudioClip doorOpenSfx;
public string closeAnimation;
public AudioClip closeSfx;
public AudioClip doorLocked;
public bool openClockwise;
public float openForce;
public float maxAngle;
public float minAngle;
public AudioClip closedSfx;

//First aid kit.
public float healthAmount;
public AudioClip healthPickupSfx;

//Battery and flashlight.
public float batteryRechargeTime;
public AudioClip pickupSfx;
public AudioClip flashlightPickupSfx;

//Weapon.
public string weaponName; //Name of the MeleeHandler weapon it gives.

//Trigger.
public int triggerCount = -1; //-1 means any number of times.
public bool muteAudio;
public AudioClip playAudio;
public float soundEffectVolume;
public AudioClip musicclip;
public bool loopAudio;
public float musicVolume;
public bool stopPlayingAnimations;
public AnimationClip playAnimation;
public bool isLight;
public string callFunction;
public string parameterValue;
public msgtype parameterType;

//Document.
public string documentName;
public AudioClip readSfx;
public bool pauseGame;
public Texture2D document;
public float documentwidth;
public float documentHeight;
public Font textFont;
public int textFontSize;
public FontStyle textFontStyle;
public Color textFontColor;
public Vector2 textOffset;

}
