/*
 * Makes a one-shot clickable: a click passes this button to OnTurnClick and then deactivates it.
 * The value property drives the same circular shader angle as the timer.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dUIItem))]
public class TurnButton : MonoBehaviour {

    tk2dUIItem turnButton;

    /// <summary>
    /// The setter does not clamp, but Mathf.Lerp clamps its t. So 0 gives −π, 0.5 gives 0, and
    /// anything above 1 gives π.
    /// </summary>
    [Range(0, 1)] private float _value = 0;
    public float value { 
        get
        {
            return _value;
        }
	    set
        {
            _value = value;
            CircleMaterial.SetFloat("_Angle", Mathf.Lerp(-Mathf.PI, Mathf.PI, value));
        }
    }

    [SerializeField] private Material CircleMaterial;
    public AnchorPointUI locationScript;
    public System.Action<TurnButton> OnTurnClick;

    void OnEnable()
    {
        locationScript = GetComponent<AnchorPointUI>();
        turnButton = GetComponent<tk2dUIItem>();
        if (turnButton != null)
        {
            // Subscribing on enable and unsubscribing on disable keeps one handler across repeated
            // show and hide cycles.
            turnButton.OnClickUIItem += clickButton;
        }
    }

    void OnDisable()
    {
        if (turnButton != null)
        {
            turnButton.OnClickUIItem -= clickButton;
        }
    }

    private void clickButton(tk2dUIItem item)
    {
        if (OnTurnClick != null) OnTurnClick(this);
        // Deactivation triggers OnDisable, which removes the click handler.
        gameObject.SetActive(false);
    }
}
