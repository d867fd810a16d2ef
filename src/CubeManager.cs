using UnityEngine;

/// <summary>
/// 複数キューブの動作を制御するクラス
/// </summary>
public class CubeManager : MonoBehaviour {
	/// <summary>
	/// スコアキーパーのインスタンス。
	/// </summary>
	[SerializeField] private GameObject scoreKeeperObject;
	/// <summary>
	/// スコアキーパー。
	/// </summary>
	private ScoreKeeper scoreKeeper;
	
	private CubeBase[] objList;
	/// <summary>
	/// 移動回数。
	/// </summary>
	private int movedCount = 0;
	
	private void Start () {
		// スコアを数える用
		scoreKeeper = scoreKeeperObject.GetComponent<ScoreKeeper>();
		if(scoreKeeper == null)
			Debug.LogError(this.transform.name + " : ScoreManagerコンポーネントが見つかりません。");

		// Cubes are collected once at Start, so cubes created later are ignored; destroyed ones
		// are skipped by the null checks.
		objList = FindObjectsOfType(typeof(CubeBase)) as CubeBase[];
		if(objList == null || objList.Length == 0)
			Debug.LogError(this.transform.name + " : CubeBaseコンポーネントが見つかりません。");
	}
	
	/// <summary>
	/// 出現の開始。
	/// </summary>
	public void Opening() {
		foreach(CubeBase obj in objList)
			if(obj)
				obj.Opening();
		
	}
	
	/// <summary>
	/// 終了の開始。
	/// </summary>
	public void Ending() {
		foreach(CubeBase obj in objList)
			if(obj)
				obj.Ending();
	}
	
	/// <summary>
	/// いずれかのキューブが移動中（＊）か否かを取得する。
	/// </summary>
	/// <returns><c>true</c>, if moving was ised, <c>false</c> otherwise.</returns>
	/// <remarks>＊：移動したつもりになって着地を失敗するケースを含む。</remarks>
	public bool IsMoving() {
		foreach(CubeBase obj in objList)
			if(obj  &&  obj.IsMoving())
				return true;

		return false;
	}
	
	/// <summary>
	/// 現在のキューブ全体を、指定された方向へ、転がすことを試みる。
	/// </summary>
	/// <returns>キューブ全体が転がった、もしくは、転がれない状況下なので、起き上がった場合は、移動したキューブの数。壁などで、キューブ全体が転がらない場合は 0。</returns>
	/// <param name="worldDir">方向。</param>
	public int DoMove(Compass.WorldDirection worldDir) {
		int result = 0;

		// Every cube receives the move even after another fails, so all rolls begin in the same
		// frame.
		foreach(CubeBase obj in objList)
			if(obj  &&  0 < obj.DoMove(worldDir))
				result += 1;

		// The move count rises by one per accepted input, not per cube, and fake rolls never
		// count.
		if(0 < result)
			scoreKeeper.UpdateMoves(++movedCount);

		return result;
	}
	
	/// <summary>
	/// 各キューブの上に別のキューブが乗っているか否かを調べる。
	/// </summary>
	public void CheckObstacle(){
		foreach(CubeBase obj in objList)
			if(obj)
				obj.CheckObstacle();
	}
	
	/// <summary>
	/// いずれかのキューブが死亡状態にあるか否か。
	/// </summary>
	/// <returns>
	/// 存在しているなら <c>true</c>。
	/// 存在していないなら <c>false</c>。</returns>
	public bool IsDead() {
		// One fallen cube is enough to report the whole group as dead.
		foreach(CubeBase obj in objList)
			if(obj  &&  obj.IsDead())
				return true;

		return false;
	}
	
	/// <summary>
	/// 各キューブに足元の確認を行わせる。
	/// </summary>
	public void CheckGround() {
		foreach(CubeBase obj in objList)
			if(obj)
				obj.CheckGround();
	}
	
	/// <summary>
	/// 移動スピードの変更を、各キューブに通知する。
	/// </summary>
	public void ResetCubeSpeed() {
		foreach(CubeBase obj in objList)
			if(obj)
				obj.UpdateOptions();
	}
}
