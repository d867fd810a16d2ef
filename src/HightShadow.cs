/*
 * Places a shadow prefab on the nearest Stage-tagged surface hit by a ray cast from just above
 * this object, once in Awake, and fades the shadow with the drop height.
 */
using UnityEngine;

public class HightShadow : MonoBehaviour
{
	[SerializeField] private GameObject prefabShadow;
	void Awake()
	{
		Vector3 dropPos = Vector3.zero;
		Vector3 rayPos = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
		bool hit = false;
		float distance = Mathf.Infinity;

		Vector3 direction = Compass.GetDirectionGround();

		RaycastHit[] hits;
		int layerMask = 1 << LayerMask.NameToLayer("Stage");
		hits = Physics.RaycastAll(rayPos, direction, distance, layerMask);

		// RaycastAll returns hits in no set order, so sorting by distance lets the loop take the
		// nearest match.
		System.Array.Sort(hits, compareHits);

		float hitDistance = 0;

		foreach(RaycastHit hit_ in hits)
		{
			if(hit_.transform.tag == "Stage")
			{
				Debug.Log("---------hit " + transform.name + " distance=" + hit_.distance + " pos=" + rayPos);

				// Only y is offset by the hit distance, so the position treats the ray as pointing
				// straight down; the 0.05 lifts the shadow slightly above the surface.
				dropPos.Set(rayPos.x, rayPos.y - hit_.distance + 0.05f, rayPos.z);
				hit = true;
				hitDistance = hit_.distance;
				break;
			}
		}
		if(hit)
		{
			GameObject goShadow = Instantiate(prefabShadow, dropPos, prefabShadow.transform.rotation) as GameObject;

			PackedSprite packedSprite = goShadow.GetComponentInChildren<PackedSprite>();
			Color backup = packedSprite.color;
			// Alpha falls by a quarter of its starting value per unit of distance. Example: an
			// alpha of 0.8 at distance 2 gives 0.4, and a distance of 4 or more gives 0.
			float alpha = packedSprite.color.a - (hitDistance * (packedSprite.color.a / 4));

			if(alpha <= 0)
			{
				alpha = 0;
			}
			packedSprite.Color = new Color(backup.r, backup.g, backup.b, alpha);
		}
	}

	int compareHits(RaycastHit x, RaycastHit y)
	{
		return x.distance.CompareTo(y.distance);
	}
}
