/*
 * Swaps cubes between two spots, A and B. DoMove probes each spot with an upward ray, and a newly
 * arrived cube on either spot starts a teleport. Update then runs start, which moves the cubes
 * 100000 units down, spawns effects, plays the sound and schedules finish after teleportationTime
 * through Invoke. finish places each cube half a unit above the opposite spot. It then swaps the
 * Target records, so the arriving cube counts as already seen at its new spot and is not sent
 * straight back. IsMoving is true from DoMove until finish runs.
 */
using UnityEngine;

/// <summary>
/// ターゲットクラス
/// </summary>
[System.Serializable]
public class Target {
	public GameObject	Spot;		// スポット
	/// <summary>
	/// CurtCube is the cube on the spot by the latest probe. PrevCube is the cube that last
	/// triggered a teleport there.
	/// </summary>
	public CubeBase		CurtCube;	// 現在のキューブ
	public CubeBase		PrevCube;	// 前のキューブ
}

/// <summary>
/// テレポーテーションギミック
/// </summary>
public class TeleportationGimmick : GimmickBase {

	[SerializeField]
	private AudioClip onGimmickSound;

	public Target		TargetA;	// ターゲットA

	public Target		TargetB;	// ターゲットB
	
	private enum  State {
		Idle,		// アイドル状態
		Move,		// 移動
		Start,		// テレポート開始
		Finish,		// テレポート終了
	};

	// エフェクトプレハブ
	[SerializeField]
	private GameObject effectPrefab;
	private GameObject flashEffectPrefab;
	private GameObject eraseEffectPrefab;

	private State state;		// ギミック状態
	/// <summary>
	/// The number of seconds between the cubes vanishing in start and reappearing in finish.
	/// </summary>
	private float teleportationTime = 0.23f;		// テレポート時間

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
		if(state == State.Start) {//テレポート開始
			start();
		}
		if (state == State.Finish) {//テレポート終了
			finish();
		}
	}

	/// <summary>
	/// Gizmo表示.
	/// </summary>
	private void OnDrawGizmos() {
		Gizmos.color = Color.white;
		Gizmos.DrawIcon(TargetA.Spot.transform.position, "teleportSpotA.psd");
	    var distance = TargetA.Spot.transform.up * this.rayDistance;
		var pos = TargetA.Spot.transform.position;
		pos += TargetA.Spot.transform.right * this.rayOffset.x;
		pos += TargetA.Spot.transform.up * this.rayOffset.y;
		pos += TargetA.Spot.transform.forward * this.rayOffset.z;
	    Gizmos.DrawRay(pos, distance);

		Gizmos.DrawIcon(TargetB.Spot.transform.position, "teleportSpotB.psd");
		distance = TargetB.Spot.transform.up * this.rayDistance;
		var pos2 = TargetB.Spot.transform.position;
		pos2 += TargetB.Spot.transform.right * this.rayOffset.x;
		pos2 += TargetB.Spot.transform.up * this.rayOffset.y;
		pos2 += TargetB.Spot.transform.forward * this.rayOffset.z;
		Gizmos.DrawRay(pos2, distance);

		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(TargetA.Spot.transform.position, TargetB.Spot.transform.position);
	}

	/// <summary>
	/// テレポート開始
	/// </summary>
	private void start() {
		// The state is set to Move first, so Update calls start only once per teleport.
		state = State.Move;

		// パーティクル表示
		if (TargetA.CurtCube) {
			// Dropping the cube 100000 units on y, with x and z kept, takes it out of view and out
			// of the spot rays during the wait.
			TargetA.CurtCube.transform.position = new Vector3(TargetA.CurtCube.transform.position.x, TargetA.CurtCube.transform.position.y - 100000f, TargetA.CurtCube.transform.position.z);
            GameObject.Instantiate(effectPrefab, TargetA.Spot.transform.position + Vector3.up * 0.5f, Quaternion.identity);
		}
		if (TargetB.CurtCube) {
			TargetB.CurtCube.transform.position = new Vector3(TargetB.CurtCube.transform.position.x, TargetB.CurtCube.transform.position.y - 100000f, TargetB.CurtCube.transform.position.z);
            GameObject.Instantiate(effectPrefab, TargetB.Spot.transform.position + Vector3.up * 0.5f, Quaternion.identity);
		}

		// SEを鳴らす
        SoundManager.PlaySE(onGimmickSound, transform.position);

        // Invoke looks up the method by its name string, so renaming finish stops it from being
        // called.
        Invoke("finish", teleportationTime);
	}

	/// <summary>
	/// テレポート終了
	/// </summary>
	private void finish() {
		state = State.Idle;

		// プレイヤーを次のスポットへ
		if (TargetA.CurtCube) {
			// Both moves use the references captured before the swap below, so the cubes on A and
			// B exchange places at once. If only one spot is occupied, that cube just moves
			// across.
			TargetA.CurtCube.transform.position = TargetB.Spot.transform.position + TargetB.Spot.transform.up * 0.5f;
            GameObject.Instantiate(effectPrefab, TargetB.Spot.transform.position + TargetB.Spot.transform.up * 0.5f, Quaternion.identity);
		}
		if (TargetB.CurtCube) {
			TargetB.CurtCube.transform.position = TargetA.Spot.transform.position + TargetA.Spot.transform.up * 0.5f;
            GameObject.Instantiate(effectPrefab, TargetA.Spot.transform.position + TargetA.Spot.transform.up * 0.5f, Quaternion.identity);
		}
		
		// Swapping the records makes each cube the known PrevCube of the spot it arrived at, so
		// the next probe of that spot does not trigger another teleport.
		var tempCube = TargetA.CurtCube;
		var tempBlock = TargetA.PrevCube;
		TargetA.CurtCube = TargetB.CurtCube;
		TargetA.PrevCube = TargetB.PrevCube;
		TargetB.CurtCube = tempCube;
		TargetB.PrevCube = tempBlock;
	}

	/// <summary>
	/// テレポート判定
	/// </summary>
	private bool isTeleportation(Target target) {
		bool isComp = false;
		var direction = target.Spot.transform.up;
		var pos = target.Spot.transform.position;
		pos += target.Spot.transform.right * this.rayOffset.x;
		pos += target.Spot.transform.up * this.rayOffset.y;
		pos += target.Spot.transform.forward * this.rayOffset.z;
		RaycastHit hit;
		if (Physics.Raycast(pos, direction, out hit, rayDistance, layerMask)) {//レイがキューブに当たったら
			// ヒットオブジェクトのCubeBaseコンポーネント取得
			CubeBase cubeBase = hit.collider.gameObject.GetComponent<CubeBase>();
			if (cubeBase) {
				target.CurtCube = cubeBase;
				// A cube that remains on the spot does not trigger again.
				if (target.CurtCube != target.PrevCube) {
					target.PrevCube = cubeBase;
					isComp = true;
				}
			}
		}
		else {
			// An empty spot clears both records, so the next cube to arrive triggers a teleport.
			target.CurtCube = null;
			target.PrevCube = null;
		}
		return isComp;
	}

	/// <summary>
	/// ギミックの処理
	/// </summary>
	public override int DoMove()
	{
		int count = 0;

		// Both spots are probed before the OR. That way the records of spot B update even when A
		// already triggered, which a short-circuit OR on the calls would skip.
		bool isTeleportationA = isTeleportation(TargetA);
		bool isTeleportationB = isTeleportation(TargetB);
		if (
			isTeleportationA ||
			isTeleportationB
		) {
			state = State.Start;
			count = 1;
		}
		return count;
	}

	/// <summary>
	/// 移動中の場合true
	/// </summary>
	public override bool IsMoving() {
		if (state != State.Idle) return true;
		return false;
	}
}
