/*
 * Base for animated dialogs. Show, Hide and Kill each start a UIPanel transition and set a state.
 * updateTransition, which a subclass must call every frame, moves that state through its Finish
 * step to the resting state once the panel stops transitioning. init must run first, because it
 * picks the current panel, sets the camera depth and resets the state and the result. While
 * isUseGuiManager is set, showing puts the dialog's camera on its GuiManager layer, and hiding or
 * killing clears that layer.
 */
using UnityEngine;

public class DialogBase : MonoBehaviour
{
	public enum DialogResult
	{
		None,
		Ok,
		Cancel,
	};

	protected StateBase stateBase;

	/// <summary>
	/// init, Show and Hide reset Result to None; subclasses set it when a button is pressed.
	/// </summary>
	[HideInInspector] public DialogResult Result { get; protected set; }

	public delegate void CloseDelegate();

	[SerializeField] protected Camera guiCamera;
	[SerializeField] protected UIPanel panelDefault;
	protected UIPanel panelCurt;
	[SerializeField] protected GuiManager.GuiLayer guiLayer;
	[SerializeField] protected bool isUseGuiManager = true;
	[SerializeField] protected int guiDepth = 50;

	[SerializeField] protected bool isFill;
	[SerializeField] protected UIPanel panelFill;

	private CloseDelegate closeDelegate;


	protected void setPanel(UIPanel panel)
	{
		if(panel == null)
		{
			Debug.LogError(transform.name + " : not found panel");
		}
		panelCurt = panel;
	}

	void OnDisable()
	{
		Debug.Log("OnDisable : " + transform.name);
	}

	protected enum StateBase
	{
		Idle,
		StartShowing,
		FinishShowing,
		Show,
		StartHiding,
		FinishHiding,
		Hide,
		StartKilling,
		FinishKilling,
		Kill,
	};

	protected virtual void init()
	{
		if (isUseGuiManager)
		{
			GuiManager guiManager = FindObjectOfType(typeof(GuiManager)) as GuiManager;
			if(guiManager == null)
			{
				Debug.LogError(transform.name + " : not found GuiManager");
			}

			if(guiCamera == null)
			{
				Debug.LogError(transform.name + " : not found Camera");
			}

			if(panelDefault == null)
			{
				Debug.LogError(transform.name + " : not found panelCurt");
			}
		}
		setPanel(panelDefault);

		stateBase = StateBase.Idle;

		// guiCamera is used here even when isUseGuiManager is false, so a camera must always be
		// assigned.
		guiCamera.depth = guiDepth;

		Result = DialogResult.None;

		SetActiveFill(isFill);
	}

	protected virtual void updateTransition()
	{
		//　UIPanel側の遷移が終わるまでは処理しない
		if (panelCurt.IsTransitioning == false)
		{
			// Each call moves one step, so after the panel stops it takes two calls to rest, for
			// example StartShowing to FinishShowing and then to Show.
			switch (stateBase)
			{
				case StateBase.StartShowing:
					stateBase = StateBase.FinishShowing;
					break;
				case StateBase.FinishShowing:
					stateBase = StateBase.Show;
					break;
				case StateBase.StartHiding:
					stateBase = StateBase.FinishHiding;
					break;
				case StateBase.FinishHiding:
					stateBase = StateBase.Hide;
					SetActiveFill(false);
					break;
				case StateBase.StartKilling:
					stateBase = StateBase.FinishKilling;
					break;
				// The close delegate runs before the object is destroyed, so listeners can still
				// read Result.
				case StateBase.FinishKilling:
					if(closeDelegate != null)
					{
						closeDelegate();
					}
					stateBase = StateBase.Kill;
					Destroy(gameObject);
					break;
			}
		}
	}
	
	public virtual void Show()
	{
		// Repeated calls while showing or shown are ignored, so the camera is not registered
		// twice.
		if (stateBase == StateBase.StartShowing
		 || stateBase == StateBase.FinishShowing
		 || stateBase == StateBase.Show)
		{
			return;
		}

		if (isUseGuiManager)
		{
			GuiManager.SetCamera(guiCamera, 1 << LayerMask.NameToLayer("GUI"), float.PositiveInfinity, guiLayer);
		}

		stateBase = StateBase.StartShowing;
		Result = DialogResult.None;
		panelCurt.BringIn();

		if (isFill && panelFill)
		{
			panelFill.gameObject.SetActiveRecursively(true);
			panelFill.BringIn();
		}
	}

	public virtual void Hide()
	{
		if (stateBase == StateBase.StartHiding
		 || stateBase == StateBase.FinishHiding
		 || stateBase == StateBase.Hide)
		{
			return;
		}

		if (isUseGuiManager)
		{
			GuiManager.ClearCamera(guiLayer);
		}

		stateBase = StateBase.StartHiding;
		Result = DialogResult.None;
		panelCurt.Dismiss();

		if (isFill && panelFill)
		{
			// The fill is activated before it is dismissed so that its exit animation plays;
			// FinishHiding then deactivates it.
			SetActiveFill(true);
			panelFill.Dismiss();
		}
	}

	public virtual void Kill()
	{
		if (stateBase == StateBase.StartKilling
		 || stateBase == StateBase.FinishKilling
		 || stateBase == StateBase.Kill)
		{
			return;
		}

		if (isUseGuiManager)
		{
			GuiManager.ClearCamera(guiLayer);
		}

		// A hidden dialog has no panel left to dismiss, so it goes straight to FinishKilling and
		// closes on the next updateTransition.
		if(stateBase == StateBase.Hide)
		{
			stateBase = StateBase.FinishKilling;
		}
		else
		{
			stateBase = StateBase.StartKilling;
			panelCurt.Dismiss();
			
			if (isFill && panelFill)
			{
				SetActiveFill(true);
				panelFill.Dismiss();
			}
		}
	}

	public void SetActiveFill(bool fill)
	{
		if(panelFill)
		{
			panelFill.gameObject.SetActiveRecursively(fill);
		}
	}

	public void SetCloseDelegate(CloseDelegate del)
	{
		// Delegates accumulate, so registering the same one twice calls it twice.
		closeDelegate += del;
	}
}
