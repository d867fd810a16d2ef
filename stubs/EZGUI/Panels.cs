// Stand-in for the EZ GUI plugin: panels, the panel manager and UIManager, written for this project from
// the game's calls. A panel's transition is a few frames (transitionFrames Updates) with no animation.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIPanelBase : MonoBehaviour
{
	public abstract void BringIn();
	public abstract void Dismiss();
	public abstract bool IsTransitioning { get; }
}

/// <summary>
/// BringIn activates the panel's object and runs a transition of transitionFrames Updates; Dismiss
/// runs one and then deactivates the panel's object. Only the panel's own object is switched: what
/// the game turned on or off inside the panel stays so (its children follow it in the hierarchy). A
/// panel whose whole tree is off (as after SetActiveRecursively(false)) is turned on whole. When the
/// panel cannot update (a parent is inactive) the transition ends at once; a transition under a parent
/// switched off meanwhile waits, as its Update does.
/// </summary>
public class UIPanel : UIPanelBase
{
	public int transitionFrames = 3;

	enum Transition { None, BringingIn, Dismissing }
	Transition transition;
	int framesLeft;

	public override bool IsTransitioning { get { return transition != Transition.None; } }

	public override void BringIn()
	{
		if (!gameObject.activeSelf && wholeTreeOff()) gameObject.SetActiveRecursively(true);
		else gameObject.SetActive(true);
		begin(Transition.BringingIn);
	}

	public override void Dismiss()
	{
		if (!gameObject.activeInHierarchy)
		{
			transition = Transition.None;
			gameObject.SetActive(false);
			return;
		}
		begin(Transition.Dismissing);
	}

	void begin(Transition kind)
	{
		transition = kind;
		framesLeft = transitionFrames;
		if (framesLeft <= 0 || !gameObject.activeInHierarchy) finish();
	}

	void finish()
	{
		Transition done = transition;
		transition = Transition.None;
		if (done == Transition.Dismissing) gameObject.SetActive(false);
	}

	bool wholeTreeOff()
	{
		List<Transform> open = new List<Transform> { transform };
		while (open.Count > 0)
		{
			Transform t = open[open.Count - 1];
			open.RemoveAt(open.Count - 1);
			if (t.gameObject.activeSelf) return false;
			for (int i = 0; i < t.childCount; i++) open.Add(t.GetChild(i));
		}
		return true;
	}

	protected virtual void Update()
	{
		if (transition != Transition.None && --framesLeft <= 0) finish();
	}
}

/// <summary>
/// Switches between the panels under it (the UIPanelBase components in its subtree, not looking
/// inside a panel): BringIn(name) dismisses the current panel and brings in the named one. It keeps
/// the panels it went forwards from: Backwards (or Auto to a panel in that history) goes back to it,
/// Forwards (or Auto to a new panel) adds the current one; None leaves the history as it is.
/// </summary>
public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Auto, Forwards, Backwards, None }

	[SerializeField] UIPanelBase currentPanel;
	[SerializeField] List<UIPanelBase> history = new List<UIPanelBase>();

	public UIPanelBase CurrentPanel { get { return currentPanel; } }

	public void BringIn(string panelName) { BringIn(panelName, MENU_DIRECTION.Auto); }

	public void BringIn(string panelName, MENU_DIRECTION direction)
	{
		UIPanelBase panel = FindPanel(panelName);
		if (!panel)
		{
			Debug.LogError(name + ": no panel named " + panelName);
			return;
		}
		if (panel == currentPanel)
		{
			panel.BringIn();
			return;
		}
		int at = history.IndexOf(panel);
		if (direction == MENU_DIRECTION.Backwards || (direction == MENU_DIRECTION.Auto && at >= 0))
		{
			if (at >= 0) history.RemoveRange(at, history.Count - at);
		}
		else if (direction != MENU_DIRECTION.None && currentPanel)
		{
			history.Add(currentPanel);
		}
		if (currentPanel) currentPanel.Dismiss();
		currentPanel = panel;
		panel.BringIn();
	}

	/// <summary>Goes back to the panel the current one was brought in from; false when there is none.</summary>
	public bool BringInPrevious()
	{
		history.RemoveAll(p => !p);
		if (history.Count == 0) return false;
		BringIn(history[history.Count - 1].name, MENU_DIRECTION.Backwards);
		return true;
	}

	/// <summary>The panel of that name under this manager, or null.</summary>
	public UIPanelBase FindPanel(string panelName)
	{
		List<Transform> open = new List<Transform>();
		for (int i = transform.childCount - 1; i >= 0; i--) open.Add(transform.GetChild(i));
		while (open.Count > 0)
		{
			Transform t = open[open.Count - 1];
			open.RemoveAt(open.Count - 1);
			UIPanelBase panel = t.GetComponent<UIPanelBase>();
			if (panel)
			{
				if (panel.name == panelName) return panel;
				continue;
			}
			for (int i = t.childCount - 1; i >= 0; i--) open.Add(t.GetChild(i));
		}
		return null;
	}
}

/// <summary>One input camera of the UIManager: the camera, the layers its rays hit and their length.</summary>
[Serializable]
public class EZCameraSettings
{
	public Camera camera;
	public LayerMask mask = -1;
	public float rayDepth = float.PositiveInfinity;
}

/// <summary>The input manager: its cameras and switches. The last one woken is the one controls ask.</summary>
public class UIManager : MonoBehaviour
{
	public bool blockInput;
	public float dragThreshold = 8f;
	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];

	static UIManager current;

	/// <summary>The scene's UIManager, or null.</summary>
	public static UIManager Current
	{
		get
		{
			if (!current) current = FindObjectOfType(typeof(UIManager)) as UIManager;
			return current;
		}
	}

	protected void Awake()
	{
		current = this;
		for (int i = 0; i < uiCameras.Length; i++)
			if (uiCameras[i] == null) uiCameras[i] = new EZCameraSettings();
	}

	public void ReplaceCamera(int index, Camera cam) { uiCameras[index].camera = cam; }

	/// <summary>
	/// Whether a ray could reach the control: always, unless the control names its renderCamera; then
	/// one of uiCameras must be that camera with the control's layer in its mask.
	/// </summary>
	public bool CanReach(SpriteBase control)
	{
		if (!control.renderCamera) return true;
		foreach (EZCameraSettings settings in uiCameras)
			if (settings != null && settings.camera == control.renderCamera
				&& (settings.mask.value & (1 << control.gameObject.layer)) != 0) return true;
		return false;
	}
}
