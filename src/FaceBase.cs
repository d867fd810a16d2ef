/*
 * Base for faces: holds a design and rates a pairing, while each subclass decides in DoMove how to
 * find a partner.
 */
using UnityEngine;

abstract public class FaceBase : MonoBehaviour 
{
    [SerializeField] protected FaceDesign faceDesign;

    public enum Couple
    {
        None = 0,
        Normal,
        Best,
    };

    public Couple CheckCouple(FaceDesign facePartner)
    {
        Couple result = Couple.None;
        // Same skin and opposite sex give Normal, and a matching pattern upgrades that to Best;
        // same sex never pairs.
        if (faceDesign.FaceSkin == facePartner.FaceSkin)
        {
            if (faceDesign.FaceSex != facePartner.FaceSex)
            {
                result = Couple.Normal;
            
                if (faceDesign.FacePattern == facePartner.FacePattern)
                {
                    result = Couple.Best;
                }
            }
        }
        return result;
    }

    abstract public Couple DoMove();
}
