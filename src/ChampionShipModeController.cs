/*
 * Builds and runs the championship stage grid. On enable it hooks the shop button, creates or
 * refreshes twelve stage items in a 4-by-3 grid, and may pop the shop promotion. Picking a stage
 * stores the stage and mode in PlayerAttributes, then loads the game through the loading scene. In
 * this exact class, stage twelve opens the world-final screen instead.
 */
using UnityEngine;

public class ChampionShipModeController : BaseBehaviourScript {
	[SerializeField]
	private tk2dUIItem btn_shop;
	
	[SerializeField]
	protected StageItem prefab;

	[SerializeField]
	protected Transform Conntent;
	
	[SerializeField]
	private tk2dSprite spr_promotion;
	
	protected StageItem[] stages;
	
	protected virtual void InitStages() {
		bool isCompleteBefore = false;
		// The array is kept across enables, and only empty slots get a new item, so re-enabling
		// refreshes states without duplicating items or handlers.
		stages = stages ?? new StageItem[12];
		for(int i = 0; i < 3; i++)
		{
			for(int j = 0; j < 4; j++)
			{
				int index = i * 4 + j;
				StageItem  item = stages[index];
				if(item == null)
				{
					item = Instantiate(prefab) as StageItem;
					item.transform.parent = Conntent;
					// Columns j=0..3 give x offsets of -2..1 item widths, and rows i=0..2 give y
					// offsets of 1, 0, -1 heights; for example, index 5 (i=1, j=1) sits at
					// (-width, 0).
					item.transform.localPosition = new Vector3((j - 2) * item.Size.x, (1 - i) * item.Size.y, 0);
					item.OnSelect += OnSelect;
					stages[index] = item;
				}
				item.index = index + 1;
				
				// A stage with negative Stars opens when the stage just before it, including the
				// last one of the previous row, has stars. Stage 1 opens unless it is already
				// complete.
				if(item.Stars < 0 && isCompleteBefore)
				{
					item.state = StageItem.StateType.Open;
				}else if(item.index == 1 && item.state != StageItem.StateType.Complete) {
					item.state = StageItem.StateType.Open;
				}
				
				if(item.index == 12) {
					item.ActiveWorldFinal();
				}
				
				isCompleteBefore = item.Stars > 0;
			}
		}
	}
	
	protected override void OnEnable(){
		base.OnEnable();
		if(btn_shop != null){
			btn_shop.OnClickUIItem += ButtonClick;
		}
		InitStages();
		
		checkShopPromotion();
	}
	
	protected override void OnDisable(){
		base.OnDisable();
		if(btn_shop != null){
			btn_shop.OnClickUIItem -= ButtonClick;
		}
	}
	
	protected virtual void OnSelect(StageItem item){
		// The exact type check means subclasses treat stage twelve like any other stage.
		if(item.index == 12 && GetType().Equals(typeof(ChampionShipModeController))){
			UINavigationController.Instance.PushViewController(ControllersArchive.GetByType(ControllerTypes.WorldFinalMode),true);
			return;
		}
		
		// The stored stage values are zero-based, while item indices start at 1.
		StageVal stage = PlayerAttributes.Instance.GetStageValue(item.index - 1);
		PlayerAttributes.StageChoosed = stage;
		PlayerAttributes.GameMode = GamePlayMode.Championship;
	    
		// Input is turned off before the level load so no further taps are handled.
		tk2dUIManager.Instance.InputEnabled = false;
		
		LoadSceneManager.SceneId = (int)ScenesId.Game;
		Application.LoadLevel((int)ScenesId.LoadScene);
	}
	
	protected void ButtonClick(tk2dUIItem item){
		if(btn_shop == item){
			UINavigationController.Instance.PushViewController(ControllersArchive.GetByType(ControllerTypes.UpgradeShop),true);
		}
	}
	
	private void checkShopPromotion()
	{
		if(spr_promotion == null)
		{
			return;
		}
		
		spr_promotion.gameObject.SetActive(false);
		// The promotion shows once the counter reaches 2 or more, and the counter is then reset to
		// zero.
		if(PlayerAttributes.ShopPromotionIndex >= 2)
		{
			PlayerAttributes.ShopPromotionIndex = 0;
			// Shown at scale zero first (a tween on a hidden object never runs), so it grows from nothing.
			spr_promotion.gameObject.SetActive(true);
			spr_promotion.transform.localScale = Vector3.zero;
			iTween.ScaleTo(spr_promotion.gameObject,
						iTween.Hash("delay",0.3f,
									"easetype",iTween.EaseType.easeOutBack,
									"scale",Vector3.one,
									"time",0.5f)
						);
		}
	}
}
