/*
 * Keeps the inspector-set list of areas and their levels in one persistent instance and answers
 * lookups through static wrappers that forward to private instance methods. The static
 * CurtAreaNumber and CurtLevelNumber hold the current position; each Curt lookup reads them, and
 * SetPrevLevel or SetNextLevel moves the level within the current area. Every lookup checks its
 * indices first, logs a warning and returns null, 0 or false when they are out of range. The
 * unlock methods set IsUnlock flags in the result data from UserData.Result(), and the unlock
 * conditions read cleared state and trophies from that data and from Rate. Every static call needs
 * an instance that has already run Awake.
 */
using UnityEngine;

public class StageManager : MonoBehaviour {
// ステージの設定値を保持するクラス

	private static StageManager instance = null;

	#region シリアライズメンバ変数
	/// <summary>
	/// Areas in index order; an area's position in this array is the area number that every lookup
	/// and every result-data call uses.
	/// </summary>
	[SerializeField]
	private AreaInfo[]	areaList;
	
	/// <summary>
	/// Read by the one-argument DoUnlockAreas; the count includes the given area itself, so 1
	/// unlocks only that area.
	/// </summary>
	[SerializeField]
	private int			areaUnlocksNumber = 1;	// 一度にアンロックするエリアの数
	
	[SerializeField]
	private int			levelUnlocksNumber = 3;	// 一度にアンロックするレベルの数
	#endregion

	#region 現在のエリアとレベル
	[HideInInspector]
	public static int CurtAreaNumber {get; set;}	// 単にAreaNumberとLevelNumberを使用するとデフォルト値（０）の可能性があり、デバッグしにくい
	[HideInInspector]
	public static int CurtLevelNumber {get; set;}	// 判別しやすいデフォルト値（－１）を設定する
	#endregion

	#region MonoBehaviourの基本関数
	/// <summary>
	/// The first instance becomes the static instance and survives scene loads; a later one only
	/// logs an error, and the static methods keep using the first.
	/// </summary>
	private void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else{Debug.LogError(transform.name + "is Singleton");}
		
		if (areaList == null || areaList.Length == 0) {
			Debug.LogError(transform.name + " : not find areaList");
		}
	}
	
	private void Start () {
		// A second copy keeps the first one's current area and level.
		if (instance != this) return;
		// Because -1 fails every range check, Curt lookups return null or 0 until a caller sets a
		// real area and level.
		CurtAreaNumber  = -1;
		CurtLevelNumber = -1;
		
		// Builds one log message that lists each area's index and name, then the load level names
		// of its levels, with a blank line after each area.
		string txt = string.Empty;
		txt += "エリア数:"+ areaList.Length.ToString() +"\n";
		
		int area = 0;
		foreach (AreaInfo a in areaList) {
			txt += "[" + area.ToString() +"]" + a.AreaName +"\n";
			
			foreach (LevelInfo l in a.LevelList) {
				txt += l.LoadLevelName +"\n";
			}
			txt += "\n";
			
			area++;
		}
		
		Debug.Log(txt);
	}
	#endregion

	#region 判定メソッド
	/// <summary>
	/// Accepts 0 through areaList.Length - 1; e.g. with 4 areas, 3 passes and 4 logs a warning and
	/// fails.
	/// </summary>
	private bool isValidAreaNumber(int area) {
		if (0 <= area && area < areaList.Length)
			return true;
		
		Debug.LogWarning(transform.name + " : AreaNumberが範囲外。area["+ area.ToString() +"]");
		return false;
	}
	
	private bool isValidCurtAreaNumber() {
		return isValidAreaNumber(CurtAreaNumber);
	}
	
	/// <summary>
	/// Checks the area first, so a bad area gives only the area warning; the level must be below
	/// that area's LevelList length.
	/// </summary>
	private bool isValidLevelNumber(int area, int level) {
		if (isValidAreaNumber(area)) {
			if (0 <= level && level < areaList[area].LevelList.Length)
				return true;
			
			Debug.LogWarning(transform.name +" : LevelNumberが範囲外。area["+ area.ToString() +"] level["+ level.ToString() +"]");
		}
		
		return false;
	}
	
	private bool isValidLevelNumber(int level) {
		return isValidLevelNumber(CurtAreaNumber, level);
	}
	
	private bool isValidCurtLevelNumber() {
		return isValidLevelNumber(CurtAreaNumber, CurtLevelNumber);
	}
	
	/// <summary>
	/// True only when the current area and level are valid and the level is at least 1, so level 0
	/// has no previous level even when an earlier area exists.
	/// </summary>
	private bool isPrevLevel() {
		if (!isValidCurtLevelNumber())
			return false;
			
		// 前のレベルが存在するか
		if (0 <= CurtLevelNumber -1)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// With 5 levels in the current area, level 3 gives 4 &lt; 5 and passes, while level 4 gives 5
	/// &lt; 5 and fails; the next area is never considered.
	/// </summary>
	private bool isNextLevel() {
		if (!isValidCurtLevelNumber())
			return false;
		
		// 次のレベルが存在するか
		if (CurtLevelNumber+1 < areaList[CurtAreaNumber].LevelList.Length)
			return true;
		
		return false;
	}
	#endregion
	
	#region データ取得系
	private string getAreaName(int area) {
		if (!isValidAreaNumber(area))
			return null;
		
		return areaList[area].AreaName;
	}
	
	private string getCurtAreaName() {
		return getAreaName(CurtAreaNumber);
	}
	
	// エリアとレベルの番号を指定して、ロードレベルの名前を取得する
	private string getLoadLevelName(int area, int level) {
		// A null result means one of the indices was out of range, and a warning has already been
		// logged.
		if (!isValidAreaNumber(area))
			return null;
		
		if (!isValidLevelNumber(area, level))
			return null;
		
		return areaList[area].LevelList[level].LoadLevelName;
	}
	
	// 現在のエリアとレベルの番号から、ロードレベルの名前を取得する。
	private string getCurtLoadLevelName() {
		return getLoadLevelName(CurtAreaNumber, CurtLevelNumber);
	}
	
	private string getUniqueLevelName(int area, int level) {
		if (!isValidAreaNumber(area))
			return null;
		
		if (!isValidLevelNumber(area, level))
			return null;
		
		return areaList[area].LevelList[level].UniqueName;
	}
	
	private string getCurtUniqueLevelName() {
		return getUniqueLevelName(CurtAreaNumber, CurtLevelNumber);
	}
	
	private int getNumberOfAreas() {
		return areaList.Length;
	}
	
	// エリアのレベルの数
	private int getNumberOfLevels(int area){
		// An invalid area gives 0 levels after the warning, not an error.
		if (!isValidAreaNumber(area))
			return 0;
		
		return areaList[area].LevelList.Length;
	}
	
	// 現在のエリアのレベルの数
	private int getNumberOfCurtLevels() {
		return getNumberOfLevels(CurtAreaNumber);
	}
	
	// エリアの情報クラスを参照
	private AreaInfo getAreaInfo(int area) {
		if (!isValidAreaNumber(area))
			return null;
		
		return areaList[area];
	}

	private AreaInfo getCurtAreaInfo() {
		return getAreaInfo(CurtAreaNumber);
	}
	
	// エリアとレベルを指定して情報クラスを参照
	private LevelInfo getLevelInfo(int area, int level) {
		// No separate area check is needed, because isValidLevelNumber validates the area as well.
		if (!isValidLevelNumber(area, level))
			return null;
		
		return areaList[area].LevelList[level];
	}
	
	// 現在のエリアにいる前提で、レベルを指定して情報を取得する
	private LevelInfo getCurtAreaOfLevelInfo(int level) {
		return getLevelInfo(CurtAreaNumber, level);
	}

	// 現在のエリアとレベルの情報クラスを取得
	private LevelInfo getCurtLevelInfo() {
		return getLevelInfo(CurtAreaNumber, CurtLevelNumber);
	}
	
	// レベルを減らす
	private void setPrevLevel() {
		// Moves only within the current area, and leaves the number as it is when there is no
		// level in that direction.
		if (isPrevLevel())
			CurtLevelNumber--;
	}
	
	// レベルを増やす
	private void setNextLevel() {
		// Calling this on the last level of an area does not move on to the next area.
		if (isNextLevel())
			CurtLevelNumber++;
	}
	#endregion

	#region データの計算、加工
	// エリアの最大対数を計算
	private int getBestCouplesTotalOfArea(int area) {
		// Sums BestCouples over the area's levels; e.g. levels with 3, 4 and 2 give 9, and an
		// invalid area gives 0.
		if (!isValidAreaNumber(area))
			return 0;
		
		int result = 0;
		
		foreach (LevelInfo l in areaList[area].LevelList) {
			result += l.BestCouples;
		}
		
		return result;
	}
	#endregion

	#region ロック解除処理
	/* areaはエリア番号
	 * unlocksは解除する数 */
	private bool doUnlockAreas(int area, int unlocks){
		// Returns true only if at least one area changed from locked to unlocked during the walk.
		if (!isValidAreaNumber(area))
			return false;
		
		bool result = false;

		AreaInfo  targetArea = null;
		AreaResultInfo resultArea = null;
		
		int numberOfArea = GetNumberOfAreas();

		// Walks area, area + 1 and so on for up to unlocks steps; e.g. area 2 with 3 unlocks and 4
		// areas visits areas 2 and 3, then stops at 4.
		for (int i=0; i<unlocks; i++) {
			if (numberOfArea <= area+i) {
				// これ以上階層が存在しない
				break;
			}
			
			targetArea = GetAreaInfo(area + i);
			// A power-locked area ends the walk, so areas after it stay locked even when steps
			// remain.
			if (targetArea.IsPowerLocked()) {
				// パワーロック中
				Debug.Log("power locked : area="+ (area + i).ToString());
				break;
			}
			
			resultArea = UserData.Result().GetAreaResultInfo(area + i);
			// An already unlocked area is skipped but still uses up one of the steps.
			if (resultArea.IsUnlock)
				continue; // ロックされていない
			
			resultArea.IsUnlock = true;
			result = true;
			
			Debug.Log("unlocked : area="+ (area + i).ToString());
		}
		
		return result;
	}

	// 全てのエリアのロックを解除する
	private void doUnlockAllAreas() {
		// Sets the unlock flag on every area's result whether or not the area is power locked.
		int numberOfArea = GetNumberOfAreas();
		if (0 == numberOfArea) {
			return;
		}
		
		AreaResultInfo resultArea = null;
		for (int i=0; i<numberOfArea; i++) {
			resultArea = UserData.Result().GetAreaResultInfo(i);
			resultArea.IsUnlock = true;
		}
	}
	
	/* areaはエリア番号
	 * levelはレベル番号
	 * unlocksは解除する数 */
	private bool doUnlockLevels(int area, int level, int unlocks){
		// False unless at least one level changed from locked to unlocked.
		bool result = false;

		// An invalid area logs two warnings, the range warning and then target not found, because
		// isValidAreaNumber fails first.
		if (!isValidAreaNumber(area) || !isValidLevelNumber(area, level)) {
			Debug.LogWarning("target not found : area="+ area.ToString() +" level="+ level.ToString());
			return result;
		}
		

		// Levels are unlocked only inside an area already unlocked in the result data; otherwise
		// nothing changes and false is returned.
		AreaResultInfo areaResult = UserData.Result().GetAreaResultInfo(area);
		if (!areaResult.IsUnlock) {
			Debug.LogWarning("not unlock : area="+ area.ToString());
			return result; // エリアが未解放のときは処理しない
		}
		

		AreaInfo targetArea = GetAreaInfo(area);
		
		LevelInfo targetLevel = null;
		LevelResultInfo levelResult = null;
		for (int i=0; i<unlocks; i++) {
			// Stops at the end of this area; e.g. starting at level 3 with 3 unlocks in a 5-level
			// area unlocks only levels 3 and 4, never going on into the next area.
			if ((targetArea.LevelList.Length) <= (level+i)) {
				break; // これ以上今回のエリアの最後のレベルを超える　→　次のエリアにまたがらない
			}
			
			targetLevel = GetLevelInfo(area, level + i);
			// A power-locked level ends the walk, so the levels after it stay locked.
			if (targetLevel.IsPowerLocked()) {
				Debug.Log("target power locked : area="+ area.ToString()  +" level="+ (level + i).ToString());
				break; // パワーロック中　→　次のレベルにまたがらない
			}
			
			levelResult = UserData.Result().GetLevelResultInfo(area, level + i);
			// An already unlocked level is skipped but still uses up one of the steps.
			if (levelResult.IsUnlock)
				continue; // ロックされていない
			
			levelResult.IsUnlock = true;
			result = true;
			
			Debug.Log("unlocked : area="+ area.ToString() +" level="+ (level + i).ToString());
		}
		
		return result;
	}
	
	// 全ての開放条件を無視して、全てのステージを開放する
	private void doUnlockAllLevels() {
		// Ignores area unlock state and power locks, and marks every level result in every area as
		// unlocked.
		int numberOfArea = GetNumberOfAreas();
		if (0 == numberOfArea) {// エリアがない
			return;
		}
		
		int numberOfLevel = 0;
		LevelResultInfo result;
		
		for (int a= 0; a<numberOfArea; a++) {
			numberOfLevel = GetNumberOfLevels(a);
			for (int l=0; l<numberOfLevel; l++) {
				result = UserData.Result().GetLevelResultInfo(a, l);
				result.IsUnlock = true;
			}
		}
	}
	#endregion
	
	#region ロック解除条件
	private bool isCompletedConditionArea(int area) {
		Debug.Log("isCompletedConditionArea");
		if (!isValidAreaNumber(area))
			return false;
		
		// Fails only when Rate.CompareTrophy(Blonze, trophy) returns a negative value for the
		// trophy that Rate.RateToTrophy gives for this area number; zero or positive passes.
		Rate.Trophy trophy = Rate.RateToTrophy(area);
		int compare = Rate.CompareTrophy(Rate.Trophy.Blonze, trophy);
		if (compare < 0)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// After the range checks, the only condition is that the saved result for this level reports
	/// it as cleared.
	/// </summary>
	private bool isCompletedConditionLevel(int area, int level) {
		Debug.Log("isCompletedConditionLevel");
		if (!isValidAreaNumber(area))
			return false;
		
		if (!isValidLevelNumber(area, level))
			return false;
		
		// 解放条件：クリア済み　→　指定したエリアのレベルをクリア済みか判定
		if (!UserData.Result().GetLevelResultInfo(area, level).IsCleared())
			return false;
		
		return true;
	}
	#endregion

	// ゲーム中からはstatic関数で望む値のメソッド関数を呼び出す
	#region static	メソッド
	
	#region 判定メソッド
	public static bool IsValidAreaNumber(int area) {
		return GetInstance().isValidAreaNumber(area);
	}

	public static bool IsValidCurtAreaNumber() {
		return GetInstance().isValidCurtAreaNumber();
	}
	
	public static bool IsValidLevelNumber(int area, int level) {
		return GetInstance().isValidLevelNumber(area, level);
	}
	
	public static bool IsValidLevelNumber(int level) {
		return GetInstance().isValidLevelNumber(level);
	}
	
	public static bool IsValidCurtLevelNumber() {
		return GetInstance().isValidCurtLevelNumber();
	}
	
	public static bool IsPrevLevel() {
		return GetInstance().isPrevLevel();
	}
	
	public static bool IsNextLevel() {
		return GetInstance().isNextLevel();
	}
	#endregion
	
	#region データ取得系
	public static string GetAreaName (int area) {
		return GetInstance().getAreaName (area);
	}
	
	// 現在のエリアの名前を返す
	public static string GetCurtAreaName () {
		return GetInstance().getCurtAreaName ();
	}
	
	// エリアとレベルの番号を指定して、ロードレベルの名前を取得する
	public static string GetLoadLevelName (int area, int level) {
		return GetInstance().getLoadLevelName (area, level);
	}
	
	// 現在のエリアとレベルの番号から、ロードレベルの名前を取得する。
	public static string GetCurtLoadLevelName() {
		return GetInstance().getCurtLoadLevelName ();
	}
	
	public static string GetUniqueLevelName (int area, int level) {
		return GetInstance().getUniqueLevelName (area, level);
	}
	
	public static string GetCurtUniqueLevelName () {
		return GetInstance().getCurtUniqueLevelName ();
	}
	
	// エリアの数
	public static int GetNumberOfAreas() {
		return GetInstance().getNumberOfAreas ();
	}
	
	// エリアに応じたレベルの数
	public static int GetNumberOfLevels (int area) {
		return GetInstance().getNumberOfLevels (area);
	}
	
	// 現在のエリアのレベルの数
	public static int GetNumberOfCurtLevels () {
		return GetInstance().getNumberOfCurtLevels ();
	}
	
	/// <summary>
	/// Sums level counts over all areas; e.g. areas with 5, 4 and 6 levels give 15.
	/// </summary>
	public static int GetNumberOfAllLevels() {
		int result = 0;
		
		int number = GetInstance().getNumberOfAreas ();
		for (int i=0; i<number; i++) {
			result += GetInstance().getNumberOfLevels (i);
		}
		
		return result;
	}
	
	public static AreaInfo GetAreaInfo (int area) {
		return GetInstance().getAreaInfo (area);
	}
	
	public static AreaInfo GetCurtAreaInfo () {
		return GetInstance().getCurtAreaInfo ();
	}
	
	public static LevelInfo GetLevelInfo (int area, int level) {
		return GetInstance().getLevelInfo (area, level);
	}
	
	// 現在のエリアにいる前提で、レベルを指定して情報を取得する
	public static LevelInfo GetCurtAreaOfLevelInfo( int level) {
		return GetInstance().getCurtAreaOfLevelInfo (level);
	}
	
	public static LevelInfo GetCurtLevelInfo () {
		return GetInstance().getCurtLevelInfo ();
	}
	
	// 前のレベルへ
	public static void SetPrevLevel() {
		GetInstance().setPrevLevel ();
	}
	
	// 次のレベルへ
	public static void SetNextLevel() {
		GetInstance().setNextLevel ();
	}
	#endregion
	
	/// <summary>
	/// Returns the first instance that ran Awake, or null before any has, in which case each static
	/// wrapper fails when it dereferences it.
	/// </summary>
	public static StageManager GetInstance() {
		return instance;
	}
	
	#region データの計算、加工
	// エリアの最大対数を計算
	public static int GetBestCouplesTotalOfArea (int area) {
		return GetInstance().getBestCouplesTotalOfArea (area);
	}
	
	/// <summary>
	/// Uses CurtAreaNumber directly, so while it still holds -1 this logs a warning and returns 0.
	/// </summary>
	public static int GetBestCouplesTotalOfCurtArea () {
		return GetInstance().getBestCouplesTotalOfArea (CurtAreaNumber);
	}
	#endregion
	
	#region ロック解除処理
	// 指定したエリアから設定された数のエリアのロックを解除する
	public static bool DoUnlockAreas(int area) {
		// The count comes from areaUnlocksNumber, 1 by default.
		return GetInstance().doUnlockAreas (area, GetInstance().areaUnlocksNumber);
	}
	
	// 指定したエリアから次のエリアをロックを解除する複数のエリア数を指定する
	public static bool DoUnlockAreas(int area, int unlocks) {
		return GetInstance().doUnlockAreas (area, unlocks);
	}
	
	// 全てのエリアのロックを解除する
	public static void DoUnlockAllAreas () {
		GetInstance().doUnlockAllAreas ();
	}
	
	/// <summary>
	/// The count comes from levelUnlocksNumber, 3 by default, so level 2 unlocks levels 2, 3 and 4
	/// when the area has them and none is power locked.
	/// </summary>
	public static bool DoUnlockLevels(int area, int level) {
		return GetInstance().doUnlockLevels (area, level, GetInstance().levelUnlocksNumber);
	}
	
	public static bool DoUnlockLevels(int area, int level, int unlocks) {
		return GetInstance().doUnlockLevels (area, level, unlocks);
	}
	
	public static void DoUnlockAllLevels () {
		GetInstance().doUnlockAllLevels ();
	}
	#endregion
	
	#region ロック解除条件
	public static bool IsCompletedConditionArea (int area) {
		return GetInstance().isCompletedConditionArea (area);
	}
	
	public static bool IsCompletedConditionLevel (int area, int level) {
		return GetInstance().isCompletedConditionLevel (area, level);
	}
	#endregion
	
	#endregion
}
