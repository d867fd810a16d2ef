/*
 * Inspector-set value describing a face by skin, sex and pattern. It is exposed read-only and as
 * enum names that build icon file names.
 */
using System;
using UnityEngine;

[Serializable]
public class FaceDesign
{
    /// <summary>
    /// スキン
    /// </summary>
    public enum Skin
    {
        Red = 0,
        Yellow,
        Blue,
        Green,
        /// <summary>
        /// Max counts the real values and is also the unset default below, so an unassigned skin
        /// matches only another unassigned skin.
        /// </summary>
        Max, //総数
    };
    [SerializeField]
    private Skin skin = Skin.Max;

    /// <summary>
    /// 性別
    /// </summary>
    public enum Sex 
    {
        Male = 0,
        Female,
        Max, //総数
    };
    [SerializeField]
    private Sex sex = Sex.Max;

    /// <summary>
    /// パターン
    /// </summary>
    public enum Pattern
    {
        One = 0,
        Two,
        Three,
        Four,
        Five,
        Six,
        Max, //総数
    };
    [SerializeField]
    private Pattern pattern = Pattern.Max;

    public Skin FaceSkin
    {
        get { return skin; }
    }

    public Sex FaceSex
    {
        get { return sex; }
    }

    public Pattern FacePattern
    {
        get { return pattern; }
    }

    /// <summary>
    /// Red, Female and Three together produce the gizmo icon name FaceRedFemaleThree.psd.
    /// </summary>
    public string SkinName()
    {
        return skin.ToString();
    }

    public string SexName()
    {
        return sex.ToString();
    }

    public string PatternName()
    {
        return pattern.ToString();
    }
}
