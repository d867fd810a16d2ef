/*
 * Holds one area's name, lock state, thumbnail name and level list, all set in the inspector and
 * exposed read-only. Awake checks that the name and the level list were filled in, and three
 * predicates sort the lock state for callers.
 */
using UnityEngine;

public class AreaInfo : MonoBehaviour
{
	[SerializeField] string areaName;
	/// <summary>
	/// Defaults to Locked, so an area whose field was never edited counts as locked.
	/// </summary>
	[SerializeField] Lock lockState = Lock.Locked;
	[SerializeField] string thumbnailName;

	public enum Lock
	{
		UnLocked,   // 全ステージ出現
		Locked,     // 1ステージ目完了で次出現
		PowerLocked // パワー使用で1ステージ目出現
	};

	/// <summary>
	/// カテゴリー名
	/// </summary>
	public string AreaName { get { return areaName; } }

	/// <summary>
	/// カテゴリーの状態
	/// </summary>
	public Lock LockState { get { return lockState; } }

	/// <summary>
	/// サムネール名
	/// </summary>
	public string ThumbnailName { get { return thumbnailName; } }

	[SerializeField] LevelInfo[] levelList;
	/// <summary>
	/// コースリスト
	/// </summary>
	public LevelInfo[] LevelList { get { return levelList; } }

	void Awake()
	{
		// Only logs an error: the component still runs with an empty name or list, so code that
		// reads LevelList later can get null.
		if (string.IsNullOrEmpty(areaName))
		{
			Debug.LogError(transform.name + " : AreaNameが指定されていません。");
		}
		if (levelList == null || levelList.Length == 0)
		{
			Debug.LogError(transform.name + " : LevelListがありません。");
		}
	}

	/// <summary>
	/// カテゴリーの状態判定
	/// </summary>
	/// <returns></returns>
	public bool IsUnLocked()
	{
		if (lockState == Lock.UnLocked)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// カテゴリーの状態判定
	/// </summary>
	/// <returns></returns>
	public bool IsLocked()
	{
		// True for both Locked and PowerLocked, so IsLocked always returns the opposite of
		// IsUnLocked.
		if (lockState != Lock.UnLocked)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// カテゴリーの状態判定
	/// </summary>
	/// <returns></returns>
	public bool IsPowerLocked()
	{
		if (lockState == Lock.PowerLocked)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

}
