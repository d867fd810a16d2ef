/*
 * Stores per-area and per-level progress in fixed pools of 25 area slots and 500 level slots, all
 * created in the constructor. A slot counts as used when its IsEnabled returns true. Lookups match
 * on the area number, plus the level number for levels. The Set methods overwrite a matching used
 * slot or else take the first unused one. Write records how many slots are enabled, then
 * serializes that many slots starting at index 0, after an additive checksum; Read loads them back
 * into the same indices.
 */
using UnityEngine;
using System.IO;

public sealed class ResultContext : IMyIO
{
	// フィールド
	AreaResultInfo[] areaResultList;
	LevelResultInfo[] levelResultList;

	/// <summary>
	/// These constants fix the pool sizes. Read indexes the pools with counts taken from the file,
	/// so those counts must stay within these sizes.
	/// </summary>
	[HideInInspector]
	public const int AREAS_NUMBER = 25;
	[HideInInspector]
	public const int LEVELS_NUMBER = 500;

	/// <summary>
	/// Overwritten by both Write and Read. UniqueNumber loops only up to these counts, so they must
	/// hold the values the checksum was built with.
	/// </summary>
	public int AreaCount;
	public int LevelCount;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ResultContext()
	{
		areaResultList = new AreaResultInfo[AREAS_NUMBER];
		for (int i = 0; i < areaResultList.Length; i++)
		{
			areaResultList[i] = new AreaResultInfo();
		}

		levelResultList = new LevelResultInfo[LEVELS_NUMBER];
		for (int i = 0; i < levelResultList.Length; i++)
		{
			levelResultList[i] = new LevelResultInfo();
		}
	}

	public int Read(BinaryReader reader)
	{
		// チェックサム読込み
		int checksum = reader.ReadInt32();

		AreaCount = reader.ReadInt32();
		LevelCount = reader.ReadInt32();
		// Each slot's fields are read in the order Write emits them. Code and Order are
		// length-prefixed strings in the BinaryReader/BinaryWriter format.
		for (int i = 0; i < AreaCount; i++)
		{
			areaResultList[i].AreaNumber = reader.ReadInt32();
			areaResultList[i].IsUnlock = reader.ReadBoolean();
		}
		for (int i = 0; i < LevelCount; i++)
		{
			levelResultList[i].Code = reader.ReadString();
			levelResultList[i].AreaNumber = reader.ReadInt32();
			levelResultList[i].LevelNumber = reader.ReadInt32();
			levelResultList[i].IsUnlock = reader.ReadBoolean();
			levelResultList[i].PlayCount = reader.ReadUInt32();
			levelResultList[i].ClearCount = reader.ReadUInt32();
			levelResultList[i].ResetCount = reader.ReadUInt32();
			levelResultList[i].BestCouples = reader.ReadInt32();
			levelResultList[i].NeedCouples = reader.ReadInt32();
			levelResultList[i].Moves = reader.ReadInt32();
			levelResultList[i].PlayTime = reader.ReadSingle();
			levelResultList[i].Resets = reader.ReadInt32();
			levelResultList[i].Order = reader.ReadString();
		}
		// チェックサム確認
		int checksum2 = UniqueNumber();
		Debug.Log("ResultContext Read() checksum : " + checksum + " =?= " + checksum2);
		if (checksum != checksum2)
		{
			string str = "リザルトデータが破損しています。 "
				+ (uint)checksum + " "
				+ (uint)checksum2;
			Debug.LogError(str);
			return -1;
		}

		return 0;
	}

	public int Write(BinaryWriter writer)
	{
		// The counts are refreshed before the checksum is computed, because UniqueNumber loops
		// only up to AreaCount and LevelCount.
		AreaCount = GetEnabledAreaCount();
		LevelCount = GetEnabledLevelCount();
		// チェックサム作成
		int checksum = UniqueNumber();
		writer.Write(checksum);
		writer.Write(AreaCount);
		writer.Write(LevelCount);
		for (int i = 0; i < AreaCount; i++)
		{
			writer.Write(areaResultList[i].AreaNumber);
			writer.Write(areaResultList[i].IsUnlock);
		}
		for (int i = 0; i < LevelCount; i++)
		{
			writer.Write(levelResultList[i].Code);
			writer.Write(levelResultList[i].AreaNumber);
			writer.Write(levelResultList[i].LevelNumber);
			writer.Write(levelResultList[i].IsUnlock);
			writer.Write(levelResultList[i].PlayCount);
			writer.Write(levelResultList[i].ClearCount);
			writer.Write(levelResultList[i].ResetCount);
			writer.Write(levelResultList[i].BestCouples);
			writer.Write(levelResultList[i].NeedCouples);
			writer.Write(levelResultList[i].Moves);
			writer.Write(levelResultList[i].PlayTime);
			writer.Write(levelResultList[i].Resets);
			writer.Write(levelResultList[i].Order);
		}
		return 0;
	}

	/// <summary>
	/// Adds both counts, then for each enabled slot within them adds the integer fields, 1 for an
	/// unlocked flag, and the lengths of Code and Order. PlayTime is added truncated to a whole
	/// number. Example: one enabled area numbered 3, unlocked, with no levels, gives 1 + 0 + 3 + 1
	/// = 5.
	/// </summary>
	public int UniqueNumber()
	{
		int checksum = 0;

		checksum += AreaCount;
		checksum += LevelCount;
		for (int i = 0; i < AreaCount; i++)
		{
			if (areaResultList[i].IsEnabled() == false)
				continue;

			checksum += areaResultList[i].AreaNumber;
			if (areaResultList[i].IsUnlock == true) { checksum += 1; }
		}
		for (int i = 0; i < LevelCount; i++)
		{
			if (levelResultList[i].IsEnabled() == false)
				continue;

			checksum += levelResultList[i].Code.Length;
			checksum += levelResultList[i].AreaNumber;
			checksum += levelResultList[i].LevelNumber;
			if (levelResultList[i].IsUnlock == true) { checksum += 1; }
			checksum += (int)levelResultList[i].PlayCount;
			checksum += (int)levelResultList[i].ClearCount;
			checksum += (int)levelResultList[i].ResetCount;
			checksum += levelResultList[i].BestCouples;
			checksum += levelResultList[i].NeedCouples;
			checksum += levelResultList[i].Moves;
			checksum += (int)levelResultList[i].PlayTime;
			checksum += levelResultList[i].Resets;
			checksum += levelResultList[i].Order.Length;
		}

		return checksum;
	}

	/// <summary>
	/// First looks for an enabled slot with this area number. If there is none, it takes the first
	/// disabled slot's Clone result, sets the area number on it and returns it. The method assigns
	/// nothing into areaResultList. Returns null when no slot is free.
	/// </summary>
	public AreaResultInfo GetAreaResultInfoClone(int area)
	{
		// ゲームデータ合致検索
		foreach (AreaResultInfo info in areaResultList)
		{
			if (info.IsEnabled() == true &&
				info.AreaNumber == area)
			{
				return info.Clone();
			}
		}
		// ゲームデータ 新コピー
		foreach (AreaResultInfo info in areaResultList)
		{
			if (info.IsEnabled() == false)
			{
				AreaResultInfo pickInfo = info.Clone();
				pickInfo.AreaNumber = area;
				return pickInfo;
			}
		}
		Debug.LogError("GetAreaResultInfoClone() : リザルトリストに空きがありません"); return null;

	}
	/// <summary>
	/// Returns the stored object itself, so changes made through it act on the pool directly.
	/// Returns null with a warning when no enabled slot matches.
	/// </summary>
	public AreaResultInfo GetAreaResultInfo(int area)
	{
		// ゲームデータ合致検索
		foreach (AreaResultInfo info in areaResultList)
		{
			if (info.IsEnabled() == true &&
				info.AreaNumber == area)
			{
				return info;
			}
		}
		Debug.LogWarning("GetAreaResultInfo() : リザルトリストが見つかりません");
		return null;
	}
	/// <summary>
	/// Puts the given object into the matched slot or the first free slot. Returns 0 even when the
	/// pool is full and nothing was stored; only the error log shows that case.
	/// </summary>
	public int SetAreaResultInfo(AreaResultInfo result)
	{
		bool isSet = false;
		// ゲームデータ合致検索
		for (int i = 0; i < areaResultList.Length; i++)
		{
			if (areaResultList[i].IsEnabled() == true &&
				areaResultList[i].AreaNumber == result.AreaNumber)
			{
				areaResultList[i] = result;
				Debug.Log("SetLevelResultInfo() : existing data");
				isSet = true;
				break;
			}
		}
		// ゲームデータ 未見
		if (isSet == false)
		{
			// ゲームデータ 新セット
			for (int i = 0; i < areaResultList.Length; i++)
			{
				if (areaResultList[i].IsEnabled() == false)
				{
					areaResultList[i] = result;
					Debug.Log("SetLevelResultInfo() : fresh data");
					isSet = true;
					break;
				}
			}
		}
		if (isSet == false)
		{
			Debug.LogError("SetLevelResultInfo() :リザルトリストに空きがありません");
		}
		return 0;
	}
	public int GetEnabledAreaCount()
	{
		int i = 0;
		foreach (AreaResultInfo info in areaResultList)
		{
			if (info.IsEnabled() == true)
			{
				i += 1;
			}
		}
		Debug.Log("GetEnabledAreaCount() count = " + i);
		return i;
	}

	/// <summary>
	/// Same two-pass search as GetAreaResultInfoClone, but a match needs both the area and the
	/// level number.
	/// </summary>
	public LevelResultInfo GetLevelResultInfoClone(int area, int level)
	{
		// ゲームデータ合致検索
		foreach (LevelResultInfo info in levelResultList)
		{
			if (info.IsEnabled() == true &&
				info.AreaNumber == area &&
				info.LevelNumber == level)
			{
				return info.Clone();
			}
		}
		// ゲームデータ 新コピー
		foreach (LevelResultInfo info in levelResultList)
		{
			if (info.IsEnabled() == false)
			{
				LevelResultInfo pickInfo = info.Clone();
				pickInfo.AreaNumber = area;
				pickInfo.LevelNumber = level;
				return pickInfo;
			}
		}
		Debug.LogError("GetLevelResultInfoClone() : リザルトリストに空きがありません" + " area=" + area + " level=" + level); return null;
	}
	public LevelResultInfo GetLevelResultInfo(int area, int level)
	{
		// ゲームデータ合致検索
		foreach (LevelResultInfo info in levelResultList)
		{
			if (info.IsEnabled() == true &&
				info.AreaNumber == area &&
				info.LevelNumber == level)
			{
				return info;
			}
		}
		Debug.LogWarning("GetLevelResultInfo() : リザルトリストが見つかりません" + " area=" + area + " level=" + level); return null;
	}
	/// <summary>
	/// The same replace-or-take-first-free rule as SetAreaResultInfo. It also returns 0 when the
	/// pool is full.
	/// </summary>
	public int SetLevelResultInfo(LevelResultInfo result)
	{
		bool isSet = false;
		// ゲームデータ合致検索
		for (int i = 0; i < levelResultList.Length; i++)
		{
			if (levelResultList[i].IsEnabled() == true &&
				levelResultList[i].AreaNumber == result.AreaNumber &&
				levelResultList[i].LevelNumber == result.LevelNumber)
			{
				levelResultList[i] = result;
				Debug.Log("SetLevelResultInfo() : 既存データ");
				isSet = true;
				break;
			}
		}
		// ゲームデータ 未見
		if (isSet == false)
		{
			// ゲームデータ 新セット
			for (int i = 0; i < levelResultList.Length; i++)
			{
				if (levelResultList[i].IsEnabled() == false)
				{
					levelResultList[i] = result;
					Debug.Log("SetLevelResultInfo() : 新規データ");
					isSet = true;
					break;
				}
			}
		}
		if (isSet == false)
		{
			Debug.LogError("SetLevelResultInfo() : リザルトリストに空きがありません");
		}
		return 0;
	}
	public int GetEnabledLevelCount()
	{
		int i = 0;
		foreach (LevelResultInfo info in levelResultList)
		{
			if (info.IsEnabled() == true)
			{
				i += 1;
			}
		}
		Debug.Log("GetEnabledLevelCount() count = " + i);
		return i;
	}
	/// <summary>
	/// Scans all 500 slots, not just the first LevelCount.
	/// </summary>
	public int GetPlayedStageCount()
	{
		int count = 0;
		foreach (LevelResultInfo info in levelResultList)
		{
			if (info.IsPlayed() == true)
			{
				count += 1;
			}
		}
		return count;
	}
	public int GetClearedStageCount()
	{
		int count = 0;
		foreach (LevelResultInfo info in levelResultList)
		{
			if (info.IsPlayed() == true && info.IsCleared() == true)
			{
				count += 1;
			}
		}
		return count;
	}

	/// <summary>
	/// Goes through GetLevelResultInfo, so Reset acts on the stored entry. Returns -1 when no
	/// enabled slot holds this area and level pair.
	/// </summary>
	public int ResetLevelResultInfo(int area, int level)
	{
		LevelResultInfo resultInfo = GetLevelResultInfo(area, level);
		if (resultInfo != null)
		{
			resultInfo.Reset();
			return 0;
		}
		else
		{
			return -1;
		}
	}

	public void ClearAllResultInfo()
	{
		foreach (AreaResultInfo info in areaResultList)
		{
			info.Clear();
		}
		foreach (LevelResultInfo info in levelResultList)
		{
			info.Clear();
		}
	}

	public void ResetAllResultInfo()
	{
		foreach (AreaResultInfo info in areaResultList)
		{
			info.Reset();
		}
		foreach (LevelResultInfo info in levelResultList)
		{
			info.Reset();
		}
	}
	/// <summary>
	/// ステージを一つでも遊んだことがあるか
	/// </summary>
	public bool IsPlayedArea(int area)
	{
		// Checks every level slot without testing IsEnabled.
		foreach (LevelResultInfo info in levelResultList)
		{
			if (area == info.AreaNumber && info.IsPlayed() == true)
			{
				return true;
			}
		}
		return false;
	}
}
