/*
 * Collects every GimmickBase in the scene at Start, then passes DoMove and IsMoving calls on to
 * each of them, skipping destroyed ones.
 */
using UnityEngine;


/// <summary>
/// ギミック管理クラス
/// </summary>
public class GimmickManager : MonoBehaviour {

    /// <summary>ギミックのリスト.</summary>
    private GimmickBase[] objList;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start() {
        // The search runs once, so gimmicks created after Start are not included.
        this.objList = FindObjectsOfType( typeof(GimmickBase) ) as GimmickBase[];
		if( objList == null || objList.Length == 0 ) {
            Debug.LogWarning( transform.name + " : GimmickBaseコンポーネントが見つかりません。" );
		}
	}

	/// <summary>
	/// 移動中の場合trueを返します
	/// </summary>
    public bool IsMoving() {

        if( this.objList == null ) {
			return false;
		}
        foreach (GimmickBase obj in this.objList) {

			if (!obj) continue;

            if (obj.IsMoving()) {
				return true;
			}
		}
        return false;
    }

	/// <summary>
	/// ギミックの処理
	/// </summary>
	public int DoMove() {

		if (this.objList == null) {
            return 0;
        }

        int count = 0;
        foreach (GimmickBase obj in this.objList) {

            if (!obj) continue;

            // The result counts the gimmicks that reported an action, not the sum of their return
            // values.
            if (0 < obj.DoMove()) {
                ++count;
            }
        }

        return count;
	}
}
