// The host's gimmick levels of the second area: "Level 2-1" (conveyers), "Level 2-2" (a directions
// locked tile and a reverse tile) and "Level 2-3" (teleportation), built on the level pieces of
// example/Levels.cs, and the Resource Game/DummyCubeCollider a conveyer holds its next cell with.
// A gimmick sits on the floor top (y = 0) of its cell, facing the way it works. Art is blank.
using UnityEngine;
using W = Compass.WorldDirection;

public static class GimmickLevels
{
	public static void RegisterScenes()
	{
		// A belt at (2,1) carries north, unless the cube beside holds the cell. Won by E E W.
		// A belt at (4,2) carries east over the edge: E E E N drops the left cube.
		Engine.RegisterScene("Level 2-1", () => Levels.LevelScene("Level 2-1", g =>
		{
			Levels.Stage(
				"#####",
				"#..#.",
				"#....#",
				"######");
			Conveyer(2, 1, W.North);
			Conveyer(4, 2, W.East);
			Levels.Cube("Cube A", 1, 1, Levels.Face(W.Ground, FaceDesign.Sex.Male));
			Levels.Cube("Cube B", 1, 2, Levels.Face(W.East, FaceDesign.Sex.Female));
		}));
		// A one-way tile at (2,2) lets its cube go east only; the reverse tile at (3,2) flips the cube
		// that stops on it. Won by E E N W (W after E E is a fake roll of both cubes, not counted).
		Engine.RegisterScene("Level 2-2", () => Levels.LevelScene("Level 2-2", g =>
		{
			Levels.Stage(
				"#######",
				"#.....#",
				"#....##",
				"#######");
			DirectionsLocked(2, 2, W.East, false);
			Reverse(3, 2);
			Levels.Cube("Cube A", 1, 2, Levels.Face(W.Sky, FaceDesign.Sex.Male));
			Levels.Cube("Cube B", 5, 2, Levels.Face(W.South, FaceDesign.Sex.Female));
		}));
		// Spots at (2,1) and (4,2): E sends the left cube alone to (4,2), S then swaps the two. Won by E S E N.
		Engine.RegisterScene("Level 2-3", () => Levels.LevelScene("Level 2-3", g =>
		{
			Levels.Stage(
				"######",
				"#....#",
				"#...##",
				"######");
			Teleportation(2, 1, 4, 2);
			Levels.Cube("Cube A", 1, 1, Levels.Face(W.West, FaceDesign.Sex.Male));
			Levels.Cube("Cube B", 1, 2, Levels.Face(W.Ground, FaceDesign.Sex.Female));
		}));
		Engine.RegisterResource("Game/DummyCubeCollider", dummyCubeCollider);
	}

	/// <summary>A gimmick's object on the floor top of the cell (x, z), facing the direction.</summary>
	static GameObject tile(string name, int x, int z, W facing)
	{
		GameObject go = new GameObject(name + " " + x + "," + z);
		go.transform.position = new Vector3(x, 0f, z);
		go.transform.rotation = Quaternion.LookRotation(Compass.GetDirection(facing));
		return go;
	}

	/// <summary>A conveyer belt on the cell, carrying toward the direction.</summary>
	public static ConveyerGimmick Conveyer(int x, int z, W toward)
	{
		ConveyerGimmick c = tile("Conveyer", x, z, toward).AddComponent<ConveyerGimmick>();
		c.OnGimmickSound = new AudioClip("conveyer", 0.3f);
		return c;
	}

	/// <summary>A directions-locked tile: its cube may go only the way it faces (and back, if bidirectional).</summary>
	public static DirectionsLockedGimmick DirectionsLocked(int x, int z, W facing, bool bidirectional)
	{
		GameObject room = tile("DirectionsLocked", x, z, facing);
		Effects.AddDirectionEffect(room, new AudioClip("direction", 0.3f));
		return room.AddComponent<DirectionsLockedGimmick>()
			.Set("isBidirectional", bidirectional)
			.Set("lockedDirection", new LockedDirection());
	}

	/// <summary>A reverse tile on the cell.</summary>
	public static ReverseGimmick Reverse(int x, int z)
	{
		ReverseGimmick r = tile("Reverse", x, z, W.North).AddComponent<ReverseGimmick>();
		r.OnGimmickSound = new AudioClip("reverse", 0.3f);
		return r;
	}

	/// <summary>A teleporter with its two spots (children) on the cells (ax, az) and (bx, bz).</summary>
	public static TeleportationGimmick Teleportation(int ax, int az, int bx, int bz)
	{
		TeleportationGimmick t = Inspector.Make<TeleportationGimmick>("Teleportation");
		t.transform.position = new Vector3(ax + bx, 0f, az + bz) * 0.5f;
		t.TargetA = new Target { Spot = tile("Spot A", ax, az, W.North) };
		t.TargetB = new Target { Spot = tile("Spot B", bx, bz, W.North) };
		t.TargetA.Spot.transform.parent = t.transform;
		t.TargetB.Spot.transform.parent = t.transform;
		return t.Set("onGimmickSound", new AudioClip("teleport", 0.5f))
			.Set("effectPrefab", Effects.Burst("TeleportEffect"));
	}

	/// <summary>The cell holder: a cube-sized box on the Stage layer, moved onto the cell a belt fills.</summary>
	static Object dummyCubeCollider()
	{
		GameObject go = new GameObject("DummyCubeCollider");
		go.layer = LayerMask.NameToLayer("Stage");
		go.AddComponent<BoxCollider>().size = new Vector3(0.98f, 0.98f, 0.98f);
		return go;
	}
}
