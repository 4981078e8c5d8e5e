/*
 * A confirmation popup with a fixed title. InitPopup ignores the passed title and description and
 * stores three callbacks, which the buttons invoke with null. Its callback fields hide the
 * inherited ones of the same name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpAngelConfirm : PopupForm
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
		// Both button labels use the same confirm text key, and _desc is left unchanged.
		_title.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_TITLE",DataManager.Instance._languageKey);
		_cancelBtnText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
		_confirmBtnText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
		_cancel = cancel;
		_callback = callback;
		_callback2 = callback2;
	}
	
	public override void OnConfirm()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		// This is invoked without a null check, so callers that wire this button must pass
		// callback.
		_callback(null);
	}

	public override void OnCancel()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_cancel(null);
	}

	public override void OnConfirm1()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_callback2(null);
	}
}
