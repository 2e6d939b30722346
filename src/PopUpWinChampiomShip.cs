/*
 * Championship result screen built on PopUpWin, adding coins, finishing place and an animated
 * world-record badge, plus a second main-menu and restart button pair wired to the same actions as
 * the base ones.
 */
using UnityEngine;
using System;

public class PopUpWinChampiomShip : PopUpWin
{
	[SerializeField]private tk2dTextMesh tm_coins;
	[SerializeField]private tk2dTextMesh tm_place;
	[SerializeField]private GameObject first;
	[SerializeField]private GameObject second;
	[SerializeField]private tk2dUIItem btn2_mainMenu;
	[SerializeField]private tk2dUIItem btn2_restart;
	[SerializeField]private tk2dSprite spr_WorldRecord;

	#region properties

	public int coins{
		set{
			if(tm_coins==null)return;
			// Zero or fewer coins hides the coin display's parent object.
			tm_coins.transform.parent.gameObject.SetActive(value>0);
			tm_coins.text = value.ToString();
		}
	}
	public int place{
		set{
			// Place 1 shows first and any higher place shows second; the text reads 2nd for 2 and
			// 3rd for every other value.
			first.SetActive(value == 1);
			second.SetActive(value > 1);
			if(tm_place==null)return;
			tm_place.text = value == 2 ? "You came in 2nd" : "You came in 3rd";
		}
	}
	public int WorldRecord {
		set{
			spr_WorldRecord.gameObject.SetActive(value>0);
			if(value<0)
				return;
			// 1 chooses the womens badge and any other positive value the mens one.
			spr_WorldRecord.SetSprite("new_record_"+(value==1? "womens" : "mens"));
			// The badge grows from zero to full size over 0.5 s while rotating around z, and its
			// rotation is reset when the spin completes.
			spr_WorldRecord.transform.localScale = Vector3.zero;
			spr_WorldRecord.color = Color.white;
			iTween.ScaleTo(spr_WorldRecord.gameObject,Vector3.one,0.5f);
			iTween.RotateBy(spr_WorldRecord.gameObject,iTween.Hash("amount",Vector3.forward * 5f,"time",0.5f,"oncomplete",
			                                                       (System.Action<object>)
			                                                       (val =>
			 {
				spr_WorldRecord.transform.localRotation = Quaternion.identity;
			}
			)));

			// After a 3.5 s delay the alpha fades from 1 to 0 over 0.3 s; only the colour changes,
			// the object stays active.
			iTween.ValueTo(spr_WorldRecord.gameObject,iTween.Hash("delay",3.5f,"time",0.3f,"from",1f,"to",0f,"onupdate",
			                                                      (Action<float>)
			                                                      (val =>	
			{
				var c = Color.white;
				c.a = val;
				spr_WorldRecord.color = c;
			}
			)));
		}
	}

	protected override void OnEnable(){
		base.OnEnable();
		// These second buttons call the same actions as the base buttons and are unhooked again on
		// disable.
		if(btn2_mainMenu!=null)
			btn2_mainMenu.OnClick += GoToMainMenu;
		if(btn2_restart!=null)
			btn2_restart.OnClick += RestartLevel;
	}
	protected override void OnDisable ()
	{
		base.OnDisable ();
		if(btn2_mainMenu!=null)
			btn2_mainMenu.OnClick -= GoToMainMenu;
		if(btn2_restart!=null)
			btn2_restart.OnClick -= RestartLevel;
	}

	#endregion properties
}
