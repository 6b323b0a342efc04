/*
 * Runs first-person interaction for the player. While the ray flag is set and view mode is off,
 * Update casts a ray from the centre of the main camera's screen, up to interactionDistance. It
 * sorts the Interactable it hits into objecttype, outlines it, and on mouse clicks performs that
 * type's action: grabbing or pulling, reading a document, switching to a cut camera, unlocking,
 * opening doors or using pickups. Grabbing, reading and view mode clear the ray flag, and their
 * matching exit branches in Update set it again. FixedUpdate applies a throw latched in Update,
 * and OnGUI draws the crosshair and any open document. ApplyDoorPhysics turns a physical door
 * while door is set, and subtitles go through the SubtitleManager found in Start.
 */
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using ControlFreak2;

/// <summary>
/// Reaches CharacterMotor, FPSControllerExtended, SoundsManager, MouseLook, AudioSource,
/// MeleeHandler, HealthComponent and SampleInventory through GetComponent on its own GameObject, so
/// they are expected to sit on the same object.
/// </summary>
public class FPInteraction : MonoBehaviour
{
		/// <summary>
		/// True while a pull-type object is attached to the player; Update uses it for the looping
		/// drag sound and FixedUpdate uses it to refuse a throw.
		/// </summary>
		[HideInInspector]
		public bool ispull;
		/// <summary>
		/// Camera found under a Camera_Cut object; view mode enables it at depth 2, and leaving
		/// view mode puts it back to depth 0 and disables it.
		/// </summary>
		Camera camcut;
		/// <summary>
		/// When true, OnGUI draws defaultCursor instead of a type-specific cursor. It is set true
		/// when the ray hits nothing interactable, and false when it hits an Interactable whose
		/// trigger count is -1 or positive.
		/// </summary>
		[HideInInspector]
		public bool currentCursor;
		public Texture2D defaultCursor;
		/// <summary>
		/// True only while the ray is resting on an Interactable; it is written here and never read
		/// here.
		/// </summary>
		[HideInInspector]
		public bool isInView;
		public Texture2D examineCursor;
		public Font examineFont;
		public FontStyle examineFontStyle;
		public Color examineTextColor;
		/// <summary>
		/// Passed to the subtitle manager as texttime each time ShowSubtitle runs.
		/// </summary>
		public float examineTextTime;
		/// <summary>
		/// Copied into style only once in Start, so changes made after start-up do not affect
		/// subtitles.
		/// </summary>
		public int examineTextSize = 12;
		public Texture2D grabUseCursor;
		/// <summary>
		/// Maximum raycast length in world units.
		/// </summary>
		public float interactionDistance = 2;
		/// <summary>
		/// Keeps the last classified type after the ray moves away; OnGUI ignores it while
		/// currentCursor is true.
		/// </summary>
		[HideInInspector]
		public objtype objecttype;
		/// <summary>
		/// Object currently held or pulled; set on a left click, cleared on button release or
		/// throw.
		/// </summary>
		GameObject pickedObject;
		public Texture2D pickupCursor;
		/// <summary>
		/// Scales the horizontal velocity given to bodies the controller walks into.
		/// </summary>
		public float pushPower = 2f;
		/// <summary>
		/// Gates the raycast scan. It is false while an object is held, a document is open or view
		/// mode is on.
		/// </summary>
		private bool ray = true;
		/// <summary>
		/// When false, OnGUI draws only the grab cursor for Physical objects and no examine icon.
		/// </summary>
		private bool showEye = true;
		[HideInInspector]
		public bool showdoc;
		GUIStyle style;
		/// <summary>
		/// Multiplies the vector from player to object, so a farther object is thrown harder; an
		/// offset of 1.5 units with force 5 gives 7.5.
		/// </summary>
		public float throwForce = 5f;
		bool viewMode;
		/// <summary>
		/// Text handed to the subtitle manager by ShowSubtitle.
		/// </summary>
		string viewedText;
		/// <summary>
		/// Last Interactable object the ray hit. The outline restore, OnGUI's cursor choice and the
		/// document overlay all read it.
		/// </summary>
		GameObject viewobject;
		/// <summary>
		/// A single shader saved before outlining and restored to every renderer of the object, so
		/// children with different shaders all get this one back.
		/// </summary>
		Shader initialShader;
		SubtitleManager guimanager;
		[HideInInspector]
		public bool usedoorphysics;
		/// <summary>
		/// Physical door being driven. It stays assigned after the drive ends, so ApplyDoorPhysics
		/// keeps running every frame, but rotation needs usedoorphysics.
		/// </summary>
		GameObject door;
		Interactable doorinter;
		GUIStyle documentstyle;
		/// <summary>
		/// Latches a right-button press, because input down events are read per frame while the
		/// throw force is applied in the physics step.
		/// </summary>
		bool throwClicked;


		// Use this for initialization
		void Start ()
		{
				// Locks the cursor through the ControlFreak2 screen wrapper used for all input
				// here.
				CFScreen.lockCursor = true;

				// Subtitle style is built once from the examine settings and reused by every
				// ShowSubtitle call.
				style = new GUIStyle ();
				style.alignment = TextAnchor.MiddleCenter;
				style.fontSize = examineTextSize;
				style.normal.textColor = examineTextColor;
				style.fontStyle = examineFontStyle;
				style.font = examineFont;
				guimanager = GameObject.FindObjectOfType<SubtitleManager> ();
		}

		// Update is called once per frame
		void Update ()
		{
				// The same right-click can also examine or enter a cut camera further down when
				// the ray is on such an object.
				if (CF2Input.GetMouseButtonDown (1)) {
						throwClicked = true;
				}

				// The drag sound loops while either movement axis is non-zero and stops once both
				// are zero; the pulled object needs its own AudioSource.
				if (ispull && pickedObject && pickedObject.GetComponent<Interactable> ().dragSfx) {
						if (CF2Input.GetAxis ("Horizontal") != 0 || CF2Input.GetAxis ("Vertical") != 0) {
								if (!pickedObject.GetComponent<AudioSource> ().isPlaying) {
										pickedObject.GetComponent<AudioSource> ().clip = pickedObject.GetComponent<Interactable> ().dragSfx;
										pickedObject.GetComponent<AudioSource> ().loop = true;
										pickedObject.GetComponent<AudioSource> ().Play ();
								}
						} else if (CF2Input.GetAxis ("Horizontal") == 0 && CF2Input.GetAxis ("Vertical") == 0) {
								pickedObject.GetComponent<AudioSource> ().Stop ();
						}
				}

				if (door) {
						ApplyDoorPhysics ();
				}

				// Closing restores time scale and mouse look whether or not opening the document
				// had paused them.
				if (showdoc) {
						if (CF2Input.GetMouseButtonDown (0) || CF2Input.GetKeyDown (KeyCode.Escape)) {
								GetComponent<AudioSource> ().Stop ();
								Time.timeScale = 1;
								GetComponent<MouseLook> ().enabled = true;
								Camera.main.GetComponent<MouseLook> ().enabled = true;
								showdoc = false;
								ray = true;
						}
				}
		
				// Reverses each change made when entering view mode at the Camera_Cut branch, and
				// also ends any running subtitle.
				if (viewMode) {
						if (CF2Input.GetKeyDown (KeyCode.Escape)||CF2Input.GetMouseButtonDown(0)) {
								camcut.depth = 0;
								GetComponent<CharacterMotor> ().enabled = true;
								GetComponent<FPSControllerExtended> ().enabled = true;
								GetComponent<SoundsManager> ().enabled = true;
								GetComponent<MouseLook> ().enabled = true;
								Camera.main.GetComponent<MouseLook> ().enabled = true;
								camcut.enabled = false;
								CFCursor.visible = false;
								guimanager.showtext = false;
								guimanager.StopCoroutine ("textCount");
								ray = true;
								viewMode = false;
								GetComponent<AudioSource> ().enabled = true;
						}
				}
		
				if (ray && !viewMode) {
		
						// Integer division; a 1920x1080 screen gives the point (960, 540).
						Vector3 screenCenter = new Vector3 (Screen.width / 2, Screen.height / 2, 0);

						Ray centerRay = Camera.main.ScreenPointToRay (screenCenter);
						RaycastHit hit;
		
						// Only the first collider within reach counts. A hit without an
						// Interactable goes to the else branch that clears the cursor state.
						if (Physics.Raycast (centerRay, out hit, interactionDistance)) {
								if (hit.transform.gameObject.GetComponent<Interactable> ()) {
			
										isInView = true;
			
										Interactable colliderHit = hit.transform.GetComponent<Interactable> ();
			
										// When the ray moves straight from one Interactable to
										// another, the previous one's outline is removed before
										// viewobject is replaced.
										if (viewobject && viewobject != hit.transform.gameObject && viewobject.GetComponentInChildren<Interactable> ().isHighlightable) {
												Renderer[] childs = viewobject.GetComponentsInChildren<Renderer> ();
												foreach (Renderer child in childs) {
														child.material.shader = initialShader;
												}
										}

										viewobject = hit.transform.gameObject;
			
										// Maps the component's type to the local objtype; a value
										// not listed here leaves objecttype as it was for the
										// previous hit.
										switch (colliderHit.objectType) {
												case Interactable.Type.Static:
														objecttype = objtype.Static;
														break;
						
												case Interactable.Type.Physical_Grab:
														objecttype = objtype.Physical;
														break;
						
												case Interactable.Type.Key_Pickup:
														objecttype = objtype.Key;
														break;
						
												case Interactable.Type.Door:
														objecttype = objtype.Door;
														break;
						
												case Interactable.Type.First_Aid_Kit:
														objecttype = objtype.first;
														break;
						
												case Interactable.Type.Document:
														objecttype = objtype.doc;
														break;
						
												case Interactable.Type.Battery_recharge:
														objecttype = objtype.battery;
														break;
						
												case Interactable.Type.Flashlight:
														objecttype = objtype.flash;
														break;
						
												case Interactable.Type.Trigger:
														objecttype = objtype.triger;
														break;
						
												case Interactable.Type.Camera_Cut:
														objecttype = objtype.camCut;
														break;
						
												case Interactable.Type.Weapon:
														objecttype = objtype.weapon;
														break;
										}

										// A trigger count of -1 means unlimited uses. At 0 the
										// object gets no outline, and currentCursor is not changed
										// here.
										if (colliderHit.triggerCount == -1 || colliderHit.triggerCount > 0) {
												if (colliderHit.isHighlightable) {
														Renderer[] childs = viewobject.GetComponentsInChildren<Renderer> ();
														foreach (Renderer child in childs) {
																// Saves the shader only from renderers not yet
																// outlined, so a hit repeated every frame does not
																// overwrite the saved shader with the outline
																// shader.
																if (child.material.shader != Shader.Find ("Toon/Basic Outline")) {
																		initialShader = child.material.shader;
																}
																child.material.shader = Shader.Find ("Toon/Basic Outline");
																child.material.SetColor ("_OutlineColor", colliderHit.highlightColor);
														}
												}
												currentCursor = false;
										}
				
				
										// Marks each MeleeHandler entry whose name equals
										// weaponName as owned, then ends any subtitle and destroys
										// the pickup.
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.weapon) {
												if (GetComponent<MeleeHandler> ().weapons.Length != 0) {
														foreach (MeleeHandler.weaponS g in GetComponent<MeleeHandler> ().weapons) {
																if (g.name == colliderHit.weaponName) {
																		g.have = true;
																}
														}

												}

												guimanager.showtext = false;
												guimanager.StopCoroutine ("textCount");
												Destroy (hit.transform.gameObject);
										}
				
										// A normal object is held by a FixedJoint to the rigidbody
										// of the object named FixedJoint, with gravity off. A pull
										// object is parented to the player instead, and movement,
										// jump, crouch, sprint and look are restricted to suit
										// dragging.
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.Physical) {
						
												pickedObject = hit.transform.gameObject;
						
												pickedObject.GetComponent<Rigidbody> ().useGravity = false;

												if (!pickedObject.GetComponent<Interactable> ().isPull) {
														pickedObject.AddComponent<FixedJoint> ();
														pickedObject.GetComponent<FixedJoint> ().connectedBody = GameObject.Find ("FixedJoint").GetComponent<Rigidbody> ();
												} else {
														ispull = true;
														// Constraint assignment replaces rather than adds,
														// so only Y position stays frozen, and
														// freezeRotation then adds the rotation lock.
														pickedObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
														pickedObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionY;
														pickedObject.GetComponent<Rigidbody> ().freezeRotation = true;

														GetComponent<CharacterMotor> ().inputJump = false;
														GetComponent<FPSControllerExtended> ().canCrouch = false;
														GetComponent<FPSControllerExtended> ().canSprint = false;

														pickedObject.transform.parent = this.transform;
							
														// All three speed limits become the object's
														// dragSpeed; the release branch sets them back to
														// walkSpeed.
														GetComponent<CharacterMotor> ().movement.maxForwardSpeed = pickedObject.GetComponent<Interactable> ().dragSpeed;
														GetComponent<CharacterMotor> ().movement.maxBackwardsSpeed = pickedObject.GetComponent<Interactable> ().dragSpeed;
														GetComponent<CharacterMotor> ().movement.maxSidewaysSpeed = pickedObject.GetComponent<Interactable> ().dragSpeed;
														GetComponent<MouseLook> ().enabled = false;
														Camera.main.GetComponent<MouseLook> ().enabled = false;
												}
												// Clearing ray stops the scan until release, so the
												// held object's outline is removed here rather than
												// by the scan.
												showEye = false;
												ray = false;

												if (viewobject && viewobject.GetComponentInChildren<Interactable> ().isHighlightable) {
														Renderer[] childs = viewobject.GetComponentsInChildren<Renderer> ();
														foreach (Renderer child in childs) {
																child.material.shader = initialShader;
														}
												}
										}
				
										// Right-click shows the examine text for every type except
										// Door and doc; a camCut object gets this subtitle and
										// also enters view mode below.
										if (CF2Input.GetMouseButtonDown (1) && objecttype != objtype.Door && objecttype != objtype.doc) {
												viewedText = colliderHit.examineText;
												ShowSubtitle ();
										}
				
																	
										// Switches to the camera under the object by raising its
										// depth above the main camera, and freezes the player's
										// movement, sound and look until Update's exit branch.
										if (CF2Input.GetMouseButtonDown (1) && objecttype == objtype.camCut) {
												if (viewobject.GetComponentInChildren<Camera> ()) {
														camcut = viewobject.GetComponentInChildren<Camera> ();
														camcut.enabled = true;
														camcut.depth = 2;
														GetComponent<CharacterMotor> ().enabled = false;
														GetComponent<FPSControllerExtended> ().enabled = false;
														GetComponent<SoundsManager> ().enabled = false;
														GetComponent<MouseLook> ().enabled = false;
														Camera.main.GetComponent<MouseLook> ().enabled = false;
														GetComponent<AudioSource> ().enabled = false;
														ray = false;
														viewMode = true;
														if (viewobject && viewobject.GetComponentInChildren<Interactable> ().isHighlightable) {
																Renderer[] childs = viewobject.GetComponentsInChildren<Renderer> ();
																foreach (Renderer child in childs) {
																		child.material.shader = initialShader;
																}
														}
												} else {
														Debug.LogWarning ("No camera were found as a child of " + viewobject.name);
												}
										}
			
			
										// Hides the document's renderer and collider and moves it
										// under the player's Documents child. viewobject still
										// points to it, and OnGUI reads it to draw the overlay.
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.doc && showdoc == false) {
						
												if (colliderHit.readSfx) {
														AudioSource.PlayClipAtPoint (colliderHit.readSfx, this.transform.position);
												}
					
												ray = false;
												showdoc = true;
												currentCursor = true;
												guimanager.showtext = false;
												guimanager.StopCoroutine ("textCount");
					
												// A time scale of 0 also stops FixedUpdate, so a
												// latched throw waits until the document is closed.
												if (colliderHit.pauseGame) {
														GetComponent<MouseLook> ().enabled = false;
														Camera.main.GetComponent<MouseLook> ().enabled = false;
														Time.timeScale = 0;
												}
					
												colliderHit.gameObject.GetComponent<Renderer> ().enabled = false;
												colliderHit.GetComponent<Collider> ().enabled = false;
												colliderHit.gameObject.transform.parent = GameObject.FindGameObjectWithTag ("Player").transform.Find ("Documents");
										}
				
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.Key) {
						
										
												// Unlocks the Interactable on the scene object whose
												// name equals keyTargetName, then removes the key.
												GameObject.Find (hit.transform.gameObject.GetComponent<Interactable> ().keyTargetName).GetComponent<Interactable> ().locked = false;
						
												if (colliderHit.keyPickupSfx) {
														AudioSource.PlayClipAtPoint (colliderHit.keyPickupSfx, this.transform.position);
												}

												guimanager.showtext = false;
												guimanager.StopCoroutine ("textCount");
												Destroy (hit.transform.gameObject);
										}

										// Grants the flashlight flag on FPSControllerExtended,
										// plays the pickup sound if set and destroys the pickup.
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.flash) {
						
												GetComponent<FPSControllerExtended> ().haveFlashlight = true;

												if (colliderHit.flashlightPickupSfx) {
														AudioSource.PlayClipAtPoint (colliderHit.flashlightPickupSfx, this.transform.position);
												}


												guimanager.showtext = false;
												guimanager.StopCoroutine ("textCount");
												Destroy (hit.transform.gameObject);


										}
				
			
				
										// Finite counts go down once per use; a trigger with count
										// 2 fires twice, then stays at 0 and is ignored by this
										// check and by the outline.
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.triger) {
												if (colliderHit.triggerCount == -1 || colliderHit.triggerCount > 0) {
														if (colliderHit.triggerCount != -1) {
																colliderHit.triggerCount--;
														}
						
														// Muting stops the main camera's source before any
														// new music clip replaces it below.
														if (colliderHit.muteAudio) {
																Camera.main.GetComponent<AudioSource> ().Stop ();
														}

														if (colliderHit.playAudio) {
																AudioSource.PlayClipAtPoint (colliderHit.playAudio, hit.transform.position, colliderHit.soundEffectVolume);
														}

														if (colliderHit.musicclip) {
																Camera.main.GetComponent<AudioSource> ().loop = colliderHit.loopAudio;
																Camera.main.GetComponent<AudioSource> ().volume = colliderHit.musicVolume;
																Camera.main.GetComponent<AudioSource> ().clip = colliderHit.musicclip;
																Camera.main.GetComponent<AudioSource> ().Play ();
														}

														if (colliderHit.stopPlayingAnimations) {
																hit.transform.gameObject.GetComponent<Animation> ().Stop ();
														}

														if (colliderHit.playAnimation) {
																// Cross-fades over 0.3 seconds to the clip by name
																// and stops all other animations.
																hit.transform.gameObject.GetComponent<Animation> ().CrossFade (colliderHit.playAnimation.name, 0.3f, PlayMode.StopAll);
														}

														// Toggles the Light on the hit object and on its
														// direct children only; GetChild does not reach
														// grandchildren.
														if (colliderHit.isLight) {
																if (hit.transform.gameObject.GetComponent<Light> ()) {
																		if (hit.transform.gameObject.GetComponent<Light> ().enabled) {
																				hit.transform.gameObject.GetComponent<Light> ().enabled = false;
																		} else {
																				hit.transform.gameObject.GetComponent<Light> ().enabled = true;
																		}
																}


																for (int i = 0, j = hit.transform.childCount; i < j; i++) {
																		if (hit.transform.GetChild (i).gameObject.GetComponent<Light> ()) {
																				if (hit.transform.GetChild (i).GetComponent<Light> ().enabled) {
																						hit.transform.GetChild (i).GetComponent<Light> ().enabled = false;
																				} else {
																						hit.transform.GetChild (i).GetComponent<Light> ().enabled = true;
																				}
																		}
																}

														}
					
														// Sends callFunction to the hit object.
														// DontRequireReceiver means no error when nothing
														// handles it. For Int and Float, parameterValue is
														// parsed first, and int.Parse or float.Parse throws
														// on text that is not a number.
														if (colliderHit.callFunction != string.Empty) {
																if (colliderHit.parameterValue != string.Empty) {

																		switch (colliderHit.parameterType) {
																				case Interactable.msgtype.Int:
																						hit.transform.gameObject.SendMessage (colliderHit.callFunction, int.Parse (colliderHit.parameterValue), SendMessageOptions.DontRequireReceiver);
																						break;
							
																				case Interactable.msgtype.Float:
																						hit.transform.gameObject.SendMessage (colliderHit.callFunction, float.Parse (colliderHit.parameterValue), SendMessageOptions.DontRequireReceiver);
																						break;
							
																				case Interactable.msgtype.String:
																						hit.transform.gameObject.SendMessage (colliderHit.callFunction, colliderHit.parameterValue, SendMessageOptions.DontRequireReceiver);
																						break;
																		}

																} else {
																		hit.transform.gameObject.SendMessage (colliderHit.callFunction, SendMessageOptions.DontRequireReceiver);
																}
														}
												}

										}
				
				
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.Door && !colliderHit.locked) {
						
												// An animated door's first click while closed, when
												// unlockSfx is set, only plays the unlock sound and
												// text, and the next click opens it. Without
												// unlockSfx, the text shows once and the same click
												// opens it.
												if (!colliderHit.physicalDoor) {
														if (colliderHit.isClosed) {
																if (!colliderHit.onetimelocked && colliderHit.unlockSfx) {
								
																		if (colliderHit.openedText != string.Empty) {
																				viewedText = colliderHit.openedText;
																				ShowSubtitle ();
																		}
								
																		AudioSource.PlayClipAtPoint (colliderHit.unlockSfx, hit.transform.position);
																		colliderHit.onetimelocked = true;
																} else {
																
																		if (!colliderHit.unlockSfx && colliderHit.openedText != string.Empty && !colliderHit.onetimelocked) {
																				viewedText = colliderHit.openedText;
																				ShowSubtitle ();
																				colliderHit.onetimelocked = true;
																		}
								
																		// Clicks during a running animation are ignored, and
																		// isClosed flips only when a new animation starts.
																		if (!hit.transform.GetComponent<Animation> ().isPlaying) {
																				hit.transform.gameObject.GetComponent<Animation> ().CrossFade (colliderHit.doorOpenAnimation);
										
																				if (colliderHit.doorOpenSfx) {
																						AudioSource.PlayClipAtPoint (colliderHit.doorOpenSfx, hit.transform.position);
																				}
										
																				colliderHit.isClosed = false;
																		}
								
																}
						
														} else {
																if (!hit.transform.GetComponent<Animation> ().isPlaying) {
																		hit.transform.gameObject.GetComponent<Animation> ().CrossFade (colliderHit.closeAnimation);
									
																		if (colliderHit.closeSfx) {
																				AudioSource.PlayClipAtPoint (colliderHit.closeSfx, hit.transform.position);
																		}
																		colliderHit.isClosed = true;
																}
														}
												} else {
														// A physical door goes through the same unlock step,
														// then gets an upright hinge and free constraints,
														// and is handed to ApplyDoorPhysics through door and
														// doorinter.
														if (!colliderHit.onetimelocked && colliderHit.unlockSfx) {
												
																if (colliderHit.openedText != string.Empty) {
																		viewedText = colliderHit.openedText;
																		ShowSubtitle ();
																}
										
																AudioSource.PlayClipAtPoint (colliderHit.unlockSfx, hit.transform.position);
																colliderHit.onetimelocked = true;
														} else {
										
																if (!colliderHit.unlockSfx && colliderHit.openedText != string.Empty && !colliderHit.onetimelocked) {
																		viewedText = colliderHit.openedText;
																		ShowSubtitle ();
																		colliderHit.onetimelocked = true;
																}
												
																usedoorphysics = true;
																door = hit.transform.gameObject;
												
																if (!door.GetComponent<HingeJoint> ()) {
																		door.AddComponent<HingeJoint> ();
																}
												
																if (door.GetComponent<HingeJoint> ()) {
																		door.GetComponent<HingeJoint> ().axis = Vector3.up;
																}
												
																door.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
												
																doorinter = door.GetComponent<Interactable> ();
										
														}
												}
						
										}
				
										// A locked door plays its locked sound if set and shows
										// its examine text as a subtitle.
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.Door && colliderHit.locked == true) {
												if (colliderHit.doorLocked) {
														AudioSource.PlayClipAtPoint (colliderHit.doorLocked, hit.transform.position);
												}
					
												viewedText = viewobject.GetComponent<Interactable> ().examineText;
												ShowSubtitle ();
										}
				
										// A negative counter is raised to 0 before the recharge is
										// added, so counter -3 with recharge 20 gives 20, and
										// flashlightTime copies the result.
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.battery) {
						
												GetComponent<FPSControllerExtended> ().flash.position = Camera.main.transform.position;
						
												if (GetComponent<FPSControllerExtended> ().counter < 0) {
														GetComponent<FPSControllerExtended> ().counter = 0;
												}
						
												GetComponent<FPSControllerExtended> ().counter += colliderHit.batteryRechargeTime;
												GetComponent<FPSControllerExtended> ().flashlightTime = GetComponent<FPSControllerExtended> ().counter;
												GetComponent<FPSControllerExtended> ().width2 += colliderHit.batteryRechargeTime;
						
												if (colliderHit.pickupSfx) {
														AudioSource.PlayClipAtPoint (colliderHit.pickupSfx, this.transform.position);
												}
						
												Destroy (hit.transform.gameObject);
										}
				
				
										if (CF2Input.GetMouseButtonDown (0) && objecttype == objtype.first) {
						
												// Heals by healthAmount but never above 100. At
												// health 40 with amount 50 the result is 90; at 70
												// the missing 30 is less than 50, so health becomes
												// 100.
												float missingHealth = 100 - GetComponent<HealthComponent> ().health;
						
												if (missingHealth >= colliderHit.healthAmount) {
														GetComponent<HealthComponent> ().health += colliderHit.healthAmount;
												} else {
														GetComponent<HealthComponent> ().health = 100;
												}
						
												if (colliderHit.healthPickupSfx) {
														AudioSource.PlayClipAtPoint (colliderHit.healthPickupSfx, this.transform.position);
												}
						
												Destroy (hit.transform.gameObject);
				
										}
			
								} else {
										// The ray hit something that is not an Interactable, so
										// the outline is removed and the default cursor is shown.
										if (viewobject && viewobject.GetComponentInChildren<Interactable> ().isHighlightable) {
												Renderer[] childs = viewobject.GetComponentsInChildren<Renderer> ();
												foreach (Renderer child in childs) {
														child.material.shader = initialShader;
												}
										}
										currentCursor = true;
										isInView = false;
								}
						} else {
								if (viewobject && viewobject.GetComponentInChildren<Interactable> ().isHighlightable) {
										Renderer[] childs = viewobject.GetComponentsInChildren<Renderer> ();
										foreach (Renderer child in childs) {
												child.material.shader = initialShader;
										}
								}
								// While a physical door is being driven, the type cursor stays
								// even though the ray has left the door.
								if (!usedoorphysics) {
										currentCursor = true;
								}
								isInView = false;
						}
				}
		
				// Releases the held object when the left button comes up. A pull object is
				// unparented and fully frozen in place, and the player's speeds, jump, sprint,
				// crouch and look are given back. Any joint is removed and gravity is restored.
				if (!ray && !showdoc && !viewMode && CF2Input.GetMouseButtonUp (0) && pickedObject) {
				
						if (pickedObject.GetComponent<Interactable> ().isPull) {
								ispull = false;
								pickedObject.transform.parent = null;
								pickedObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY;

								GetComponent<CharacterMotor> ().movement.maxBackwardsSpeed = GetComponent<FPSControllerExtended> ().walkSpeed;
								GetComponent<CharacterMotor> ().movement.maxForwardSpeed = GetComponent<FPSControllerExtended> ().walkSpeed;
								GetComponent<CharacterMotor> ().movement.maxSidewaysSpeed = GetComponent<FPSControllerExtended> ().walkSpeed;
								GetComponent<CharacterMotor> ().inputJump = true;

								GetComponent<FPSControllerExtended> ().canSprint = true;
								GetComponent<FPSControllerExtended> ().canCrouch = true;
								GetComponent<MouseLook> ().enabled = true;
								Camera.main.GetComponent<MouseLook> ().enabled = true;

								if (pickedObject.GetComponent<AudioSource> ().isPlaying) {
										pickedObject.GetComponent<AudioSource> ().Stop ();
								}
						}
			
						Destroy (pickedObject.GetComponent<FixedJoint> ());
						pickedObject.GetComponent<Collider> ().attachedRigidbody.useGravity = true;
						pickedObject = null;
						showEye = true;
						ray = true;
				}
		}

		void FixedUpdate ()
		{
				// The latch is cleared every physics step even when nothing is held. With
				// documents and view mode excluded, ray is false only while an object is held, and
				// pull objects cannot be thrown.
				if (throwClicked) {
						throwClicked = false;
						if (!ray && !showdoc && !viewMode && !ispull) {
								// DestroyImmediate removes the joint within this step, so the
								// force below is not held back by it.
								DestroyImmediate (pickedObject.GetComponent<FixedJoint> ());
								pickedObject.GetComponent<Collider> ().attachedRigidbody.useGravity = true;
								// The force points from player to object; an offset of (0, 0.5,
								// 1.5) with throwForce 5 gives (0, 2.5, 7.5).
								pickedObject.GetComponent<Rigidbody> ().AddForce ((pickedObject.transform.position - this.transform.position) * throwForce);
								showEye = true;
								ray = true;
								pickedObject = null;
						}
				}
		}

		void OnGUI ()
    {
				// Each type picks its own cursor. Where an action icon and the examine icon are
				// both drawn, the action icon sits left of centre and the examine icon starts at
				// centre; with a 32-pixel cursor on a 1920-wide screen they start at x 928 and
				// 960.
				if (!currentCursor) {

						switch (objecttype) {
								case objtype.Static:
										// The examine icon appears only when the text is neither
										// empty nor the default placeholder text.
										if (viewobject && viewobject.GetComponent<Interactable> ().examineText != "Examine text here..." && (viewobject.GetComponent<Interactable> ().examineText != string.Empty)) {
												GUI.DrawTexture (new Rect (Screen.width / 2 - examineCursor.width / 2, Screen.height / 2 - examineCursor.height / 2, examineCursor.width, examineCursor.height), examineCursor);
										}

										break;
				
								case objtype.Physical:
										if (showEye) {
												if (viewobject && viewobject.GetComponent<Interactable> ().examineText != "Examine text here..." && (viewobject.GetComponent<Interactable> ().examineText != string.Empty)) {
														GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 2, examineCursor.width, examineCursor.height), examineCursor);
												}
						
												GUI.DrawTexture (new Rect (Screen.width / 2 - grabUseCursor.width, Screen.height / 2, grabUseCursor.width, grabUseCursor.height), grabUseCursor);
										} else {
												GUI.DrawTexture (new Rect (Screen.width / 2 - grabUseCursor.width, Screen.height / 2, grabUseCursor.width, grabUseCursor.height), grabUseCursor);	
										}
				
										break;
				
								case objtype.Key:
										if (viewobject && viewobject.GetComponent<Interactable> ().examineText != "Examine text here..." && (viewobject.GetComponent<Interactable> ().examineText != string.Empty)) {
												GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 2, examineCursor.width, examineCursor.height), examineCursor);
										}
				
										GUI.DrawTexture (new Rect (Screen.width / 2 - pickupCursor.width, Screen.height / 2, pickupCursor.width, pickupCursor.height), pickupCursor);
				
										break;
				
								case objtype.weapon:
										if (viewobject && viewobject.GetComponent<Interactable> ().examineText != "Examine text here..." && (viewobject.GetComponent<Interactable> ().examineText != string.Empty)) {
												GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 2, examineCursor.width, examineCursor.height), examineCursor);
										}

										

										GUI.DrawTexture (new Rect (Screen.width / 2 - pickupCursor.width, Screen.height / 2, pickupCursor.width, pickupCursor.height), pickupCursor);
				
										break;
				
								case objtype.Door:
										GUI.DrawTexture (new Rect (Screen.width / 2 - grabUseCursor.width / 2, Screen.height / 2 - grabUseCursor.height / 2, grabUseCursor.width, grabUseCursor.height), grabUseCursor);
				
										break;
				
								case objtype.battery:
										if (viewobject && viewobject.GetComponent<Interactable> ().examineText != "Examine text here..." && (viewobject.GetComponent<Interactable> ().examineText != string.Empty)) {
												GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 2, examineCursor.width, examineCursor.height), examineCursor);
										}
				
										GUI.DrawTexture (new Rect (Screen.width / 2 - pickupCursor.width, Screen.height / 2, pickupCursor.width, pickupCursor.height), pickupCursor);
				
										break;
				
								case objtype.first:
										if (viewobject && viewobject.GetComponent<Interactable> ().examineText != "Examine text here..." && (viewobject.GetComponent<Interactable> ().examineText != string.Empty)) {
												GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 2, examineCursor.width, examineCursor.height), examineCursor);
										}
				
										GUI.DrawTexture (new Rect (Screen.width / 2 - pickupCursor.width, Screen.height / 2, pickupCursor.width, pickupCursor.height), pickupCursor);
				
										break;
				
								case objtype.doc:
										GUI.DrawTexture (new Rect (Screen.width / 2 - examineCursor.width / 2, Screen.height / 2 - examineCursor.height / 2, examineCursor.width, examineCursor.height), pickupCursor);
				
										break;
				
								case objtype.flash:
										if (viewobject && viewobject.GetComponent<Interactable> ().examineText != "Examine text here..." && (viewobject.GetComponent<Interactable> ().examineText != string.Empty)) {
												GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 2, examineCursor.width, examineCursor.height), examineCursor);
										}
				
										GUI.DrawTexture (new Rect (Screen.width / 2 - pickupCursor.width, Screen.height / 2, pickupCursor.width, pickupCursor.height), pickupCursor);
				
										break;
				
								case objtype.triger:
				
										// A trigger with no uses left draws nothing.
										if (viewobject.GetComponent<Interactable> ().triggerCount == -1 || viewobject.GetComponent<Interactable> ().triggerCount > 0) {
												if (viewobject && viewobject.GetComponent<Interactable> ().examineText != "Examine text here..." && (viewobject.GetComponent<Interactable> ().examineText != string.Empty)) {
														GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 2, examineCursor.width, examineCursor.height), examineCursor);
												}
						
												GUI.DrawTexture (new Rect (Screen.width / 2 - grabUseCursor.width, Screen.height / 2, grabUseCursor.width, grabUseCursor.height), grabUseCursor);
										}
				
										break;
			
								case objtype.camCut:
										if (!viewMode) {
												GUI.DrawTexture (new Rect (Screen.width / 2 - examineCursor.width / 2, Screen.height / 2 - examineCursor.height / 2, examineCursor.width, examineCursor.height), examineCursor);
										}
			
										break;
						}
				} else {
						// The default cursor is hidden while SampleInventory reports its inventory
						// open.
						if (!GetComponent<SampleInventory> ().isInventory) {
								GUI.DrawTexture (new Rect (Screen.width / 2 - defaultCursor.width / 2, Screen.height / 2 - defaultCursor.height / 2, defaultCursor.width, defaultCursor.height), defaultCursor);
						}
				}
	
				if (showdoc) {
						// The document style is rebuilt on every OnGUI call from the read object's
						// Interactable, with textOffset used as left and top padding.
						documentstyle = new GUIStyle ();
						documentstyle.font = viewobject.GetComponent<Interactable> ().textFont;
						documentstyle.fontSize = viewobject.GetComponent<Interactable> ().textFontSize;
						documentstyle.fontStyle = viewobject.GetComponent<Interactable> ().textFontStyle;
						documentstyle.normal.textColor = viewobject.GetComponent<Interactable> ().textFontColor;
						documentstyle.alignment = TextAnchor.UpperLeft;
						documentstyle.padding.left = (int)viewobject.GetComponent<Interactable> ().textOffset.x;
						documentstyle.padding.top = (int)viewobject.GetComponent<Interactable> ().textOffset.y;

						if (viewobject.GetComponent<Interactable> ().document) {
								documentstyle.normal.background = viewobject.GetComponent<Interactable> ().document;
								// Centres the box; a document 600 wide on a 1920-wide screen
								// starts at x 660. The document texture serves as background.
								GUI.Box (new Rect (Screen.width / 2 - viewobject.GetComponent<Interactable> ().documentwidth / 2f, (Screen.height - viewobject.GetComponent<Interactable> ().documentHeight) / 2f, viewobject.GetComponent<Interactable> ().documentwidth, viewobject.GetComponent<Interactable> ().documentHeight), viewobject.GetComponent<Interactable> ().examineText, documentstyle);
						} else {
								// Without a texture, an empty default-skin box is drawn first and
								// the text is drawn over it in the document style.
								GUI.Box (new Rect (Screen.width / 2 - viewobject.GetComponent<Interactable> ().documentwidth / 2f, (Screen.height - viewobject.GetComponent<Interactable> ().documentHeight) / 2f, viewobject.GetComponent<Interactable> ().documentwidth, viewobject.GetComponent<Interactable> ().documentHeight), string.Empty);
								GUI.Box (new Rect (Screen.width / 2 - viewobject.GetComponent<Interactable> ().documentwidth / 2f, (Screen.height - viewobject.GetComponent<Interactable> ().documentHeight) / 2f, viewobject.GetComponent<Interactable> ().documentwidth, viewobject.GetComponent<Interactable> ().documentHeight), viewobject.GetComponent<Interactable> ().examineText, documentstyle);
						}
				}
		}

		/// <summary>
		/// Pushes non-kinematic rigidbodies the character controller walks into by setting their
		/// velocity. Moves pointing down more steeply than -0.3 are ignored, so standing on a body
		/// does not shove it. A direction of (0.6, 0, 0.8) with pushPower 2 gives (1.2, 0, 1.6).
		/// </summary>
		void OnControllerColliderHit (ControllerColliderHit hit)
		{
				Rigidbody body = hit.collider.attachedRigidbody;

				if (body == null || body.isKinematic) {
						return;
				}

				if (hit.moveDirection.y < -0.3f) {
						return;
				}
		
				Vector3 pushDir = new Vector3 (hit.moveDirection.x, 0, hit.moveDirection.z);
				body.velocity = pushDir * pushPower;
		}

		/// <summary>
		/// Skips the placeholder text. The coroutine is started by name so that the
		/// StopCoroutine("textCount") calls in Update can end it.
		/// </summary>
		void ShowSubtitle ()
		{
				if (viewedText != "Examine text here...") {
						guimanager.style = style;
						guimanager.text = viewedText;
						guimanager.texttime = examineTextTime;
						guimanager.StartCoroutine ("textCount");
				}
		}

		/// <summary>
		/// Drives a hinged door from vertical mouse motion each frame, then snaps it and freezes it
		/// once it passes its angle limits.
		/// </summary>
		void ApplyDoorPhysics ()
		{
				// Releasing the left button ends the drive and gives mouse look back; the angle
				// checks below still run.
				if (CF2Input.GetMouseButtonUp (0)) {
						usedoorphysics = false;
						GetComponent<MouseLook> ().enabled = true;
						Camera.main.gameObject.GetComponent<MouseLook> ().enabled = true;
						door.GetComponent<AudioSource> ().Stop ();
				}
				// Mouse Y above 0.1 turns the door toward open at openForce degrees per second;
				// openForce 90 at 0.02 seconds per frame turns it 1.8 degrees.
				if (CF2Input.GetAxis ("Mouse Y") > 0.1 && usedoorphysics == true) {
						GetComponent<MouseLook> ().enabled = false;
						Camera.main.gameObject.GetComponent<MouseLook> ().enabled = false;
			
						if (doorinter.openClockwise) {
								door.transform.Rotate (0, doorinter.openForce * Time.deltaTime, 0);
						} else {
								door.transform.Rotate (0, -doorinter.openForce * Time.deltaTime, 0);
						}
			
						// The open sound starts only when the door's source is idle, so it is not
						// restarted every frame.
						if (!door.GetComponent<AudioSource> ().isPlaying && doorinter.doorOpenSfx) {
								door.GetComponent<AudioSource> ().clip = doorinter.doorOpenSfx;
								door.GetComponent<AudioSource> ().loop = false;
								door.GetComponent<AudioSource> ().Play ();
						}
				} else if (CF2Input.GetAxis ("Mouse Y") < -0.1 && usedoorphysics == true) {
						GetComponent<MouseLook> ().enabled = false;
						Camera.main.gameObject.GetComponent<MouseLook> ().enabled = false;
			
						if (doorinter.openClockwise) {
								door.transform.Rotate (0, -doorinter.openForce * Time.deltaTime, 0);
						} else {
								door.transform.Rotate (0, doorinter.openForce * Time.deltaTime, 0);
						}
			
						if (!door.GetComponent<AudioSource> ().isPlaying && doorinter.closeSfx) {
								door.GetComponent<AudioSource> ().clip = doorinter.closeSfx;
								door.GetComponent<AudioSource> ().loop = false;
								door.GetComponent<AudioSource> ().Play ();
						}
				}
		
				if (doorinter.openClockwise) {
						// localEulerAngles.y is read in the 0 to 360 range. Passing maxAngle by
						// more than 2 degrees snaps to maxAngle; passing minAngle by more than 2
						// snaps to minAngle and plays closedSfx.
						if (((door.transform.localEulerAngles.y > (doorinter.maxAngle + 2))) || ((door.transform.localEulerAngles.y < (doorinter.minAngle - 2)))) {
				
								door.GetComponent<AudioSource> ().Stop ();
				
								if (door.transform.localEulerAngles.y > doorinter.maxAngle + 2) {
										// The two-argument Vector3 constructor sets z to 0.
										door.transform.localEulerAngles = new Vector3 (door.transform.localEulerAngles.x, doorinter.maxAngle);
								} else if (door.transform.localEulerAngles.y < doorinter.minAngle - 2) {
										door.transform.localEulerAngles = new Vector3 (door.transform.localEulerAngles.x, doorinter.minAngle);
					
										if (doorinter.closedSfx) {
												door.GetComponent<AudioSource> ().PlayOneShot (doorinter.closedSfx);
										}
								}
				
								// Removing the hinge and freezing the body locks the door at the
								// limit; a new click rebuilds the hinge.
								Destroy (door.GetComponent<HingeJoint> ());
								door.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY;
								usedoorphysics = false;
								GetComponent<MouseLook> ().enabled = true;
								Camera.main.gameObject.GetComponent<MouseLook> ().enabled = true;
						}
				} 
		
		
				if (!doorinter.openClockwise) {
						// Mirrored check for doors opening the other way: below maxAngle - 2 snaps
						// to maxAngle, above minAngle + 2 snaps to minAngle and plays closedSfx.
						if (((door.transform.localEulerAngles.y > (door.GetComponent<Interactable> ().minAngle + 2))) ||
		 ((door.transform.localEulerAngles.y < (door.GetComponent<Interactable> ().maxAngle - 2)))) {
				
								door.GetComponent<AudioSource> ().Stop ();
				
								if (door.transform.localEulerAngles.y < doorinter.maxAngle - 2) {
										door.transform.localEulerAngles = new Vector3 (door.transform.localEulerAngles.x, doorinter.maxAngle);
								} else if (door.transform.localEulerAngles.y > doorinter.minAngle + 2) {
										door.transform.localEulerAngles = new Vector3 (door.transform.localEulerAngles.x, doorinter.minAngle);
					
										if (doorinter.closedSfx) {
												door.GetComponent<AudioSource> ().PlayOneShot (doorinter.closedSfx);
										}
								}
				
								Destroy (door.GetComponent<HingeJoint> ());
								door.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY;
								usedoorphysics = false;
								GetComponent<MouseLook> ().enabled = true;
								Camera.main.gameObject.GetComponent<MouseLook> ().enabled = true;
						}
				}
		}

		/// <summary>
		/// Local classification filled from Interactable.Type in Update and read by OnGUI to choose
		/// the cursor.
		/// </summary>
		[HideInInspector]
		public enum objtype
		{
				Static,
				Physical,
				Key,
				battery,
				first,
				doc,
				Door,
				flash,
				weapon,
				camCut,
				triger
		}

}
