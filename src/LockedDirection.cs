using System;

/// <summary>
/// 移動を封じるフラグを持つオブジェクト。
/// </summary>
[Serializable]
public class LockedDirection {

	public bool North;
	public bool East;
	public bool South;
	public bool West;

	/// <summary>
	/// 北へのキューブの移動を封じるか否かを取得する。
	/// </summary>
	/// <returns><c>true</c>, if locked direction north was ised, <c>false</c> otherwise.</returns>
	public bool IsLockedDirectionNorth() { return North; }
	
	/// <summary>
	/// 東へのキューブの移動を封じるか否かを取得する。
	/// </summary>
	/// <returns><c>true</c>, if locked direction east was ised, <c>false</c> otherwise.</returns>
	public bool IsLockedDirectionEast() { return East; }
	
	/// <summary>
	/// 南へのキューブの移動を封じるか否かを取得する。
	/// </summary>
	/// <returns><c>true</c>, if locked direction south was ised, <c>false</c> otherwise.</returns>
	public bool IsLockedDirectionSouth() { return South; }
	
	/// <summary>
	/// 西へのキューブの移動を封じるか否かを取得する。
	/// </summary>
	/// <returns><c>true</c>, if locked direction west was ised, <c>false</c> otherwise.</returns>
	public bool IsLockedDirectionWest() { return West; }

	/// <summary>
	/// コピーする。
	/// </summary>
	/// <returns>コピーされた、渡すためのオブジェクト。</returns>
	public LockedDirection Clone() {
		// A shallow copy is a full copy here because every field is a bool.
		return (LockedDirection)base.MemberwiseClone();
	}
}
