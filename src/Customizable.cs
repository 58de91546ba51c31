using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Serializable so each item's name, price and labels can be set in the Inspector.
/// </summary>
[System.Serializable]
public class Customizable
{
    public string Name = "Item";
    public int price = 100;
    public Text SelectedOrUnlock;    // Shows current state(selected or unlocked)
    public Text PriceText;           // Shows price of item or if it could not be bought
}
