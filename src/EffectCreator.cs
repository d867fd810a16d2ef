/*
 * Creates one copy of an effect prefab at start-up, but only when this component's effect level
 * does not exceed the level in the user's options. Each frame it moves that copy to this object's
 * position plus a fixed offset. It can also copy this object's rotation onto the copy. The copy is
 * destroyed together with this object. The copy is never parented, so Update is what keeps it
 * attached.
 */
using UnityEngine;

public class EffectCreator : MonoBehaviour
{
    // Inspectorから指定するエフェクトのプレハブ
    [SerializeField] private GameObject effectPrefab;
    // プレハブをどれだけ移動するか
    [SerializeField] private Vector3 offset;
    // 回転を与えるか
    [SerializeField] private bool isLinkRotation;
    /// <summary>
    /// Compared against UserData.Option().EffectLevel; with the default of 1, the effect appears
    /// only when that option is 1 or higher.
    /// </summary>
    [SerializeField] private int effectLevel = 1;
    // インスタンスを保存しておく変数
    private GameObject instance;
    private Transform thisTransform;
    private Transform effectTransform;

    void Start()
    {
        // 自身のTransformをキャッシュする
        thisTransform = transform;

        if (effectPrefab == null)
        {
            Debug.LogError(transform.name + " : EffectPrefabがアタッチされていません。");
            return;
        }

		if( effectLevel <= UserData.Option().EffectLevel )
		{
			// エフェクトのプレハブをインスタンス化
			if (isLinkRotation == true)
			{
				instance = (GameObject)Instantiate(effectPrefab, transform.position, transform.rotation);
			}
			else
			{
				// Without linked rotation the copy keeps the prefab's own rotation, and Update
				// never changes it.
				instance = (GameObject)Instantiate(effectPrefab, transform.position, effectPrefab.transform.rotation);
			}
			//　バレットエフェクトのプレハブをトランスフォームを保存しておく
			effectTransform = instance.transform;
		}
    }

    void Update()
    {
        // エフェクトがnullでなければ
        if (effectTransform)
        {
            //　エフェクトの位置をこのトランスフォームの位置にキャストオフセットを足す
            effectTransform.position = thisTransform.position;
            //　回転をやるかやらないか
            if (isLinkRotation)
            {
                effectTransform.rotation = thisTransform.rotation;
            }
            // The offset is added in world space after the position reset, so it does not turn
            // with this object; an offset of (0,1,0) always puts the effect one unit straight up.
            effectTransform.position += offset;
        }
    }

    void OnDestroy()
    {
        //　エフェクトインスタンスの破棄
        Destroy(instance);
    }

}
