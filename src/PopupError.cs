/*
 * An error message popup. InitPopup localizes the title and description keys, labels only the
 * confirm button and stores callbacks, which the buttons run with null.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupError : PopupForm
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
		_confirmBtnText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
		_cancel = cancel;
		_callback = callback;
		_callback2 = callback2;
	}

	public override void OnConfirm()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		// Confirm runs callback and then cancel, so both must be supplied.
		_callback(null);
		_cancel(null);
	}

	public override void OnCancel()
	{
		_cancel(null);
	}
	
	public override void OnConfirm1()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		
		// callback2 runs first, then cancel.
		_callback2(null);
		
		_cancel(null);
	}
}
