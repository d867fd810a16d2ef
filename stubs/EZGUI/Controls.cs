// Stand-in for the EZ GUI plugin: controls (UIButton, UIRepeatButton, UIRadioBtn, UISlider) and the scroll list, written
// for this project from the game's calls. There is no finger: the host and tests call Tap() / Slide(v) / Hold(),
// which fire the change delegate and then the method wired in the inspector, as a touch would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>What a control's change delegate receives: the control itself.</summary>
public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
}

public delegate void EZValueChangedDelegate(IUIObject obj);

/// <summary>
/// A sprite that takes taps. A tap counts when the control is active in the hierarchy, not hidden,
/// enabled as a control, the UIManager does not block input, and (when the control names its
/// renderCamera) one of the UIManager's uiCameras is that camera with the control's layer in its mask.
/// </summary>
public abstract class UIControlBase : SpriteBase, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public bool controlIsEnabled = true;

	EZValueChangedDelegate changeDelegate;

	public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }

	/// <summary>Whether a finger could use this control now.</summary>
	public bool CanTap()
	{
		if (!this || !gameObject.activeInHierarchy || IsHidden() || !controlIsEnabled) return false;
		UIManager manager = UIManager.Current;
		return manager == null || (!manager.blockInput && manager.CanReach(this));
	}

	/// <summary>Calls the change delegate with this control, then the inspector-wired method.</summary>
	protected void Fire()
	{
		if (changeDelegate != null)
		{
			try { changeDelegate(this); }
			catch (Exception e)
			{
				Engine.Exceptions.Add(e);
				Debug.LogError("Exception in the change delegate of " + name + ": " + e);
			}
		}
		if (!scriptWithMethodToInvoke || string.IsNullOrEmpty(methodToInvoke)) return;
		if (!hasMethod(scriptWithMethodToInvoke.GetType(), methodToInvoke))
		{
			Debug.LogError(name + ": " + scriptWithMethodToInvoke.GetType().Name + " has no method " + methodToInvoke + "()");
			return;
		}
		Engine.Send(scriptWithMethodToInvoke, methodToInvoke);
	}

	static bool hasMethod(Type type, string method)
	{
		for (Type t = type; t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == method && m.GetParameters().Length == 0) return true;
		return false;
	}
}

/// <summary>
/// A push button. Besides its delegate and wired method, a tap can move its panel manager (the nearest
/// UIPanelManager above it) to the panel named bringInPanel, or back when bringInPrevious is set: the
/// menu navigation that the scenes set up in the inspector rather than in code.
/// </summary>
public class UIButton : UIControlBase
{
	public string text = "";
	[SerializeField] SpriteText label;
	public string bringInPanel = "";
	public bool bringInPrevious;

	/// <summary>The button's label: the one set in the inspector, else the first SpriteText under it.</summary>
	public SpriteText spriteText
	{
		get
		{
			if (!label) label = GetComponentInChildren<SpriteText>();
			return label;
		}
	}

	public string Text
	{
		get { return spriteText ? spriteText.Text : text; }
		set
		{
			text = value;
			if (spriteText) spriteText.Text = value;
		}
	}

	/// <summary>The finger: taps the button. Returns whether the tap was taken.</summary>
	public bool Tap()
	{
		if (!CanTap()) return false;
		Fire();
		if (string.IsNullOrEmpty(bringInPanel) && !bringInPrevious) return true;
		UIPanelManager manager = null;
		for (Transform t = transform.parent; t != null && !manager; t = t.parent) manager = t.GetComponent<UIPanelManager>();
		if (!manager) Debug.LogError(name + ": no UIPanelManager above this button");
		else if (bringInPrevious) manager.BringInPrevious();
		else manager.BringIn(bringInPanel);
		return true;
	}
}

/// <summary>A button that, while a finger holds it down, calls its method at the end of every frame from
/// the press on; not in the frame the finger is lifted.</summary>
public class UIRepeatButton : UIButton
{
	bool held;

	/// <summary>The finger goes down on the button in this frame. Returns whether it was taken.</summary>
	public bool Hold()
	{
		held = CanTap();
		return held;
	}

	void LateUpdate()
	{
		if (!held) return;
		held = Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended && CanTap();
		if (held) Fire();
	}
}

/// <summary>A radio button: setting it on clears the others of its radioGroup under the same parent.</summary>
public class UIRadioBtn : UIControlBase
{
	public bool defaultValue;
	public int radioGroup;
	[SerializeField] bool isOn;

	public bool Value
	{
		get { return isOn; }
		set
		{
			isOn = value;
			if (!value || transform.parent == null) return;
			Transform parent = transform.parent;
			for (int i = 0; i < parent.childCount; i++)
			{
				UIRadioBtn other = parent.GetChild(i).GetComponent<UIRadioBtn>();
				if (other && other != this && other.radioGroup == radioGroup) other.isOn = false;
			}
		}
	}

	/// <summary>The finger: selects this button. Returns whether the tap was taken.</summary>
	public bool Tap()
	{
		if (!CanTap()) return false;
		Value = true;
		Fire();
		return true;
	}
}

/// <summary>A slider with a value from 0 to 1; setting defaultValue also sets the value.</summary>
public class UISlider : UIControlBase
{
	[SerializeField] float sliderValue;
	[SerializeField] float initialValue;

	public Vector2 knobSize { get; set; } = new Vector2(1f, 1f);

	public float Value { get { return sliderValue; } set { sliderValue = Math.Max(0f, Math.Min(1f, value)); } }

	public float defaultValue
	{
		get { return initialValue; }
		set { initialValue = value; Value = value; }
	}

	/// <summary>The finger: drags the knob to <paramref name="value"/>. Returns whether it was taken.</summary>
	public bool Slide(float value)
	{
		if (!CanTap()) return false;
		Value = value;
		Fire();
		return true;
	}
}

/// <summary>What a scroll list holds.</summary>
public interface IUIListObject : IUIObject
{
	int Index { get; }
}

/// <summary>A list item: a container of controls; taps go to the controls inside it.</summary>
public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public int Index { get; internal set; }
}

/// <summary>A list whose items are copies of an item prefab, made children of the list.</summary>
public class UIScrollList : MonoBehaviour
{
	[SerializeField] List<UIListItemContainer> items = new List<UIListItemContainer>();

	public int Count { get { return items.Count; } }

	/// <summary>The index last scrolled to (-1 before any scroll) and the scroll time asked for.</summary>
	public int ScrolledToIndex { get; private set; } = -1;
	public float ScrollTime { get; private set; }

	public IUIListObject CreateItem(GameObject prefab)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		UIListItemContainer item = go.GetComponent<UIListItemContainer>();
		if (!item)
		{
			Debug.LogError(name + ": the list item " + prefab.name + " has no UIListItemContainer");
			Destroy(go);
			return null;
		}
		item.Index = items.Count;
		items.Add(item);
		return item;
	}

	public IUIListObject GetItem(int index)
	{
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	public void ScrollToItem(int index, float scrollTime)
	{
		ScrolledToIndex = index;
		ScrollTime = scrollTime;
	}
}
