/*
 * Shows a red message that fades out over three seconds and then hides its object. A new message
 * stops any running fade and starts it again.
 */
using UnityEngine;

public class GameMessageController : MonoBehaviourExt
{
	private tk2dTextMesh tm_label;

	private void OnEnable()
	{
        // ShowMessage activates the object first, so this lookup runs before the text is set when
        // the object was inactive.
        tm_label = GetComponent<tk2dTextMesh>();		
	}

	public void ShowMessage(string text)
	{
        gameObject.SetActive(true);
        tm_label.text = text;
        // maxChars is sized to the text so the whole message renders.
        tm_label.maxChars = tm_label.text.Length;
		Hide();
	}

    private void Hide()
    {
        tm_label.color = Color.red;
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash(
                        "delay", 0f,
                        "time", 3f,
                        "from", 1f,
                        "to", 0f,
                        "onupdate", (System.Action<float>)((val) =>
                        {
                            Color c = Color.red;
                            c.a = val;
                            tm_label.color = c;
                        }),
                        "oncomplete", (System.Action<object>)((val) =>
                        {
                            gameObject.SetActive(false);
                        })
                        ));
    }
}
