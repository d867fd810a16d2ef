/*
 * A conveyor gimmick that pushes a cube standing on it one unit along the gimmick's forward axis.
 * DoMove casts a short upward ray to find the cube. It then casts a one-unit forward ray at half
 * height, and starts the slide only if that ray hits neither a cube nor the stage. Update carries
 * out the slide over moveTime seconds. A dummy collider sits in the destination cell for the
 * length of the slide. IsMoving reports true from a successful DoMove until the slide ends.
 */
using UnityEngine;

/// <summary>
/// コンベアギミックの動作定義
/// </summary>
public class ConveyerGimmick : GimmickBase {

    /// <summary>ON SE</summary>
    public AudioClip OnGimmickSound;

	private enum  State {
		Idle,		// アイドル状態
		Move,		// 移動
	};

	private enum MovePhase {
		Wait,		// ウェイト
		Start,		// 移動開始
		Move,		// 移動中
		End,		// 移動終了
	}

	private State state;		// ギミック状態
	private int layerMaskFurther;
	private CubeBase target;
	private MovePhase movePhase;
	private float moveCount;
	private Vector3 startPos;
	private Vector3 targetPos;

	[SerializeField]
	private float moveTime = 0.15f;	// 移動時間

	private GameObject dummyCube;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {
		// The upward search sees only cubes. The forward check also includes the Stage layer, so
		// walls block the push.
		layerMask = (1 << LayerMask.NameToLayer("Cube"));
		layerMaskFurther = (1 << LayerMask.NameToLayer("Cube")) | (1 << LayerMask.NameToLayer("Stage"));
		this.state = State.Idle;

		// 判定用のダミーキューブを生成
		dummyCube = Instantiate(Resources.Load("Game/DummyCubeCollider")) as GameObject;
		if (dummyCube == null) {
			Debug.LogError( "not found DummyCubeCollider" );
		}
		// The dummy collider starts inactive and is enabled only while a slide is in progress.
		dummyCube.SetActiveRecursively(false);
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		switch (this.state) {
		case State.Idle://アイドル
			Idle();
			break;
		case State.Move://移動
			Move();
			break;
		}

	}

	/// <summary>
	/// Gizmos表示.
	/// </summary>
	private void OnDrawGizmos()
	{
	    // Rayを見てみる.
	    var distance = transform.transform.up * this.rayDistance;
		// The gizmo ray uses the same origin and length as the upward ray in DoMove.
		var pos = transform.transform.position;
		pos += transform.right * this.rayOffset.x;
		pos += transform.up * this.rayOffset.y;
		pos += transform.forward * this.rayOffset.z;
	    Gizmos.color = Color.white;
	    Gizmos.DrawRay(pos, distance);
	    // ダミーのRayを見てみる.
	    var dummyDistance = transform.transform.forward;
	    var dummyPos = transform.transform.position;
	    dummyPos += transform.transform.up * 0.5f;
	    Gizmos.color = Color.white;
	    Gizmos.DrawRay(dummyPos, dummyDistance);
	}

	/// <summary>
	/// アイドル
	/// </summary>
	private void Idle() {
	}

	/// <summary>
	/// 移動
	/// </summary>
	private void Move() {
		// The endpoints are captured on the first Update after DoMove. The Move step below then
		// runs in that same frame.
		if(movePhase == MovePhase.Start) {
			startPos = target.transform.position;
			targetPos = target.transform.position + transform.transform.forward;	// 方向そのまま
			moveCount = 0.0f;
			movePhase = MovePhase.Move;
		}
		if(movePhase == MovePhase.Move) {
			// moveCount is progress from 0 to 1. With moveTime 0.15 at 60 fps, each frame adds
			// about 0.111, so the slide takes 9 frames. The value is clamped to 1 so the cube
			// lands exactly on targetPos.
			moveCount += Time.deltaTime / moveTime;
			if(1.0f <= moveCount) {
				moveCount = 1.0f;
				movePhase = MovePhase.End;
				dummyCube.SetActiveRecursively(false);
			}
			// Linear interpolation between the captured start and target positions.
			target.transform.position = targetPos * moveCount + startPos * (1.0f - moveCount);
		}
		// The End phase is handled in the same frame it is reached, returning the gimmick to Idle.
		if(movePhase == MovePhase.End) {
			movePhase = MovePhase.Wait;
			state = State.Idle;
		}
	}

	/// <summary>
	/// ギミックの処理
	/// </summary>
	public override int DoMove() {
		int cnt = 0;
		target = null;

	    var direction = transform.transform.up;
		var pos = transform.transform.position;
		pos += transform.right * this.rayOffset.x;
		pos += transform.up * this.rayOffset.y;
		pos += transform.forward * this.rayOffset.z;
	    RaycastHit hit;
	    if (Physics.Raycast(pos, direction, out hit, rayDistance, layerMask)) {
	        // ヒットオブジェクトのCubeBaseコンポーネント取得.
	        CubeBase cubeBase = hit.collider.gameObject.GetComponent<CubeBase>();
	        if (cubeBase) {

				// ダミーのRayを飛ばして確認
	            var dummyDirection = transform.transform.forward;
	            var dummyPos = transform.transform.position;
	            dummyPos += transform.transform.up * 0.5f;
				RaycastHit dummyHit;
				// Any hit within one unit ahead at half height, whether a cube or the stage,
				// cancels the push and returns 0.
				if (Physics.Raycast(dummyPos, dummyDirection, out dummyHit, 1.0f, layerMaskFurther)) {
					// なにかヒットしていたらここで終了
					return cnt;
				}

				// 移動処理
				cnt = 1;
				state = State.Move;
				movePhase = MovePhase.Start;
				target = cubeBase;

				// SEを鳴らす
				SoundManager.PlaySE(OnGimmickSound, transform.position);

				// ダミー判定用コライダー起動＆方向に位置合わせ
				dummyCube.SetActiveRecursively(true);
				// The dummy collider is placed one unit ahead of the probe point, which is the
				// destination cell at half height.
				dummyCube.transform.position = dummyPos + dummyDirection;
	        }
	    } 
	
		return cnt;
	}

	/// <summary>
	/// 移動中の場合true
	/// </summary>
	public override bool IsMoving() {
		if (state != State.Idle) return true;
		return false;
	}
}
