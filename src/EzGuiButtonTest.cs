/*
 * Instantiates seven button prefabs and gives them all one handler. A press shows the button's
 * text and sets the UI manager's blockInput for about two seconds, which Update times. OnGUI shows
 * whether input is blocked, the last label and a 0–100 slider that edits dragThreshold. Start
 * first registers guiCamera with GuiManager using a mask for the GUI layer.
 */
using UnityEngine;

public class EzGuiButtonTest : MonoBehaviour {
	public GameObject GOPress;
	public GameObject GORelease;
	public GameObject GOTap;
	public GameObject GOMove;
	public GameObject GOMoveOff;
	public GameObject GOReleaseOff;
	public GameObject GODrag;

	private UIButton BtnPress;
	private UIButton BtnRelease;
	private UIButton BtnTap;
	private UIButton BtnMove;
	private UIButton BtnMoveOff;
	private UIButton BtnReleaseOff;
	private UIButton BtnDrag;

	[SerializeField]
	private Camera guiCamera;

	private GuiManager.GuiLayer guiLayer;

	private string label = string.Empty;

	private enum State {
		Idle,
		StartBlock,
		Blocking,
	}
	private State state;


	private float counter;
	
	void Start() {
		// Editor-only checks that log errors but do not stop the setup.
		if (Application.isEditor) {
			GuiManager guiManager = FindObjectOfType(typeof(GuiManager)) as GuiManager;
			if (guiManager == null) {
				Debug.LogError (transform.name + " : not found GuiManager");
			}
			if (guiCamera == null) {
				Debug.LogError (transform.name + " : not found Camera");
			}
		}

		// The mask sets only the bit for the GUI layer index; for example, index 8 gives 256.
		GuiManager.SetCamera(guiCamera, (1 << LayerMask.NameToLayer("GUI")), float.PositiveInfinity, guiLayer);

		BtnPress = ((GameObject)GameObject.Instantiate(GOPress)).GetComponent<UIButton>();
		BtnRelease = ((GameObject)GameObject.Instantiate(GORelease)).GetComponent<UIButton>();
		BtnTap = ((GameObject)GameObject.Instantiate(GOTap)).GetComponent<UIButton>();
		BtnMove = ((GameObject)GameObject.Instantiate(GOMove)).GetComponent<UIButton>();
		BtnMoveOff = ((GameObject)GameObject.Instantiate(GOMoveOff)).GetComponent<UIButton>();
		BtnReleaseOff = ((GameObject)GameObject.Instantiate(GOReleaseOff)).GetComponent<UIButton>();
		BtnDrag = ((GameObject)GameObject.Instantiate(GODrag)).GetComponent<UIButton>();

		// Every button shares selectedButton, so only the label tells them apart.
		BtnPress.SetValueChangedDelegate(selectedButton);
		BtnRelease.SetValueChangedDelegate(selectedButton);
		BtnTap.SetValueChangedDelegate(selectedButton);
		BtnMove.SetValueChangedDelegate(selectedButton);
		BtnMoveOff.SetValueChangedDelegate(selectedButton);
		BtnReleaseOff.SetValueChangedDelegate(selectedButton);
		BtnDrag.SetValueChangedDelegate(selectedButton);

		state = State.Idle;
	}

	private void selectedButton(IUIObject obj) 
	{
		// The cast assumes every registered object is a UIButton.
		UIButton b = (UIButton)obj;
		label = b.Text; 			// get text label
		GuiManager.GetUIManager().blockInput = true;	// block controls 2 seconds
		// StartBlock lets Update reset the counter on the next frame. Another press during
		// blocking restarts the two-second count.
		state = State.StartBlock;
	}

	void OnGUI() {
		if (GuiManager.GetUIManager().blockInput) {
			GUI.Label(new Rect(Screen.width-320, Screen.height-32, 80, 32), "入力停止");
		}
		else {
			GUI.Label(new Rect(Screen.width-320, Screen.height-32, 80, 32), "入力受付");
		}
		GUI.Label(new Rect(Screen.width-320+80, Screen.height-32, 128, 32), "反応："+label);
		
		// The slider starts from the current threshold and writes back only when the value
		// changes.
		float dt = GUI.HorizontalSlider(new Rect(Screen.width-320+160, Screen.height-64, 100, 32), GuiManager.GetUIManager().dragThreshold, 0, 100);
		if (GuiManager.GetUIManager().dragThreshold != dt) {
			GuiManager.GetUIManager().dragThreshold = dt;
		}
		GUI.Label(new Rect(Screen.width-320, Screen.height-64, 160, 32), "Drag Threshold："+dt.ToString());
	}
	
	void Update () {
		// Two-step state: the counter is zeroed once and then accumulates frame time.
		if (state == State.StartBlock) {
			state = State.Blocking;
			counter = 0;
		}
		if (state == State.Blocking) {
			counter += Time.deltaTime;
			// After about two seconds (roughly 120 frames at 60 fps), input is unblocked and the
			// label is cleared.
			if (2 <= counter) {
				GuiManager.GetUIManager().blockInput = false;
				state = State.Idle;
				label = string.Empty;
			}
		}
	}
}
