/*
 * Holds a player name and a random seed and reads and writes them in binary through IMyIO. Write
 * stores a checksum from UniqueNumber, then the name, then the seed. Read takes the same three
 * fields in the same order, recomputes the checksum from the values it just read, and returns -1
 * on a mismatch and 0 otherwise.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 保存のためのプロフィール.
/// </summary>
public sealed class MyProfileContext : IMyIO {
	/// <summary>
	/// プレイヤー名.
	/// </summary>
	private string name = "Player";

	/// <summary>
	/// ランダムシード値.
	/// </summary>
	private uint randomSeed = 0;

	// ****************************************
	// プロパティ
	// ****************************************
	/// <summary>
	/// プレイヤー名.
	/// </summary>
	public string Name {
		get { return name; }
		set { name = value; }
	}

	/// <summary>
	/// ランダムシード値.
	/// </summary>
	public uint RandomSeed {
		get { return randomSeed; }
		set { randomSeed = value; }
	}

	// ****************************************
	// 公開関数
	// ****************************************
	#region IMyIO implementation

	/// <summary>
	/// 読み込み.
	/// </summary>
	/// <param name="reader">Reader.</param>
	public int Read(BinaryReader reader) {
		// The fields are overwritten before the check, so after a -1 return the object still holds
		// the values that were read.
		int uniqueNumber = reader.ReadInt32();
		name = reader.ReadString();
		randomSeed = reader.ReadUInt32();
		int checkUniqueNumber = UniqueNumber();
		Debug.Log("MyProfileContext Read() checksum : " + uniqueNumber + " =?= " + checkUniqueNumber);
		if (uniqueNumber != checkUniqueNumber) {
			// The checksums are shown as unsigned values in the message.
			string str = "プロフィールデータが破損しています。 "
				+ (uint)uniqueNumber + " "
					+ (uint)checkUniqueNumber;
			Debug.LogError(str);
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// 書き込み.
	/// </summary>
	/// <param name="writer">Writer.</param>
	public int Write(BinaryWriter writer) {
		int uniqueNumber = UniqueNumber();
		writer.Write(uniqueNumber);
		writer.Write(name);
		writer.Write(randomSeed);
		return 0;
	}
	#endregion IMyIO implementation

	/// <summary>
	/// ユニークなナンバーを取得.
	/// </summary>
	/// <returns>The number.</returns>
	public int UniqueNumber() {
		// Adds the name length and the seed: "Player" with seed 10 gives 16. In C#'s default
		// unchecked context, the cast of a seed above int.MaxValue and the addition both wrap
		// around.
		int number = 0;
		number += name.Length;
		number += (int)randomSeed;
		return number;
	}
}
