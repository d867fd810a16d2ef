/*
 * Billboard that turns to face the main camera each frame and then spins about its facing axis by
 * a random whole amount from 0 to 89, so it flickers.
 */
using UnityEngine;

/// <summary>
/// ビルボードと回転を行うクラス
/// </summary>
public class ScintillationEffect : MonoBehaviour
{
    // メインカメラ情報
    public Camera mainCamera;
    // 自身のトランスフォーム
    private Transform thisTransform;

    void Start()
    {
        // メインカメラの取得
        mainCamera = Camera.main;
        // 自身のトランスフォームの取得
        thisTransform = transform;
    }

    void Update()
    {
        // 自分からカメラに向くビルボード
        thisTransform.LookAt(mainCamera.transform);
        // LookAt resets the rotation each frame, so the random spin never builds up.
        thisTransform.RotateAroundLocal(thisTransform.forward, UnityEngine.Random.Range(0, 90));
    }

    //シーンビューでピカピカのオブジェクトの作成を行う
    //目印メソッド
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // A 1000-unit ray shows the facing direction in the Scene view.
        Vector3 direction = transform.forward * 1000;    //ピカピカの方向へ出す長さ
        Gizmos.DrawRay(transform.position, direction);
    }
}
