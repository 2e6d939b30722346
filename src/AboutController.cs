/*
 * Shows the about screen. Each enable hooks the link button to OpenUrl and fills the text mesh
 * with a fixed description. Each disable removes that handler, so re-enabling does not add a
 * second one.
 */
using UnityEngine;

public class AboutController : BaseBehaviourScript {
	[SerializeField]
	private tk2dUIItem btn_url;

    [SerializeField]
    private tk2dTextMesh tm_text;

	public AboutController(){
		
	}
	
	protected override void OnEnable(){
		base.OnEnable();
		if(btn_url != null){
			btn_url.OnClickUIItem += OpenUrl;
		}
        if(tm_text != null)
        {
            tm_text.text = "In Swim Racer, you control your actual speed, turns and dives. Swim head to head against other players over Wi-Fi or against the game swimmers. Try to beat current Short Course Meter (SCM) World Records that display before the race. For more tips to Swim Racer visit:";
        }
	}
	
	protected override void OnDisable(){
		base.OnDisable();
		if(btn_url != null){
			btn_url.OnClickUIItem -= OpenUrl;
		}
	}

	/// <summary>
	/// Opens a fixed web address and ignores which item was clicked.
	/// </summary>
	protected virtual void OpenUrl(tk2dUIItem item){
        Application.OpenURL("http://www.swimtips.example/");
	}
	
	public override void dealloc ()
	{
		base.dealloc ();
		Destroy(this.gameObject);
	}
}
