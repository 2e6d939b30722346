/*
 * Loading-scene coroutine that touches each singleton so it exists up front, frees unused assets,
 * then loads the scene numbered SceneId in the background and holds its activation for `time`
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneManager : MonoBehaviourExt {
	
	public static int SceneId = (int)ScenesId.MainMenu;
	
	AsyncOperation nextScene;
	[SerializeField] float time = 1;
	IEnumerator Start () 
	{
		// WaitForSeconds uses scaled time, so a timeScale left at 0 would stall the wait forever.
		Time.timeScale = 1;
		print(UINavigationController.Instance);
		print(PlayerAttributes.Instance);
		print(tk2dUIManager.Instance);
		print(InAppsManager.Instance);
		print(ThirdPartyController.Instance);
		print(FBController.Instance());
		print(SoundController.Instance);
		print(GameCenterSingletone.Instance);
		
		print("iPod music playing state: " + SPMusicPlayerController.IsMusicPlaying());
		
		print("SceneId = " + SceneId);
		
		yield return Resources.UnloadUnusedAssets();
		
		print("Complete: UnloadUnusedAssets");
		
		nextScene = Application.LoadLevelAsync( SceneId );
		nextScene.allowSceneActivation = false;
		
		yield return new WaitForSeconds(time);
		nextScene.allowSceneActivation = true;
	}
}
