/*
 * Shows the player's coin count in a text mesh, refreshing it on enable and on each coin-change
 * event, and opens the more-coins screen when the buy button is clicked.
 */
using UnityEngine;

public class CoinsPanel : MonoBehaviourExt {
	
	[SerializeField] tk2dTextMesh tm_coins;
	[SerializeField] tk2dUIItem btn_buy;
	
	void OnEnable()
	{
		CoinsChange(PlayerAttributes.Instance);
		PlayerAttributes.Instance.OnChangeCoins += CoinsChange;
		if (btn_buy != null)
			btn_buy.OnClickUIItem += BuyPopUp;
	}
	
	void OnDisable()
	{
		PlayerAttributes.Instance.OnChangeCoins -= CoinsChange;
		if (btn_buy != null)
			btn_buy.OnClickUIItem -= BuyPopUp;
	}
	
	void CoinsChange(PlayerAttributes attr)
	{
		if (tm_coins != null)
			tm_coins.text = string.Format("{0}", attr.Coins);
	}
	
	void BuyPopUp(tk2dUIItem item)
	{
		UINavigationController.Instance.PushViewController(ControllersArchive.GetByType(ControllerTypes.MoreCoins),true);	
	}
}
