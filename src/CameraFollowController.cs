/*
 * Keeps the camera's x on the target's x every LateUpdate, clamped to the pool layout's horizontal
 * bounds widened by the camera's screen extents, leaving y and z unchanged. Nothing moves while
 * the camera object is inactive.
 */
using UnityEngine;

public class CameraFollowController : MonoBehaviour {
    [SerializeField]
	tk2dUILayout pool;
	public Transform target;
    [SerializeField]
    tk2dCamera mainCamera;

	private Vector3 minMapPX;	
	private Vector3 maxMapPX;
	private Rect mCameraExtents;

	// Use this for initialization
	void Start () {
		maxMapPX = pool.GetMaxBounds();
		minMapPX = pool.GetMinBounds();		
		mCameraExtents = mainCamera.ScreenExtents;
	}
	
	void LateUpdate () {
		if (!mainCamera.gameObject.activeSelf)
			return;
		Vector3 pos = mainCamera.transform.position;
		pos.x = target.position.x;
		SetCameraPosition(pos);
	}
	public void SetCameraPosition(Vector3 pos){
		// Re-read on every call so extents changes after Start are taken into account.
		mCameraExtents = mainCamera.ScreenExtents;
		pos.x = Mathf.Clamp(pos.x, minMapPX.x - mCameraExtents.x, maxMapPX.x + mCameraExtents.x);
		mainCamera.transform.position = pos;
	}
}
