/*
 * Serializable record of a product's price details. The constructor fills every field except
 * title, which stays null until assigned directly.
 */
using System;

[Serializable]
public class PurchaseNode
{
    public string title;
    public string currencyCode;
    public string description;
    public float price;
    public string priceString;

    public PurchaseNode(string _currencyCode,string _description,float _price,string _priceString)
    {
        currencyCode = _currencyCode;
        description = _description;
        price = _price;
        priceString = _priceString;
    }
}
