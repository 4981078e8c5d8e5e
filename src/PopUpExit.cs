/*
 * An exit prompt. InitPopup localizes the given title and description keys, labels the cancel and
 * confirm buttons and stores the callbacks, which each button invokes with null.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpExit : PopupForm
{
	public Text _title;
	public Text _desc;

	protected CallbackDelegate _callback;
	protected CallbackDelegate _callback2;
	protected CallbackDelegate _cancel;
	
	public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		
	}
	
	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		_title.text = LocalTextData.GetLocalText(strTitle,DataManager.Instance._languageKey);
		_desc.text = LocalTextData.GetLocalText(strDesc,DataManager.Instance._languageKey);
		_cancelBtnText.text = LocalTextData.GetLocalText("TEXT_CANCEL_CAPS", DataManager.Instance._languageKey);
		_confirmBtnText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
		_cancel = cancel;
		_callback = callback;
		_callback2 = callback2;
	}
	
	public override void OnConfirm()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_callback(null);
	}

	public override void OnCancel()
	{
		// Cancel plays no sound. It runs the cancel callback first and then clears the
		// PopupManager's back key default flag.
		_cancel(null);

		PopupManager.Instance._backKeyDefaultState = false;
	}

	public override void OnConfirm1()
	{
		// This requires callback2, since it is invoked without a null check.
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_callback2(null);
	}
}
