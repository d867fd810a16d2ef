using UnityEngine;

/// <summary>
/// 自由に移動可能な立方体を制御するクラス
/// </summary>
public abstract class CubeBase : MonoBehaviour {
	/// <summary>
	/// 立方体の種類を示す。
	/// </summary>
	public enum Type {
		/// <summary>
		/// この値は使用しません。未指定を現わす。
		/// </summary>
		None,
		/// <summary>
		/// 移動量が「+1」になる。このキューブを、ゴールまで移動させなければならない。
		/// </summary>
		Advance,
		/// <summary>
		/// 移動量が「0」になる。道を塞ぐだけ。
		/// </summary>
		Hinder
	}

	/// <summary>
	/// 立方体の種別。
	/// </summary>
	[SerializeField] protected Type cubeType;
	/// <summary>
	/// キューブの１辺の長さ。
	/// </summary>
	protected float oneSide = 1f;
	/// <summary>
	/// 登場時に上昇する高さ。
	/// </summary>
	[SerializeField] protected int openingHeightOffset = 20;

	/// <summary>
	/// 移動を封じる(true)か否か。
	/// </summary>
	[SerializeField] protected bool isLocked;
	/// <summary>
	/// 向きによって移動を封じる設定。
	/// </summary>
	[SerializeField] protected LockedDirection defaultLockedDirection;
	/// <summary>
	/// 向きによって移動を封じる、現在の設定。
	/// </summary>
	protected LockedDirection currentLockedDirection;
	/// <summary>
	/// 移動時間。
	/// </summary>
	protected float moveTime = 0.17f;
	/// <summary>
	/// 上にキューブが乗っている(true)か否かを現わす。
	/// </summary>
	protected bool isHangup;
	/// <summary>
	/// 方向逆転状態（true）か否かを現わす。
	/// </summary>
	[SerializeField] protected bool isReverseControl;

	public float OneSide {
		get {return oneSide;}
	}
	
	public Type CubeType {
		get {return cubeType;}
	}

	public bool IsLocked {
		get {return isLocked;}
		set {isLocked = value;}
	}
	
	public bool IsHangup {
		get {return isHangup;}
		set {isHangup = value;}
	}
	
	public bool IsReverseControl {
		get {return isReverseControl;}
		set {isReverseControl = value;}
	}

	/// <summary>
	/// 立方体の移動制限を設定する。
	/// </summary>
	/// <param name="lockedDirection">移動制限。</param>
	public void SetLockedDirection( LockedDirection lockedDirection ) {
		// Stored as a copy so later changes to the current locks never alter the caller's object
		// or the serialized default.
		currentLockedDirection = lockedDirection.Clone();
	}

	/// <summary>
	/// 現在の移動制限状態を参照する。
	/// </summary>
	/// <returns><c>true</c>, if locked direction was ised, <c>false</c> otherwise.</returns>
	/// <param name="worldDirection">World direction.</param>
	public bool IsLockedDirection(Compass.WorldDirection worldDirection) {
		// キューブの上にキューブが乗っているか否かで移動不可に。
		if(IsLocked || IsHangup)
			return true;

		// 各方角を封じる処理。
		switch(worldDirection) {
			case Compass.WorldDirection.North:
				return currentLockedDirection.IsLockedDirectionNorth();
			case Compass.WorldDirection.East:
				return currentLockedDirection.IsLockedDirectionEast();
			case Compass.WorldDirection.South:
				return currentLockedDirection.IsLockedDirectionSouth();
			case Compass.WorldDirection.West:
				return currentLockedDirection.IsLockedDirectionWest();
			// None or any value other than the four directions counts as locked, so an unset
			// direction never moves a cube.
			default : // あり得ないケース
				return true;
		}
	}
	
	public abstract void Opening();

	public abstract void Ending();

	/// <summary>
	/// キューブを、指定された方向へ、転がすことを試みる。
	/// </summary>
	/// <returns>転がされた（もしくは、転がれない状況下なので、起き上がった）場合は 1。それから先が壁の場合は 0。</returns>
	/// <param name="worldDirection">方向。</param>
	public abstract int DoMove(Compass.WorldDirection worldDirection);
	
	/// <summary>
	/// キューブが移動中（＊）否か
	/// </summary>
	/// <returns><c>true</c>, if moving was ised, <c>false</c> otherwise.</returns>
	/// <remarks>＊：移動したつもりになって着地を失敗するケースを含む。</remarks>
	public abstract bool IsMoving();
	
	/// <summary>
	/// 落下により死亡状態にあるか否か。
	/// </summary>
	/// <returns><c>true</c>, if dead was ised, <c>false</c> otherwise.</returns>
	public abstract bool IsDead();
	
	/// <summary>
	/// 上にキューブが乗っているか否かを調べる。
	/// </summary>
	public abstract void CheckObstacle();
	
	/// <summary>
	/// GameControllerから地面があるか否かを調べる。
	/// </summary>
	public abstract void CheckGround();
	
	/// <summary>
	/// 自身を非表示にする。
	/// </summary>
	public abstract void Hide();

	/// <summary>
	/// アクティブ状態を切り替える。
	/// </summary>
	/// <param name="flag">This component is alive when the value is true.</param>
	public abstract void SetActive(bool flag);
	
	/// <summary>
	/// 環境設定を再取得し、移動スピードを再設定する。
	/// </summary>
	public abstract void UpdateOptions();
}
