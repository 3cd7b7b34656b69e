/*
 * Shows a black disclaimer panel built through GUIBaseClass, then after six seconds hides it and
 * asks GameManager for the home screen. GetSplashScreen must be the entry point: it stores the GUI
 * helper and skin that createSplashScreen uses, and copies width and height from the skin at that
 * moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {

    SkinManager skin;
    Preferences preferences;
    GameServicesManager services;
    GUIBaseClass GuiBaseClass;
    float width;
    float height; 

    GameObject splashScreen;

    CrossPromoAssets cpAssets;


    string disclaimer;
    
    public void GetSplashScreen(GUIBaseClass bc, Preferences p, SkinManager s, GameServicesManager gsm)
    {
        disclaimer = "Hi hello";

        skin = s;
        GuiBaseClass = bc;
        preferences = p;
        width = skin.width;
        height = skin.height;
        services = gsm;
        cpAssets = GetComponent<CrossPromoAssets>();

        createSplashScreen();

       
        splashScreen.SetActive(true);

        // Invoke finds the method by its name string, so renaming GetHomeScreen silently stops the
        // switch to the home screen.
        Invoke("GetHomeScreen", 6f);
    }

    void GetHomeScreen()
    {
        splashScreen.SetActive(false);
        Persistent<GameManager>.Instance.GetHomeScreen();
    }

    void createSplashScreen()
    {
        splashScreen = GuiBaseClass.CreatePanel("SplashScreen", skin.black);
        // Positions scale with width: at width 1280 the heading sits at y 213.3 and the three
        // lines at 53.3, -53.3 and -160. skin.font needs at least two entries.
        GuiBaseClass.CreateText("DISCLAIMER", splashScreen.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(width / 1.5f, height / 4), new Vector3(0, width / 6, 0), GUIBaseClass.textalign.Middle, 60, skin.white);
        GameObject line1 = GuiBaseClass.CreateText("content_1", splashScreen.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(width / 1.15f, height / 3), new Vector3(0, width / 24, 0), GUIBaseClass.textalign.Middle, 40, skin.white);
        line1.GetComponent<Text>().text = "THIS GAME IS IN DEVELOPMENT STAGE.";
        GameObject line2 = GuiBaseClass.CreateText("content_1", splashScreen.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(width / 1.15f, height / 3), new Vector3(0, -width / 24, 0), GUIBaseClass.textalign.Middle, 35, skin.white);
        line2.GetComponent<Text>().text = "IF YOU WANT THIS PROJECT TO BE CONTINUED AND UPDATED \n THE BEST CONTRIBUTION IS GIVE IT A GOOD RATING AT THE STORE.";
        GameObject line3 = GuiBaseClass.CreateText("content_1", splashScreen.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter, new Vector2(width / 1.15f, height / 3), new Vector3(0, -width / 8, 0), GUIBaseClass.textalign.Middle, 35, skin.white);
        line3.GetComponent<Text>().text = "GOOD RATING WILL ALLOW US TO ACCOMPLISH THE REQUESTS \n AND SUGGESTIONS OF USERS AND GET TO A FINAL VERSION.";

    }
}
