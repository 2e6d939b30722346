/*
 * Paged tutorial screen built on AboutController. A toggle group holds the current page, and next
 * and prev step it by one. A change of selection swaps the content sprite and the button
 * visibility.
 */
using UnityEngine;

public class HowToPlayController : AboutController
{
		[SerializeField]
		tk2dUIToggleButtonGroup	tgl_holders;
		[SerializeField]
		tk2dSprite	spr_content;
		[SerializeField]
		tk2dUIItem	btn_next;
		[SerializeField]
		tk2dUIItem	btn_prev;
		
		
		
		protected override void Start ()
		{
				base.Start ();
				// Passing btn_prev steps back one page and clamps the result, so index 0 goes to
				// -1 and back to 0.
				ChangePageIndex (btn_prev);
		}
	
		protected override void OnEnable ()
		{
				base.OnEnable ();
				if (tgl_holders != null)
						tgl_holders.OnChange += ChangePageContent;
				if (btn_next != null)
						btn_next.OnClickUIItem += ChangePageIndex;
				if (btn_prev != null)
						btn_prev.OnClickUIItem += ChangePageIndex;
		}
		
		
		protected override void OnDisable ()
		{
				base.OnDisable ();
				if (tgl_holders != null)
						tgl_holders.OnChange -= ChangePageContent;
				if (btn_next != null)
						btn_next.OnClickUIItem -= ChangePageIndex;
				if (btn_prev != null)
						btn_prev.OnClickUIItem -= ChangePageIndex;
		}
		
		
		protected override void OpenUrl (tk2dUIItem item)
		{
				Application.OpenURL("http://www.studio-site.example/?app=swim-racer");
		}
		
		protected virtual void ChangePageIndex (tk2dUIItem item)
		{
				// Any item other than btn_next counts as prev. With five toggles, next on index 4
				// gives 5, which is clamped back to 4.
				var index = tgl_holders.SelectedIndex + (item == btn_next ? +1 : -1);
				
				index = Mathf.Clamp (index, 0, tgl_holders.ToggleBtns.Length - 1);
				tgl_holders.SelectedIndex = index;
		}
		
		protected virtual void ChangePageContent (tk2dUIToggleButtonGroup group)
		{
				// Sprite names are one-based and two digits wide, so index 0 loads how_to_play_01.
				spr_content.SetSprite (string.Format ("how_to_play_{0:00}", group.SelectedIndex + 1));
				var index = group.SelectedIndex;
				// Next is hidden on the last page and prev on the first, whichever way the page is picked.
				btn_next.gameObject.SetActive (index < group.ToggleBtns.Length - 1);
				btn_prev.gameObject.SetActive (index > 0);
		}

		public override void dealloc ()
		{
				base.dealloc ();
				// ControllersArchive clones this screen on each request, so the screen removes its
				// own object when it is released.
				Destroy (gameObject);
		}
}
