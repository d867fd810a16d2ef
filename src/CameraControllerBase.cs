/*
 * Orbits the main camera around a tagged target object using a yaw/pitch pair and a zoom value,
 * and eases each one toward a "wanted" value. init records the starting pose as the default.
 * Subclasses write curtAngle or the wanted values from input, then call updateZoom before
 * updateRotate each frame; these ease the current values, derive Distance from the zoom and place
 * the camera. setupOptions reads speeds, projection and control side from user options on init,
 * Show and Hide. doAngleCorrection snaps angles to a grid after a drag is released.
 */
using UnityEngine;

public class CameraControllerBase : DialogBase {
	//====================================================
	// システム変数
	//====================================================
	protected Camera mainCamera;
	protected Transform mainCameraTarget;
	
	protected float defaultZoom;
	protected float curtZoom;

	protected Vector3 defaultPosCamera;
	protected Vector3 defaultPosTarget;
	protected Vector3 defaultAngle;
	/// <summary>
	/// x holds yaw and y holds pitch, the reverse of Unity's euler order; updateRotate swaps them
	/// back when it builds the rotation.
	/// </summary>
	protected Vector3 curtAngle;
	protected float wantedRotationAngleX;
	protected float wantedRotationAngleY;
	protected float wantedZoom;

	/// <summary>
	/// Finger spacing that pinch input measures zoom changes against; only subclasses set it.
	/// </summary>
	protected float startDistance;
	
	//====================================================
	// ユーザ変数
	//====================================================
	public UIPanel PanelLeftSide;
	public UIPanel PanelRightSide;

	protected bool isSwitchControl;
	protected bool isEnabledInput;
	protected bool isReverseControl = true;
	
	/// <summary>
	/// Recomputed in every updateZoom from curtZoom and the field of view, so a value set in the
	/// Inspector only lasts until the first update.
	/// </summary>
	public float Distance = 10.0f;
	
	public float XAxisSpeed = 3.0f;
	public float YAxisSpeed = 3.0f;
	
	public float YAxisMin = -80.0f;
	public float YAxisMax = 80.0f;
	
	public float ZoomSpeed = 1.0f;
	public float ZoomMin = 3.0f;
	public float ZoomMax = 10.0f;
	
	public float RotationDamping = 5.0f;
	public float ZoomDamping = 5.0f;

	/// <summary>
	/// When enabled, released drags snap yaw to multiples of CorrectionAngleHorizontal and pitch to
	/// multiples of CorrectionAngleVertical, in degrees.
	/// </summary>
	public bool IsAngleCorrection = true;
	public int CorrectionAngleHorizontal = 45;
	public int CorrectionAngleVertical = 5;

	//====================================================
	// Public Method
	//====================================================
	protected override void init() {
		Debug.Log("CameraControllerBase.init()");
		guiLayer = GuiManager.GuiLayer.Layer4;
		base.init();
		
		GameObject objCamera = GameObject.FindGameObjectWithTag("MainCamera");
		if(null == objCamera) {
			Debug.LogError(transform.name+" : not found Object Tag MainCamara");
		}
		mainCamera = objCamera.GetComponent<Camera>();
		if(null == mainCamera) {
			Debug.LogError(transform.name+" : not found Component MainCamara");
		}
		
		GameObject objCameraTarget = GameObject.FindGameObjectWithTag("MainCameraTarget");
		if(null == objCameraTarget) {
			Debug.LogError(transform.name+" : not found Object Tag MainCamaraTarget");
		}
		mainCameraTarget = objCameraTarget.GetComponent<Transform>();
		if(null == mainCameraTarget) {
			Debug.LogError(transform.name+" : not found Component Transform");
		}
		
		// The startup orthographicSize is the default zoom even in perspective mode, because
		// updateZoom drives both orthographicSize and Distance from the same value.
		defaultZoom = mainCamera.orthographicSize;
		curtZoom  = defaultZoom;
		wantedZoom = defaultZoom;
		
		defaultPosCamera = new Vector3(
			mainCamera.transform.position.x,
			mainCamera.transform.position.y,
			mainCamera.transform.position.z
		);
		defaultPosTarget = new Vector3(
			mainCameraTarget.transform.position.x,
			mainCameraTarget.transform.position.y,
			mainCameraTarget.transform.position.z
		);
		defaultAngle = new Vector3(
			mainCamera.transform.eulerAngles.x,
			mainCamera.transform.eulerAngles.y,
			mainCamera.transform.eulerAngles.z
		);
		// Swaps pitch and yaw so that x is horizontal and y is vertical, matching curtAngle's
		// layout.
		float buff = defaultAngle.x;
		defaultAngle.x = defaultAngle.y;
		defaultAngle.y = buff;
		curtAngle.x = defaultAngle.x;
		curtAngle.y = defaultAngle.y;
		wantedRotationAngleX = defaultAngle.x;
		wantedRotationAngleY = defaultAngle.y;

		if(null == PanelLeftSide || null == PanelRightSide) {
			Debug.LogError(transform.name+" : not found a Panel");
		}
		
		// Runs last because it uses mainCamera and both panels found above.
		setupOptions();
	}

	/// <summary>
	/// Options are reapplied so changes made elsewhere take effect, and input is enabled only after
	/// the base dialog is shown.
	/// </summary>
	public override void Show() {
		setupOptions();
		base.Show();
		isEnabledInput = true;
	}

	public override void Hide() {
		setupOptions();
		base.Hide();
		isEnabledInput = false;
	}

	/// <summary>
	/// Snaps instead of easing: once current and wanted values are equal, the lerps in updateZoom
	/// and updateRotate return them unchanged and place the camera at the default pose this frame.
	/// </summary>
	public virtual void ResetCamera() {
		OnResetCamera();
		
		// Zoom
		curtZoom = defaultZoom;
		updateZoom();
		
		// Rotate
		curtAngle.x = wantedRotationAngleX;
		curtAngle.y = wantedRotationAngleY;
		updateRotate();
	}

	/// <summary>
	/// Sets only the wanted values, so LateUpdate eases back to the default; the damping drops to 2
	/// and is left there.
	/// </summary>
	public virtual void SmoothResetCamera() {
		RotationDamping = 2.0f;
		ZoomDamping = 2.0f;
		OnResetCamera();
	}

	public virtual void OnResetCamera() {
		wantedRotationAngleX = defaultAngle.x;
		wantedRotationAngleY = defaultAngle.y;
		wantedZoom = defaultZoom;
	}

	//====================================================
	// Private Method
	//====================================================
	protected virtual void setupOptions() {
		XAxisSpeed = UserData.Option().RotationSpeed;
		YAxisSpeed = UserData.Option().RotationSpeed;

		ZoomSpeed = UserData.Option().ZoomSpeed;

		mainCamera.orthographic = UserData.Option().CameraOrthographic;
		
		isSwitchControl = UserData.Option().IsSwitchControl;
		isReverseControl = UserData.Option().IsReverseControl;
		if(isSwitchControl) {
			setPanel(PanelLeftSide);
			PanelLeftSide.gameObject.SetActiveRecursively(true);
			PanelRightSide.gameObject.SetActiveRecursively(false);
		} else {
			setPanel(PanelRightSide);
			PanelLeftSide.gameObject.SetActiveRecursively(false);
			PanelRightSide.gameObject.SetActiveRecursively(true);
		}
	}

	protected virtual void updateZoom() {
		// With the defaults, wantedZoom is kept in [3, 10] even if input pushes it past either
		// end.
		wantedZoom = Mathf.Clamp(wantedZoom, ZoomMin, ZoomMax);
		
		// With ZoomDamping 5 and a 0.016 s frame, the factor is 0.08, so each frame covers 8% of
		// the remaining gap.
		curtZoom = Mathf.Lerp(curtZoom, wantedZoom, ZoomDamping * Time.deltaTime);
		
		mainCamera.orthographicSize = curtZoom;
		// For example, curtZoom 5 with a 55 degree field of view gives Distance 10.
		Distance = curtZoom * (110F / mainCamera.fieldOfView);
	}
	
	protected virtual void updateRotate() {
		curtAngle.x = Mathf.LerpAngle(curtAngle.x, wantedRotationAngleX, RotationDamping * Time.deltaTime);
		curtAngle.y = Mathf.LerpAngle(curtAngle.y, wantedRotationAngleY, RotationDamping * Time.deltaTime);
		
		// Euler takes pitch first, so curtAngle.y goes in the x slot and curtAngle.x in the y
		// slot.
		Quaternion rotation = Quaternion.Euler(curtAngle.y, curtAngle.x, 0);
		// Puts the camera Distance units behind the target along the rotated forward axis, so it
		// faces the target.
		Vector3 position = rotation * (Vector3.forward * -Distance) + mainCameraTarget.position;
		
		mainCamera.transform.rotation = rotation;
		mainCamera.transform.position = position;
	}

	/// <summary>
	/// Picks whichever multiple of correctionAngle is closer, either the one toward zero or the
	/// next one away from zero. For 100 with step 45, the candidates are 90 and 135, so the result
	/// is 90; for -100 the result is -90. Mathf.Sign returns 1 for 0, so 0 stays 0. offsetAngle
	/// shifts both candidates away from zero. A zero correctionAngle makes the integer division
	/// throw.
	/// </summary>
	protected int doAngleCorrection(int curtAngle, int correctionAngle, int offsetAngle = 0) {
		int resultAngle = 0;
		int sign = (int)Mathf.Sign(curtAngle);
		
		// Integer division truncates toward zero, so -100/45 gives -2 and the candidate nearer
		// zero is always baseAngleA.
		int divide = curtAngle / correctionAngle;
		int baseAngleA = correctionAngle*divide;
		int baseAngleB = correctionAngle*(divide+sign);
		baseAngleA += offsetAngle*sign;
		baseAngleB += offsetAngle*sign;
		
		int keepA = Mathf.Abs(baseAngleA-curtAngle);
		int keepB = Mathf.Abs(baseAngleB-curtAngle);
		// Ties go to the candidate farther from zero: 67 with step 45 gives distances 22 and 23,
		// so the result is 45, while 68 gives 90.
		if(keepA < keepB) {
			resultAngle = baseAngleA;
		} else {
			resultAngle = baseAngleB;
		}
		
		return resultAngle;
	}
}
