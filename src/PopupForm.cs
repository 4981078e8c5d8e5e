/*
 * The base for popups. It holds the three button labels and the three callbacks, and every method
 * here is an empty virtual that subclasses override to fill text and run callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupForm : MonoBehaviour, IPopup
{
	public Text _confirmBtnText;	//확인
	public Text _confirm1BtnText;	//이어하기
	public Text _cancelBtnText;	//취소
	protected CallbackDelegate _callback;
	protected CallbackDelegate _callback2;
	protected CallbackDelegate _cancel;
	
	void Start()
	{
	}
	
	/// <summary>
	/// The numeric overload does nothing here; the subclasses fill their text through the string
	/// overload.
	/// </summary>
	public virtual void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		
	}
	
	public virtual void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		
	}
	
	public virtual void OnConfirm()
	{
		
	}
	
	public virtual void OnCancel()
	{
	}

	public virtual void OnConfirm1()
	{
	}
}
