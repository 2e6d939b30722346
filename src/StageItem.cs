/*
 * Stage-select tile showing a stage label, a star rating derived from the stored finishing place
 * and one button per open or complete state; clicking any button raises OnSelect with this tile.
 */
using UnityEngine;
using System;

public class StageItem : MonoBehaviourExt {
	
	[SerializeField] tk2dUIItem[] buttons;
	[SerializeField] tk2dTextMesh tm_stage;
	[SerializeField] tk2dUIToggleButton[] stars;
	
	[SerializeField] GameObject WorldFinal;
	
	public Action<StageItem> OnSelect;

	public Vector3 Size
	{
		get
		{
			tk2dUILayout layout = GetComponent<tk2dUILayout>();
			return layout.GetMaxBounds() - layout.GetMinBounds();
		}
	}
	
	int _stars = 0;
	public int Stars
	{
		get { return _stars;}
		protected set
		{
			_stars = value;
			for (int i = 0; i < stars.Length; i++) 
			{
				// Better places light more toggles: place 1 turns on toggles 0 to 2, place 3 only
				// toggle 0, and place 0 none.
				stars[i].IsOn = (i < 4 - _stars && _stars > 0);
			}
		}
	}
	
	public enum StateType
	{
		Closed = 0,
		Open = 1,
		Complete = 2
	}
	
	StateType _state = StateType.Closed;
	public StateType state 
	{
		get { return _state;}
		set
		{
			_state = value;
			for (int i = 0; i < buttons.Length; i++) 
			{
				// Button i shows for state i+1, so buttons[0] is Open, buttons[1] Complete, and
				// Closed shows none.
				buttons[i].gameObject.SetActive( (_state == (StateType)(i+1)) );
			}
		}
	}
	
	int _index = -1;
	public int index
	{
		get { return _index; }
		set
		{	
			_index = value;
			string[] names = { "Stage 1 \n Breast Stroke", "Stage 2 \n Butterfly", "Stage 3 \n Back Stroke", "Stage 4 \n Free style" };
			
			// Indices 12 to 15 get named stages; others read like "Stage 5".
			tm_stage.text = (_index >= 12) ? names[_index-12] : string.Format("Stage {0}", _index);
			
			Stars = PlayerAttributes.Instance.GetStageValue( value - 1 ).place;
			// Setting index alone never picks Open.
			if (Stars > 0) state = StateType.Complete;
			else state = StateType.Closed;
		}
	}
	
	public void ActiveWorldFinal()
	{
		WorldFinal.SetActive(true);
		
		stars[0].transform.parent.gameObject.SetActive(false);
		tm_stage.gameObject.SetActive(false);
	}
	
#region Logic
	
	void OnEnable()
	{
		for (int i = 0; i < buttons.Length; i++) 
		{
			buttons[i].OnClick += ItemChoosed;
		}
	}
	
	void OnDisable()
	{
		for (int i = 0; i < buttons.Length; i++) 
		{
			buttons[i].OnClick -= ItemChoosed;
		}
	}
	
	void ItemChoosed()
	{
		if (OnSelect != null)
			OnSelect(this);
	}
	
#endregion
}
