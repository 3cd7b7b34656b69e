/*
 * Builds an in-app purchase screen with four pack buttons, a coin counter and a back button, and
 * turns clicks on the packs into indices raised through a static event. GetIAPScreen builds the
 * whole UI hierarchy through GUIBaseClass on its first call, keeping the helper objects it was
 * given. On every call it refreshes the counter, activates the panel and brings it to the front.
 * While the component is enabled it listens for GUIBaseClass button clicks and InAppManager credit
 * notifications. Pack clicks become indices 0 to 3, and the back button hands off to GameManager;
 * the counter text is written both when the screen is shown and when a credit arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPScreen : MonoBehaviour
{
	/// <summary>
	/// Handlers receive the pack index chosen in ButtonClickListener: 0 to 2 for the coin packs and
	/// 3 for the ads-free pack.
	/// </summary>
	public delegate void OnIAPButtonClickListener(int i);

	/// <summary>
	/// Static, so subscribers hear clicks from any IAPScreen instance without holding a reference
	/// to one.
	/// </summary>
	public static event OnIAPButtonClickListener onIAPButtonClickListener;

	/// <summary>
	/// The null check skips raising the event when nothing has subscribed, which would otherwise
	/// throw a NullReferenceException.
	/// </summary>
	private void IAPButtonClickListener(int i)
	{
		if (IAPScreen.onIAPButtonClickListener != null)
		{
			IAPScreen.onIAPButtonClickListener(i);
		}
	}

    private SkinManager skin;
    private Preferences preferences;

    private GUIBaseClass GuiBaseClass;

    /// <summary>
    /// Static, so these are copied from the skin at the first build and shared across every
    /// instance of the class.
    /// </summary>
    private static float width;
    private static float height;

    /// <summary>
    /// Null until CreateIAPScreen runs, so it also serves as the flag that the UI has already been
    /// built.
    /// </summary>
    private GameObject IAPScreenGO;
    private GameObject iapPlayerImage;
    private GameObject iapBackButton;
    private GameObject iapWelcomeMessage;
    private GameObject iapCounterText;

    /// <summary>
    /// The button objects are compared by reference in ButtonClickListener to tell which pack was
    /// pressed.
    /// </summary>
    private GameObject iapPack1;
    private GameObject iapPack2;
    private GameObject iapPack3;
    private GameObject iapPack4;

    private GameObject iapPack1Header;
    private GameObject iapPack1HeaderText;
    private GameObject iapPack2Header;
    private GameObject iapPack2HeaderText;
    private GameObject iapPack3Header;
    private GameObject iapPack3HeaderText;
    private GameObject iapPack4Header;
    private GameObject iapPack4HeaderText;

    private GameObject iapPack1Cost;
    private GameObject iapPack1CostText;
    private GameObject iapPack2CostText;

    private GameObject iapPack1Coins;
    private GameObject iapPack2Coins;
    private GameObject iapPack3Coins;

    private GameObject iapPack2Cost;

    private GameObject iapPack3Cost;
    private GameObject iapPack3CostText;

    private GameObject iapPack4Cost;
    private GameObject iapPack4CostText;

    private GameObject iapPack1ItemsText;
    private GameObject iapPack2ItemsText;
    private GameObject iapPack3ItemsText;
    private GameObject iapPack4ItemsText;

    private GameObject backButton;

    /// <summary>
    /// Returns the same panel on every call; the hierarchy is built once and then reused, being
    /// refreshed and shown each time.
    /// </summary>
    public GameObject GetIAPScreen(GUIBaseClass bc, Preferences p, SkinManager s)
    {
        // The bc, p and s arguments are stored only on the first call; later calls ignore them and
        // keep the first ones.
        if (IAPScreenGO == null)
        {
            GuiBaseClass = bc;
            skin = s;
            preferences = p;

            width = skin.width;
            height = skin.height;

            CreateIAPScreen();
        }

        // CreateIAPScreen writes the balance only once, so it is read from Preferences again each
        // time the screen is shown.
        iapCounterText.GetComponent<Text>().text = preferences.GetCoinBalance().ToString();

        IAPScreenGO.SetActive( true );

        // Unity UI draws later siblings over earlier ones, so this puts the panel on top of the
        // other panels under the same parent.
        IAPScreenGO.transform.SetAsLastSibling();

        return IAPScreenGO;
    }

    /// <summary>
    /// Subscribing here and removing in OnDisable keeps the static events from calling back into a
    /// disabled or destroyed component.
    /// </summary>
    void OnEnable()
    {
        GUIBaseClass.onButtonClickListener += ButtonClickListener;

        InAppManager.onCreditListener += UpdateCounter;
    }
    void OnDisable()
    {
        GUIBaseClass.onButtonClickListener -= ButtonClickListener;

        InAppManager.onCreditListener -= UpdateCounter;
    }
    /// <summary>
    /// Shows the value passed in by InAppManager's credit event directly instead of reading it
    /// again from Preferences.
    /// </summary>
    void UpdateCounter(int i)
    {
        iapCounterText.GetComponent<Text>().text = i.ToString();
    }

    /// <summary>
    /// Independent ifs that compare by reference; the fields hold distinct objects, so at most one
    /// branch runs. For example, pressing iapPack3 calls IAPButtonClickListener(2), and a click on
    /// any other object is ignored.
    /// </summary>
    void ButtonClickListener(GameObject go)
    {
        if (go == backButton)
        {
            OnIAPBackClicked();
        }
        if (go == iapPack1)
        {
            IAPButtonClickListener(0);
        }
        if (go == iapPack2)
        {
            IAPButtonClickListener(1);
        }
        if (go == iapPack3)
        {
            IAPButtonClickListener(2);
        }
        if (go == iapPack4)
        {
            IAPButtonClickListener(3);
        }
    }

    /// <summary>
    /// Back navigation is left to the persistent GameManager instance rather than hiding this panel
    /// here.
    /// </summary>
    private void OnIAPBackClicked()
    {
        Persistent<GameManager>.Instance.BackButtonListener();
    }

    /// <summary>
    /// Each element is created under an existing parent transform, so parents must be built before
    /// their children, for example Header before the player image and counter.
    /// </summary>
    void CreateIAPScreen()
    {
        IAPScreenGO = GuiBaseClass.CreatePanel("IAPScreen", skin.white);
       

/* BACKGROUND */

        IAPScreenGO.GetComponent<Image>().type = Image.Type.Tiled;
        // A tiled image repeats the seamless sprite across the whole panel instead of stretching
        // it.
        IAPScreenGO.GetComponent<Image>().sprite = skin.seamlessBG;
/* HEADER */
        GameObject Header = GuiBaseClass.CreateSprite("Header", IAPScreenGO.transform, GUIBaseClass.alignment.TopStretch,
            new Vector2(0, 60), new Vector3(0, -30, 0), skin.white);

        // The header stretches along the top and is 60 high; the -30 y offset is half that height.
        Header.GetComponent<Image>().sprite = skin.grad5;

/* FOOTER */
        GameObject Footer = GuiBaseClass.CreateSprite("Footer", IAPScreenGO.transform, GUIBaseClass.alignment.BottomStretch,
            new Vector2(0, 100), new Vector3(0, 50, 0), skin.semi);

        // The footer is 100 high with a 50 y offset, which is half its height, mirroring the
        // header at the bottom.
        Footer.GetComponent<Image>().sprite = skin.grad4;

/* PLAYER IMAGE */
        iapPlayerImage = GuiBaseClass.CreateSprite("PlayerImage", Header.transform, GUIBaseClass.alignment.MiddleLeft,
            new Vector2(60, 60), new Vector3(50, 0, 0));

        iapPlayerImage.GetComponent<Image>().sprite = skin.guest;
    
/* DISPLAY NAME */
        iapWelcomeMessage = GuiBaseClass.CreateText("Welcome! Guest", Header.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft,
            new Vector2(300, 50), new Vector3(250, 0, 0), GUIBaseClass.textalign.Left, 25, skin.white);

/* COUNTER */
        GameObject counterBase = GuiBaseClass.CreateSprite("CounterBase", Header.transform, GUIBaseClass.alignment.MiddleRight,
            new Vector2(250, 60),
            new Vector3(-125, 0, 0));

        // The counter base is 250 wide and offset -125, which is half its width, from the
        // middle-right anchor.
        counterBase.GetComponent<Image>().sprite = skin.topBar;

/* COIN IMAGE */
        GameObject iapCoinImage = GuiBaseClass.CreateSprite("CoinImage", counterBase.transform, GUIBaseClass.alignment.MiddleLeft,
            new Vector2(30, 30), new Vector3(40, 0, 0));

        // The counter text below starts from the current balance, and GetIAPScreen and
        // UpdateCounter later overwrite it.
        iapCoinImage.GetComponent<Image>().sprite = skin.coins;

/* COUNTER TEXT */
        iapCounterText = GuiBaseClass.CreateText("" + preferences.GetCoinBalance(), counterBase.transform, skin.font[1], GUIBaseClass.alignment.MiddleLeft,
            new Vector2(300, 50), new Vector3(225, 0, 0), GUIBaseClass.textalign.Left, 25, skin.white);

/* YELLOW IMAGE */
        GameObject yellowCoin = GuiBaseClass.CreateSprite("Yellow Image", counterBase.transform, GUIBaseClass.alignment.MiddleRight,
            new Vector2(60, 60),
            new Vector3(-30, 0, 0), skin.white);

        // The "+" label sits centred on this 60 by 60 badge at the right end of the counter.
        yellowCoin.GetComponent<Image>().sprite = skin.grad2;

        GuiBaseClass.CreateText("+", yellowCoin.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
            new Vector2(60, 60), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 50, skin.black);


/* iapPack 1 */
        //Pack 1
        iapPack1 = GuiBaseClass.CreateButton("iapPack1", IAPScreenGO.transform, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(250, 450), new Vector3(-450, 0, 0), skin.white);

        // The four packs are 250 wide with centres at x = -450, -150, 150 and 450. That spaces
        // them 300 apart and leaves a 50 gap between neighbours.
        iapPack1.GetComponent<Image>().sprite = skin.IAPPack1;
        //Header
        iapPack1Header = GuiBaseClass.CreateSprite("Pack1Header", iapPack1.transform, GUIBaseClass.alignment.TopCenter,
            new Vector2(250, 50), new Vector3(0, -25, 0), skin.white);

        // The header is pinned to the top with -25, half its 50 height; the footer uses +25 from
        // the bottom in the same way.
        iapPack1Header.GetComponent<Image>().sprite = skin.grad2;

        iapPack1HeaderText = GuiBaseClass.CreateText("Pack 1", iapPack1Header.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
        new Vector2(250, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.black);
        //Footer
        iapPack1Cost = GuiBaseClass.CreateSprite("Pack1Footer", iapPack1.transform, GUIBaseClass.alignment.BottomCenter,
            new Vector2(250, 50), new Vector3(0, 25, 0), skin.white);

        iapPack1Cost.GetComponent<Image>().sprite = skin.grad3;

        // The price text box is 300 wide, which is wider than its 250-wide footer, and the text is
        // centred on it.
        iapPack1CostText = GuiBaseClass.CreateText("$1.99 Buy!", iapPack1Cost.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
        new Vector2(300, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.white);
        //Items
        iapPack1ItemsText = GuiBaseClass.CreateText("100,000", iapPack1.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
            new Vector2(250, 50), new Vector3(-15, -150, 0), GUIBaseClass.textalign.Middle, 35, skin.blue);

        // The coin icon is a child of the amount text, so it moves with that text, sitting 87 to
        // its right.
        iapPack1Coins = GuiBaseClass.CreateImage("IAP1Coins", iapPack1ItemsText.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(35, 35), new Vector3(87, 2.5f, 0));

/* iapPack 2 */
        //Pack 2
        iapPack2 = GuiBaseClass.CreateButton("iapPack2", IAPScreenGO.transform, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(250, 450), new Vector3(-150, 0, 0), skin.white);

        iapPack2.GetComponent<Image>().sprite = skin.IAPPack2;
        //Header
        iapPack2Header = GuiBaseClass.CreateSprite("Pack2Header", iapPack2.transform, GUIBaseClass.alignment.TopCenter,
            new Vector2(250, 50), new Vector3(0, -25, 0), skin.white);

        iapPack2Header.GetComponent<Image>().sprite = skin.grad2;

        iapPack2HeaderText = GuiBaseClass.CreateText("Pack 2", iapPack2Header.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
        new Vector2(250, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.black);
        //Footer
        iapPack2Cost = GuiBaseClass.CreateSprite("Pack2Footer", iapPack2.transform, GUIBaseClass.alignment.BottomCenter,
            new Vector2(250, 50), new Vector3(0, 25, 0), skin.white);

        iapPack2Cost.GetComponent<Image>().sprite = skin.grad3;

        iapPack2CostText = GuiBaseClass.CreateText("$3.99 Buy!", iapPack2Cost.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
        new Vector2(300, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.white);
        //Items
        iapPack2ItemsText = GuiBaseClass.CreateText("300,000", iapPack2.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
    new Vector2(250, 50), new Vector3(-15, -150, 0), GUIBaseClass.textalign.Middle, 35, skin.blue);

        // Each pack reuses the name "IAP1Coins". Click handling compares object references, not
        // names, so the duplicate names do not affect it.
        iapPack2Coins = GuiBaseClass.CreateImage("IAP1Coins", iapPack2ItemsText.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(35, 35), new Vector3(87, 2.5f, 0));

/* iapPack 3 */
        //Pack 3
        iapPack3 = GuiBaseClass.CreateButton("iapPack3", IAPScreenGO.transform, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(250, 450), new Vector3(150, 0, 0), skin.white);

        iapPack3.GetComponent<Image>().sprite = skin.IAPPack3;
        //Header
        iapPack3Header = GuiBaseClass.CreateSprite("Pack3Header", iapPack3.transform, GUIBaseClass.alignment.TopCenter,
            new Vector2(250, 50), new Vector3(0, -25, 0), skin.white);

        iapPack3Header.GetComponent<Image>().sprite = skin.grad2;

        iapPack3HeaderText = GuiBaseClass.CreateText("Pack 3", iapPack3Header.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
        new Vector2(250, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.black);
        //Footer
        iapPack3Cost = GuiBaseClass.CreateSprite("Pack3Footer", iapPack3.transform, GUIBaseClass.alignment.BottomCenter,
            new Vector2(250, 50), new Vector3(0, 25, 0), skin.white);

        iapPack3Cost.GetComponent<Image>().sprite = skin.grad3;

        iapPack3CostText = GuiBaseClass.CreateText("$6.99 Buy!", iapPack3Cost.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
        new Vector2(300, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.white);
        //Items
        iapPack3ItemsText = GuiBaseClass.CreateText("500,000", iapPack3.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
    new Vector2(250, 50), new Vector3(-15, -150, 0), GUIBaseClass.textalign.Middle, 35, skin.blue);

        iapPack3Coins = GuiBaseClass.CreateImage("IAP1Coins", iapPack3ItemsText.transform, skin.coins, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(35, 35), new Vector3(87, 2.5f, 0));

/* iapPack 4/No Ads/Remove Ads */
        //Pack 4 - REMOVE ADS
        iapPack4 = GuiBaseClass.CreateButton("iapPack4", IAPScreenGO.transform, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(250, 450), new Vector3(450, 0, 0), skin.white);

        // Unlike the first three packs, this pack has a header and a price footer but no amount
        // text or coin icon.
        iapPack4.GetComponent<Image>().sprite = skin.NoAds;
        //Header
        iapPack4Header = GuiBaseClass.CreateSprite("Pack4Header", iapPack4.transform, GUIBaseClass.alignment.TopCenter,
            new Vector2(250, 50), new Vector3(0, -25, 0), skin.white);

        iapPack4Header.GetComponent<Image>().sprite = skin.grad2;

        iapPack4HeaderText = GuiBaseClass.CreateText("Ads free!", iapPack4Header.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
        new Vector2(250, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.black);
        //Footer
        iapPack4Cost = GuiBaseClass.CreateSprite("Pack4Footer", iapPack4.transform, GUIBaseClass.alignment.BottomCenter,
            new Vector2(250, 50), new Vector3(0, 25, 0), skin.white);

        iapPack4Cost.GetComponent<Image>().sprite = skin.grad3;

        iapPack4CostText = GuiBaseClass.CreateText("$0.99 Buy!", iapPack4Cost.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
        new Vector2(300, 50), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 35, skin.white);

/* BACK BUTTON */
        backButton = GuiBaseClass.CreateButton("BackButton", Footer.transform, GUIBaseClass.alignment.MiddleLeft,
            new Vector2(250, 100),
            new Vector3(125, 0, 0), skin.white);

        // The 250-wide back button is offset 125 from its middle-left anchor, so it sits flush
        // with the left end of the footer.
        backButton.GetComponent<Image>().sprite = skin.grad1;

        GuiBaseClass.CreateText("Back", backButton.transform, skin.font[1], GUIBaseClass.alignment.MiddleCenter,
            new Vector2(300, 100), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 45, skin.white);


        // After the children are added, the panel is reset to its parent's origin at unit scale.
        IAPScreenGO.transform.localPosition = new Vector3(0, 0, 0);
        IAPScreenGO.transform.localScale = new Vector3(1, 1, 1);

    }

}
