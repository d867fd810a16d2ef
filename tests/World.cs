using System;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>Every test run keeps its save files in a folder of its own, emptied at the start.</summary>
static class World
{
	public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "cube-game-tests-" + Environment.ProcessId);

	[ModuleInitializer]
	internal static void Init()
	{
		Environment.SetEnvironmentVariable("CUBE_GAME_DATA", DataPath);
		DeleteSaves();
	}

	/// <summary>No save file: the next boot is a first run.</summary>
	public static void DeleteSaves()
	{
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		Directory.CreateDirectory(DataPath);
	}
}
