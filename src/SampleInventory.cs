using UnityEngine;
using ControlFreak2; 

public class SampleInventory : MonoBehaviour {

public KeyCode inventoryKey = KeyCode.I;
public float inventoryBoxWidth=400; //Width of the documents panel.
private float initialHeight=60;
public string inventoryTitle = "My Documents"; //Title.
public int titleFontSize = 12;
public int documentFontSize = 18;

[HideInInspector]
public bool isInventory;
public Texture2D inventoryBackground; //Inventory box background.

private GUIStyle style; //Main panel's styles.
private GUIStyle titlestyle; //Title that is at the top of the inventory box.

public Font titleFont; //Title's font.
public Color titleFontColor; //Title's font color.
public FontStyle titleFontStyle; //Title's font style.

private GUIStyle documentstyle; //Document's title style.

private bool isviewing; //If player is reading a story.

private Interactable viewed; //Later used to check which document is being viewed.

private SubtitleManager guimanager; //Subtitle manager's reference to use its stories.

private GUIStyle button; //Button styles

public Font documentFont; //Document's font.
public FontStyle documentFontStyle; //Document's font style.
public Color documentFontColor; //Document's font color.

	// Use this for initialization
	void Start () {
	style = new GUIStyle();
	titlestyle = new GUIStyle();
	documentstyle = new GUIStyle();
	style.normal.background=inventoryBackground;
	
	titlestyle.alignment=TextAnchor.MiddleCenter;
	titlestyle.font=titleFont;
	titlestyle.fontSize=titleFontSize;
	titlestyle.fontStyle=titleFontStyle;
	titlestyle.normal.textColor=titleFontColor;

	guimanager = GameObject.FindObjectOfType<SubtitleManager>();
	
	button = new GUIStyle();
	button.font=documentFont;
	button.fontSize=documentFontSize;
	button.fontStyle=documentFontStyle;
	button.normal.textColor=documentFontColor;
	
	}
	
	// Update is called once per frame
	void Update () {
		
	
	if((CF2Input.GetKeyDown(inventoryKey)||CF2Input.GetKeyDown(KeyCode.Escape))){
	if(!isviewing&&isInventory){
	isInventory=false;
	DePauseGame();
	GetComponent<FPInteraction>().currentCursor = true; //Make sure the crosshair is active.
	return;
	}		
	}
	
	if(!isviewing&&CF2Input.GetKeyDown(inventoryKey)&&!GetComponent<FPInteraction>().showdoc){
	 initialHeight=60;
	 isInventory=true;
	 GetComponent<FPInteraction>().currentCursor = false; //Make sure the crosshair is hided.
	 guimanager.showtext=false;
	 guimanager.StopCoroutine("textCount"); //Stop subtitle timer because player opened inventory and should be able to listen to subtitle until it finishes.
	 pauseGame();
	}
	
	if(isviewing){
		
		if((CF2Input.GetKeyDown(KeyCode.Escape)||CF2Input.GetMouseButton(0))){
			isviewing=false;
		}
		
	}
	
	}
	
	void pauseGame(){
		ControlFreak2.CFCursor.visible = true;
		ControlFreak2.CFScreen.lockCursor = false;
		GetComponent<MouseLook>().enabled=false; //Stop player and camera movement.
		Camera.main.GetComponent<MouseLook>().enabled=false;
		Time.timeScale = 0; //Stop the game. Nobody moves.
	}
	
	void OnGUI(){
	if(isInventory&&!isviewing){
		if(!inventoryBackground){ //If Inventory panel does not have background texture:
		GUI.Box(new Rect((Screen.width/2)-(inventoryBoxWidth/2),0,inventoryBoxWidth,Screen.height),string.Empty); //Create an empty box and change the width.
		}else{ //If inventory's background is provided:
		GUI.Box(new Rect((Screen.width/2)-(inventoryBoxWidth/2),0,inventoryBoxWidth,Screen.height),string.Empty,style); //Change the width of the box to the custom width.
		}
		GUI.Label(new Rect((Screen.width/2)-(inventoryBoxWidth/2),0,inventoryBoxWidth,60),inventoryTitle,titlestyle); //Inventory title that's at the top.
		
		Transform _tr = GameObject.FindGameObjectWithTag("Player").transform.Find("Documents"); //Root is "Documents" gameobject that holds all documents.
		int _len = _tr.childCount; //Count how many document children root holds.
		initialHeight=60; //Reset height.
		for(int i=0;i<_len;i++){	
		
		Interactable _int = _tr.GetChild(i).GetComponent<Interactable>(); //Get the Interactable component of the target document.
		
		if(GUI.Button(new Rect(((Screen.width/2)-(inventoryBoxWidth/2))+20,initialHeight,inventoryBoxWidth-40,50),_int.documentName,button)){ //Instead of labels, here I used buttons because players can select which document they would like to read.
		viewed = _int; //Update "viewed" to target document.
		isviewing=true; //Targeted document is being viewed...
	    Camera.main.GetComponent<AudioSource>().PlayOneShot(_int.readSfx); //Play sfx if the document has one.
		break; //Don't need to create any more buttons, so break out of the loop.
		}
		
		initialHeight+=60; //Increase the height so the next button will be below the previous one.
		
		}
	}
	
	if(isviewing){
	
		documentstyle.font=viewed.textFont;
		documentstyle.fontSize=viewed.textFontSize;
		documentstyle.fontStyle=viewed.textFontStyle;
		documentstyle.normal.textColor=viewed.textFontColor;
		documentstyle.alignment=TextAnchor.UpperLeft;
		documentstyle.padding.left=(int)viewed.textOffset.x; 
		documentstyle.padding.top=(int)viewed.textOffset.y;
		documentstyle.normal.background=viewed.document;
		
		if(viewed.document){ //If document has a background:
		GUI.Box(new Rect((Screen.width/2)-(viewed.documentwidth/2),(Screen.height-viewed.documentHeight)/2,viewed.documentwidth,viewed.documentHeight),viewed.examineText,documentstyle); //Show by using styles.
		}else{ //Document does not have a background so we need to create a blank box first and then create text on it:
		
		GUI.Box(new Rect((Screen.width/2)-(viewed.documentwidth/2),(Screen.height-viewed.documentHeight)/2,viewed.documentwidth,viewed.documentHeight),string.Empty); //Create an empty box.
		GUI.Box(new Rect((Screen.width/2)-(viewed.documentwidth/2),(Screen.height-viewed.documentHeight)/2,viewed.documentwidth,viewed.documentHeight),viewed.examineText,documentstyle); //Create a box contains document text. Box doesnt have a background so the text would displayed.
		
		}
	
	}
	
	
	}
	
	void DePauseGame(){
	ControlFreak2.CFCursor.visible = false;
	ControlFreak2.CFScreen.lockCursor = true;
	GetComponent<MouseLook>().enabled=true;
	Camera.main.GetComponent<MouseLook>().enabled=true;
	Time.timeScale = 1;
	}

}
