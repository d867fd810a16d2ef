/*
 * A face looks for a partner by casting a short ray along its local up axis against the Face
 * layer. It asks any Face it hits to rate the pair, and draws its icon and ray reach as scene
 * gizmos.
 */
using UnityEngine;

public class Face : FaceBase
{
	private float rayDistance = 0.3f;
    private int layerMask = -1; //デフォルトで全部

    void Awake()
    {
        // Replaces the all-layers default so the raycast hits only Face-layer colliders.
        layerMask = 1 << LayerMask.NameToLayer("Face");
    }

    void OnDrawGizmos()
    {
        //テクスチャアイコンにどちらかを表示させる
        string path = "Face" + faceDesign.SkinName() + faceDesign.SexName() + faceDesign.PatternName() + ".psd";
        Gizmos.DrawIcon(transform.position, path);

        Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Vector3 endPoint = transform.up * rayDistance;
        Gizmos.DrawRay(transform.position, endPoint);
    }

    public override Couple DoMove()
    {
        Couple result = Couple.None;

        Vector3 direction = transform.up;

        RaycastHit hit;
        if (Physics.Raycast(transform.position, direction, out hit, rayDistance, layerMask))
        {
            Face partnerFaceDesign = hit.collider.gameObject.GetComponent<Face>();
            if (partnerFaceDesign)
            {
                // The hit face rates the pair against this face's design, so the result follows
                // CheckCouple's rules.
                result = partnerFaceDesign.CheckCouple(faceDesign);
            }
        }

        return result;
    }
}
