/*
 * Button for one coin product: it shows the store's localized price once Purchaser is ready and
 * passes clicks to BuyMoneyController.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinShopButtonController : BaseBehaviour {
	[SerializeField]
	private string productId;
	[SerializeField]
	private Text price;

	protected override void OnStart() {
		base.OnStart();
		StartCoroutine(SetProductPriceText());
	}
	private IEnumerator SetProductPriceText() {
	    // Yields one frame at a time until Purchaser is initialized; until then the label keeps
	    // its scene text.
	    while (!Purchaser.Instance.IsInitialized) {
	        yield return null;
	    }
	    price.text = Purchaser.Instance.GetProduct(productId).metadata.localizedPriceString;
	}
	public void OnClick() {
		BuyMoneyController.Instance.BuyCoins(productId);
	}
}
