/// <summary>
/// Grades a cleared level by how many moves it took against the level's par. It then turns that
/// grade into a prize and a star count. Summed over every level of an area, the grades also give an
/// accomplishment rate and a trophy. RateToRank builds fourteen move thresholds and picks the first
/// one the result fits under. RankToPrize, PrizeToStars, RateToAccomplishmentRate and RateToTrophy
/// each build on the step before. In all three enums a smaller value means a better result, and the
/// Compare methods and the less-than tests depend on that order.
/// </summary>
public class Rate
{
    /// <summary>
    /// Ordered best first, so SS is 0 and F is 13. The value also indexes the threshold list built
    /// in RateToRank. Max is returned for an uncleared result.
    /// </summary>
    public enum Rank
    {
        SS, S, Aplus, A, Bplus, B, Cplus, C, Dplus, D, Eplus, E, Fplus, F,
        Max,
        /// <summary>
        /// Lowest and Outside are aliases with the same values as F and Max.
        /// </summary>
        Lowest = F, Outside = Max,
    }

    public enum Prize
    {
        SSS, SS, S, None,
        Max,
    }

    public enum Trophy
    {
        Platina, Gold, Silver, Blonze, None,
        Max,
    }

    /// <summary>
    /// レベルのクリア情報に応じたランクを算出 新レベル評価対応
    /// </summary>
    public static Rank RateToRank(LevelInfo level, LevelResultInfo levelResult, out float rankPoint)
    {
        rankPoint = 0;
        Rank rank = Rank.F;

        // An uncleared result gets Max with rankPoint 0, which RankToPrize maps to no prize.
        if (!levelResult.IsCleared())
        {
            return Rank.Max;
        }

        string dbgStr = string.Empty;

        // The step between grades is 15% of par, truncated and clamped to at least 1. For example,
        // par 5 gives 0.75, which truncates to 0 and is then raised to 1.
        float dRate = 0.15f;

        int moves = level.Moves;
        int dCount = (int)(moves * dRate);
        if (dCount < 1)
        {
            dCount = 1;
        }

        // Harder levels shift every threshold from index 2 up by 0 to 5 extra moves. An
        // unrecognised difficulty is logged and adds nothing.
        int difficultyValue = 0;
        switch(level.Difficulty)
        {
            case LevelInfo.DifficultyLevel.Tutorial:
                difficultyValue = 0;
                break;
            case LevelInfo.DifficultyLevel.Easy:
                difficultyValue = 1;
                break;
            case LevelInfo.DifficultyLevel.Medium:
                difficultyValue = 2;
                break;
            case LevelInfo.DifficultyLevel.Hard:
                difficultyValue = 3;
                break;
            case LevelInfo.DifficultyLevel.Prodigy:
                difficultyValue = 4;
                break;
            case LevelInfo.DifficultyLevel.Oni:
                difficultyValue = 5;
                break;
            default:
                UnityEngine.Debug.LogError("RateToRank : UNKNOWN");
                break;
        }

        // Thresholds are maximum move counts, one per Rank. SS needs fewer moves than par and S
        // needs exactly par. Each later pair then adds one step and one move. With par 20, dCount
        // 3 and Medium (2), the thresholds are 19, 20, 25, 26, 29, 30, 33 and so on up to 46 for
        // F.
        int[] rankList = new int[14];
        for (int i = 0; i < rankList.Length; ++i)
        {
            if (i == 0)
            {
                rankList[0] = moves - 1;
            }
            else if (i == 1)
            {
                rankList[1] = moves;
            }
            else if (i == 2)
            {
                rankList[2] = moves + dCount * 1 + difficultyValue;
            }
            else if (i == 3)
            {
                rankList[3] = moves + dCount * 1 + 1 + difficultyValue;
            }
            else if (i == 4)
            {
                rankList[4] = moves + dCount * 2 + 1 + difficultyValue;
            }
            else if (i == 5)
            {
                rankList[5] = moves + dCount * 2 + 2 + difficultyValue;
            }
            else if (i == 6)
            {
                rankList[6] = moves + dCount * 3 + 2 + difficultyValue;
            }
            else if (i == 7)
            {
                rankList[7] = moves + dCount * 3 + 3 + difficultyValue;
            }
            else if (i == 8)
            {
                rankList[8] = moves + dCount * 4 + 3 + difficultyValue;
            }
            else if (i == 9)
            {
                rankList[9] = moves + dCount * 4 + 4 + difficultyValue;
            }
            else if (i == 10)
            {
                rankList[10] = moves + dCount * 5 + 4 + difficultyValue;
            }
            else if (i == 11)
            {
                rankList[11] = moves + dCount * 5 + 5 + difficultyValue;
            }
            else if (i == 12)
            {
                rankList[12] = moves + dCount * 6 + 5 + difficultyValue;
            }
            else if (i == 13)
            {
                rankList[13] = moves + dCount * 6 + 6 + difficultyValue;
            }
            else
            {
                rankList[i] = rankList[13];
            }
        }
        for (int j = 0; j < rankList.Length; ++j)
        {
            dbgStr += "rateList[" + j.ToString() + "] " + rankList[j].ToString() + "\n";
        }

        int totalMoves = levelResult.Moves;
        int rankTypeCount = (int)Rank.Max;
        if (rankList.Length <= rankTypeCount)
        {
            rankTypeCount = rankList.Length;
        }
        // The first threshold the move count does not exceed decides the rank. With the thresholds
        // above, 27 moves passes 26 and stops at 29, giving index 4, which is Bplus. Counts above
        // the last threshold keep the initial F.
        for (int rankCnt = 0; rankCnt < rankTypeCount; ++rankCnt)
        {
            if (totalMoves <= rankList[rankCnt])
            {
                rank = (Rank)rankCnt;
                break;
            }
        }

        // The point is derived from the rank alone, e.g. Bplus (4) gives 96.
        rankPoint = 100 - (int)rank;

        return rank;
    }

    public static Rank RateToRank(LevelInfo level, LevelResultInfo levelResult)
    {
        float point = 0;
        return RateToRank(level, levelResult, out point);
    }

    /// <summary>
    /// ランクに応じた賞（S）を算出
    /// </summary>
    public static Prize RankToPrize(Rank rank)
    {
        Prize prize = Prize.None;   //賞無し
        // SS and S give SSS. Aplus through B give SS. Cplus through F all give S. Max gives None.
        if (rank <= Rank.S)         //S以上？
        {
            prize = Prize.SSS;
        }
        else if (rank <= Rank.B)    //B以上？
        {
            prize = Prize.SS;
        }
        else if (rank <= Rank.D)    //D以上？
        {
            prize = Prize.S;
        }
        else if (rank <= Rank.Fplus)//F+以上？
        {
            prize = Prize.S;
        }
        else if (rank <= Rank.F)    //F以上？
        {
            prize = Prize.S;
        }
        else if (rank == Rank.Max)  //範囲外？
        {
            prize = Prize.None;    //賞無し
        }

        return prize;
    }

    public static Prize RateToPrize(LevelInfo level, LevelResultInfo levelResult)
    {
        return RankToPrize(RateToRank(level, levelResult));
    }

    public static int PrizeToStars(Prize prize)
    {
        // Turns a prize into a star count: SSS gives 3, SS gives 2, S gives 1 and None gives 0.
        return 3 - (int)prize;
    }

    /// <summary>
    /// Averages two ratios over the area's stored results: stars earned out of three per level, and
    /// best couples out of the area total. For example, 12 of 15 stars (0.8) and 9 of 10 couples
    /// (0.9) give 0.85. Levels with no stored result add nothing, and uncleared ones score 0 stars
    /// through Rank.Max. The cleared and played ratios are only logged.
    /// </summary>
    public static float RateToAccomplishmentRate(int area)
    {
        int levelCount = StageManager.GetNumberOfLevels(area);

        int totalMaxStars = levelCount * 3;

        int totalStars = 0;

        int totalMaxBestCouples = StageManager.GetBestCouplesTotalOfArea(area);
        int totalBestCouples = 0;

        int levelsClearedNum = 0;
        int levelsPlayedNum = 0;
        for (int i = 0; i < levelCount; i++)
        {
            LevelResultInfo lI = UserData.Result().GetLevelResultInfo(area, i);
            if (lI != null)
            {
                totalStars += PrizeToStars(RateToPrize(StageManager.GetLevelInfo(area, i), lI));
                totalBestCouples += lI.BestCouples;

                if (lI.IsCleared())
                {
                    ++levelsClearedNum;
                }

                if (lI.IsPlayed())
                {
                    ++levelsPlayedNum;
                }
            }
        }

        string dbg = "RateToAccomplishmentRate()";

        dbg += "Area:" + area.ToString() + "\n";

        // Float division, so an area with zero levels or zero best couples yields NaN or infinity
        // rather than throwing.
        float starsRate = (float)totalStars / totalMaxStars;

        dbg += "Stars:" + totalStars.ToString() + "/" + totalMaxStars.ToString() + "=" + starsRate.ToString() + "\n";

        float bestCouplesRate = (float)totalBestCouples / totalMaxBestCouples;

        dbg += "BestCouples:" + totalBestCouples.ToString() + "/" + totalMaxBestCouples.ToString() + "=" + bestCouplesRate.ToString() + "\n";

        float rateResult = (starsRate + bestCouplesRate) / 2;
        dbg += "AccomplishmentRate:(" + starsRate.ToString() + "+" + bestCouplesRate.ToString() + ")/2=" + rateResult.ToString() + "\n";

        float clearedRate = (float)levelsClearedNum / levelCount;

        dbg += "Cleared:" + levelsClearedNum.ToString() + "/" + levelCount.ToString() + "=" + clearedRate.ToString() + "\n";

        float playedRate = (float)levelsPlayedNum / levelCount;

        dbg += "Played:" + levelsPlayedNum.ToString() + "/" + levelCount.ToString() + "=" + playedRate.ToString() + "\n";

        UnityEngine.Debug.Log(dbg);

        return rateResult;
    }

    public static Rate.Trophy RateToTrophy(int area)
    {
        Rate.Trophy trophy = Rate.Trophy.None;

        string dbg = "RateToTrophy()";

        dbg += "Area:" + area.ToString() + "\n";

        // The rate is truncated to a whole percentage, so 0.899 becomes 89, which falls in Gold
        // rather than Platina. Anything under 45 gets None.
        int rate = (int)(RateToAccomplishmentRate(area) * 100);

        if (90 <= rate)
        {
            trophy = Rate.Trophy.Platina;
        }
        else if (80 <= rate)
        {
            trophy = Rate.Trophy.Gold;
        }
        else if (65 <= rate)
        {
            trophy = Rate.Trophy.Silver;
        }
        else if (45 <= rate)
        {
            trophy = Rate.Trophy.Blonze;
        }

        dbg += "Trophy : " + trophy.ToString();

        UnityEngine.Debug.Log(dbg);

        return trophy;
    }

    /// <summary>
    /// Returns 1 when l has the larger enum value. Because smaller values are better, a positive
    /// result means r is better than l. CompareRank and ComparePrize follow the same convention.
    /// </summary>
    public static int CompareTrophy(Trophy l, Trophy r)
    {
        if (r < l)
        {
            return 1;
        }
        else if (l < r)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    public static int CompareRank(Rank l, Rank r)
    {
        if (r < l)
        {
            return 1;
        }
        else if (l < r)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    public static int ComparePrize(Prize l, Prize r)
    {
        if (r < l)
        {
            return 1;
        }
        else if (l < r)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}
