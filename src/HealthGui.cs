/*
 * Draws the health of the HealthComponent on the same object, either as prefixed text or as a bar,
 * at a position given as fractions of the screen size; ExecuteInEditMode lets it run in the editor
 * as well.
 */
using UnityEngine;


[ExecuteInEditMode]
public class HealthGui : MonoBehaviour
{
    
    public enum htype {
    Numeric,
    Graphical
    };
    public Vector2 healthGuiPosNormalized = new Vector2(.1f, .1f);
    
    public htype guiType;

    public string textPrefix = "Health: ";
    public Texture2D healthBar;

    GUIStyle imgstyle;
    public int textSize = 12;
    public float healthBarHeight = 22;
    float iniHealth;
    public Color textColor;
    public Font textFont;
    public FontStyle textFontStyle;


    HealthComponent ph;
    void Start()
    {

        ph = GetComponent<HealthComponent>();
         
        // Starting health becomes the pixel width of the background box, so with 100 starting
        // health and 70 left the filled label is 70 pixels wide over a 100 pixel box.
        iniHealth = ph.health;
        imgstyle = new GUIStyle();
        if (guiType == htype.Graphical)
        {
            imgstyle.normal.background = healthBar;
        }

        imgstyle.fontSize = textSize;
        imgstyle.font = textFont;
        imgstyle.fontStyle = textFontStyle;

        imgstyle.normal.textColor = textColor;



    }

    void Update()
    {


        // Clamping to 0..1 keeps the top-left corner on screen; the width can still run past the
        // edge.
        healthGuiPosNormalized.x = Mathf.Clamp(healthGuiPosNormalized.x, 0, 1);
        healthGuiPosNormalized.y = Mathf.Clamp(healthGuiPosNormalized.y, 0, 1);

    }

    void OnGUI()
    {

        switch (guiType)
        {
            case htype.Numeric:
                GUI.Label(new Rect(healthGuiPosNormalized.x * Screen.width, healthGuiPosNormalized.y * Screen.height, 50, 50), textPrefix + ph.health, imgstyle);
                break;
            case htype.Graphical:
                GUI.Box(new Rect(healthGuiPosNormalized.x * Screen.width, healthGuiPosNormalized.y * Screen.height, iniHealth, healthBarHeight), string.Empty);
                GUI.Label(new Rect(healthGuiPosNormalized.x * Screen.width, healthGuiPosNormalized.y * Screen.height, ph.health, healthBarHeight), string.Empty, imgstyle);
                break;


        }




    }
}
