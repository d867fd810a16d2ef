/*
 * Restricts which directions a cube may take, based on the gimmick's own facing.
 * setLockedDirection rebuilds the LockedDirection flags. It locks all four, then unlocks the
 * facing direction, snapped to one of four compass directions, and also its opposite when
 * isBidirectional is set. DoMove casts an upward ray, and a cube different from the last one seen
 * receives the flags through SetLockedDirection. prevCube makes each arriving cube receive the
 * restriction once, until the spot becomes empty. The Move state lasts only until the next Update.
 */
using UnityEngine;

/// <summary>
/// 方向転換制限ギミックの動作定義
/// </summary>
public class DirectionsLockedGimmick : GimmickBase {

    /// <summary>両方行き来できるタイプ.</summary>
    [SerializeField]
    private bool isBidirectional;

    /// <summary>キューブの制限する方向.</summary>
    [SerializeField]
    private LockedDirection lockedDirection;

    /// <summary>ステート.</summary>
    private enum State {
        /// <summary>アイドル状態.</summary>
        Idle,
        /// <summary>移動.</summary>
        Move,
    }

    private State state;        // ギミック状態

    /// <summary>
    /// curtCube is the cube found on the spot by the latest ray. prevCube is the last cube that was
    /// given the restriction.
    /// </summary>
    private CubeBase curtCube;
    private CubeBase prevCube;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {
		layerMask = (1 << LayerMask.NameToLayer("Cube"));
		state = State.Idle;
        // The flags are computed once here, so rotating the gimmick at runtime does not change
        // them.
        this.setLockedDirection();
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		switch (state) {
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
	private void OnDrawGizmos() {

	    // Rayを見てみる.
		Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	    var distance = transform.transform.up * this.rayDistance;
		var pos = transform.transform.position;
		pos += transform.transform.right * this.rayOffset.x;
		pos += transform.transform.up * this.rayOffset.y;
		pos += transform.transform.forward * this.rayOffset.z;
	    Gizmos.DrawRay(pos, distance);

        // The flags are recomputed in the gizmo pass, so the editor arrows follow the current
        // rotation. A blue arrow, 0.5 long and raised 0.1, is drawn for each unlocked direction.
        this.setLockedDirection();
        Vector3 lockRay;
        var arrowOffset = new Vector3(0, 0.1f, 0);
        Gizmos.color = Color.blue;
        if (this.lockedDirection.IsLockedDirectionNorth() == false)
        {
            lockRay = Compass.GetDirectionNorth() * 0.5f;
            Gizmos.DrawRay(this.transform.transform.position + arrowOffset, lockRay);
        }
        if (this.lockedDirection.IsLockedDirectionEast() == false)
        {
            lockRay = Compass.GetDirectionEast() * 0.5f;
            Gizmos.DrawRay(this.transform.transform.position + arrowOffset, lockRay);
        }
        if (this.lockedDirection.IsLockedDirectionSouth() == false)
        {
            lockRay = Compass.GetDirectionSouth() * 0.5f;
            Gizmos.DrawRay(this.transform.transform.position + arrowOffset, lockRay);
        }
        if (this.lockedDirection.IsLockedDirectionWest() == false)
        {
            lockRay = Compass.GetDirectionWest() * 0.5f;
            Gizmos.DrawRay(this.transform.transform.position + arrowOffset, lockRay);
        }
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
		// Move only returns to Idle, so IsMoving is true from DoMove until the next Update.
		state = State.Idle;
	}

    /// <summary>
    /// キューブの行ってほしくない方向を、ギミックの向きで決める。
    /// 行ってほしくない方向は lockedDirection で定義。
    /// isBidirectional を true にすると、逆も行っては欲しくない方向になる。
    /// ギミックの向きは 北、東、南、西 の 四方向。
    /// </summary>
    private void setLockedDirection() {
        // 全て行ってほしくない設定にしておく.
        this.lockedDirection.North = true;
        this.lockedDirection.South = true;
        this.lockedDirection.West = true;
        this.lockedDirection.East = true;

        // ギミックの向きによって、行っていい方向を設定.
        switch (Compass.ToDirections4(transform.transform.forward, 45f))
        {
            // Example: facing east with isBidirectional set leaves East and West unlocked and
            // North and South locked. In the default case, an error is logged and all four
            // directions stay locked.
            case Compass.WorldDirection.North:
                this.lockedDirection.North = false;
                if (isBidirectional == true)
                {
                    this.lockedDirection.South = false;
                }
                break;
            case Compass.WorldDirection.East:
                this.lockedDirection.East = false;
                if (isBidirectional == true)
                {
                    this.lockedDirection.West = false;
                }
                break;
            case Compass.WorldDirection.South:
                this.lockedDirection.South = false;
                if (isBidirectional == true)
                {
                    this.lockedDirection.North = false;
                }
                break;
            case Compass.WorldDirection.West:
                this.lockedDirection.West = false;
                if (isBidirectional == true)
                {
                    this.lockedDirection.East = false;
                }
                break;
            default:
                Debug.LogError(this.transform.name + "ギミックの方向が不正です。");
                break;
        }
    }

	/// <summary>
	/// ギミックの処理
	/// </summary>
	public override int DoMove()
    {
		int cnt = 0;

		var direction = transform.transform.up;
		var pos = transform.transform.position;
		pos += transform.right * this.rayOffset.x;
		pos += transform.up * this.rayOffset.y;
		pos += transform.forward * this.rayOffset.z;
		RaycastHit hit;
		if (Physics.Raycast(pos, direction, out hit, rayDistance, layerMask))
        {
			// ヒットオブジェクトのCubeBaseコンポーネント取得.
			CubeBase cubeBase = hit.collider.gameObject.GetComponent<CubeBase>();
			if (cubeBase) {

				// 行ってほしくない方向を教えてあげる
                this.curtCube = cubeBase;
                // A cube that stays on the spot across calls is skipped, and DoMove returns 0 for
                // it.
                if(this.curtCube != this.prevCube)
                {
                    this.prevCube = cubeBase;

					// ここでキューブに制限を渡す.
					cubeBase.SetLockedDirection(this.lockedDirection);

                    // DoMove returns 1 only when a new cube was given the restriction.
                    cnt = 1;
                    state = State.Move;
                }
			}
		}
        else
        {
            // An empty spot clears the tracking, so the same cube returning later is restricted
            // again.
            this.curtCube = null;
            this.prevCube = null;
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
