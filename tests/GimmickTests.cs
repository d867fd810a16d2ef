using UnityEngine;
using Xunit;

/// <summary>The gimmicks of the second area's levels, each played through GameManager's turn.</summary>
public class GimmickTests
{
	static GameManager game() { return Object.FindObjectOfType(typeof(GameManager)) as GameManager; }

	static ScoreKeeper score() { return (ScoreKeeper)Object.FindObjectOfType(typeof(ScoreKeeper)); }

	static string order() { return ((ParamGame)SceneChanger.Param).OneTimesLevelResult.Order; }

	static Cube cube(string name) { return Host.Find(name).GetComponent<Cube>(); }

	static void at(float x, float z, string name)
	{
		Vector3 p = Host.Find(name).transform.position;
		Assert.True((p - new Vector3(x, 0.5f, z)).magnitude < 0.01f, name + " at " + p);
	}

	/// <summary>Area 2's level (locked in the catalogue) with the visual pad.</summary>
	static GameManager play(int level)
	{
		World.DeleteSaves();
		Boot.ToTitle();
		UserData.Option().GameControllerNumber = 1;
		UserData.Save();
		GameManager played = Levels.Play(1, level);
		Assert.Equal("Level 2-" + (level + 1), Application.loadedLevelName);
		Assert.True(Levels.Playing(played));
		return played;
	}

	/// <summary>A tap on the visual pad's arrow, then frames until the cubes and gimmicks are still.</summary>
	static void roll(string direction)
	{
		Assert.True(Host.Tap(direction), direction);
		Engine.Step(Host.Frame);
		CubeManager cubes = (CubeManager)Object.FindObjectOfType(typeof(CubeManager));
		Assert.True(Engine.RunUntil(() => game().Get("state").ToString() != "Game" || (Levels.Playing(game()) && !cubes.IsMoving()), 5f, Host.Frame));
		Engine.Run(0.2f, Host.Frame);
	}

	[Fact]
	public void AConveyerCarriesItsCubeOneCellUnlessTheCellBeyondIsTaken()
	{
		GameManager played = play(0);
		roll("East");	// the left cube stops on the belt, the other holds the cell beyond
		at(2, 1, "Cube A");
		at(2, 2, "Cube B");
		roll("East");
		roll("West");	// back on the belt, now free beyond: carried north beside the other
		at(2, 2, "Cube A");
		at(1, 2, "Cube B");
		Assert.Null(Host.Find("DummyCubeCollider(Clone)"));	// shown only while the cube slides
		Assert.NotNull(Host.Find("FlashCube(Clone)"));	// the delivered couple's flash stays on
		Assert.Equal(3, score().Moves);
		Assert.Equal("Complete", played.Get("state").ToString());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ACubeCarriedOffTheStageFalls()
	{
		GameManager played = play(0);
		roll("East");
		roll("East");
		roll("East");
		roll("North");	// onto the belt at the edge, carried east over nothing
		Assert.True(Engine.RunUntil(() => Host.Find("ResultFailed"), 5f, Host.Frame));
		Assert.Equal("Failed", played.Get("state").ToString());
		Assert.False(Host.Find("Cube A").GetComponent<Renderer>().enabled);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ADirectionsLockedTileLocksItsCubeUntilTheNextRoll()
	{
		play(1);
		roll("East");	// onto the tile that faces east
		Assert.True(cube("Cube A").IsLockedDirection(Compass.WorldDirection.South));
		Assert.False(cube("Cube A").IsLockedDirection(Compass.WorldDirection.East));
		roll("South");	// free floor, but locked; the other cube is against a wall
		at(2, 2, "Cube A");
		Assert.Equal(1, score().Moves);
		Assert.Equal("E", order());
		roll("East");
		at(3, 2, "Cube A");
		Assert.False(cube("Cube A").IsLockedDirection(Compass.WorldDirection.South));
		Assert.Equal("EE", order());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AReverseTileFlipsItsCubeAndReversedAndNormalCubesStopEachOther()
	{
		GameManager played = play(1);
		roll("East");
		roll("East");	// onto the reverse tile
		Cube a = cube("Cube A"), b = cube("Cube B");
		Assert.True(a.IsReverseControl);
		Assert.False(b.IsReverseControl);
		Assert.Equal(new Color(0.3f, 0.3f, 0.3f), a.GetComponent<Renderer>().material.color);
		Assert.Equal(new Color(0.9f, 0.9f, 0.9f), b.GetComponent<Renderer>().material.color);

		Assert.True(Host.Tap("West"));	// both would roll into the cell between them: both fake a roll
		Engine.Step(Host.Frame);
		Assert.Equal("MoveFail", a.Get("state").ToString());
		Assert.Equal("MoveFail", b.Get("state").ToString());
		Engine.Run(1f, Host.Frame);
		at(3, 2, "Cube A");
		at(5, 2, "Cube B");
		Assert.Equal(2, score().Moves);
		roll("North");	// takes the reversed cube south
		at(3, 1, "Cube A");
		at(5, 2, "Cube B");
		Assert.True(a.IsReverseControl);	// flipped once per arrival, not again as it leaves
		roll("West");
		at(4, 1, "Cube A");
		at(4, 2, "Cube B");
		Assert.Equal("EENW", order());
		Assert.Equal("Complete", played.Get("state").ToString());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TeleportationCarriesALoneCubeAndSwapsTwo()
	{
		GameManager played = play(2);
		roll("East");	// the left cube alone on spot A: sent to spot B
		at(4, 2, "Cube A");
		at(2, 2, "Cube B");
		roll("South");	// the other onto spot A while the first stands on spot B: they swap
		at(2, 1, "Cube A");
		at(4, 2, "Cube B");
		roll("East");	// leaving a spot sends nobody back
		at(3, 1, "Cube A");
		at(4, 2, "Cube B");
		roll("North");
		Assert.Equal("Complete", played.Get("state").ToString());
		Assert.Empty(Engine.Exceptions);
	}
}
