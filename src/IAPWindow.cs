/*
 * Drives the in-app purchase panel with seven product buttons. On Start it registers itself on the
 * PurchaseManager singleton, wires each button to a product index and fills in price and name
 * labels. Button N buys product index N-1 through BuyConsumable. The seventh entry is a one-time
 * welcome pack. Its label and button state depend on whether the User's IAPIDs already contain
 * "WelcomePack".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IAPWindow : MonoBehaviour
{
    public Button purchase1;
    public Button purchase2;
    public Button purchase3;
    public Button purchase4;
    public Button purchase5;
    public Button purchase6;
    public Button purchase7;

    public Text[] priceTexts;
    public Text[] itemNames;

    PurchaseManager purchaseManager;
    User user;
    private void Start()
    {
        purchaseManager = Singleton<PurchaseManager>.Instance;
        // Registers this window on the manager, so the manager holds a reference back to the
        // panel.
        purchaseManager.iWindow = this;
        user = Singleton<User>.Instance;

        purchase1.onClick.AddListener(PurchaseItem1);
        purchase2.onClick.AddListener(PurchaseItem2);
        purchase3.onClick.AddListener(PurchaseItem3);
        purchase4.onClick.AddListener(PurchaseItem4);
        purchase5.onClick.AddListener(PurchaseItem5);
        purchase6.onClick.AddListener(PurchaseItem6);
        purchase7.onClick.AddListener(PurchaseItem7);
        // Labels are filled before the welcome pack check, so that check's "AlreadyPurch" text
        // overwrites the pack label.
        AdjustPrices();
        CheckIfWelcomePackCanBought();
    }

    private void AdjustPrices()
    {
        // The loop bound comes from Constants.purchaseTexts, so priceTexts, itemNames and
        // productList need at least that many entries.
        for(int i = 0; i < Constants.purchaseTexts.Length; i++)
        {
            priceTexts[i].text = purchaseManager.productList[i].priceString;
            if(i < 6)
            {
                // The first six texts are split on spaces: the first word is kept as written and
                // only the second is localized, so "N Word" becomes "N " plus the translated Word.
                string[] words = Constants.purchaseTexts[i].Split(' ');
                itemNames[i].text = words[0] + " " + words[1].GetLangValue();
            }else if(!Singleton<User>.Instance.IAPIDs.Contains("WelcomePack"))
            {
                itemNames[i].text = "SpecialPack1".GetLangValue();
            }
        }
    }

    public void CheckIfWelcomePackCanBought()
    {
        // Once the pack is owned, the seventh button is disabled and relabelled, so it cannot be
        // bought twice from this panel.
        if(user.IAPIDs.Contains("WelcomePack"))
        {
            Debug.Log("welcome pack has been bought");
            itemNames[6].text = "AlreadyPurch".GetLangValue();
            purchase7.interactable = false;
        }
    }

    private void PurchaseItem1()
    {
        Debug.Log("buy 1");
        purchaseManager.BuyConsumable(0);
    }

    private void PurchaseItem2()
    {
        Debug.Log("buy 2");
        purchaseManager.BuyConsumable(1);
    }

    private void PurchaseItem3()
    {
        Debug.Log("buy 3");
        purchaseManager.BuyConsumable(2);
    }

    private void PurchaseItem4()
    {
        Debug.Log("buy 4");
        purchaseManager.BuyConsumable(3);
    }

    private void PurchaseItem5()
    {
        Debug.Log("buy 5");
        purchaseManager.BuyConsumable(4);
    }

    private void PurchaseItem6()
    {
        Debug.Log("buy 6");
        purchaseManager.BuyConsumable(5);
    }

    private void PurchaseItem7()
    {
        Debug.Log("buy 7 hot deal");
        // Index 6 is the welcome pack product.
        purchaseManager.BuyConsumable(6);
    }
}
