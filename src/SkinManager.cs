/*
 * Holds the shared UI style that other UI code reads from public fields: fonts, sprites, a
 * reference screen size and a color palette. Awake sets the size and every color, replacing any
 * Inspector values for them, so readers must run after it; fonts and sprites come only from the
 * Inspector.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour {


    public Font[] font;
   
    //1280 x 800 screen
    public float width;
    public float height;

    //Common colors
    public Color black;
    public Color white;
    public Color grey;
    public Color semi;
    public Color trans;
    public Color green;
    public Color orange;
    public Color blue;
    public Color blue2;
    public Color yellow;
    public Color transWhite;
    public Color darkSemi;
    public Color customYellow;
    public Color customOrange;
    public Color lightSemi;

    //Sprites
    public Sprite achievement;
    public Sprite leadreBoard;
    public Sprite arrowBlue;
    public Sprite brokenGlass;
    public Sprite carSelection;
    public Sprite coins;
    public Sprite freeCoins;
    public Sprite gPlus;
    public Sprite home;
    public Sprite missionComplete;
    public Sprite oneWay;
    public Sprite twoWayActive;
    public Sprite timeModeActive;
    public Sprite twoWayInactive;
    public Sprite timeModeInactive;
    public Sprite moreGames;
    public Sprite pause;
    public Sprite play;
    public Sprite race;
    public Sprite restart;
    public Sprite resume;
    public Sprite setting;
    public Sprite share;
    public Sprite signOut;
    public Sprite signIn;
    public Sprite topBar;
    public Sprite guest;
    public Sprite arrowWhite;
    public Sprite accel;
    public Sprite brake;
    public Sprite cam;
    public Sprite distance;
    public Sprite speedometer;
    public Sprite title;
    public Sprite countryLS;
    public Sprite desertLS;
    public Sprite cityLS;
    public Sprite beachLS;
    public Sprite grad1;
    public Sprite grad2;
    public Sprite grad3;
    public Sprite grad4;
    public Sprite grad5;
    public Sprite grad6;
    public Sprite seamlessBG;
    public Sprite questIcon;
    public Sprite tickOnQuestComplete;
    public Sprite wrongLaneIcon;
    public Sprite IAPPack1;
    public Sprite IAPPack2;
    public Sprite IAPPack3;
    public Sprite NoAds;
    public Sprite blackArrow;
    public Sprite closeButton;
    public Sprite rateUsButtonSprite;

    public Texture cButton;
    // Use this for initialization
    void Awake () 
    {
		// Reference layout size that SplashScreen divides to place its text, independent of the
		// real screen.
		width = 1280;
		height = 800;

        black = new Color(0f, 0f, 0f);
        white = new Color(1f, 1f, 1f);
        // The fourth argument is alpha: transWhite and lightSemi are 20% opaque, semi half opaque
        // and darkSemi 82.5% opaque.
        transWhite = new Color(1, 1, 1, 0.2f);
        semi = new Color(0f, 0f, 0f,0.5f);
        darkSemi = new Color(0, 0, 0, 0.825f);
        lightSemi = new Color(0, 0, 0, 0.2f);
        trans = new Color(0f, 0f, 0f, 0f);
        // Hex strings are six digits with no leading '#', the only form HexToColor accepts.
        grey = HexToColor("545555");
        green = HexToColor("35BB00");
        orange = HexToColor("FD7100");
        blue = HexToColor("2ED2D2");
        blue2 = HexToColor("009696"); 
        yellow = HexToColor("FFC000"); 
        customYellow = HexToColor("FFD21E");
        customOrange = HexToColor("904101");
        // Keeps the parsed red, green and blue but sets alpha to 0.5, because HexToColor always
        // returns full opacity.
        customOrange = new Color(customOrange.r, customOrange.g, customOrange.b, 0.5f);

    }
    /// <summary>
    /// Reads three two-digit hex pairs as red, green and blue; "35BB00" gives 53, 187 and 0,
    /// returned as a Color32 with alpha 255 and converted to a 0–1 Color. Fewer than six characters
    /// makes Substring throw, non-hex digits make byte.Parse throw, and characters past the sixth
    /// are ignored.
    /// </summary>
    public Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

}
