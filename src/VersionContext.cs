/*
 * Records the application's version and serial in the save file and checks them when loading.
 * Write first copies the running app's version into the field, so a saved file always carries the
 * version of the app that wrote it. Read loads the stored version and logs a warning when it is
 * newer or older than the app. It fails with -1 only when a non-empty serial differs or the
 * checksum does not match.
 */
using UnityEngine;
using System.IO;

public sealed class VersionContext : IMyIO
{
	public VersionNumber version;	// データのバージョン

	public VersionContext()
	{
		version = new VersionNumber();
	}

	public int Read(BinaryReader reader)
	{
		string str;

		// チェックサム読込み
		int checksum = reader.ReadInt32();
		// Read in Write's order: checksum, Major, Minor, Revision, Build, then the length-prefixed
		// serial string.
		version.Major = reader.ReadInt32();
		version.Minor = reader.ReadInt32();
		version.Revision = reader.ReadInt32();
		version.Build = reader.ReadInt32();
		version.SerialNumber = reader.ReadString();
		// バージョン判定
		if (MyApplication.Version().VersionName().CompareTo(version.VersionName()) != 0)
		{
			// The first part that differs decides, so data 1.9 against app 2.0 is old.
			if (MyApplication.Version().Major != version.Major ? MyApplication.Version().Major < version.Major
				: MyApplication.Version().Minor != version.Minor ? MyApplication.Version().Minor < version.Minor
				: MyApplication.Version().Revision != version.Revision ? MyApplication.Version().Revision < version.Revision
				: MyApplication.Version().Build < version.Build)
			{
				// 未来のバージョンは危険
				str = "Data Version is future : App[" + MyApplication.Version().VersionName() + "] Data[" + version.VersionName() + "]";
				Debug.LogWarning(str);
			}
			else if (version.Major < MyApplication.Version().Major || version.Minor < MyApplication.Version().Minor
			         || version.Revision < MyApplication.Version().Revision || version.Build < MyApplication.Version().Build)
			{
                // 過去のバージョンはちょっと危険
                str = "Data Version is old : App[" + MyApplication.Version().VersionName() + "] Data[" + version.VersionName() + "]";
				Debug.LogWarning(str);
			}
			else
			{
				str = "UNKNOWN Version";
				Debug.LogError(str);
			}
		}
		// ステージデータ日付判定
		if (version.SerialNumberName().Length != 0 &&
			MyApplication.Version().SerialNumberName().CompareTo(version.SerialNumberName()) != 0)
		{
			// Reached only when the file's serial name is non-empty and differs from the app's. A
			// file with an empty serial name skips this check.
			str = "dateOfDataUpdated is future : App[" + MyApplication.Version().SerialNumberName() + "] Data[" + version.SerialNumberName() + "]";
			Debug.LogError(str);
			return -1;
		}
		// チェックサム確認
		int checksum2 = UniqueNumber();
		Debug.Log("VersionContext Read() checksum : " + checksum + " =?= " + checksum2);
		if (checksum != checksum2)
		{
			str = "broken version : App checksum[" + (uint)checksum2 + "] Data checksum[" + (uint)checksum + "]";
			Debug.LogError(str);
			return -1;
		}

		return 0;
	}

	public int Write(BinaryWriter writer)
	{
		version = MyApplication.Version().Clone();

		// チェックサム作成
		int checksum = UniqueNumber();
		writer.Write(checksum);
		writer.Write(version.Major);
		writer.Write(version.Minor);
		writer.Write(version.Revision);
		writer.Write(version.Build);
		writer.Write(version.SerialNumber);

		return 0;
	}

	/// <summary>
	/// version FIX固有番号
	/// </summary>
	public int UniqueNumber()
	{
		int checksum = 0;
		checksum += version.Major;
		checksum += version.Minor;
		checksum += version.Revision;
		checksum += version.Build;
		checksum += version.SerialNumber.Length;
		return checksum;
	}
}
