// Keeps the open panels, shows the id-keyed popups and the toast, and answers the back key; lives across scenes.
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour
{
	static PopupManager _instance;
	public static PopupManager Instance
	{
		get { return _instance; }
	}

	public delegate void DefaultBackKey(bool state);
	public event DefaultBackKey DefaultBackKeyDelegate;		//열린 창이 없을 때 백키
	public delegate void ExistBackKey();
	public event ExistBackKey ExistBackKeyDelegate;			//열린 창이 있을 때 백키

	public List<GameObject> _currentActivePopUp = new List<GameObject>();	//열린 창, 마지막이 맨 위
	public bool _backKeyDefaultState;
	public bool _existBackKeySkipActiveFalseState;

	[Header("Popups")]
	public PopupCanSkip _canSkipPopUp;
	public PopupError _errorPopUp;
	public PopupBuff _buffPopUp;
	public PopupGold _goldPopUp;
	public PopupStarterPackOne _angelShopPopUp;
	public PopUpAngelConfirm _angelShopConfirmPopup;
	public PopUpExit _exitAngelShopPopUp;
	public PopupReview _reviewPopUp;

	[Header("Toast")]
	public GameObject _toastPopUp;
	public Text _toastText;
	public Image _toastIcon;
	public Sprite _toastaCoin;
	public float _toastTime = 2f;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			OnBackKey();
	}

	void OnBackKey()
	{
		if (_currentActivePopUp.Count > 0)
		{
			// The top panel and the skip flag are taken before the delegate, which may open the next panel; the flag serves one press.
			GameObject top = _currentActivePopUp[_currentActivePopUp.Count - 1];
			bool skipActiveFalse = _existBackKeySkipActiveFalseState;
			_existBackKeySkipActiveFalseState = false;

			if (ExistBackKeyDelegate != null)
				ExistBackKeyDelegate();

			if (!skipActiveFalse)
				ClosePopUp(top);
		}
		else if (DefaultBackKeyDelegate != null)
		{
			DefaultBackKeyDelegate(_backKeyDefaultState);
		}
	}

	// id is "<kind>_<n>"; its title and text are "<id>_title" and "<id>_desc" in the local text sheet.
	public void ActivePopup(string id, CallbackDelegate callback = null, CallbackDelegate callback2 = null, CallbackDelegate cancel = null)
	{
		PopupForm popup = GetPopUp(id);
		GameObject go = popup.gameObject;

		popup.InitPopup(id + "_title", id + "_desc", CloseAfter(go, cancel), CloseAfter(go, callback), CloseAfter(go, callback2));

		go.SetActive(true);
		_currentActivePopUp.Remove(go);
		_currentActivePopUp.Add(go);
	}

	PopupForm GetPopUp(string id)
	{
		switch (id.Substring(0, id.LastIndexOf('_')))
		{
			case "CanSkip":
				return _canSkipPopUp;
			case "Error":
				return _errorPopUp;
			case "Buff":
				return _buffPopUp;
			case "Gold":
				return _goldPopUp;
			case "OKINAPP":
				return _angelShopConfirmPopup;
			case "AngelQuit":
				return _exitAngelShopPopUp;
			case "Review":
				return _reviewPopUp;
		}
		return null;
	}

	// A button runs its callback (none given: nothing) and the popup closes; a closed popup's buttons do nothing,
	// so a press that calls two callbacks (PopupError, PopupCanSkip) acts once.
	CallbackDelegate CloseAfter(GameObject popup, CallbackDelegate callback)
	{
		return delegate (object value)
		{
			if (!popup.activeSelf)
				return;

			if (callback != null)
				callback(value);

			ClosePopUp(popup);
		};
	}

	void ClosePopUp(GameObject popup)
	{
		popup.SetActive(false);
		_currentActivePopUp.Remove(popup);
	}

	// Closes the top panel; the flag is not read (every caller closes just the one panel).
	public void SetActiveFalse(bool state = false)
	{
		if (_currentActivePopUp.Count == 0)
			return;

		ClosePopUp(_currentActivePopUp[_currentActivePopUp.Count - 1]);
	}

	public void ActiveTostPopUp(string text)
	{
		ActiveTostPopUp(text, Color.white, null);
	}

	public void ActiveTostPopUp(string text, Sprite icon)
	{
		ActiveTostPopUp(text, Color.white, icon);
	}

	public void ActiveTostPopUp(string text, Color color, Sprite icon)
	{
		_toastText.text = text;
		_toastText.color = color;
		_toastIcon.sprite = icon;
		_toastIcon.gameObject.SetActive(icon != null);
		_toastPopUp.SetActive(true);

		StopCoroutine("HideTostPopUp");
		StartCoroutine("HideTostPopUp");
	}

	IEnumerator HideTostPopUp()
	{
		yield return new WaitForSeconds(_toastTime);
		_toastPopUp.SetActive(false);
	}
}
