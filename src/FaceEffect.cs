/*
 * Gives visual and sound feedback for a face's trigger zone. A Hinder cube, or a Face that does
 * not pair, lifts the indicator particle one unit along up and plays the failure sound. A pairing
 * Face hides the particle, shows a flash cube and plays the success sound. Leaving the zone
 * restores the particle and hides the cube. While the cube is shown, Update pulses its alpha,
 * brighter for a Best pair. Awake creates both helper objects, and every other method relies on
 * them.
 */
using UnityEngine;

public class FaceEffect : MonoBehaviour
{
    [SerializeField] private FaceDesign faceDesign;

    [SerializeField] private GameObject particlePrefab;
    private GameObject particleInstance;

    [SerializeField] private AudioClip coupledSound;
    [SerializeField] private AudioClip failedSound;

    [SerializeField] private GameObject flashCubePrefab;
    private GameObject cubeFlashInstance;
    private Material cubeFlashMaterial;

    private bool isBestCouple;

    //アルファ値確認用
    private Color changeColor = Color.white;
    private Transform thisTransform;

    void Awake()
    {
        thisTransform = transform;

        // QBパーティクル挿入
        particleInstance = (GameObject)Instantiate(particlePrefab, thisTransform.position, thisTransform.rotation);
        particleInstance.transform.parent = this.thisTransform;
        particleInstance.renderer.enabled = true;

        // フラッシュキューブ生成
        cubeFlashInstance = (GameObject)Instantiate(flashCubePrefab, thisTransform.position + thisTransform.up * 0.5f, thisTransform.rotation);
        // The material getter gives this renderer its own material, so the colour changes in
        // Update affect only this flash cube.
        cubeFlashMaterial = cubeFlashInstance.GetComponentInChildren<Renderer>().material;
        cubeFlashInstance.transform.parent = this.thisTransform;
        // The flash cube stays hidden until a pairing is found.
        cubeFlashInstance.SetActiveRecursively(false);
    }

    void OnTriggerEnter(Collider other)
    {
        // CubeBaseコンポーネントを取得。返り値はCubeBase型
        CubeBase cubeBase = other.GetComponent<CubeBase>();
        if (cubeBase)
        {
            // 障害物
            if (cubeBase.CubeType == CubeBase.Type.Hinder)
            {
                particleInstance.transform.position = thisTransform.position + thisTransform.up;
                SoundManager.PlaySE(failedSound, thisTransform.position);
            }
            // Any CubeBase ends handling here, so a cube is never rated as a partner, and
            // non-Hinder cubes give no feedback.
            return;
        }
        isBestCouple = false;
        Face partner = other.GetComponent<Face>();
        if (partner == null)
        {
            return;
        }

        // The partner rates itself against this zone's design.
        FaceBase.Couple result = partner.CheckCouple(faceDesign);

        // ペアが出来ない
        if (result == FaceBase.Couple.None)
        {
            particleInstance.transform.position = thisTransform.position + thisTransform.up;
            SoundManager.PlaySE(failedSound, thisTransform.position);
            return;
        }
        if (result == FaceBase.Couple.Best)
        {
            isBestCouple = true;
        }
        particleInstance.renderer.enabled = false;
        cubeFlashInstance.SetActiveRecursively(true);
        SoundManager.PlaySE(coupledSound, thisTransform.position);
    }

    /// <summary>
    /// Runs for whatever collider leaves, cubes included, so any exit resets the particle, the
    /// flash cube and the Best flag.
    /// </summary>
    void OnTriggerExit()
    {
        if (cubeFlashInstance.active)
        {
            cubeFlashInstance.SetActiveRecursively(false);
        }
        particleInstance.renderer.enabled = true;
        particleInstance.transform.position = thisTransform.position;
        isBestCouple = false;
    }

    void Update()
    {
        // The time is scaled by 1.25, so alpha rises from 0 to 1 and falls back every 1.6 seconds.
        float alpha = Mathf.PingPong(Time.time * 1.25f, 1.0f);

        if (cubeFlashInstance.active == true)
        {
            if (isBestCouple)
            {
                changeColor.r = 1.0f;
                changeColor.g = 1.0f;
                changeColor.b = 1.0f;
                changeColor.a = alpha - 0.1f;
            }
            else
            {
                changeColor.r = 0.5f;
                changeColor.g = 0.5f;
                changeColor.b = 0.5f;
                // Subtracting 0.5 keeps the Normal flash invisible (alpha at or below zero) for
                // half of each cycle and caps it at 0.5, while Best peaks at 0.9.
                changeColor.a = alpha - 0.5f;
            }
            cubeFlashMaterial.color = changeColor;
        }
    }

    void OnDrawGizmos()
    {
        // FDExMで確認できないので作成。
        //名前を作りあげる
        string path = "Face" + faceDesign.SkinName() + faceDesign.SexName() + faceDesign.PatternName() + ".psd";
        Gizmos.DrawIcon(transform.position, path);
        Gizmos.DrawIcon(transform.position + transform.up * 0.5f, "effect.psd");

        Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        // The wire sphere is drawn only when the collider is a SphereCollider.
        SphereCollider s = collider as SphereCollider;
        if (s)
        {
            Gizmos.DrawWireSphere(transform.position + s.center, s.radius);
        }
    }
}
