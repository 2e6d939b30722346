// Stand-in for the Android plug-in's Instagram sharing: Instagram is not installed, so every share answers NO_APPLICATION_INSTALLED.
using System;
using UnityEngine;

public enum InstagramPostResult {
	NO_APPLICATION_INSTALLED
}

public class AndroidInstagramManager : SA_Singleton<AndroidInstagramManager> {

	public event Action<InstagramPostResult> OnPostingCompleteAction;

	/// <summary>Answers at once, on the calling frame, that Instagram is not installed.</summary>
	public void Share(Texture2D image, string message) {
		if (OnPostingCompleteAction != null)
			OnPostingCompleteAction(InstagramPostResult.NO_APPLICATION_INSTALLED);
	}
}
