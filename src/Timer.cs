/*
 * Runs a 3-second countdown that sweeps a circular shader fill, then fires OnTimerComplete. After
 * that it hides the text, pops in a splash and finally shrinks and destroys itself. StartTimer
 * starts the fill coroutine and plays the three-two-one sound after one second. Update pushes the
 * current fill to the material every frame.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviourExt {
    [SerializeField] private GameObject splash, text;
	[SerializeField] private Material CircleMaterial;
	private float value = 0, time = 0;
	private float duration = 3;
    public System.Action OnTimerComplete = null;
    public void StartTimer()
    {
        StartCoroutine(Macros.Defines.Delay(1, () => Singleton<SoundController>.Instance.PlaySFX(SoundController.SFXClips.ThreeTwoOne)));
        StartCoroutine(StartTime(duration));
    }

    void OnDisable()
    {
        // Drops any handler so a disabled timer holds no callback.
        OnTimerComplete = null;
    }

	IEnumerator StartTime(float duration)
	{
		while (time <= duration)
		{
			time += Time.deltaTime;
			
			// Example: 1.5 s into a 3 s run, value is 0.5, which Update turns into an angle of 0.
			value = Mathf.Lerp(0, 1, time / duration);
						
			yield return null;
		}
        if (OnTimerComplete != null) OnTimerComplete();
		text.SetActive(false);
		splash.SetActive(true);
		splash.transform.localScale = Vector3.zero;

        iTween.ScaleTo(splash,
        iTween.Hash("easetype", iTween.EaseType.easeOutCubic,
            "scale", Vector3.one,
            "time", .2f));
		
		// After a one-second pause, the timer shrinks over 0.4 s. The oncomplete callback receives
		// this object and destroys it.
		iTween.ScaleTo(gameObject,
		iTween.Hash("easetype", iTween.EaseType.easeOutCubic,
		    "scale", Vector3.zero,
		    "time", .4,
		    "delay", 1f,
		    "oncompleteparams", gameObject,
		    "oncomplete", new System.Action<GameObject>((GameObject val) => { Destroy(val); })));
	}

	void Update()
	{
		// Maps value from 0–1 onto an angle from −π to π.
		CircleMaterial.SetFloat("_Angle", Mathf.Lerp(-Mathf.PI, Mathf.PI, value));
	}
}
