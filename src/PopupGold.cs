/*
 * A coin doubling offer. InitPopup shows a fixed description and the current coin total with an X2
 * suffix, ignoring the passed description key. It also stores the callbacks for the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupGold : PopupForm
{
	public Text _title;
	public Text _desc;
	public Text _descCoin;

	protected CallbackDelegate _callback;
	protected CallbackDelegate _callback2;
	protected CallbackDelegate _cancel;
	
	public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		
	}
	
	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		_title.text = LocalTextData.GetLocalText(strTitle,DataManager.Instance._languageKey);
		_desc.text = LocalTextData.GetLocalText("TEXT_COINDOUBLE_DESC",DataManager.Instance._languageKey);
		// For 120 current coins the line reads "120 X2".
		_descCoin.text = string.Format("{0} X2",GameManager.Instance._currentCoin);
		_confirmBtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_OK_BT", DataManager.Instance._languageKey);
		_confirm1BtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_OK_BT", DataManager.Instance._languageKey);
		_cancelBtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_CANCEL_BT", DataManager.Instance._languageKey);
		_cancel = cancel;
		_callback = callback;
		_callback2 = callback2;
	}
	
	public override void OnConfirm()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

		// Plain confirm runs only callback; the second confirm also runs cancel afterwards.
		_callback(null);
	}
	
	public override void OnCancel()
	{
		// Cancel is the only button here that plays the cancel sound.
		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
		_cancel(null);
	}

	public override void OnConfirm1()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		
		_callback2(null);
		
		_cancel(null);
	}
}
