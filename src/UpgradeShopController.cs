/*
 * Upgrade shop: a toggle group holds three level buttons per item type, built from the player's
 * current levels each time the screen opens or a level changes. Selecting a button loads that item
 * into currentItem, which fills the description, bonus, price and buy button. Level 1 is bought
 * with coins; higher levels go through in-app purchase, and a restore button re-queries past
 * purchases.
 */
using UnityEngine;

public class UpgradeShopController : BaseBehaviourScript {
	
	#region Serialize variable

	[SerializeField]
	private tk2dUIItem 				btn_restore;
	[SerializeField]
	private tk2dUIItem 				btn_buy;

	[SerializeField]
	private tk2dTextMesh 			tm_description;
	[SerializeField]
	private tk2dTextMesh 			tm_bonus;
	[SerializeField]
	private tk2dTextMesh 			tm_coast;

	[SerializeField]
	private tk2dSprite 				spr_coin;
	[SerializeField]
	private tk2dSprite 				spr_item;

	[SerializeField]
	private tk2dUIToggleButtonGroup group;
	[SerializeField]
	private GameObject[]			equip;
	
	#endregion

	#region Property
	private UpgradeShopItem			_currentItem;
	/// <summary>
	/// The setter updates every label. Buy is shown only when this level is above the owned level,
	/// and the coin icon only for a positive cost.
	/// </summary>
	private UpgradeShopItem			currentItem		{ get { return _currentItem;}
		set { _currentItem = value;
			tm_description.text		= _currentItem.description;
			tm_bonus.text			= string.Format("Swimming max speed: +{0:0.00}%", _currentItem.bonus);
			tm_coast.text			= _currentItem.costStr;
			spr_item.SetSprite		(value.spriteStr);
			int level				= PlayerAttributes.Instance.GetLevelForItem(_currentItem.type);
			btn_buy.gameObject		.SetActive(_currentItem.level > level);
			spr_coin.gameObject		.SetActive(_currentItem.cost > 0);
			// A negative cost marks an in-app item whose price comes from the store by SKU type*2
			// + level + 2 (type 1, level 3 gives 7); costStr stays if no price is returned.
			if (_currentItem.cost < 0) {
				int id = (int)currentItem.type * 2 + currentItem.level + 2;
				string text			= InAppsManager.Instance.GetPrice((InAppsManager.SKU)id) ?? tm_coast.text;
				tm_coast.text		= text;
				tm_coast.maxChars	= text.Length;
			}
		}
	}
	#endregion

	#region Template
	public override void viewDidAppear (bool animated)
	{
		base.viewDidAppear (animated);
	}

	/// <summary>
	/// Each equip row i stands for UpgradeItems i. Child j counts as owned when j is below the
	/// owned level and is then switched on, and the group gets the onState or offState toggle of
	/// each child, row by row.
	/// </summary>
	private void GenerateToggleGroup() {
		tk2dUIToggleButton[] buttons					= new tk2dUIToggleButton[0];
		for (int i = 0; i < equip.Length; ++i) {
			GameObject row								= equip[i];
			int maxLevel								= PlayerAttributes.Instance.GetLevelForItem((UpgradeItems)i);
			for (int j = 0; j < row.transform.childCount; ++j) {
				Transform child							= row.transform.GetChild(j);
				tk2dUIToggleButton button				= child.GetComponent<tk2dUIToggleButton>();
				System.Array.Resize(ref buttons, buttons.Length + 1);
				if (j < maxLevel) {
					button.IsOn							= true;
					button								= button.onStateGO.GetComponent<tk2dUIToggleButton>();
				} else {
					button								= button.offStateGO.GetComponent<tk2dUIToggleButton>();
				}
			
				buttons[buttons.Length-1]				= button;
			}
		}
		group.AddNewToggleButtons						(buttons);
	}
	protected override void OnEnable() {
		base.OnEnable();
		if (btn_restore != null) {
			btn_restore		.OnClickUIItem 		+= RestorePurchases;
		}
		if (btn_buy != null) {
			btn_buy			.OnClickUIItem 		+= BuyItem;
		}
		if (group != null) {
			group			.OnChange			+= EquipChange;
		}
		PlayerAttributes.Instance.OnChangeItemLevel += DidChangeItemLevel;
		GenerateToggleGroup();
	
		// Selects the first button, which is item type 0, level 1.
		group.SelectedIndex = 0;
	}

	protected override void OnDisable() {
		base.OnDisable();
		if (btn_restore != null) {
			btn_restore		.OnClickUIItem 		-= RestorePurchases;
		}
		if (btn_buy != null) {
			btn_buy			.OnClickUIItem 		-= BuyItem;
		}
		if (group != null) {
			group			.OnChange			-= EquipChange;
		}
		PlayerAttributes.Instance.OnChangeItemLevel -= DidChangeItemLevel;
	}
	#endregion

	#region Function
	private void DidChangeItemLevel(PlayerAttributes attr, UpgradeItems item) {
		GenerateToggleGroup();
		// Inverse of EquipChange's mapping, assuming three buttons per row; e.g. type 2 at level 1
		// selects index 6.
		group.SelectedIndex				=(int)currentItem.type * 3 + currentItem.level - 1;
	}

	private void EquipChange(tk2dUIToggleButtonGroup item) {
		int index						= item.SelectedIndex;
		// index / 3 gives the item type and index % 3 + 1 the level; e.g. index 4 is type 1, level
		// 2.
		currentItem						= UpgradeShopSettings.GetItem((UpgradeItems)(index / 3), (index % 3) + 1);
	}
	#endregion

	#region ButtonCallback

	private void BuyItem (tk2dUIItem item)
	{
		if (currentItem.level > 1) {
			// Levels 2 and 3 map to two non-consumable purchases per type: level / 3 gives 0 or 1,
			// so type 1 at level 3 buys entry 3.
			int id = (int)currentItem.type * 2 + currentItem.level / 3;
			InAppsManager.Instance.purchase(InAppsManager.nonConsumablePurchases[id]);
		} else {
			int count					= PlayerAttributes.Instance.Coins;
			// Short on coins: the coin store opens and nothing is bought.
			if (count < currentItem.cost) {
				UINavigationController.Instance.PushViewController(ControllersArchive.GetByType(ControllerTypes.MoreCoins), true);
				return;
			}
		
			// The level is set before the coins are deducted, both only after the balance check
			// passes.
			PlayerAttributes.Instance.SetLevelForItem(currentItem.type, currentItem.level);
			PlayerAttributes.Instance.Coins	-= currentItem.cost;
		}
	}

	private void RestorePurchases (tk2dUIItem item)
	{
		InAppsManager.Instance.restore();
	}
	#endregion
}
