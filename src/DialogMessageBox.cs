/*
 * Message box with either an OK button or an OK/Cancel pair. Show fills in the text and switches
 * the button groups. Each button handler sets Result, runs its callback and calls Kill, and the
 * dialog then closes through the base updateTransition called in Update.
 */
using UnityEngine;

public class DialogMessageBox : DialogBase
{
	public enum DefaultButton
	{
		Ok,
		OkCancel
	};

	[SerializeField] private DefaultButton defaultButton;

	[SerializeField] private UIButton buttonOk_Ok;
	[SerializeField] private UIButton buttonOkCancel_Ok;
	[SerializeField] private UIButton buttonOkCancel_Cancel;

	public SpriteText textMessage;

	public delegate void OkDelegate();
	public delegate void CancelDelegate();

	private OkDelegate okDelegate;
	private CancelDelegate cancelDelegate;

	void Awake()
	{
		init();
	}

	void Update()
	{
		updateTransition();
	}

	public void Show(DefaultButton button, string message)
	{
		// Base Show returns early if the dialog is already shown, but the text and buttons below
		// are still updated.
		Show();

		//DefaultButtonの変更
		defaultButton = button;

		//メッセージの変更
		StringsManager.SetString(textMessage, message, StringsManager.FontType.Text);

		//表示ボタンの変更
		switch (defaultButton)
		{
		case DefaultButton.Ok:
			//OKボタンのみ
			buttonOk_Ok.gameObject.SetActiveRecursively(true);
			buttonOkCancel_Ok.gameObject.SetActiveRecursively(false);
			buttonOkCancel_Cancel.gameObject.SetActiveRecursively(false);
			break;

		case DefaultButton.OkCancel:
			//OKキャンセル両方対応ボタン
			buttonOk_Ok.gameObject.SetActiveRecursively(false);
			buttonOkCancel_Ok.gameObject.SetActiveRecursively(true);
			buttonOkCancel_Cancel.gameObject.SetActiveRecursively(true);
			break;
		}

		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
	}


	public void OnOk()
	{
		// Result is set before the callback runs, so the callback can read it; close delegates run
		// later, after the dismiss animation.
		Result = DialogResult.Ok;
		SoundManager.PlaySound(SoundManager.SoundID.Ok);
		if(okDelegate != null)
		{
			okDelegate();
		}
		Kill();
	}

	public void OnCancel()
	{
		Result = DialogResult.Cancel;
		SoundManager.PlaySound(SoundManager.SoundID.Cancel);
		if (cancelDelegate != null)
		{
			cancelDelegate();
		}
		Kill();
	}

	public void SetOkDelegate(OkDelegate del)
	{
		// Delegates accumulate and nothing here removes them.
		okDelegate += del;
	}

	public void SetCancelDelegate(CancelDelegate del)
	{
		cancelDelegate += del;
	}
}
