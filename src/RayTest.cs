/*
 * At start, casts one ray from the object's position along its forward axis and logs the name and
 * distance of each hit.
 */
using UnityEngine;

public class RayTest : MonoBehaviour {

	public Ray ray;

	#region Unity
	private void Start() {
		float distance = 100.0f;
		RaycastHit[] hits;
		// Checks 100 units; the yellow debug line marks the same segment.
		hits = Physics.RaycastAll(transform.position, transform.forward, distance);
		
		Debug.DrawRay(transform.position,  transform.forward*distance, Color.yellow);
		Transform objectHit;
		foreach (RaycastHit hit in hits) {
			objectHit = hit.transform;
			Debug.Log(objectHit.name +" "+ hit.distance.ToString());
		}
	}
	
	
	void Update() {
	}
	#endregion
}
