/*
 * Holds one level's settings as serialized inspector data, exposed only through read-only
 * properties, so nothing in the class changes a field after deserialization. Code packs the couple
 * count, move count and difficulty into one short string. The Is methods sort the lock state into
 * unlocked, locked or power locked.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo {
// データを保持するだけのクラス

	#region 複合型定義
	public enum DifficultyLevel
	{
		Tutorial = 0,
		Easy,
		Medium,
		Hard,
		Prodigy,
		Oni,
	};
	
	public enum Lock {
		UnLocked = 0,
		Locked,
		PowerLocked
	}
	#endregion
	
	#region シリアライズメンバ変数
	[SerializeField]
	private string loadLevelName;

	[SerializeField]
	private string uniqueName;

	[SerializeField]
	// 表示するヒント、「data/Help」の_Nameから参照する名前
	private string hint;

	[SerializeField]
	// ステージで可能な限り多い対数
	private int bestCouples;

	[SerializeField]
	// 何手？
	private int moves;

	// 難易度
	[SerializeField]
	private DifficultyLevel difficulty;
	
	/// <summary>
	/// A level starts locked unless its serialized data says otherwise.
	/// </summary>
	[SerializeField]
	private Lock lockState = Lock.Locked;
	#endregion

	#region プロパティ
	public string LoadLevelName {
		get { return loadLevelName; }
	}
	
	public Lock LockState {
		get { return lockState; }
	}
	
	public string UniqueName {
		get { return uniqueName; }
	}
	
	public string Hint {
		get { return hint; }
	}
	
	public int BestCouples {
		get { return bestCouples; }
	}
	
	public int Moves {
		get { return moves; }
	}
	
	public DifficultyLevel Difficulty {
		get { return difficulty; }
	}
	#endregion
	
	// DataFileの書き出し用に1行分の文字列を組み立てる「data/LevelInfoCode」
	public string Code () {
		// Appends "c", bestCouples, "m", moves and then one difficulty letter; e.g. 5 couples, 12
		// moves and Hard give "c5m12H". An unknown difficulty logs an error and the string ends
		// with no letter.
		string code = string.Empty;
		
		code += "c"+ bestCouples.ToString();
		code += "m"+ moves.ToString();
		
		switch (difficulty) {
		case DifficultyLevel.Tutorial:
			code += "T";
			break;
		case DifficultyLevel.Easy:
			code += "E";
			break;
		case DifficultyLevel.Medium:
			code += "M";
			break;
		case DifficultyLevel.Hard:
			code += "H";
			break;
		case DifficultyLevel.Prodigy:
			code += "P";
			break;
		case DifficultyLevel.Oni:
			code += "O";
			break;
		default:
			Debug.LogError("unknown DifficultyLevel : "+ difficulty.ToString());
			break;
		}
		
		return code;
	}

	#region 状態判定
	public bool IsUnLocked() {
		if (Lock.UnLocked == lockState)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// True for both Locked and PowerLocked, so a power-locked level passes this check as well as
	/// IsPowerLocked.
	/// </summary>
	public bool IsLocked() {
		if (Lock.UnLocked != lockState)
			return true;
		
		return false;
	}
	
	public bool IsPowerLocked() {
		if (Lock.PowerLocked == lockState)
			return true;
		
		return false;
	}
	#endregion
}
