/*
 * Base for tilt or touch game controllers, placed on GUI layer 3. init finds the tagged main
 * camera and its target. Each input call resets downDir to None before any subclass handling, so
 * DownDirection reports only what the current frame's input found.
 */
using UnityEngine;

public class GameControllerBase : DialogBase {
	//====================================================
	// システム変数
	//====================================================
	protected Compass.WorldDirection downDir;
	
	protected bool isSwitchControl;
	protected bool isEnabledInput;
	
	protected Camera mainCamera;
	protected Transform mainCameraLocal;
	protected Transform mainCameraTarget;
	
	//====================================================
	// Public Method
	//====================================================
	protected override void init() {
		guiLayer = GuiManager.GuiLayer.Layer3;
		base.init();
		
		GameObject objCamera = GameObject.FindGameObjectWithTag("MainCamera");
		if(null == objCamera) {
			Debug.LogError(transform.name+" : not found Object Tag MainCamara");
		}
		mainCamera = objCamera.GetComponent<Camera>();
		if(null == mainCamera) {
			Debug.LogError(transform.name+" : not found Component MainCamara");
		}
		
		// Keeps the camera's transform so subclasses can read its heading.
		mainCameraLocal = mainCamera.transform.transform;
		
		GameObject objCameraTarget = GameObject.FindGameObjectWithTag("MainCameraTarget");
		if(null == objCameraTarget) {
			Debug.LogError(transform.name+" : not found Object Tag MainCamaraTarget");
		}
		mainCameraTarget = objCameraTarget.GetComponent<Transform>();
		if(null == mainCameraTarget) {
			Debug.LogError(transform.name+" : not found Component Transform");
		}
		
		downDir = Compass.WorldDirection.None;
	}
	
	//====================================================
	// Protected Method
	//====================================================
	protected virtual void input() {
		// Reset on every call, even while input is disabled, so an earlier direction never carries
		// over.
		downDir = Compass.WorldDirection.None;
		if(false == isEnabledInput) {
			return;
		}
	}
	
	//====================================================
	// Public Method
	//====================================================
	public Compass.WorldDirection DownDirection() {
		return downDir;
	}
}
