using UnityEngine;

/// <summary>
/// A coin pack button of the shop; MyInApp puts the store's price on its label.
/// </summary>
public class BuyButton : MonoBehaviour {
	public UILabel price;
}
