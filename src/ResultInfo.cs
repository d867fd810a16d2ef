/*
 * Serializable progress records for areas and levels. Clear sets defaults, Reset wipes everything
 * except the identifying numbers, and Clone makes a shallow copy. A number of -1 marks an
 * unassigned entry. Level records split clearing into stage counters and per-play figures.
 */
using System;
using UnityEngine;

[Serializable]
public class AreaResultInfo {
    // 状態
    public int AreaNumber;
    public bool IsUnlock;

    //------//
    // 関数 //

    // コンストラクタ
    public AreaResultInfo() {
        Clear();
    }

    // クリア
    public void Clear() {
        // -1 marks the entry as unassigned, so IsEnabled returns false right after Clear.
        AreaNumber = -1;
        IsUnlock = false;
    }

    // リセット
    public void Reset() {
        // The area number is saved and restored so the entry stays tied to its area after Clear.
        int areaNumber = AreaNumber;
        Clear();
        AreaNumber = areaNumber;
    }

    // クローン
    public AreaResultInfo Clone() {
        // MemberwiseClone gives a shallow copy, which is enough because the fields are value types
        // or immutable strings.
        return (AreaResultInfo)MemberwiseClone();
    }

    // 有効の判定
    public bool IsEnabled() {
        return 0 <= AreaNumber;
    }
}

[Serializable]
public class LevelResultInfo {
    // ステージ状態
    public string Code;
    public int AreaNumber;
    public int LevelNumber;
    public bool IsUnlock;
    public uint PlayCount;
    public uint ClearCount;
    public uint ResetCount;

    // プレイ状態
    public int BestCouples;
    public int NeedCouples;
    public int Moves;
    public float PlayTime;
    public int Resets;
    public string Order;

    //------//
    // 関数 //

    // コンストラクタ
    public LevelResultInfo() {
        Clear();
    }

    // クリア
    public void Clear() {
        ClearStage();
        ClearGame();
    }

    // クリア（ステージ）
    public void ClearStage() {
        Code = string.Empty;
        AreaNumber = -1;
        LevelNumber = -1;
        IsUnlock = false;
        PlayCount = 0;
        ClearCount = 0;
        ResetCount = 0;
    }

    // クリア（プレイ）
    public void ClearGame() {
        BestCouples = 0;
        NeedCouples = 0;
        Moves = 0;
        PlayTime = 0.0F;
        Resets = 0;
        Order = string.Empty;
    }

    // リセット
    public void Reset() {
        // Code is not saved, so Reset leaves it empty while keeping the area and level numbers.
        int areaNumber = AreaNumber;
        int levelNumber = LevelNumber;
        ClearStage();
        ClearGame();
        AreaNumber = areaNumber;
        LevelNumber = levelNumber;
    }

    // クローン
    public LevelResultInfo Clone() {
        return (LevelResultInfo)MemberwiseClone();
    }

    // プレイしたかの判定
    public bool IsPlayed() {
        return 0 < PlayCount;
    }

    // クリアしたかの判定
    public bool IsCleared() {
        return 0 < ClearCount;
    }

    // 有効の判定
    public bool IsEnabled() {
        // Both numbers must be set, so area 2 with level -1 is disabled.
        return 0 <= AreaNumber && 0 <= LevelNumber;
    }
}
