/*
 * Implements a drag handle that follows the touch along a constrained path and, on release,
 * reports whether it was dragged close enough to a target point. A press, for any style other than
 * Freestyle, subscribes UpdateBtnPosition to the UI manager's per-input update. Each update clamps
 * the touch to a diagonal (Butterfly) or vertical track and records the track's far end as
 * targetPosition. On release it unsubscribes, raises OnTouchEnd with the result and snaps back to
 * startPosition.
 */
using UnityEngine;

public class ButtonBreast : tk2dUIBaseItemControl {

    public tk2dSprite area;
    /// <summary>
    /// True only between a non-Freestyle press and its release or disable; it also marks that
    /// UpdateBtnPosition is currently subscribed.
    /// </summary>
    bool isBtnActive = false;
    [SerializeField]
    bool isRight;

    #region events
    public System.Action<ButtonBreast,bool> OnTouchEnd;
    #endregion

    Vector3 startPosition;
    Vector3 targetPosition;
    /// <summary>
    /// World-space gap between the button and the finger at press time, so the button keeps the
    /// grab point instead of jumping its centre under the finger.
    /// </summary>
    Vector3 offset =new Vector3(0,0,0);
    /// <summary>
    /// Largest local-space distance from targetPosition at release that still counts as success.
    /// </summary>
    float minDistance = 0.5f;
    [SerializeField]
    SwimmingStyle style = SwimmingStyle.Freestyle;

    public bool IsPressed
    {
        get
        {
            return isBtnActive;
        }
    }

    void Start()
    {
        // Captured in local space; both drag tracks start here and ButtonRelease resets to it.
        startPosition = transform.localPosition;
    }
	
    #region mono
    void OnEnable()
    {
		if (uiItem) {
			uiItem.OnDown += ButtonDown;
			uiItem.OnRelease += ButtonRelease;
		}
    }

    void OnDisable()
    {
        if (uiItem)
        {
            uiItem.OnDown -= ButtonDown;
            uiItem.OnRelease -= ButtonRelease;
        }
        // A drag interrupted by disabling must still be unsubscribed; the manager is only touched
        // when one already exists.
        if (isBtnActive)
        {
            if (tk2dUIManager.Instance__NoCreate != null)
            {
                tk2dUIManager.Instance.OnInputUpdate -= UpdateBtnPosition;
            }
            isBtnActive = false;
        }
    }
    #endregion 

    void UpdateBtnPosition()
    {
        var newPos = CalculateNewPos();

        // Moved into the area's local space so the clamps below compare it with the area's bounds.
        newPos = area.transform.InverseTransformPoint(newPos);


        if (style == SwimmingStyle.Butterfly)
        {
            // The right button may only move right of its start and the left one only left, each
            // stopping 1.5 units short of the area edge.
            float minX = isRight ? startPosition.x : area.GetBounds().min.x + 1.5f;
            float maxX = isRight ? area.GetBounds().max.x - 1.5f : startPosition.x;

            newPos.x = Mathf.Clamp(newPos.x, minX, maxX);

            // Height rises with sideways distance: for a node height of 5.4 and width 8 the slope
            // is 0.5, so dragging 2 units sideways lifts the button 1 unit.
            float slope = ((Macros.Defines.NodeHeight(area) - 1.4f) / Macros.Defines.NodeWidth(area));
            newPos.y = startPosition.y + Mathf.Abs((newPos - startPosition).x) * slope;

            targetPosition = newPos;
            // The target is the outer end of the diagonal, on the same slope.
            targetPosition.x = isRight ? maxX : minX;
            targetPosition.y = startPosition.y + Mathf.Abs(targetPosition.x - startPosition.x) * slope;
        }
        else
        {
            newPos.x = startPosition.x;

            // -1 sends Breaststroke downward, every other style upward; the track ends at
            // ±(height/2 − 2.5), e.g. ±2.5 for a height of 10. Min and Max order the range
            // whichever side the start lies on.
            float arrow = style == SwimmingStyle.Breaststroke ? -1 : 1;

            float minY = Mathf.Min(startPosition.y, arrow * (Macros.Defines.NodeHeight(area) / 2f - 2.5f));
            float maxY = Mathf.Max(startPosition.y, arrow * (Macros.Defines.NodeHeight(area) / 2f - 2.5f));

            newPos.y = Mathf.Clamp(newPos.y, minY, maxY);

            targetPosition = newPos;
            targetPosition.x = 0;
            targetPosition.y = arrow * (Macros.Defines.NodeHeight(area) / 2f - 2.5f);
        }


        transform.localPosition = newPos;
    }

    Vector3 CalculateNewPos ()
    {
        // The touch is projected at the button's own depth in front of the UI camera.
        Vector2 touchPos = uiItem.Touch.position;
        Camera uiCam = tk2dUIManager.Instance.GetUICameraForControl (this.gameObject);
        Vector3 newPos = uiCam.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, transform.position.z - uiCam.transform.position.z));

        newPos.z = transform.position.z;
        newPos += offset;
        return newPos;
    }

    public void ButtonDown ()
    {
        // Checking isBtnActive keeps a repeated press from subscribing twice; Freestyle never
        // subscribes.
        if (!isBtnActive && style != SwimmingStyle.Freestyle)
        {
			tk2dUIManager.Instance.OnInputUpdate += UpdateBtnPosition;
        }
        isBtnActive = style != SwimmingStyle.Freestyle;
        // Cleared first so CalculateNewPos returns the raw touch point for measuring the new
        // offset.
        offset = Vector3.zero;
        Vector3 newPos = CalculateNewPos ();
        offset = transform.position - newPos;
    }

    public void ButtonRelease()
    {
        if (isBtnActive)
        {
            tk2dUIManager.Instance.OnInputUpdate -= UpdateBtnPosition;
        }
        isBtnActive = false;
        // Measured before the snap back; success means within 0.5 units of the target.
        float distance = Vector3.Distance(targetPosition,transform.localPosition);
        if (OnTouchEnd != null)
        {
            OnTouchEnd(this, (distance <= minDistance));
        }
        transform.localPosition = startPosition;
    }
}
