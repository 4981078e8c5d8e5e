/*
 * Drives the options panel. It localizes the labels, binds the BGM and SFX sliders to the sound
 * sources and saved volumes, and routes button presses to sound, social, recording, store and
 * scene actions. Awake wires everything and hides the panel. Each later enable loads an
 * interstitial ad unless ads were removed, and registers the panel as an active popup. Start, on
 * first enable, turns off several buttons that it finds by name.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Text;
using TalbeMex;

public class OptionController : MonoBehaviour {
	
	public Slider	BGMSlider;
	public Slider	SFXSlider;

	public Image	_bgmSprite;
	public Image	_sfxSprite;
	public Sprite	_bgmVolumeOn;
	public Sprite	_bgmVolumeOff;
	public Sprite	_sfxVolumeOn;
	public Sprite	_sfxVolumeOff;

	public Text _titleText;
	public Text _fanSiteText;
	public Text _creditText;
	public Text _moreGamesText;
	public Text _tutorialReplay;
	public Text _purchaseText;
	public Text _eulaText;

	/// <summary>
	/// A reused buffer for the restore summary; it is cleared after each popup.
	/// </summary>
	StringBuilder _string = new StringBuilder();

	void OnEnable()
	{
		Debug.Log("OptionController");
        if (!AdUtils.getIsRemoveAd())
        {
            AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
        }

		PopupManager.Instance._currentActivePopUp.Add (gameObject);
	}

	void Awake()
	{
		_titleText.text = LocalTextData.GetLocalText("TEXT_OPTION_TITLE", DataManager.Instance._languageKey);
		_fanSiteText.text = LocalTextData.GetLocalText("TEXT_OPTION_FAN_SITE", DataManager.Instance._languageKey);
		_creditText.text = LocalTextData.GetLocalText("TEXT_OPTION_CREDIT", DataManager.Instance._languageKey);
		_tutorialReplay.text = LocalTextData.GetLocalText("TEXT_OPTION_TUTORIAL", DataManager.Instance._languageKey);
		if(_moreGamesText != null)
		{
			_moreGamesText.text = LocalTextData.GetLocalText("TEXT_OPTION_MORE_GAMES", DataManager.Instance._languageKey);
		}
		_purchaseText.text = LocalTextData.GetLocalText("TEXT_OPTION_RESTORE", DataManager.Instance._languageKey);
		_eulaText.text = LocalTextData.GetLocalText("TEXT_OPTION_EULA", DataManager.Instance._languageKey);
		
		// The listeners ignore their argument and read the slider directly, which gives the same
		// value.
		BGMSlider.onValueChanged.AddListener(
			(float value) =>
			{ 
				SetBGMVolume(BGMSlider.value); 
			}
			);
		SFXSlider.onValueChanged.AddListener(
			(float value) =>
			{ 
				SetSFXVolume(SFXSlider.value);
			}
			);

		// These assignments come after the listeners are added. A saved volume that differs from
		// the slider's current value therefore fires them and syncs the icon and audio sources; an
		// equal value fires nothing.
		BGMSlider.value = DataManager.Instance.BGMVolume;
		SFXSlider.value = DataManager.Instance.SFXVolume;

		gameObject.SetActive(false);
	}

	public void SetBGMVolume(float value)
	{
		// Only exactly zero shows the off icon; any value above it, such as 0.01, shows the on
		// icon.
		if(value == 0f)
			_bgmSprite.sprite = _bgmVolumeOff;
		else
			_bgmSprite.sprite = _bgmVolumeOn;

		SoundManager.Instance._BGM_Source.volume = value; 
		DataManager.Instance.BGMVolume = value;
	}
	
	public void SetSFXVolume(float value)
	{
		if(value == 0f)
			_sfxSprite.sprite = _sfxVolumeOff;
		else
			_sfxSprite.sprite = _sfxVolumeOn;

		SoundManager.Instance._SFX_Source.volume = value; 
		// The SFX level also drives the BGMSFX source.
		SoundManager.Instance._BGMSFX_Source.volume = value; 
		DataManager.Instance.SFXVolume = value;
	}

	public void OnBGMButton()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		// Setting the slider fires its listener, which calls SetBGMVolume. Any nonzero level such
		// as 0.4 goes to 0, and 0 goes to full 1.0, so the previous level is not restored.
		if(BGMSlider.value != 0f)
			BGMSlider.value = 0;	
		else
			BGMSlider.value = 1.0f;
	}
	
	public void OnSFXButton()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		if(SFXSlider.value != 0f)
			SFXSlider.value = 0;
		else
			SFXSlider.value = 1.0f;
	}

	public void OnAchievenemtOpen()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

		SocialManager.Instance.OpenAchievements();
	}

	public void OnLeaderboardOpen()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		
		SocialManager.Instance.OpenLeaderBoard();
	}

	public void EveryplayStart()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		
		EveryplayManager.Instance.StartRecording();
	}

	public void EveryplayEnd()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		
		EveryplayManager.Instance.UploadEveryplay ("Score", 10);
	}

	public void EveryplayOpen()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		
		EveryplayManager.Instance.OpenEveryPlay ();
	}


	public void OnCreditOpen() {
	}

	public void OnFansiteOpen() {
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		Application.OpenURL("https://fansite.example/");
	}

	public void OnMoreGamesOpen() {

		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
	}

	public void OnTutorialReplay() {
		AdUtils.startSession ();
		DataManager.Instance._replayTutorial = true;
		// The replay flag is set before the asynchronous load of build scene index 2 begins.
		Application.LoadLevelAsync(2);
	}

	public void OnRestorePurchase()
	{
		// The restore result is ignored. The callback scans the whole inventory, restores each
		// purchased SKU and lists its title in the popup, one per line.
		IAPManager.Restore (delegate(IAPManager.RestoreResult result) {
			for (int i = 0; i < AndroidInAppPurchaseManager.Instance.inventory.products.Count; i++) {
				GoogleProductTemplate p = AndroidInAppPurchaseManager.Instance.inventory.products [i];
				
				if (AndroidInAppPurchaseManager.Instance.inventory.IsProductPurchased (p.SKU)) {
					_string.Append(p.title);
					_string.Append("\n");
					DataManager.Instance.RestoreItem(p.SKU);
				}
			}
			PopupMessage.ShowPopup(LocalTextData.GetLocalText("TEXT_OPTION_RESTORE", DataManager.Instance._languageKey), _string.ToString(), "Ok");
			// Clearing the buffer keeps titles from one restore out of the next.
			_string.Length = 0;
		}, string.Empty, string.Empty);
	}

	public void OnEulaButton()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		Application.OpenURL("https://eula.example/");
	}

	void Start()
	{
		// GameObject.Find only sees active objects, so Load's child image is reached before Load
		// itself is deactivated.
		GameObject.Find("Load").transform.Find("GameObject").GetComponent<Image>().enabled = false;
		GameObject.Find("Save").transform.Find("GameObject").GetComponent<Image>().enabled = false;
		GameObject.Find("Load").SetActive(false);
		GameObject.Find("FanSite").SetActive(false);
		GameObject.Find("MoreGames").SetActive(false);
		GameObject.Find("RestorePurchase").SetActive(false);
		GameObject.Find("Credit").SetActive(false);
		GameObject.Find("Eula").SetActive(false);
		GameObject.Find("Text (2)").SetActive(false);
	}
}
