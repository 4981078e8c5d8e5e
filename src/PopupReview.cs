/*
 * Shows a localized rating prompt with two action buttons and a cancel, storing the three
 * callbacks given to InitPopup. Each action button runs its callback and then _cancel, so the
 * popup closes after either action.
 */
using TalbeMex;
using UnityEngine;
using UnityEngine.UI;

public class PopupReview : PopupForm
{
    public Text _title;
    public Text _desc;

    public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
    {
    }

    /// <summary>
    /// strTitle and strDesc are localization keys looked up in the current language, while both
    /// button labels use fixed keys.
    /// </summary>
    public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
    {
        _title.text = LocalTextData.GetLocalText(strTitle, DataManager.Instance._languageKey);
        _desc.text = LocalTextData.GetLocalText(strDesc, DataManager.Instance._languageKey);

        _confirmBtnText.text = LocalTextData.GetLocalText("TEXT_RATE_LIKEIT", DataManager.Instance._languageKey);
        _confirm1BtnText.text = LocalTextData.GetLocalText("TEXT_RATE_LATER", DataManager.Instance._languageKey) ;

        _cancel = cancel;
        _callback = callback;
        _callback2 = callback2;
    }

    public override void OnConfirm()
    {
        _callback(null);
        _cancel(null);
    }
    
    public override void OnCancel()
    {
        _cancel(null);
    }

    public override void OnConfirm1()
    {
        _callback2(null);
        _cancel(null);
    }
}
