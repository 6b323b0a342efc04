using UnityEngine;
using System.Collections;

public class FPSControllerExtended : MonoBehaviour
{
    //Global variables/////////////////////////
    public float cameraBobDistance = 0.01f; //camera "breath"
    public float cameraBobSpeed = 0.7f;
    [HideInInspector]
    public bool canCrouch = true; //if character can crouch
    bool canFlash = true; //if character can feed flashlight
    [HideInInspector]
    public bool canSprint = true; //allow user to sprint.
    bool canUp = true;
    bool cangoup = true; //allow character to move down a ladder
    public float crouchSmoothness = 2; //interpolation character
    Vector3 CameraIniPos;
    bool camSwitch;
    bool canLadder;
    bool canupcrouch;
    CharacterController chcon;
    [HideInInspector]
    public float counter;//flashlight counter
    float crouchDestinationDown; //the height of the character when crouching (lower than the initial character height)
    public KeyCode crouchKey; //crouching key
    public float crouchSpeed;//speed of movement when crouching
    bool crouchupswitch = true;
    float currentY;
    bool dontbob;
    bool drawsprint;
    [HideInInspector]
    public Transform flash;
    public KeyCode flashlightFocusKey; //focus the lightning beam
    public float flashlightTime = 100; //time the flashlight will last
    public Texture2D flashlightImage; //image in the hud for the flashlight
    public KeyCode flashlightKey; //switch key for the flashlight
    bool finishedfalling = true;
    bool godown;
    public bool haveFlashlight;
    public float ladderExitOffset = 0.4f;
    bool ladderExited = true;
    public float ladderSpeed = 1; //speed when climbing ladders
    Vector3 iniLadder;
    [HideInInspector]
    public bool isCrouching;
    [HideInInspector]
    public bool isFlash;
    [HideInInspector]
    public bool isLadder;
    public KeyCode ladderKey; //ladder use key (also climb key)
    public string ladderTag; //objects that have the ladder tag will be considered ladders
    public float lightBobSmoothness = 6; //interpolation for the light
    public float lightBobSpeed = 0.5f;
    public float lightFadeIn = 1.3f;
    public float lightFadeOut = 3;
    float initialHeight;
    bool noup;
    float onetimedes;
    [HideInInspector]
    public bool locksprint;
    Vector3 newrot;
    bool onetimedesbool = true;
    public float sprintBopSpeed = 1; //sprint "breath/bop" speed
    public float sprintBobDistance = 0.02f;
    public float sprintCooldownDuration = 2f; //time after sprint ends before it becomes available again. (in seconds)
    public float sprintDuration = 2; //time character runs
    public KeyCode sprintKey; //key to press for running
    public float sprintSpeed = 12; //run speed
    public Texture2D sprintImage; //image in the hud for the stamina bar
    public float walkSpeed = 4;//walking speed
    float width = 200f; //width of hud stamina bar (disappears progressively)
    [HideInInspector]
    public float width2;
    GUIStyle style;
    GUIStyle style2;

    float timeFlash;
    float timeRun;
    float timeWalk;
    public float sprintBarHeight = 22;
    public float flashlightBarHeight = 22;
    public Vector2 batteryBarPosNormalized = new Vector2(.75f, .1f);
    bool verify;

    void Start()
    {
        counter = flashlightTime; //flashlight counter initial will be the same as the flashlight time on the editor
        width2 = flashlightTime;
        chcon = GetComponent<CharacterController>();
        initialHeight = chcon.height;
        CameraIniPos = Camera.main.transform.localPosition;
        crouchDestinationDown = chcon.height / 3; //acquire crouch destination by diving the character's height by 3
        GetComponent<CharacterMotor>().movement.maxForwardSpeed = walkSpeed; //get the moving script and set the speed to the editor value
        GetComponent<CharacterMotor>().movement.maxBackwardsSpeed = walkSpeed;
        GetComponent<CharacterMotor>().movement.maxSidewaysSpeed = walkSpeed;
        flash = GameObject.Find("Flashlight").transform; //get the flashlight
        flash.parent = null;
        flash.position = Camera.main.transform.position; //place the flashlight in the same position as the camera
        currentY = transform.position.y; //default height

    }

    void Update()
    {
        //cursor and camera code////////////////////
        if (!GetComponent<SampleInventory>().isInventory)
        {
            ControlFreak2.CFScreen.lockCursor = true;
            ControlFreak2.CFCursor.visible = false;

        }


        timeWalk += Time.deltaTime * cameraBobSpeed; //cam movements depend on the time multiplied by cameraBobSpeed
        timeRun += Time.deltaTime * sprintBopSpeed;
        timeFlash += Time.deltaTime * lightBobSpeed;

        ////flashlight/////////////////////////////
        if (isFlash) //if the flashlight is on
        {
            if (GetComponent<CharacterController>().velocity != Vector3.zero) //if the character is moving
            {
                flash.position = Vector3.Lerp(flash.position, Camera.main.transform.position, Time.deltaTime * 8); //move the flash using interpolated coordinates from the flash to the camera with the speed value
            }
            else //if the character isn't moving
            {
                flash.transform.Translate((Mathf.Sin(6.28f * timeFlash) * 0.003f), (Mathf.Sin(6.28f * timeFlash) * 0.003f), 0); //bob flashlight
            }
            flash.rotation = Quaternion.Lerp(flash.rotation, Camera.main.transform.rotation, Time.deltaTime * lightBobSmoothness); //interpolate flashlight's rotation and camera's rotation
            flash.GetComponent<Light>().intensity = Mathf.Lerp(flash.GetComponent<Light>().intensity, 1, Time.deltaTime * lightFadeIn); //if the flash is on the intensity will always chance to 1
        }
        else
        {
            flash.GetComponent<Light>().intensity = Mathf.Lerp(flash.GetComponent<Light>().intensity, 0, Time.deltaTime * lightFadeOut); //if off intensity will always chance to 0
        }
        //camera codes for stopping movement if weapon contains a weapon with walk animation

        if (Camera.main.transform.Find("Weapons").childCount != 0)
        {
            int getchildcount = Camera.main.transform.Find("Weapons").childCount; //gather child count
            for (int i = 0; i < getchildcount; i++)
            {
                if (Camera.main.transform.Find("Weapons").GetChild(i).gameObject.activeSelf && System.Array.Exists(GetComponent<MeleeHandler>().weapons, w => w.slot == Camera.main.transform.Find("Weapons").GetChild(i) && w.walkAnim)) //if weapon is active and the weapon contains a walk weapon
                {
                    dontbob = true;
                    break;
                }
                else
                    dontbob = false;

            }
        }
        //camera code for moving during different states/////////

        if (isLadder || ((GetComponent<CharacterMotor>().movement.maxForwardSpeed == walkSpeed || GetComponent<CharacterMotor>().movement.maxForwardSpeed == crouchSpeed) && GetComponent<CharacterController>().isGrounded && (ControlFreak2.CF2Input.GetAxis("Vertical") != 0 || ControlFreak2.CF2Input.GetAxis("Horizontal") != 0) && !dontbob))//if walkning or climbing
        {

            Camera.main.transform.Translate((Mathf.Sin(6.28f * timeWalk) * cameraBobDistance), (Mathf.Sin(6.28f * timeWalk) * cameraBobDistance), 0);
        }
        else if (GetComponent<CharacterMotor>().movement.maxForwardSpeed == crouchSpeed && GetComponent<CharacterController>().isGrounded && (ControlFreak2.CF2Input.GetAxis("Vertical") != 0 || ControlFreak2.CF2Input.GetAxis("Horizontal") != 0))//crouching
        {
            Camera.main.transform.Translate((Mathf.Sin(6.28f * timeWalk) * cameraBobDistance), (Mathf.Sin(6.28f * timeWalk) * cameraBobDistance), 0);
        }
        else if (GetComponent<CharacterMotor>().movement.maxForwardSpeed == sprintSpeed && GetComponent<CharacterController>().isGrounded && !dontbob)//sprinting
        {

            Camera.main.transform.Translate((Mathf.Sin(6.28f * timeRun) * sprintBobDistance), (Mathf.Sin(6.28f * timeRun) * sprintBobDistance), 0);
        }
        else //if idle
        {
            if (!isLadder)
            {
                Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, CameraIniPos, Time.deltaTime * 15); //interpolate camera height back to original when not moving or climbing ladders

            }
        }

        //when key is released transition back to normal
        if (ControlFreak2.CF2Input.GetAxis("Vertical") == 0 && camSwitch)
        {
            camSwitch = false;
        }
        if (!GetComponent<CharacterController>().isGrounded)
        {
            camSwitch = false;
        }
        //crouch code///////////////
        if (isCrouching)
        {
            chcon.height = Mathf.Lerp(chcon.height, crouchDestinationDown, Time.deltaTime * crouchSmoothness);

            Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, Mathf.Lerp(Camera.main.transform.localPosition.y, CameraIniPos.y / 2, crouchSmoothness * Time.deltaTime), Camera.main.transform.localPosition.z);
        }
        else if (chcon.height != initialHeight)
        {

            transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, currentY, Time.deltaTime * crouchSmoothness), transform.position.z);
            chcon.height = Mathf.Lerp(chcon.height, initialHeight, Time.deltaTime * crouchSmoothness);
        }
        if (!isCrouching)
        {
            if (transform.position.y >= currentY - 0.01 && chcon.height >= initialHeight - 0.01 && !canCrouch)
            {
                chcon.height = initialHeight;
                transform.position = new Vector3(transform.position.x, currentY, transform.position.z);
                Camera.main.transform.localPosition = CameraIniPos;
                canCrouch = true;
            }
        }
        if (chcon.height <= crouchDestinationDown + 0.01)
        {
            chcon.height = crouchDestinationDown;
            crouchupswitch = true;

        }

        //if character falls while crouch is pressed the character will stop crouching and have normal speed
        if (!chcon.isGrounded && isCrouching)
        {
            noup = false;
            canSprint = true;
            canupcrouch = false;
            isCrouching = false;
            chcon.height = initialHeight;
            GetComponent<CharacterMotor>().movement.maxForwardSpeed = walkSpeed;
            GetComponent<CharacterMotor>().movement.maxBackwardsSpeed = walkSpeed;
            GetComponent<CharacterMotor>().movement.maxSidewaysSpeed = walkSpeed;
            GetComponent<CharacterMotor>().jumping.enabled = true;
            finishedfalling = false;

        }
        if (!finishedfalling && chcon.isGrounded) //if character hit ground
        {
            finishedfalling = true;
            canCrouch = true;
        }


        // start crouching
        if (ControlFreak2.CF2Input.GetKeyDown(crouchKey) && canCrouch && !isCrouching && !isLadder)
        {

            canCrouch = false;
            canSprint = false;

            canupcrouch = true;
            camSwitch = false;
            crouchupswitch = false;
            noup = true;
            GetComponent<CharacterMotor>().jumping.enabled = false;
            currentY = transform.position.y;
            isCrouching = true;
            GetComponent<CharacterMotor>().movement.maxForwardSpeed = crouchSpeed;
            GetComponent<CharacterMotor>().movement.maxBackwardsSpeed = crouchSpeed;
            GetComponent<CharacterMotor>().movement.maxSidewaysSpeed = crouchSpeed;

        }
        if (ControlFreak2.CF2Input.GetKeyUp(crouchKey) && canupcrouch && verify && chcon.isGrounded && crouchupswitch)
        {
            noup = false;
            canSprint = true;

            canupcrouch = false;
            isCrouching = false;
            GetComponent<CharacterMotor>().movement.maxForwardSpeed = walkSpeed;
            GetComponent<CharacterMotor>().movement.maxBackwardsSpeed = walkSpeed;
            GetComponent<CharacterMotor>().movement.maxSidewaysSpeed = walkSpeed;
            GetComponent<CharacterMotor>().jumping.enabled = true;
        }
        // sprinting script.
        if (ControlFreak2.CF2Input.GetKeyDown(sprintKey) && canCrouch && canSprint && ControlFreak2.CF2Input.GetAxis("Vertical") > 0.1 && !isCrouching)
        {
            canCrouch = false;
            canSprint = false;
            camSwitch = false;
            GetComponent<CharacterMotor>().movement.maxForwardSpeed = sprintSpeed;
            drawsprint = true;
            StartCoroutine("SprintTime");

        }
        //when key is released while sprinting transition back to normal.
        if ((ControlFreak2.CF2Input.GetKeyUp(sprintKey) && canUp && !noup) || (ControlFreak2.CF2Input.GetAxis("Vertical") == 0 && !isCrouching && canCrouch && canUp && !GetComponent<FPInteraction>().ispull))
        {
            GetComponent<CharacterMotor>().movement.maxForwardSpeed = walkSpeed;
            drawsprint = false;
            width = 200f;
            canCrouch = true;
            canSprint = true;
            StopCoroutine("SprintTime");
        }

        // flashlight focus adjustment script.

        if (ControlFreak2.CF2Input.GetKeyDown(flashlightFocusKey))
        {
            flash.GetComponent<Light>().spotAngle = flash.GetComponent<Light>().spotAngle - 30;
            flash.GetComponent<Light>().intensity *= 2;
        }

        if (ControlFreak2.CF2Input.GetKeyUp(flashlightFocusKey))
        {
            flash.GetComponent<Light>().spotAngle = flash.GetComponent<Light>().spotAngle + 30;
            flash.GetComponent<Light>().intensity /= 2;
        }

        // script to prevent the character from crouching if his no space above head

        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.up, out hit, chcon.height + 0.5f))
        {
            verify = false;
        }
        else if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, transform.position.z + transform.localScale.z / 3), Vector3.up, out hit, chcon.height + 0.5f))
        {
            verify = false;
        }
        else
        {
            verify = true;
        }
        // flashlight active/desactive script.
        if (ControlFreak2.CF2Input.GetKeyDown(flashlightKey) && canFlash && haveFlashlight)
        {
            if (isFlash)
            {
                isFlash = false;
                CancelInvoke("FlashCounter");
                CancelInvoke("FlashWeakness");
            }
            else
            {
                isFlash = true;
                InvokeRepeating("FlashCounter", 1, 1);
            }
        }
        //when counter reaches 0 flashlight turns off and flash no longer available
        if (counter <= 0)
        {
            canFlash = false;
            isFlash = false;
            CancelInvoke("FlashWeakness");
        }
        else if (counter > 0)
        {
            canFlash = true;
        }
        if (counter <= 5 && counter > 0 && !IsInvoking("FlashWeakness"))
        {
            InvokeRepeating("FlashWeakness", 0f, Random.Range(0f, 0.5f));
        }

        // ladder movement script.
        if (ControlFreak2.CF2Input.GetKey(ladderKey) && canLadder && godown)//guide color is green
        {
            //do this only once so the turn is smooth
            if (onetimedesbool)
            {
                onetimedesbool = false;

                if (transform.localEulerAngles.y + 180 > 360)
                {
                    onetimedes = (transform.localEulerAngles.y - 180);
                }
                else
                {
                    onetimedes = (transform.localEulerAngles.y + 180);
                }

                newrot = new Vector3(transform.localEulerAngles.x, onetimedes, transform.localEulerAngles.z);
            }

            isLadder = true;
            camSwitch = false;
            GetComponent<MouseLook>().enabled = false;
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, newrot, Time.deltaTime * 20);
            GetComponent<CharacterMotor>().enabled = false;
            GetComponent<CharacterController>().enabled = false;

            transform.Translate(0, -ladderSpeed * Time.deltaTime, 0);

            RaycastHit hito;
            if (Physics.Raycast(transform.position, -Vector3.up, out hito, 0.9f))
            {
                if (hito.transform.tag != ladderTag)//if the hit no longer has ladder's tag, deactivate ladder script and return other values to default.
                {
                    isLadder = false;
                    chcon.enabled = true;
                    GetComponent<CharacterMotor>().enabled = true;
                    canLadder = false;
                    onetimedesbool = true;
                }
            }
        }
        if (!chcon.isGrounded && godown)
        {
            cangoup = false;
        }
        else if (chcon.isGrounded)
        {
            cangoup = true;
        }

        if (!GetComponent<MouseLook>().enabled && !isLadder && !GetComponent<FPInteraction>().showdoc && !GetComponent<SampleInventory>().isInventory && !GetComponent<FPInteraction>().ispull)
        {
            GetComponent<MouseLook>().enabled = true;

        }

        if (ControlFreak2.CF2Input.GetKey(ladderKey) && canLadder && !godown && ladderExited && cangoup)//guide color is red
        {
            isLadder = true;
            camSwitch = false;
            GetComponent<MouseLook>().enabled = false;
            GetComponent<CharacterMotor>().enabled = false;
            chcon.enabled = false;
            transform.Translate(0, ladderSpeed * Time.deltaTime, 0);

            RaycastHit hit2;
            if (!Physics.Raycast(new Vector3(transform.position.x, transform.position.y - transform.localScale.y / 2, transform.position.z), transform.forward, out hit2, 1f))
            {
                chcon.enabled = true;
                iniLadder = transform.position;
                StartCoroutine("ladderExit");
            }
        }
        if (ControlFreak2.CF2Input.GetKeyUp(ladderKey))
        {
            isLadder = false;
            chcon.enabled = true;
            onetimedesbool = true;
            GetComponent<CharacterMotor>().enabled = true;
            canLadder = false;
        }

    }
    //Sprinting counter code.
    IEnumerator SprintTime()
    {
        yield return new WaitForSeconds(sprintDuration);
        drawsprint = false; //if player is not longer sprinting while sprintTime coroutine active, it will not reset everything to normal
        width = 200f;
        canCrouch = true;
        canUp = false;
        canSprint = false;
        locksprint = true;
        GetComponent<CharacterMotor>().movement.maxForwardSpeed = walkSpeed;
        StartCoroutine("SprintCoolDown");
    }
    IEnumerator SprintCoolDown()
    {


        yield return new WaitForSeconds(sprintCooldownDuration);

        canSprint = true;
        canUp = true;
        locksprint = false;
    }
    
    void OnGUI()
    {
        if (drawsprint)
        {
            float halfBarWidth = 100;
            float oneSpeedWidth = 1/sprintDuration; //take the width for the stamina bar when sprinting and make it disappear with a certain interpolation
            width = Mathf.Lerp(width, 0, oneSpeedWidth * Time.deltaTime);
            style = new GUIStyle();
            style.normal.background = sprintImage;
            GUI.Box(new Rect(Screen.width / 2 - halfBarWidth, Screen.height - 64, 200, sprintBarHeight), string.Empty); //the original bar that will not disappear
            GUI.Label(new Rect(Screen.width / 2 - halfBarWidth, Screen.height - 64, width, sprintBarHeight), string.Empty, style); //a second bar that will disappear overlapped over the original one
        }
        //make the same for the flashlight but regular and out of runtime in case something has to change
        if (isFlash)
        {
            style2 = new GUIStyle();
            style2.normal.background = flashlightImage;
            float oneSpeedWidth2 = 1 / flashlightTime;
            width2 = Mathf.Lerp(width2, 0, oneSpeedWidth2 * Time.deltaTime);
            GUI.Box(new Rect(batteryBarPosNormalized.x * Screen.width, batteryBarPosNormalized.y * Screen.height, flashlightTime, flashlightBarHeight), string.Empty);
            GUI.Label(new Rect(batteryBarPosNormalized.x * Screen.width, batteryBarPosNormalized.y * Screen.height, width2, flashlightBarHeight), string.Empty, style2);
        }


    }
    void FlashCounter()
    {
        counter -= 1;
    }


    void OnControllerColliderHit(ControllerColliderHit other)
    {
        if (other.gameObject.tag == ladderTag) //when object has ladder tag
        {
            // determine if climbing up or down.

            RaycastHit hit;
            if (Physics.Raycast(transform.position, transform.forward, out hit, 1) && canUp)
            {

                if (hit.transform.gameObject.tag == ladderTag)
                {

                    godown = false;
                }

            }
            else
            {
                if (other.transform.position.y < transform.position.y)
                {
                    godown = true;
                }

            }

            canLadder = true;

        }
    }
    IEnumerator ladderExit()
    {

        ladderExited = false;
        while (((transform.position.y <= iniLadder.y + transform.localScale.y / 2 + (ladderExitOffset-0.1)) && Vector3.Dot(transform.position - iniLadder, transform.forward) <= (transform.localScale.z + (ladderExitOffset- 0.1f))))
        {
            transform.position = Vector3.Lerp(transform.position, iniLadder + new Vector3(0, (transform.localScale.y / 2 + ladderExitOffset), 0) + transform.forward * (transform.localScale.z + ladderExitOffset), Time.deltaTime * 4);
            yield return null;
        }
        ladderExited = true;
        GetComponent<CharacterMotor>().enabled = true;

        canLadder = false;
        isLadder = false;
    }
    void FlashWeakness()
    {
        flash.GetComponent<Light>().enabled = !flash.GetComponent<Light>().enabled; //flash flickers for a few seconds
        flash.GetComponent<Light>().intensity = Random.Range(0f, 0.5f);
    }
}
