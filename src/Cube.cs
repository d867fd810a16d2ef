/*
 * Drives one rolling cube as a per-frame state machine. Update recolors the cube for reverse
 * control and runs the handler for the current state, while FixedUpdate only finishes landing.
 * DoMove raycasts along the chosen direction and then picks a real roll, a faked roll or no
 * action. A roll spawns a direction prefab, and the cube copies that prefab's animated transform
 * each frame. Every roll, and Opening, ends in Ground, where a downward raycast picks a landing
 * height or a fall-out. Gravity then stays on until the cube reaches that height, where it snaps
 * into place and returns to Idle.
 */
using System;
using UnityEngine;

/// <summary>
/// 自由に移動可能な立方体クラス
/// </summary>
public class Cube : CubeBase {
	/// <summary>
	/// デフォルトの状態は、Wait。
	/// </summary>
	private enum State {
		/// <summary>
		/// 初期状態。
		/// </summary>
		Wait,
		/// <summary>
		/// 出現状態。
		/// </summary>
		Opening,
		/// <summary>
		/// 停止状態。
		/// </summary>
		Idle,
		/// <summary>
		/// 移動状態。
		/// </summary>
		Move,
		/// <summary>
		/// 移動失敗状態。
		/// </summary>
		MoveFail,
		/// <summary>
		/// 着地状態。
		/// </summary>
		Ground,
		/// <summary>
		/// 落下状態。
		/// </summary>
		Falling,
		/// <summary>
		/// 着地開始状態。
		/// </summary>
		Land,
		/// <summary>
		/// 落下中の状態。
		/// </summary>
		FallOut,
		/// <summary>
		/// 死亡状態。
		/// </summary>
		Dead,
		/// <summary>
		/// 終了状態。
		/// </summary>
		Ending
	}

	/// <summary>
	/// Played by falling() on landing when isMoveSound is set; a roll or a drop of more than half a
	/// unit sets it.
	/// </summary>
	public AudioClip MoveSound;
	
	/// <summary>
	/// 移動するためのアニメーション。
	/// </summary>
	private Animation moveAnimation;
	/// <summary>
	/// 再生中のアニメーションインスタンスを現わす。
	/// </summary>
	private GameObject moveAnimationInstance;

	/// <summary>
	/// Prefabs holding the roll animation for each direction; DoMove spawns one at the cube's
	/// position, and move() follows its animated child.
	/// </summary>
	[SerializeField] private GameObject moveSucceedNorth;
	[SerializeField] private GameObject moveSucceedEast;
	[SerializeField] private GameObject moveSucceedSouth;
	[SerializeField] private GameObject moveSucceedWest;
	/// <summary>
	/// Used in place of the succeed prefabs when isCanMove asks for a faked move.
	/// </summary>
	[SerializeField] private GameObject moveFailNorth;
	[SerializeField] private GameObject moveFailEast;
	[SerializeField] private GameObject moveFailSouth;
	[SerializeField] private GameObject moveFailWest;
	/// <summary>
	/// Cleared while a roll animation plays and set again when it ends; DoMove refuses input while
	/// it is false.
	/// </summary>
	private bool isCanControl;
	private State state;
	/// <summary>
	/// Pose at the start of the animation; move() and moveFail() apply the prefab's local offsets
	/// on top of it.
	/// </summary>
	private Vector3 startPos;
	private Quaternion startRot;
	private float moveCount;
	private Vector3 movePos;
	private Vector3 moveAxis;
	private float moveAngle;
	/// <summary>
	/// Set by DoMove and by isGround for drops over 0.5, cleared at the start of DoMove and by
	/// CheckGround; falling() reads it to decide on the landing sound.
	/// </summary>
	private bool isMoveSound;
	/// <summary>
	/// Target computed by isGround: the current x and z, with y lowered so the cube rests on the
	/// stage or on the cubes stacked on it.
	/// </summary>
	private Vector3 landingPosition;
	private Vector3 landingBeginPosition;
	private Transform thisTransform;
	/// <summary>
	/// Original material color, restored in Update whenever reverse control is off.
	/// </summary>
	private Color stockColor;
	private Material cubeMaterial;
	/// <summary>
	/// 足元にステージが存在するか、を確認するレイの長さ
	/// </summary>
	/// <remarks>無限で問題ない</remarks>
	private float checkDistance = float.PositiveInfinity;
	/// <summary>
	/// 方向が逆転しているときの見た目の色、状態
	/// </summary>
	private Color changeColor = new Color(0.3f, 0.3f, 0.3f);
	/// <summary>
	/// Seconds spent in FallOut; reset when ground() finds no stage.
	/// </summary>
	private float tempTimer;

	/// <summary>
	/// Raises the cube by openingHeightOffset so that the first Ground check after Opening drops it
	/// onto the stage. The default direction locks are cloned, so later changes leave the
	/// serialized settings untouched.
	/// </summary>
	private void Awake() {
		currentLockedDirection = defaultLockedDirection.Clone();
		state = State.Wait;
		isCanControl = true;
		IsHangup = false;
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + openingHeightOffset, base.transform.position.z);
		thisTransform = base.transform;
		this.UpdateOptions();
		
		// 方向逆転状態の表現素材
		cubeMaterial = base.GetComponentInChildren<Renderer>().material;
		if(cubeMaterial == null)
			Debug.LogError(this.transform.name + " : キューブのマテリアルが見つかりません。");
		stockColor = cubeMaterial.color;
	}

	/// <summary>
	/// Color is reapplied every frame from IsReverseControl, so a change to the flag shows on the
	/// next frame. Wait and Land do nothing here; Land is finished in FixedUpdate.
	/// </summary>
	private void Update() {
			if(IsReverseControl)
				cubeMaterial.color = changeColor;
			else
				cubeMaterial.color = stockColor;
			
			// These are separate ifs, not else-ifs: when a handler changes the state, the later
			// checks run the new state in the same frame, for example Move, then Ground, then
			// Falling.
			if(state == State.Opening)
				Opening();
			if(state == State.Idle)
				idle();
			if(state == State.Move)
				move();
			if(state == State.MoveFail)
				moveFail();
			if(state == State.Ground)
				ground();
			if(state == State.Falling)
				falling();
			if(state == State.FallOut)
				fallOut();
			if(state == State.Dead)
				dead();
			if(state == State.Ending)
				Ending();
		}
	
	/// <summary>
	/// Land becomes Idle on the next physics step, after falling() has made the rigidbody
	/// kinematic.
	/// </summary>
	private void FixedUpdate() {
		if(state == State.Land)
			land();
	}

	/// <summary>
	/// キューブを、指定された方向へ、転がすことを試みる。
	/// </summary>
	/// <returns>転がされた（もしくは、転がれない状況下なので、起き上がった）場合は 1。それから先が壁の場合は 0。</returns>
	/// <param name="worldDirection">方向。</param>
	public override int DoMove(Compass.WorldDirection worldDirection) {
		// Any state but Idle, including Wait, Dead and FallOut, blocks a new roll.
		if(IsMoving())
			return 0;
		
		Compass.WorldDirection usDirection = worldDirection;
		// A reverse-controlled cube rolls the opposite way, and the flipped direction is used for
		// both the checks and the animation.
		if(IsReverseControl)
			usDirection = Compass.ToCounterDirection(worldDirection);
		
		isMoveSound = false;
		bool isMoveFake = false;
		// isCanMove fills isMoveFake even when it returns false. A false isCanControl skips that
		// call, so isMoveFake stays false and nothing plays.
		if( !isCanControl || !isCanMove(usDirection, out isMoveFake) ) {
			// キューブが移動したように視認を偽装する。
			
			if(isMoveFake) {
				isCanControl = false;
				state = State.MoveFail;
				isMoveSound = true;
				
				switch(usDirection) {
					case Compass.WorldDirection.East:
						moveAnimationInstance = Instantiate(moveFailEast, thisTransform.position, Quaternion.identity) as GameObject;
						break;
					case Compass.WorldDirection.West:
						moveAnimationInstance = Instantiate(moveFailWest, thisTransform.position, Quaternion.identity) as GameObject;
						break;
					case Compass.WorldDirection.South:
						moveAnimationInstance = Instantiate(moveFailSouth, thisTransform.position, Quaternion.identity) as GameObject;
						break;
					case Compass.WorldDirection.North:
						moveAnimationInstance = Instantiate(moveFailNorth, thisTransform.position, Quaternion.identity) as GameObject;
						break;
				}
				
				startPos = thisTransform.position;
				startRot = thisTransform.rotation;
				moveAnimation = moveAnimationInstance.GetComponentInChildren<Animation>();
				moveAnimation.Play( moveAnimation.clip.name );
				// Speed is clip length over moveTime, so the clip lasts moveTime seconds: a 0.5 s
				// clip with moveTime 0.17 plays at about 2.94.
				moveAnimation[ moveAnimation.clip.name ].speed = moveAnimation[ moveAnimation.clip.name ].length / moveTime;
			}
			
			// Both a faked roll and a plain refusal report 0, so CubeManager does not count this
			// cube as moved.
			return 0;
		}
		
		// キューブが移動する場合。
		isCanControl = false;
		state = State.Move;
		isMoveSound = true;
		
		switch(usDirection) {
			case Compass.WorldDirection.East:
				moveAnimationInstance = Instantiate(moveSucceedEast, thisTransform.position, Quaternion.identity) as GameObject;
				break;
			case Compass.WorldDirection.West:
				moveAnimationInstance = Instantiate(moveSucceedWest, thisTransform.position, Quaternion.identity) as GameObject;
				break;
			case Compass.WorldDirection.South:
				moveAnimationInstance = Instantiate(moveSucceedSouth, thisTransform.position, Quaternion.identity) as GameObject;
				break;
			case Compass.WorldDirection.North:
				moveAnimationInstance = Instantiate(moveSucceedNorth, thisTransform.position, Quaternion.identity) as GameObject;
				break;
		}
		
		startPos = thisTransform.position;
		startRot = thisTransform.rotation;
		moveAnimation = moveAnimationInstance.GetComponentInChildren<Animation>();
		moveAnimation.Play( moveAnimation.clip.name );
		moveAnimation[ moveAnimation.clip.name ].speed = moveAnimation[ moveAnimation.clip.name ].length / moveTime;
		
		return 1;
	}

	public override void Opening() {
		// Leaving Wait goes straight to Ground, whose check drops the raised cube to its landing
		// height.
		state = State.Ground;
	}
	
	public override void Ending() {

	}
	
	/// <summary>
	/// キューブが移動中（＊）否か
	/// </summary>
	/// <returns><c>true</c>, if moving was ised, <c>false</c> otherwise.</returns>
	/// <remarks>＊：移動したつもりになって着地を失敗するケースを含む。</remarks>
	public override bool IsMoving() {
		return (state != State.Idle);
	}
	
	/// <summary>
	/// 落下により死亡状態にあるか否か。
	/// </summary>
	/// <returns><c>true</c>, if dead was ised, <c>false</c> otherwise.</returns>
	public override bool IsDead() {
		return (state == State.Dead);
	}
	
	/// <summary>
	/// 上にキューブが乗っているか否かを調べる。
	/// </summary>
	public override void CheckObstacle() {
		// Re-evaluated from scratch on each call. A hit on the Cube layer within one unit above
		// marks the cube as hung up, and IsLockedDirection then reports every direction as locked.
		IsHangup = false;
		const float length = 1f;
		Debug.DrawRay(thisTransform.position, Compass.GetDirectionSky() * length, Color.yellow);
		int mask = 1 << LayerMask.NameToLayer("Cube");
		RaycastHit hit;
		
		// 当たり判定の際には、タグによるレイヤー分けをしていないのは、エディタ上での手間を軽減するため。
		if(Physics.Raycast(thisTransform.position, Compass.GetDirectionSky(), out hit, length, mask)) {
			IsHangup = true;
		}
	}
	
	public override void CheckGround() {
		// Forces a new ground check on the next Update and drops any pending landing sound.
		state = State.Ground;
		isMoveSound = false;
	}
	
	public override void Hide() {
		base.GetComponentInChildren<Renderer>().enabled = false;
	}

	public override void SetActive(bool flag) {
		base.gameObject.SetActiveRecursively(flag);
	}
	
	public override void UpdateOptions() {
		// moveTime sets the animation speed only at the next DoMove; a roll in progress keeps its
		// speed.
		this.moveTime = UserData.Option().CubeMoveTime;
	}
	
	private void idle() {}
	
	private void move() {
		// The spawned prefab sits at startPos with identity rotation, so its animated child's
		// local pose is the offset to apply to the cube's starting pose.
		thisTransform.rotation = moveAnimation.transform.localRotation * startRot;
		thisTransform.position = moveAnimation.transform.localPosition + startPos;
		thisTransform.localScale = moveAnimation.transform.localScale;
		
		if(!moveAnimation.isPlaying) {
			Destroy(moveAnimationInstance);
			moveAnimationInstance = null;
			moveAnimation = null;
			isCanControl = true;
			// Direction locks set through SetLockedDirection last only until a real roll
			// completes; moveFail keeps them.
			currentLockedDirection = defaultLockedDirection.Clone();
			state = State.Ground;
		}
	}

	private void moveFail() {
		thisTransform.rotation = moveAnimation.transform.localRotation * startRot;
		thisTransform.position = moveAnimation.transform.localPosition + startPos;
		thisTransform.localScale = moveAnimation.transform.localScale;
		
		if(!moveAnimation.isPlaying) {
			Destroy(moveAnimationInstance);
			moveAnimationInstance = null;
			moveAnimation = null;
			isCanControl = true;
			state = State.Ground;
		}
	}
	
	private void ground() {
		// Gravity is enabled in both branches. With a stage below, the cube falls until falling()
		// catches it; without one, it falls freely until fallOut() declares it dead.
		if( isGround() ) {
			state = State.Falling;
			setGravity(true);
		} else {
			state = State.FallOut;
			tempTimer = 0f;
			setGravity(true);
		}
	}
	
	/// <summary>
	/// Off means kinematic, so the cube ignores physics and moves only when its transform is set.
	/// </summary>
	private void setGravity(bool isGravity) {
		if(isGravity) {
			thisTransform.rigidbody.useGravity = true;
			thisTransform.rigidbody.isKinematic = false;
		} else {
			thisTransform.rigidbody.useGravity = false;
			thisTransform.rigidbody.isKinematic = true;
		}
	}
	
	private bool isGround() {
		bool hitStage = false;
		float distance = checkDistance;
		Vector3 direcction = Compass.GetDirectionGround();
		RaycastHit[] hits;
		int mask = 1 << LayerMask.NameToLayer("Cube") | 1 << LayerMask.NameToLayer("Stage");
		// 当たり判定の際には、タグによるレイヤー分けをしていないのは、エディタ上での手間を軽減するため。
		hits = Physics.RaycastAll(thisTransform.position, direcction, distance, mask);
		// RaycastAll gives hits in no guaranteed order, so they are sorted nearest first to count
		// the cubes above the first stage hit.
		System.Array.Sort(hits, compareHits);
		Debug.DrawRay(thisTransform.position, direcction * distance, Color.white);
		int hitCubeNum = 0;
		foreach(RaycastHit hit in hits) {
			if(hit.transform.tag == "Stage") {
				hitStage = true;
				// Each cube between this one and the stage takes one side length. With OneSide 1,
				// a stage surface at 3.5 and one cube between, usDistance is 3.5 - 0.5 - 1 = 2, so
				// the cube lands two units lower, on top of that cube.
				float usDistance = hit.distance - OneSide / 2f - hitCubeNum * OneSide;
				landingPosition.Set(thisTransform.position.x, thisTransform.position.y - usDistance, thisTransform.position.z);
				// Only drops longer than half a unit earn the landing sound.
				if(0.5f < usDistance)
					isMoveSound = true;
				break;
			}
			hitCubeNum += 1;
		}
		
		// Returns false when only cubes, or nothing, lie below; landingPosition is then left
		// unchanged.
		return hitStage;
	}
	
	private void falling() {
		// Compares only y; the cube snaps to the exact landing point to remove any overshoot from
		// the last physics step.
		if(thisTransform.position.y <= landingPosition.y) {
			setGravity(false);
			thisTransform.position = landingPosition;
			state = State.Land;
			
			if(isMoveSound)
				SoundManager.PlaySE(MoveSound, thisTransform.position);
		}
	}
	
	private void land() {
		state = State.Idle;
	}
	
	private void fallOut() {
		tempTimer += Time.deltaTime;
		// After 1.5 seconds of free fall the cube counts as dead for CubeManager.IsDead.
		if(1.5f <= tempTimer) {
			state = State.Dead;
			Debug.Log("Fall Out : " + this.name);
		}
	}
	
	private void dead() {}

	/// <summary>
	/// 指定された方向へ、キューブが移動可能か否を調べる。
	/// </summary>
	/// <returns><c>true</c>, 移動可能であるなら。</returns>
	/// <param name="worldDirection">World direction.</param>
	/// <param name="isMoveFake">移動したように見せかけるか否か。</param>
	private bool isCanMove(Compass.WorldDirection worldDirection, out bool isMoveFake) {
		isMoveFake = false;
		// A locked or hung-up cube refuses without a faked roll.
		if(IsLocked || IsLockedDirection(worldDirection))
			return false;
		
		bool isMove = true;
		float distance = checkDistance;
		Vector3 direcction = Compass.GetDirection(worldDirection);
		RaycastHit[] hits;
		int mask = 1 << LayerMask.NameToLayer("Cube") | 1 << LayerMask.NameToLayer("Stage");
		// 当たり判定の際には、タグによるレイヤー分けをしていないのは、エディタ上での手間を軽減するため。
		hits = Physics.RaycastAll(thisTransform.position, direcction, distance, mask);
		System.Array.Sort(hits, compareHits);
		Debug.DrawRay(thisTransform.position, direcction * distance, Color.white);

		// hitCubeNum counts the cubes passed before the first hit that stops the scan. Those cubes
		// are taken to roll along, so the blocking distance grows by one cell for each.
		int hitCubeNum = 0;
		CubeBase cubeBase = null;
		bool isHitJudge = false;
		bool isReverseControl = false;
		bool isDirectionBlock = false;
		float grandDistance = 0f;
		
		foreach(RaycastHit hit in hits) {
			isHitJudge = false;
			isReverseControl = false;
			
			if(hitCubeNum == 0) { // 確実にステージ（とも限らない）であれば、必ずhitCubeNumは0になっている
				grandDistance = hit.distance;
			}
			
			if( hit.transform.tag == "Stage" ) {
				isHitJudge = true;
			} else { // 一見、ステージ以外のものがあたれば停止するように見えるが、キューブ以外を対象に
				// わざわざオペレータ(in || is)によって分岐させているのは、
				// 将来ステージにアクションのある壁(動くオブジェクトに乗ったり、クリアしたり)が追加され
				// た時に、それをヒットさせるためにこうした。
				
				cubeBase = hit.transform.GetComponent<CubeBase>();
				if(cubeBase) {
					// A cube with the opposite reverse flag rolls the other way, so it is treated
					// as an obstacle; a cube locked in this direction, including a hung-up one,
					// also blocks.
					if(IsReverseControl != cubeBase.IsReverseControl) {
						isHitJudge = true;
						isReverseControl = true;
					}
					
					isDirectionBlock = cubeBase.IsLockedDirection(worldDirection);
					if(isDirectionBlock) {
						isHitJudge = true;
					}
				}
			}
			
			if( isHitJudge ) {
				// With OneSide 1, an obstacle touching the chain of hitCubeNum cubes sits at
				// hitCubeNum once half a side is removed. For example, with one free cube and then
				// a wall surface at 1.5: 1.5 - 0.5 = 1 equals hitCubeNum 1, so the roll is
				// refused.
				float hitDistance = hit.distance;
				float playRange = 0.1f; // 機械の衝突による誤差と判断して良いと思われる範囲
				float judgeMin = hitCubeNum - playRange;
				float judgeMax = hitCubeNum + playRange;
				
				hitDistance -= OneSide / 2f;
				grandDistance -= OneSide / 2f;
				
				if(judgeMin <= hitDistance && hitDistance <= judgeMax)
					isMove = false;

				// An opposite-reverse cube exactly one free cell beyond the chain would meet this
				// one in the middle, so the roll is refused but shown as faked. With no cubes
				// between and its surface at 1.5, the gap is 1.0 - 0 = 1.
				if(isReverseControl && 1f - playRange <= hitDistance - hitCubeNum && hitDistance - hitCubeNum <= 1f + playRange) {
					// 実は誰とも接していないのに、他のキューブの端と接している位置で視認を誤魔化した動作にしない
					if(hitCubeNum == 0 && !isDirectionBlock) {
						isMove = false;
						isMoveFake = true;
					}
					// 理論的に接しているのに、１cm以下の誤差で計算が合わず、そこだけ移動してしまうケースを防止する
					else if(-playRange <= grandDistance && grandDistance <= playRange) {
						isMove = false;
						isMoveFake = true;
					}
				}
				
				// Only the nearest stopping hit matters; with none, isMove stays true and the cube
				// rolls.
				break;
			}

			hitCubeNum += 1;
		}
		
		return isMove;
	}

	/// <summary>
	/// Raycastで当たったオブジェクトの距離でのソートに使用する
	/// </summary>
	/// <returns>The hits.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	private int compareHits(RaycastHit x, RaycastHit y) {
		// Ascending by distance, nearest first.
		return x.distance.CompareTo(y.distance);
	}
}
