using UnityEngine;

/// <summary>
/// ギミック ベースクラス
/// </summary>
public abstract class GimmickBase : MonoBehaviour {

	/// <summary>
	/// ギミックの処理
	/// </summary>
	public abstract int DoMove();

	/// <summary>
	/// 移動中の場合true
	/// </summary>
	public abstract bool IsMoving();

    /// <summary>
    /// 探すレイの長さ.
    /// </summary>
    [SerializeField]
    protected float rayDistance = 0.3f;

    /// <summary>
    /// 探すレイのオフセット.
    /// </summary>
    [SerializeField]
    protected Vector3 rayOffset = new Vector3( 0, -0.1f, 0 );

	/// <summary>レイヤーマスク.</summary>
	protected int layerMask = -1;
}
