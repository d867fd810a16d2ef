/*
 * Edit-mode component whose Start and Update are empty and do nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ButtonTest : MonoBehaviour {
	void Start() {
	}

	void Update() {
	}
}
