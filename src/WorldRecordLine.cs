/*
 * Fades a line sprite in when enabled and scrolls it left at velocity along its own axes each
 * frame. When a trigger collider enters, it stops the line and fades it out. Show and Hide tween
 * white alpha between 0 and 1 over 0.3 s.
 */
using UnityEngine;

public class WorldRecordLine : MonoBehaviourExt
{
    private tk2dSprite spr_line;
    public float velocity = 0;

    void OnEnable()
    {
        // The sprite must be fetched before Show, which tints it.
        spr_line = GetComponent<tk2dSprite>();
       
        Show();
    }
    void Update()
    {

        // Space.Self means the object's rotation changes the scroll direction.
        transform.Translate(Vector3.left * velocity * Time.deltaTime, Space.Self);
    }

    void Show()
    {
        spr_line.color = Color.clear;
        iTween.ValueTo(spr_line.gameObject, iTween.Hash("delay", 0f, "time", .3f, "from", 0f, "to", 1f, "onupdate", new System.Action<float>((float val) =>
        {
            Color c = Color.white;
            c.a = val;
            spr_line.color = c;
        })));
    }

    void Hide()
    {
        spr_line.color = Color.white;
        iTween.ValueTo(spr_line.gameObject, iTween.Hash("delay", 0f, "time", .3f, "from", 1f, "to", 0f, "onupdate", new System.Action<float>((float val) =>
        {
            Color c = Color.white;
            c.a = val;
            spr_line.color = c;
        })));
    }

    void OnTriggerEnter(Collider other)
    {
        // Stops the scroll before fading out.
        velocity = 0;
        Hide();

    }
}
