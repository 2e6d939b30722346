/*
 * Coin shop in which each pack button buys the consumable purchase at the same array position.
 */
using UnityEngine;

public class MoreCoinsController : BaseBehaviourScript
{
		[SerializeField]
		tk2dUIItem[] pack_button;
		
		
		protected override void OnEnable ()
		{
				base.OnEnable ();
				foreach (var item in pack_button)
				{
						item.OnClickUIItem+=OnBuyPack;
				}
		}
		
		protected override void OnDisable ()
		{
				base.OnDisable ();
				foreach (var item in pack_button) {
						item.OnClickUIItem-=OnBuyPack;
				}
		}
		
		void OnBuyPack (tk2dUIItem item)
		{
				// Button order must match consumablePurchases, so the third button buys entry 2.
				var index = System.Array.IndexOf (pack_button, item);
				InAppsManager.Instance.purchase (InAppsManager.consumablePurchases [index]);
		}
		public override void viewDidAppear (bool animated)
		{
				base.viewDidAppear (animated);
		}
		
}
