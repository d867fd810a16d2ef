/*
 * Counts how many male and female faces are currently paired on the board and reports the counts
 * to a ScoreKeeper. Start gathers the faces by their MaleFace and FemaleFace tags and sets the
 * maximum possible pairs to the smaller group's size. Each DoMove call recounts from scratch by
 * asking every face in the smaller group to find a partner, then sends the counts. IsComplete
 * compares the total from the last DoMove with that maximum.
 */
using UnityEngine;

public class FaceManager : MonoBehaviour 
{
    [SerializeField]
    private GameObject scoreKeeperObject;

    private ScoreKeeper scoreKeeper;

    private FaceBase[] maleFaceList;
    private FaceBase[] femaleFaceList;

    // カップル結成可能数
    private int coupleableMax = 0;

    // ぴったりペアの数
    private int countNormalCouple = 0;
    private int countBestCouple = 0;

    void Start()
    {
        //スコアマネージャを取得する
        scoreKeeper = scoreKeeperObject.GetComponent<ScoreKeeper>();
        if (scoreKeeper == null)
        {
            Debug.LogError(transform.name + " : ScoreManagerコンポーネントが見つかりません。");
        }

        //♂と♀のフェイスを配列に格納
        GameObject[] maleFaceMaterialList = GameObject.FindGameObjectsWithTag("MaleFace");
        GameObject[] femaleFaceMaterialList = GameObject.FindGameObjectsWithTag("FemaleFace");

        //♂フェイスのチェック
        if (maleFaceMaterialList == null || maleFaceMaterialList.Length == 0)
        {
            Debug.LogError("♂フェイスが見つかりません。");
        }
        //♀フェイスのチェック
        if (femaleFaceMaterialList == null || femaleFaceMaterialList.Length == 0)
        {
            Debug.LogError("♀フェイスが見つかりません。");
        }

        //それぞれのフェイスのスクリプトを取得
        maleFaceList = new FaceBase[maleFaceMaterialList.Length];
        for (int i = 0; i < maleFaceList.Length; i++)
        {
            // GetComponent yields null for a tagged object without FaceBase; DoMove skips such
            // entries.
            maleFaceList[i] = maleFaceMaterialList[i].GetComponent<FaceBase>();
        }
        femaleFaceList = new FaceBase[femaleFaceMaterialList.Length];
        for (int i = 0; i < femaleFaceList.Length; i++)
        {
            femaleFaceList[i] = femaleFaceMaterialList[i].GetComponent<FaceBase>();
        }

        //カップル可能な数
        if (maleFaceList.Length < femaleFaceList.Length)
        {
            coupleableMax = maleFaceList.Length;
        }
        else
        {
            coupleableMax = femaleFaceList.Length;
        }

        Debug.Log("Male Face:" + maleFaceList.Length + " Female Face:" + femaleFaceList.Length + " Coupleable:" + coupleableMax);

        // Sends the zero counts so the score display starts from the initial state.
        scoreKeeper.UpdateCurrentCouples(countNormalCouple, countBestCouple, coupleableMax);
    }

    /// <summary>
    /// 成立可能なカップルの組み合わせを返す。
    /// </summary>
    /// <returns>成立可能な組み合わせ。</returns>
    public int GetCoupleableMax()
    {
        return coupleableMax;
    }

    /// <summary>
    /// 通常カップル成立数を返す。
    /// </summary>
    /// <returns>通常カップル成立数。</returns>
    public int GetCountNormalCouple()
    {
        return countNormalCouple;
    }

    /// <summary>
    /// ぴったりカップル成立数を返す。
    /// </summary>
    /// <returns>ぴったりカップル成立数。</returns>
    public int GetCountBestCouple()
    {
        return countBestCouple;
    }

    /// <summary>
    /// 移動中の処理。
    /// </summary>
    /// <returns>常に0</returns>
    public int DoMove()
    {
        //数が少ない方をループの回数に指定
        FaceBase[] countRange = null;
        // Looping over the smaller group counts each pair from one side only, since every face
        // reports a single result from its own ray.
        if (maleFaceList.Length < femaleFaceList.Length)
        {
            countRange = maleFaceList;
        }
        else
        {
            countRange = femaleFaceList;
        }

        // The counts are reset on every call, so they describe the current layout rather than a
        // running total.
        countNormalCouple = 0;
        countBestCouple = 0;

        foreach (FaceBase faceDesign in countRange)
        {
            if (faceDesign)
            {
                FaceBase.Couple result = faceDesign.DoMove();
                if (result != FaceBase.Couple.None)
                {
                    // A Best pair increments both counters, so countNormalCouple is the total of
                    // all pairs; results Normal, Best and None give 2 and 1.
                    countNormalCouple++;
                }
                if (result == FaceBase.Couple.Best)
                {
                    countBestCouple++;
                }
            }
        }

        scoreKeeper.UpdateCurrentCouples(countNormalCouple, countBestCouple, coupleableMax);

        return 0;
    }

    /// <summary>
    /// フェイスが完成したかどうかを返す。
    /// </summary>
    /// <returns>フェイスが完成していればtrue、未完成ならfalse。</returns>
    public bool IsComplete()
    {
        //現状 カップル成立数 と カップル成立可能数 が一致したらCompleteとする。
        return coupleableMax == countNormalCouple;
    }
}
