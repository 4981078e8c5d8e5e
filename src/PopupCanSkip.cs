/*
 * A skip offer popup that uses the inherited callbacks. Its description is a format string filled
 * with a percent derived from PlayerPrefs, and every button ends by running the cancel callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupCanSkip : PopupForm
{
	public Text _title;
	public Text _desc;
	
	public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		
	}
	
	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		_title.text = LocalTextData.GetLocalText(strTitle,DataManager.Instance._languageKey);
		int skipOrder = PlayerPrefs.GetInt("CanSkipOrder", 0);
		// With CanSkipOrder at 3 the format argument is 75; a missing key reads as 0.
		_desc.text = string.Format(LocalTextData.GetLocalText(strDesc,DataManager.Instance._languageKey), skipOrder*25);	// 스킵할때 마다 gold증가량은 25%씩
		// The cancel button gets the confirm text key; the confirm labels are not set here.
		_cancelBtnText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
		_cancel = cancel;
		_callback = callback;
		_callback2 = callback2;
	}
	
	public override void OnConfirm()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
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
		
		_callback2(null);

		_cancel(null);
	}
}
