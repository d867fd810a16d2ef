/*
 * Turns a one-finger swipe into a world direction stored in downDir. Each Update, input() lets
 * followPos chase the touch point. Once the gap reaches OverDistance, the swipe's screen angle is
 * added to the camera's yaw from north, then snapped to one of four directions with AnglePlay
 * tolerance. Two or more fingers freeze swiping for FreezeDuration. setupOptions must run before
 * input(), since it picks which side's indicator and cursor input() moves; Awake, Show and Hide
 * all call it.
 */
using UnityEngine;

/// <summary>
/// スワイプによる移動操作を制御するクラス
/// </summary>
public class GameControllerSlide : GameControllerBase {
	/// <summary>
	/// 左下設置のUIPanel。
	/// </summary>
	public UIPanel PanelLeftSide;
	/// <summary>
	/// 右下設置のUIPanel。
	/// </summary>
	public UIPanel PanelRightSide;
	/// <summary>
	/// スワイプの方向ベクトル。
	/// </summary>
	private Vector3 direction;
	/// <summary>
	/// スワイプの距離。
	/// </summary>
	private float distance;
	/// <summary>
	/// インプットが凍結されるか否か。
	/// </summary>
	private bool isFreezeInput;
	/// <summary>
	/// インプットの凍結時間をカウントする。
	/// </summary>
	private float freezeCounter;
	
	public PackedSprite LeftSideIndicator;
	public PackedSprite LeftSideCursor;
	public PackedSprite RightSideIndicator;
	public PackedSprite RightSideCursor;
	private Transform activeIndicator;
	private Transform activeCursor;
	
	/// <summary>
	/// スワイプの距離の、設定値に対する割合（最大1）。
	/// </summary>
	private float scaleDistance;
	
	private Vector3 dirCamera;
	private Vector3 dirNorth;
	private Vector3 dirSlide;
	private Vector3 dirAround1;
	private Vector3 dirAround2;
	private float angle1;
	private float angle2;
	private float angleResult;
	/// <summary>
	/// 方向を渡すためのTransform。
	/// </summary>
	private Transform tformResult;
	
	/// <summary>
	/// カーソルが追いかける速さ。
	/// </summary>
	public float FollowSpeed = 25f;
	
	/// <summary>
	/// 設定された範囲を越えたか否かを判定するために使われる距離。
	/// </summary>
	public float OverDistance = 13f;
	
	/// <summary>
	/// 移動方向の、待ちのブレ幅。
	/// </summary>
	public float AnglePlay = 20f;
	
	/// <summary>
	/// インプットを凍結する時間。凍結中はスワイプできない。
	/// </summary>
	public float FreezeDuration = 0.5f;
	
	/// <summary>
	/// スワイプ中のカーソルの位置を現わす。
	/// </summary>
	private Vector3 followPos = Vector3.zero;
	/// <summary>
	/// 今の座標。
	/// </summary>
	private Vector3 currentPos = Vector3.zero;
	
	private void Awake() {
		followPos = Vector3.zero;
		currentPos = Vector3.zero;
		
		base.init();
		
		if(PanelLeftSide == null || PanelRightSide == null)
			Debug.LogError(this.transform.name + " : not found a Panel");
		
		this.setupOptions();
		
		dirNorth = Compass.GetDirectionNorth();
		
		// Bare helper object; once rotated, its forward is the swipe direction handed to
		// Compass.ToDirections4.
		tformResult = new GameObject().transform;
		/// スポーンした時からの正面を北にしている。
		tformResult.LookAt( dirNorth, Compass.GetDirectionSky() );
		
		downDir = Compass.WorldDirection.None;
	}
	
	private void Update() {
		this.updateTransition();
		this.input();
	}
	
	private void LateUpdate() {
		
	}
	
	private void OnDrawGizmos() {
		Gizmos.color = Color.white;
		Gizmos.DrawRay(Vector3.zero, Compass.GetDirectionNorth() * 100f);
		Gizmos.color = Color.red;
		Gizmos.DrawRay(Vector3.zero, dirCamera * 100f);
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(Vector3.zero, dirSlide * 100f);
		Gizmos.color = Color.yellow;
		if(tformResult)
			Gizmos.DrawRay(Vector3.zero, tformResult.forward * 100f);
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
		
		if(!isEnabledInput)
			return;
		
		// followPos lags behind the finger, so distance is large only while the finger moves
		// quickly; when the finger stops, followPos catches up and the cursor recenters.
		followPos = Vector3.Lerp(followPos, currentPos, FollowSpeed * Time.deltaTime);
		
		// 2本指以上だとインプット（スワイプ）を凍結する
		if(2 <= Input.touchCount) {
			isFreezeInput = true;
			freezeCounter = 0f;
		}
		
		// While frozen, both points follow the touch or reset to zero, so no swipe distance builds
		// up.
		if(isFreezeInput) {
			freezeCounter += Time.deltaTime;
			if(FreezeDuration <= freezeCounter)
				isFreezeInput = false;
			
			if(1 <= Input.touchCount) {
				currentPos = MyApplication.ToDesignPosition( Input.GetTouch(0).position );
				followPos  = MyApplication.ToDesignPosition( Input.GetTouch(0).position );
			} else {
				currentPos = Vector3.zero;
				followPos = Vector3.zero;
			}
			
			Debug.Log("Freeze input : " + freezeCounter.ToString());
		} else if(Input.touchCount == 1) {
			// Began and Stationary re-anchor both points, so a swipe is measured only from motion
			// after the finger settles.
			if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary) {
				currentPos = MyApplication.ToDesignPosition( Input.GetTouch(0).position );
				followPos  = MyApplication.ToDesignPosition( Input.GetTouch(0).position );
			} else if(Input.GetTouch(0).phase == TouchPhase.Moved) {
				currentPos = MyApplication.ToDesignPosition( Input.GetTouch(0).position );
			}
		}

		// angle1 is the camera's signed yaw from north on the ground plane; the y of the cross
		// product picks the sign.
		dirCamera = new Vector3(mainCameraLocal.forward.x, 0f, mainCameraLocal.forward.z);
		dirCamera.Normalize();
		angle1 = Vector3.Angle(dirCamera, dirNorth);
		dirAround1 = Vector3.Cross(dirNorth, dirCamera);
		dirAround1.Normalize();
		angle1 *= (0f <= dirAround1.y) ? 1f : -1f;
		
		distance = Vector3.Distance(followPos, currentPos);
		
		// 規定の距離を越えているか否か
		if(OverDistance <= distance) {
			dirSlide = currentPos - followPos;
			/// z要素に入っている、yの値がx-z平面の外側に向かう量を、x-z平面上の奥行きのベクトルに変換している
			dirSlide.z = dirSlide.y;
			dirSlide.y = 0;
			dirSlide.Normalize();
			angle2 = Vector3.Angle(dirNorth, dirSlide);
			dirAround2 = Vector3.Cross(dirNorth, dirSlide);
			dirAround2.Normalize();
			angle2 *= (0f <= dirAround2.y) ? 1f : -1f;
			
			// The swipe angle is relative to the screen, so adding the camera yaw turns it into a
			// world angle around the sky axis.
			angleResult = angle1 + angle2;
			tformResult.rotation = Quaternion.AngleAxis(angleResult,  Compass.GetDirectionSky());
			
			downDir = Compass.ToDirections4(tformResult.forward, AnglePlay);
		}
		
		// Clamped swipe ratio for the cursor: a distance of 6.5 with OverDistance 13 gives 0.5,
		// which puts the cursor 2 × 0.5 = 1 unit from the indicator's center toward the swipe.
		scaleDistance = distance / OverDistance;
		if(1f <= scaleDistance)
			scaleDistance = 1f;
		
		direction = currentPos - followPos;
		direction.Normalize();

		activeCursor.localPosition = new Vector3(activeIndicator.localPosition.x + 2f * (direction.x * scaleDistance),
											activeIndicator.localPosition.y + 2f * (direction.y * scaleDistance),
											activeIndicator.localPosition.z - 0.5f);
		// Both sprites turn by the camera yaw so that the on-screen compass matches the view.
		activeIndicator.rotation = Quaternion.AngleAxis(angle1, Vector3.forward);
		activeCursor.rotation = Quaternion.AngleAxis(angle1, Vector3.forward);
	}

	/// <summary>
	/// 環境設定から利き手の情報を取ってくる
	/// </summary>
	private void setupOptions() {
		// Switched control uses the right-hand panel. Only the chosen panel stays active, and its
		// sprites become the ones input() moves.
		isSwitchControl = UserData.Option().IsSwitchControl;
		if(isSwitchControl) {
			this.setPanel(PanelRightSide);
			
			PanelLeftSide.gameObject.SetActiveRecursively(false);
			PanelRightSide.gameObject.SetActiveRecursively(true);
			activeIndicator = RightSideIndicator.transform;
			activeCursor = RightSideCursor.transform;
		} else {
			this.setPanel(PanelLeftSide);
			
			PanelLeftSide.gameObject.SetActiveRecursively(true);
			PanelRightSide.gameObject.SetActiveRecursively(false);
			activeIndicator = LeftSideIndicator.transform;
			activeCursor = LeftSideCursor.transform;
		}
	}
}
