/*
 * Awake starts Do by name. After two seconds, Do loads strings for Language, instantiates the
 * guide prefab and keeps the DialogBase of the object tagged Guide. Until then, the Show and Hide
 * buttons do nothing.
 */
using UnityEngine;
using System.Collections;

public class GuideTest : MonoBehaviour {
	private enum State {
		Wait,
		Idle,
		Show,
	}
	private State state;

	public GameObject PrefabGuide;
	private DialogBase dialogGuide;
	
	public int Language;
	
	IEnumerator Do() {
		yield return new WaitForSeconds(2);

		print("Do 2 seconds later");

		StringsManager.LoadStrings(Language);
		Instantiate(PrefabGuide);
		// Looks the object up by tag instead of using the instantiated copy; if nothing is tagged,
		// dialogGuide stays null without a log.
		GameObject go = GameObject.FindGameObjectWithTag("Guide");
		if (go != null) {
			dialogGuide = go.GetComponent<DialogBase>();
			if (dialogGuide == null) {
				Debug.LogError(transform.name + " : not found Tag Guide");
			}
		}
	}

	void Awake () {
		StartCoroutine("Do");
	}

	void Start () {
		state = State.Idle;
		print("Start");
	}
	
	void Update () {
	}

	void OnGUI() {
		if (state != State.Idle) {
			GUI.enabled = false;
		}

		if (GUI.Button(new Rect(0, Screen.height-64, 128, 32), "ガイド:Show") && dialogGuide) {
			dialogGuide.Show();
		}
		if (GUI.Button(new Rect(0, Screen.height-32, 128, 32), "ガイド:Hide") && dialogGuide) {
			dialogGuide.Hide();
		}
	}
}
