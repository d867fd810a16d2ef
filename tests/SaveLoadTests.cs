/*
 * Writes the save file through UserData and reloads it in a freshly reset engine, checking Load's
 * return codes: 0 for success, -1 with no file, and negative codes for damage. wakeUserData resets
 * the engine, loads a scene holding only the application and user-data prefabs, and deletes the
 * saves. wakeUserData_keepFile does the same but writes the file's bytes back afterwards, so Load
 * reads only what was on disk.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveLoadTests
{
	/// <summary>A fresh player with only the boot's application settings and user data awake.</summary>
	static void wakeUserData()
	{
		Engine.Reset();
		Engine.RegisterScene("Save", () =>
		{
			Object.Instantiate(Engine.Prefab(Boot.MyApplicationPrefab));
			Object.Instantiate(Engine.Prefab(Boot.UserDataPrefab));
		});
		Engine.LoadScene("Save", false);
		World.DeleteSaves();
	}

	[Fact]
	public void SavedProfileOptionAndResultLoadBack()
	{
		wakeUserData();
		// The saves were just deleted, so there is no file and Load returns -1.
		Assert.Equal(-1, UserData.Load());
		UserData.Profile().Name = "Tester";
		UserData.Option().SeVolumeScale = 0.25f;
		// A clone is edited and stored back through SetLevelResultInfo.
		LevelResultInfo result = UserData.Result().GetLevelResultInfoClone(0, 1);
		result.Code = "L1-2";
		result.Moves = 9;
		UserData.Result().SetLevelResultInfo(result);
		Assert.Equal(0, UserData.Save());
		Assert.True(File.Exists(UserData.FilePath()));

		wakeUserData_keepFile();
		Assert.Equal(0, UserData.Load());
		Assert.Equal("Tester", UserData.Profile().Name);
		Assert.Equal(0.25f, UserData.Option().SeVolumeScale);
		Assert.Equal(9, UserData.Result().GetLevelResultInfo(0, 1).Moves);
	}

	[Fact]
	public void DamagedResultSectionGivesMinusFive()
	{
		wakeUserData();
		UserData.Save();
		string path = UserData.FilePath();
		byte[] bytes = File.ReadAllBytes(path);
		// With no results the section is its checksum and two counts: the checksum is damaged.
		bytes[bytes.Length - 12] ^= 0x5A;
		File.WriteAllBytes(path, bytes);
		wakeUserData_keepFile();
		Assert.Equal(-5, UserData.Load());
	}

	[Fact]
	public void ATruncatedOrNegativeChecksumSaveIsBroken()
	{
		wakeUserData();
		UserData.Save();
		string path = UserData.FilePath();
		byte[] bytes = File.ReadAllBytes(path);
		// Dropping the last four bytes makes Load return -6.
		File.WriteAllBytes(path, bytes[..^4]);
		wakeUserData_keepFile();
		Assert.Equal(-6, UserData.Load());

		// A seed over int.MaxValue makes the profile's checksum negative; a damaged seed is reported, not thrown.
		UserData.Profile().RandomSeed = 3000000000u;
		UserData.Save();
		bytes = File.ReadAllBytes(path);
		// Flips one bit in the first 4 bytes that read back as the seed.
		bytes[Enumerable.Range(0, bytes.Length - 3).First(i => System.BitConverter.ToUInt32(bytes, i) == 3000000000u)] ^= 1;
		File.WriteAllBytes(path, bytes);
		wakeUserData_keepFile();
		Assert.Equal(-3, UserData.Load());
	}

	static void wakeUserData_keepFile()
	{
		string path = UserData.FilePath();
		// Read before wakeUserData deletes the saves.
		byte[] kept = File.ReadAllBytes(path);
		wakeUserData();
		File.WriteAllBytes(path, kept);
	}
}
