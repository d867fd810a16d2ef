/*
 * Compares a raycast made right after moving a transform in Update with one made in FixedUpdate.
 * Each button sets a counter to 2, so the matching method repeats the move-and-cast on its next
 * two calls. Cube A is placed one unit to the left of B, and a one-unit ray is cast leftward from
 * B. A hit writes a label, and reset restores the positions and text.
 */
using UnityEngine;

public class FixedTimestepTest : MonoBehaviour {
	public GameObject _CubeA;
	public GameObject _CubeB;
	public GUIText GuiText;
	private int action1;
	private int action2;
	
	Vector3 startPosA;
	Vector3 startPosB;
	
	/// <summary>
	/// Start positions are captured before reset, which moves the cubes back to them.
	/// </summary>
	void Start () {
		startPosA = _CubeA.transform.position;
		startPosB = _CubeB.transform.position;

		reset();
	}
	
	void OnGUI() {
		if (GUI.Button(new Rect(Screen.width/2-80, Screen.height-32, 160, 32), "Rest")) {
			reset();
			
		}
		if (GUI.Button(new Rect(0, Screen.height-64, 160, 32), "Try Update")) {
			// Counts down in Update, giving two attempts.
			action1 = 2;
		}
		if (GUI.Button(new Rect(Screen.width-160, Screen.height-64, 160, 32), "Try FixedUpdate")) {
			action2 = 2;
		}
	}

	void Update () {
		if (0 < action1) {
			Debug.Log("action1");
			action1--;
			_CubeA.transform.position = new Vector3(_CubeB.transform.position.x-1.0f, _CubeB.transform.position.y, _CubeB.transform.position.z);
			float maxDistance = 1.0f;
			Debug.DrawRay(_CubeB.transform.position, -Vector3.right * maxDistance, Color.yellow);
			// -1 sets every bit, so the raycast tests all layers.
			int layerMask = -1;
			RaycastHit hit;
			// A's centre sits exactly at the ray's end, so any hit relies on A's collider reaching
			// back along the ray.
			if (Physics.Raycast(_CubeB.transform.position, -Vector3.right, out hit, maxDistance, layerMask)) {
				Debug.Log(_CubeB.transform.name + " : " + hit.transform.name);
				GuiText.text = "Try Update\n当たり\n";
			}
		}
	}

	void FixedUpdate() {
		if (0 < action2) {
			Debug.Log("action2");
			action2--;
			_CubeA.transform.position = new Vector3(_CubeB.transform.position.x-1.0f, _CubeB.transform.position.y, _CubeB.transform.position.z);
			float maxDistance = 1.0f;
			Debug.DrawRay(_CubeB.transform.position, -Vector3.right * maxDistance, Color.yellow);
			int layerMask = -1;
			RaycastHit hit;
			if (Physics.Raycast(_CubeB.transform.position, -Vector3.right, out hit, maxDistance, layerMask)) {
				Debug.Log(_CubeB.transform.name + " : " + hit.transform.name);
				GuiText.text = "Try FixedUpdate\n当たり\n";
			}
		}
	}

	void reset() {
		// The instruction text, including the FixedTimestep value, is a fixed string.
		GuiText.text = "①AをBの横へ移動\n②BからAへRaycastを実行\nFixedTimestep=0.02";
		action1 = 0;
		action2 = 0;
		
		_CubeA.transform.position = startPosA;
		_CubeB.transform.position = startPosB;
	}
}
