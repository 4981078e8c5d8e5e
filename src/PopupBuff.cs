/*
 * A blessing offer popup that uses PopupForm's inherited callback fields. InitPopup localizes the
 * given keys and stores the callbacks, and each button plays a sound and runs them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBuff : PopupForm
{
	public Text _title;
	public Text _desc;

	public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		
	}
	
	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		_title.text = LocalTextData.GetLocalText(strTitle,DataManager.Instance._languageKey);
		// The localized description is followed, on a new line, by a fixed stat-up line.
		_desc.text = LocalTextData.GetLocalText(strDesc,DataManager.Instance._languageKey) + "\n" + LocalTextData.GetLocalText("TEXT_BLESSING_STAT_UP",DataManager.Instance._languageKey);
		_confirmBtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_OK_BT", DataManager.Instance._languageKey);
		// Confirm and confirm1 share the same label text.
		_confirm1BtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_OK_BT", DataManager.Instance._languageKey);
		_cancelBtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_CANCEL_BT", DataManager.Instance._languageKey);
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
		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
		_cancel(null);
	}

	public override void OnConfirm1()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		
		// The second confirm runs callback2 and then also the cancel callback; plain confirm runs
		// only callback.
		_callback2(null);
		
		_cancel(null);
	}
}
