/*
 * Holds a single hint flag, false by default. Read and Write return 0 without touching the stream.
 * UniqueNumber returns 1 when the flag is set and 0 otherwise.
 */
using UnityEngine;
using System.IO;

public sealed class SecretContext : IMyIO
{
	bool isHint;	// ヒント表示中

	public SecretContext()
	{
		SetDefaultSettings();
	}

	/// <summary>
	/// ヒント表示中
	/// </summary>
	public bool IsHint
	{
		get { return isHint; }
		set { isHint = value; }
	}

	public void SetDefaultSettings()
	{
		isHint = false;
	}

	public int Read(BinaryReader reader)
	{
		return 0;
	}

	public int Write(BinaryWriter writer)
	{
		return 0;
	}

	public int UniqueNumber()
	{
		int checksum = 0;
		if (isHint == true) { checksum += 1; }
		return checksum;
	}
}
