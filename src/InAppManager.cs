/*
 * Runs consumable in-app purchases for coin packs and a no-ads pack. It starts billing and fetches
 * product data on Start. It buys when the IAP screen reports a button index and credits the player
 * once a purchase is consumed. Results reach other scripts through the static onCreditListener and
 * onMessageListener events. PlayerPrefs keeps a per-SKU flag so that purchases whose consumption
 * failed are consumed again after the next product fetch.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class InAppManager : MonoBehaviour {

    public delegate void OnCreditListener (int i);
    public static event OnCreditListener onCreditListener;

    public delegate void OnMessageListener (string s);
    public static event OnMessageListener onMessageListener;


    void CreditListener(int i)
    {

        if(onCreditListener!=null)
            onCreditListener(i);
    }

    void MessageListener(string s)
    {
        if(onMessageListener!=null)
            onMessageListener(s);
    }
    string[] PayloadSkus;

    Preferences prefs;

    AdsManager ads;

    private bool _restorePurchase;

    [SerializeField]
    private GameObject[] _localCurrency;

    void Start()
    {
        // coinValues runs parallel to PayloadSkus: index i of each describes the same pack, and
        // the last pack carries 0 coins.
        coinValues=new int[]{100000,300000,500000,0};
		PayloadSkus = new string[]{"com.welvedor.pack1","com.welvedor.pack2","com.welvedor.pack3","com.welvedor.pack4"};

        IAP.init( "YOUR_GOOGLE_PLAY_LICENSE_KEY");
        // The product-list callback does not use the list; it only retries pending consumptions.
        RequestProductData();
		prefs=GetComponent<Preferences>();
        ads=GetComponent<AdsManager>();
    }

    void OnEnable()
    {
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        IAPScreen.onIAPButtonClickListener+=PurchaseCoinsPack;
    }

    void OnDisable()
    {
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        IAPScreen.onIAPButtonClickListener-=PurchaseCoinsPack;
    }


	/// <summary>
	/// Credits the purchase, then marks its SKU as no longer pending.
	/// </summary>
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		CreditInventory(purchase.productId);

		PlayerPrefs.SetString(purchase.productId,"false");
	}

    void consumePurchaseFailedEvent(string error)
    {
        MessageListener(error);	
		// Marks the SKU of the most recent purchase as pending, so ConsumeFailedTransactions
		// consumes it again later.
		PlayerPrefs.SetString(currentPayloadSku,"true");
    }

    
    void RequestProductData()
    {

		IAP.requestProductData(PayloadSkus, PayloadSkus, delegate(List<IAPProduct> productList)
        {
			ConsumeFailedTransactions();
        });
    }

    public void ResroreProductData()
    {        
		IAP.restoreCompletedTransactions(delegate(string productId)
        {
		});
    }

    /// <summary>
    /// Consumes each SKU whose PlayerPrefs flag is exactly "true"; a flag that is missing or
    /// "false" is skipped.
    /// </summary>
    public void ConsumeFailedTransactions()
    {
		for (int i = 0; i < PayloadSkus.Length; i++) {
			if(PlayerPrefs.GetString(PayloadSkus[i])=="true")
					GoogleIAB.consumeProduct(PayloadSkus[i]);
		}
    }

    #region Product Transaction

    private string currentPayloadSku;
	int [] coinValues;

    /// <summary>
    /// productId is an index into PayloadSkus, not a SKU string, so an index outside 0 to 3 throws.
    /// Only failures are reported here; credit comes later from the consume success event.
    /// </summary>
    public void PurchaseCoinsPack(int productId)
    {
        currentPayloadSku = PayloadSkus[productId];
        IAP.purchaseConsumableProduct(currentPayloadSku, delegate(bool didSucceed, string error)
        {
            if (!didSucceed)
            {
                MessageListener("Transaction Failed. Try Again later.");
            }
        });
    }
    
    private void CreditInventory(string productId)
    {

		print (productId);
		// The fourth SKU grants premium status and turns ads off instead of adding coins.
		if(productId.Equals("com.welvedor.pack4"))
		{
			prefs.SetUserPrevilage("true");
            ads.IsPremiumUser(true);
            MessageListener("No More Ads!");
			return;
		}

        // The SKU's position selects its coin value. For example, a balance of 50000 plus the
        // first pack gives 50000 + 100000 = 150000, which is saved and then broadcast.
        for (int i = 0; i < PayloadSkus.Length; i++)
        {
            if (PayloadSkus[i] == productId)
            {
                int balance = prefs.GetCoinBalance();
                balance += coinValues[i];
				prefs.SetCoinBalance(balance);
                MessageListener(string.Empty + coinValues[i] + " coins credited to your inventory.");
                CreditListener(balance);
                break;
            }
        }
    }
    #endregion
}
