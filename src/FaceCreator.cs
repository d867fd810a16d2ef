/*
 * Replaces this placeholder at load time with a face prefab at the same pose, under the same
 * parent, then destroys the placeholder.
 */
using UnityEngine;

// 顔の生成
public class FaceCreator : MonoBehaviour
{
    // Inspectorから指定するETC
    [SerializeField] private GameObject facePrefab;

    void Awake()
    {
        //Prefabが指定されているかどうかを調べて、指定されていないときはエラーを吐く
        if (facePrefab == null)
        {
            Debug.LogError(transform.name + "FacePrefabがアタッチされていません。");
            return;
        }

        //ブロック生成
        GameObject instance = (GameObject)Instantiate(facePrefab, transform.position, transform.rotation);
        instance.transform.parent = transform.parent;

        //終了
        Destroy(gameObject);
    }
}
