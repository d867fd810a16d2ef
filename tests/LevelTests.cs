using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Playing a level to a result, a move that does not count, and Rate's rules.</summary>
public class LevelTests
{
	static readonly Vector2 middle = new Vector2(480f, 320f);

	static GameManager game() { return Object.FindObjectOfType(typeof(GameManager)) as GameManager; }

	static void tap(string name)
	{
		Assert.True(Host.Tap(name), "tap " + name);
		Engine.Run(0.1f, Host.Frame);
	}

	/// <summary>A swipe on the slide pad, then frames until the cubes stand still again.</summary>
	static void swipe(Vector2 by)
	{
		Host.Swipe(middle, middle + by);
		Assert.True(Engine.RunUntil(() => Levels.Playing(game()) || game().Get("state").ToString() != "Game", 5f, Host.Frame));
	}

	static ScoreKeeper score() { return (ScoreKeeper)Object.FindObjectOfType(typeof(ScoreKeeper)); }

	[Fact]
	public void ALevelIsWonMoveByMoveAndTheNextLevelUnlocks()
	{
		World.DeleteSaves();
		GameManager played = Levels.Play(0, 0);
		tap("Close");	// the first level's guide, on a first play
		Assert.True(Levels.Playing(played));
		Assert.False(UserData.Result().GetLevelResultInfo(0, 1).IsUnlock);

		swipe(new Vector2(-200f, 0f));
		Assert.Equal(1, score().Moves);
		Assert.Equal(new Vector3(3f, 0.5f, 1f), Host.Find("Cube B").transform.position);
		Assert.Equal(new Vector3(1f, 0.5f, 1f), Host.Find("Cube A").transform.position);
		Assert.Equal(0, score().NormalCouples);
		swipe(new Vector2(-200f, 0f));
		Assert.Equal(1, score().BestCouples);
		Assert.Equal("Complete", played.Get("state").ToString());

		Assert.True(Engine.RunUntil(() => Host.Find("Button Window"), 10f, Host.Frame));
		LevelResultInfo saved = UserData.Result().GetLevelResultInfo(0, 0);
		Assert.Equal(1u, saved.ClearCount);
		Assert.Equal(2, saved.Moves);
		Assert.Equal("WW", saved.Order);
		Assert.True(UserData.Result().GetLevelResultInfo(0, 1).IsUnlock);
		UserData.Load();
		Assert.True(UserData.Result().GetLevelResultInfo(0, 1).IsUnlock);

		tap("Next Level");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Level 1-2" && Levels.Playing(game()), 10f, Host.Frame));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFallEndsInResultFailedAndTheLevelIsReplayed()
	{
		World.DeleteSaves();
		GameManager played = Levels.Play(0, 1);
		swipe(new Vector2(0f, -200f));
		Assert.True(Engine.RunUntil(() => Host.Find("Ward Failed"), 5f, Host.Frame));
		Assert.Equal("Failed", played.Get("state").ToString());
		Assert.False(Host.Find("Cube A").GetComponent<Renderer>().enabled);	// hidden by the fall-out zone
		LevelResultInfo saved = UserData.Result().GetLevelResultInfo(0, 1);
		Assert.Equal(1u, saved.PlayCount);
		Assert.Equal(1u, saved.ResetCount);
		Assert.False(saved.IsCleared());

		Assert.True(Engine.RunUntil(() => game() && game() != played && Levels.Playing(game()), 10f, Host.Frame));
		Assert.Equal(2u, ((ParamGame)SceneChanger.Param).OneTimesLevelResult.PlayCount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AMoveEveryCubeIsBlockedFromDoesNotCount()
	{
		World.DeleteSaves();
		Boot.ToTitle();
		UserData.Option().GameControllerNumber = 1;	// the visual pad
		UserData.Save();
		GameManager played = Levels.Play(0, 1);
		Vector3 a = Host.Find("Cube A").transform.position;
		tap("North");	// walls all along the north side
		Engine.Run(1f, Host.Frame);
		Assert.Equal(0, score().Moves);
		Assert.Equal(a, Host.Find("Cube A").transform.position);
		Assert.Equal("", ((ParamGame)SceneChanger.Param).OneTimesLevelResult.Order);

		tap("West");	// the left cube is against a wall, the right one rolls
		Assert.True(Engine.RunUntil(() => Levels.Playing(played), 5f, Host.Frame));
		Assert.Equal(1, score().Moves);
		Assert.Equal(a, Host.Find("Cube A").transform.position);
		Assert.Equal("W", ((ParamGame)SceneChanger.Param).OneTimesLevelResult.Order);
		Assert.Empty(Engine.Exceptions);
	}

	static LevelInfo level(int moves, LevelInfo.DifficultyLevel difficulty)
	{
		LevelInfo info = new LevelInfo();
		typeof(LevelInfo).GetField("moves", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, moves);
		typeof(LevelInfo).GetField("difficulty", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, difficulty);
		return info;
	}

	static LevelResultInfo cleared(int moves)
	{
		return new LevelResultInfo { ClearCount = 1, Moves = moves };
	}

	[Fact]
	public void RateRanksPrizesAndTrophiesOnTheirBoundaries()
	{
		// Par 20 on Medium: a band step of 3 and 2 more for the difficulty.
		LevelInfo par20 = level(20, LevelInfo.DifficultyLevel.Medium);
		Assert.Equal(Rate.Rank.SS, Rate.RateToRank(par20, cleared(19)));
		Assert.Equal(Rate.Rank.S, Rate.RateToRank(par20, cleared(20)));
		Assert.Equal(Rate.Rank.Aplus, Rate.RateToRank(par20, cleared(21)));
		Assert.Equal(Rate.Rank.Aplus, Rate.RateToRank(par20, cleared(25)));
		Assert.Equal(Rate.Rank.A, Rate.RateToRank(par20, cleared(26)));
		Assert.Equal(Rate.Rank.F, Rate.RateToRank(par20, cleared(51)));
		Assert.Equal(Rate.Rank.F, Rate.RateToRank(par20, cleared(200)));
		Assert.Equal(Rate.Rank.Max, Rate.RateToRank(par20, new LevelResultInfo { Moves = 1 }));
		// Par 5 on Tutorial: the step is never below one move.
		Assert.Equal(Rate.Rank.Aplus, Rate.RateToRank(level(5, LevelInfo.DifficultyLevel.Tutorial), cleared(6)));
		Assert.Equal(Rate.Rank.A, Rate.RateToRank(level(5, LevelInfo.DifficultyLevel.Tutorial), cleared(7)));

		Assert.Equal(Rate.Prize.SSS, Rate.RankToPrize(Rate.Rank.S));
		Assert.Equal(Rate.Prize.SS, Rate.RankToPrize(Rate.Rank.Aplus));
		Assert.Equal(Rate.Prize.SS, Rate.RankToPrize(Rate.Rank.B));
		Assert.Equal(Rate.Prize.S, Rate.RankToPrize(Rate.Rank.Cplus));
		Assert.Equal(Rate.Prize.S, Rate.RankToPrize(Rate.Rank.F));
		Assert.Equal(Rate.Prize.None, Rate.RankToPrize(Rate.Rank.Max));
		Assert.Equal(0, Rate.PrizeToStars(Rate.Prize.None));

		// Area 1 of the catalogue: pars 2, 3 and 2, one best couple each. The trophy is the mean of
		// the stars out of 9 and the best couples out of 3, truncated to a percent.
		World.DeleteSaves();
		Boot.ToTitle();
		trophy(Rate.Trophy.Platina, 3, 2, 3, 7);	// 8 stars: 94
		trophy(Rate.Trophy.Gold, 3, 2, 3, 8);		// 7 stars: 88
		trophy(Rate.Trophy.Gold, 3, 2, 8, 8);		// 6 stars: 83
		trophy(Rate.Trophy.Silver, 3, 2, 9, 8);		// 5 stars: 77
		trophy(Rate.Trophy.Silver, 1, 2, 3, 2);		// 9 stars: 66
		trophy(Rate.Trophy.Blonze, 1, 2, 3, 7);		// 8 stars: 61
		trophy(Rate.Trophy.Blonze, 1, 2, 3, 0);		// 6 stars: 50
		trophy(Rate.Trophy.None, 1, 2, 9, 8);		// 5 stars: 44
		Assert.Equal(1, Rate.CompareTrophy(Rate.Trophy.Gold, Rate.Trophy.Platina));
	}

	/// <summary>Area 1's trophy when its levels were cleared in these moves (0: not cleared) and the first ones made their best couple.</summary>
	static void trophy(Rate.Trophy expected, int bestCouples, params int[] moves)
	{
		for (int i = 0; i < moves.Length; i++)
		{
			LevelResultInfo r = UserData.Result().GetLevelResultInfo(0, i);
			r.ClearCount = moves[i] > 0 ? 1u : 0u;
			r.Moves = moves[i];
			r.BestCouples = i < bestCouples ? 1 : 0;
		}
		Assert.Equal(expected, Rate.RateToTrophy(0));
	}
}
