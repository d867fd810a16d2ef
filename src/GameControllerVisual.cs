/*
 * Button-based control: four UI callbacks write a direction straight into downDir. Each Update
 * turns the active button group by the camera's signed yaw from north, so each button lines up
 * with its world direction. setupOptions picks the left or right button set from the handedness
 * option and must run before input(), which rotates activeButtons; Awake, Show and Hide call it.
 */
using UnityEngine;

public class GameControllerVisual : GameControllerBase {
	public UIPanel PanelLeftSide;
	public UIPanel PanelRightSide;

	public Transform LeftSideButtons;
	public Transform RightSideButtons;
	private Transform activeButtons;
	
	private Vector3 dirCamera;
	private Vector3 dirNorth;
	private Vector3 dirAround1;
	private float angle1;

	private void Awake() {
		base.init();
		
		if(PanelLeftSide == null || PanelRightSide == null)
			Debug.LogError(this.transform.name + " : not found a Panel");

		this.setupOptions();

		dirNorth = Compass.GetDirectionNorth();
		
		downDir = Compass.WorldDirection.None;
	}
	
	private void Update() {
		this.updateTransition();
		this.input();
	}

	/// <summary>
	/// コンポーネントをアクティブ状態にする。操作が有効になる。
	/// </summary>
	public override void Show() {
		this.setupOptions();
		base.Show();
		isEnabledInput = true;
	}
	
	/// <summary>
	/// コンポーネントを非アクティブ状態にする。操作が無効になる。
	/// </summary>
	public override void Hide() {
		this.setupOptions();
		base.Hide();
		isEnabledInput = false;
	}
	
	/// <summary>
	/// 入力を監視する。
	/// </summary>
	protected override void input() {
		base.input();

		dirCamera = new Vector3(mainCameraLocal.forward.x, 0f, mainCameraLocal.forward.z);
		dirCamera.Normalize();
		angle1 = Vector3.Angle(dirCamera, dirNorth);
		dirAround1 = Vector3.Cross(dirNorth, dirCamera);
		dirAround1.Normalize();
		// The sign from the cross product's y lets the angle run both ways, as in the swipe
		// controller.
		angle1 *= (0f <= dirAround1.y) ? 1f : -1f;
		
		activeButtons.rotation = Quaternion.AngleAxis(angle1, Vector3.forward);
	}
	
	/// <summary>
	/// 環境設定から利き手の情報を取ってくる
	/// </summary>
	private void setupOptions() {
		isSwitchControl = UserData.Option().IsSwitchControl;
		if(isSwitchControl) {
			this.setPanel(PanelRightSide);

			PanelLeftSide.gameObject.SetActiveRecursively(false);
			PanelRightSide.gameObject.SetActiveRecursively(true);
			activeButtons = RightSideButtons.transform;
		} else {
			this.setPanel(PanelLeftSide);

			PanelLeftSide.gameObject.SetActiveRecursively(true);
			PanelRightSide.gameObject.SetActiveRecursively(false);
			activeButtons = LeftSideButtons.transform;
		}
	}

	/// <summary>
	/// Called by the north button; the world direction is fixed, and only the button graphics
	/// follow the camera.
	/// </summary>
	public void OnNorth() {
		downDir = Compass.WorldDirection.North;
	}
	
	public void OnSouth() {
		downDir = Compass.WorldDirection.South;
	}
	
	public void OnEast() {
		downDir = Compass.WorldDirection.East;
	}
	
	public void OnWest() {
		downDir = Compass.WorldDirection.West;
	}
}
