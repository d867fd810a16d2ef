/*
 * Flips a cube's reverse-control flag when the cube arrives on the gimmick. DoMove casts an upward
 * ray from the offset point. A cube that differs from prevCube has IsReverseControl toggled, plays
 * the sound at volume 0.3, and puts the gimmick in Move until the next Update. The spot must
 * become empty before the same cube can trigger it again.
 */
using UnityEngine;

/// <summary>
/// 逆転ギミック
/// </summary>
public class ReverseGimmick : GimmickBase {

    /// <summary>ON SE</summary>
    public AudioClip OnGimmickSound;

	/// <summary>ステート.</summary>
	private enum State {
		/// <summary>アイドル状態.</summary>
		Idle,
		/// <summary>移動.</summary>
		Move,
	}

	private State state;		// ギミック状態
	private CubeBase curtCube;
	private CubeBase prevCube;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {
		layerMask = (1 << LayerMask.NameToLayer("Cube"));
		state = State.Idle;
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
	/// Gizmo表示.
	/// </summary>
	private void OnDrawGizmos() {

		// Draws an editor-only icon at the gimmick position, followed by the same upward ray
		// DoMove uses.
		Gizmos.DrawIcon( this.transform.position, "reverse.psd" );

	    // Rayを見てみる.
		Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	    var distance = transform.transform.up * this.rayDistance;
		var pos = transform.transform.position;
		pos += transform.transform.right * this.rayOffset.x;
		pos += transform.transform.up * this.rayOffset.y;
		pos += transform.transform.forward * this.rayOffset.z;
	    Gizmos.DrawRay(pos, distance);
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
	/// ギミックの処理
	/// </summary>
	public override int DoMove()
	{
		int cnt = 0;

		var direction = transform.transform.up;
		var pos = transform.transform.position;
		pos += transform.transform.right * this.rayOffset.x;
		pos += transform.transform.up * this.rayOffset.y;
		pos += transform.transform.forward * this.rayOffset.z;
		RaycastHit hit;
		if (Physics.Raycast(pos, direction, out hit, rayDistance, layerMask))
		{
			// ヒットオブジェクトのCubeBaseコンポーネント取得.
			CubeBase cubeBase = hit.collider.gameObject.GetComponent<CubeBase>();
			if( cubeBase )
			{
                this.curtCube = cubeBase;
                // A cube that stays on the spot is not flipped again on later calls.
                if(this.curtCube != this.prevCube)
                {
                    cnt = 1;
                    this.prevCube = cubeBase;
                    // The flag is toggled rather than set, so a cube that crosses the gimmick on
                    // two separate visits returns to its original control.
                    cubeBase.IsReverseControl = !(cubeBase.IsReverseControl);

                    // SEを鳴らす
                    SoundManager.PlaySE(OnGimmickSound, transform.position, 0.3f);

                    state = State.Move;
                }
			}
		}
        else
        {
            // An empty spot clears the tracking, so the next cube to arrive, even the same one,
            // triggers the flip.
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
