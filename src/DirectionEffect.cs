/*
 * Shows a particle effect and plays a sound while a cube is inside this object's trigger. Awake
 * spawns the effect once, 1.2 units up along the object's up axis, and hides its renderer.
 * OnTriggerEnter shows the effect only for colliders that carry a Cube, while OnTriggerExit hides
 * it for any collider that leaves.
 */
using UnityEngine;

/// <summary>
/// 方向転換部屋のエフェクトを制御する。
/// </summary>
public class DirectionEffect : MonoBehaviour {
	
	public GameObject ParticlePrefab;
	public AudioClip OnEffectSound;
	
	private GameObject instance;

	private void Awake() {
		if(ParticlePrefab == null)
			Debug.LogError(this.transform.name + " : ParticlePrefabがアタッチされていません。");
		
		instance = Instantiate( ParticlePrefab, transform.position + transform.transform.up * 1.2f, transform.rotation) as GameObject;
		instance.GetComponentInChildren<Renderer>().enabled = false;
	}

	private void OnTriggerEnter(Collider other) {
		var cube = other.GetComponent<Cube>();
		if(cube) {
			instance.GetComponentInChildren<Renderer>().enabled = true;
			SoundManager.PlaySE(OnEffectSound, transform.position);
		}
	}
	
	private void OnTriggerExit() {
		instance.GetComponentInChildren<Renderer>().enabled = false;
	}

	private void OnDrawGizmos() {
		// Editor aid that draws the icon and, when the collider is a SphereCollider, its trigger
		// volume.
		Gizmos.DrawIcon( transform.position + transform.transform.up * 0.5f, "effect.psd");

		Gizmos.color = new Color(1f, 1f, 1f, 1f);
		var sphereCollider = collider as SphereCollider;
		if(sphereCollider)
			Gizmos.DrawWireSphere(transform.position + sphereCollider.center, sphereCollider.radius);

	}
}
