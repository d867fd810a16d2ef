/*
 * Turns device tilt into one of four world directions relative to the camera, and shows the tilt
 * on an on-screen indicator. Each Update reads the accelerometer and remaps its axes for landscape
 * orientation. It measures the camera's heading and the tilt's direction as signed angles from
 * north, and adds them to get a world heading for Compass to quantize. setupOptions picks the left
 * or right indicator pair, and the tilt drawing uses whichever pair is active.
 */
using UnityEngine;

public class GameControllerAccelerator : GameControllerBase {
	//====================================================
	// ユーザ変数
	//====================================================
	public UIPanel PanelLeftSide;
	public UIPanel PanelRightSide;
	
	// システム変数
	private Vector3 accelerator;
	private Vector3 direction;
	private float angle;
	private float distance;
	
	public PackedSprite LeftSideIndicator;
	public PackedSprite LeftSideCursor;
	
	public PackedSprite RightSideIndicator;
	public PackedSprite RightSideCursor;
	
	public bool HorizontalOrientation = true;
	
	Transform activeIndicator;
	Transform activeCursor;
	
	public float OverDistance = 0.45f;
	
	float scaleDistance;
	
	//----------------------------------------------------
	// システム変数
	//----------------------------------------------------
	Vector3 dirCamera;
	Vector3 dirNorth;
	Vector3 dirSlide;
	Vector3 dirAround1;
	Vector3 dirAround2;
	float angle1;
	float angle2;
	float angleResult;
	Transform tformResult;
	float tmp;
	
	//----------------------------------------------------
	// ユーザ変数
	//----------------------------------------------------
	public float AnglePlay = 30.0f;

	//====================================================
	// MonoBehaviour co.
	//====================================================
	void Awake() {
		base.init();
		setupOptions();
		
		dirNorth = Compass.GetDirectionNorth();
		// A new object used only as a scratch transform, so a yaw can be turned into a forward
		// vector.
		tformResult = new GameObject().transform;
		tformResult.LookAt(dirNorth, Compass.GetDirectionSky());
		
		downDir = Compass.WorldDirection.None;
	}

	void Update () {
		updateTransition();

		input();
	}
	
	//====================================================
	// Public Method
	//====================================================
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
	
	//====================================================
	// Protected Method
	//====================================================
	protected override void input() {
		base.input();
		
		if(false == isEnabledInput) {
			return;
		}
		
		accelerator = Input.acceleration;
		
		Debug.Log("screen:"+Screen.orientation);
		// Landscape right maps (x, y) to (y, -x), and landscape left maps it to (-y, x); other
		// orientations use the raw values.
		switch(Screen.orientation) {
		case ScreenOrientation.LandscapeRight:
			tmp = -accelerator.x;
			accelerator.x = accelerator.y;
			accelerator.y = tmp;
			break;
			
		case ScreenOrientation.LandscapeLeft:
			tmp = accelerator.x;
			accelerator.x = -accelerator.y;
			accelerator.y = tmp;
			break;
		}
		
		// スライドの方向
		dirSlide.x = accelerator.x;
		dirSlide.z = accelerator.y;
		dirSlide.y = 0;
		
		// スライドの強さ
		direction.x = accelerator.x;
		direction.y = accelerator.y;
		direction.z = 0;
		
		// ノース方角を算出する
		dirCamera = new Vector3(mainCameraLocal.forward.x, 0, mainCameraLocal.forward.z);
		dirCamera.Normalize();
		angle1 = Vector3.Angle(dirCamera, dirNorth);
		dirAround1 = Vector3.Cross(dirNorth, dirCamera);
		dirAround1.Normalize();
		// The sign of the cross product's y gives the angle a side, turning Vector3.Angle's 0..180
		// result into a signed heading.
		angle1 *= (0 <= dirAround1.y)? 1: -1;
		distance = Vector3.Distance(Vector3.zero, direction);
		
		// スライドの強さが一定値以上ならスライド方向を算出する
		if(OverDistance <= distance) {
			dirSlide.Normalize();
			angle2 = Vector3.Angle(dirNorth, dirSlide);
			dirAround2 = Vector3.Cross(dirNorth, dirSlide);
			dirAround2.Normalize();
			angle2 *= (0 <= dirAround2.y)? 1: -1;
			
			// 角度を算出する
			angleResult = angle1 + angle2;
			tformResult.rotation = Quaternion.AngleAxis(angleResult, Compass.GetDirectionSky());
			Debug.Log("angleResult["+angleResult+"] = angle1["+angle1+"] ; angle2["+angle2+"]");
			downDir = Compass.ToDirections4(tformResult.forward, AnglePlay);
			Debug.Log("downDir = "+downDir);
		}
		
		// スライドの強さの率
		scaleDistance = distance/OverDistance;
		if(1 <= scaleDistance) {
			scaleDistance = 1;
		}
		
		// スライダのカーソルをスライド方向に動かす
		direction.Normalize();
		activeCursor.localPosition = new Vector3(
			activeIndicator.localPosition.x + 2.0f*(direction.x*scaleDistance),
			activeIndicator.localPosition.y + 2.0f*(direction.y*scaleDistance),
			activeIndicator.localPosition.z - 0.5f
		);

		// スライダのインジケータをカメラに合わせて回転
		activeIndicator.rotation = Quaternion.AngleAxis(angle1, Vector3.forward);
		activeCursor.rotation = Quaternion.AngleAxis(angle1, Vector3.forward);
	}

	//====================================================
	// Private Method
	//====================================================
	private void setupOptions() {
		isSwitchControl = UserData.Option().IsSwitchControl;
		// Here the switch option selects the right-hand panel, and the chosen indicator and cursor
		// become the ones that input moves.
		if(isSwitchControl) {
			setPanel(PanelRightSide);
			PanelLeftSide.gameObject.SetActiveRecursively(false);
			PanelRightSide.gameObject.SetActiveRecursively(true);
			activeIndicator = RightSideIndicator.transform;
			activeCursor = RightSideCursor.transform;
		} else {
			setPanel(PanelLeftSide);
			PanelLeftSide.gameObject.SetActiveRecursively(true);
			PanelRightSide.gameObject.SetActiveRecursively(false);
			activeIndicator = LeftSideIndicator.transform;
			activeCursor = LeftSideCursor.transform;
		}
	}
}
