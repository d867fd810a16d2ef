/*
 * Trigger zone that hides any Cube entering it, spawns a particle effect where the cube was, and
 * plays a sound at this zone.
 */
using UnityEngine;

public class FallOut : MonoBehaviour
{
    public GameObject ParticlePrefab;
    public AudioClip OnEffectSound;
    private GameObject instance;

    void OnTriggerEnter(Collider other)
    {
        Cube cube = other.GetComponent<Cube>();
        if (cube)
        {
            cube.Hide();
            Instantiate(ParticlePrefab, cube.transform.position, Quaternion.identity);
            SoundManager.PlaySE(OnEffectSound, transform.position);
        }
    }

    void OnDrawGizmos()
    {
        string path = "FallOut.psd";
        Gizmos.DrawIcon(transform.position, path);
    }
}
