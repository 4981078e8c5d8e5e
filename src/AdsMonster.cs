/*
 * Shows the coin amount that AdsTimer offers for watching an ad and switches the ad creature's
 * button, particles and animations on and off. The reward text is refreshed whenever DataManager
 * reports a coin change, through a subscription made in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsMonster : MonoBehaviour
{
	public Animation _ani;

	public Animation _ani2;

	public ParticleSystem _Eyeparticle;

	public ParticleSystem _Startparticle;

	public GameResultManager _resultManager;

	public Button _button;

	public GameObject _adsReward;

	public Text _adsRewardText;

	private void OnDestroy()
	{
		DataManager.Instance.eventOnCoinChangeValue -= RefreshAdsReward;
	}

	private void Start()
	{
		DataManager.Instance.eventOnCoinChangeValue += RefreshAdsReward;
		RefreshAdsReward();
	}

	public void eventSetActive()
	{
		this._resultManager._coolTime.gameObject.SetActive(false);
		// Hooks the result screen's cooldown display to the ads timer, then hides the button and
		// the reward label and starts the start particle.
		AdsTimer.Instance.OnAdsTimerRunDelegate += this._resultManager._coolTime.TimerRun;
		this._button.gameObject.SetActive(false);
		this._Startparticle.gameObject.SetActive(true);
		this.eventSetActiveFalse();
	}

	public void eventSetParticleStop()
	{
		this._Startparticle.gameObject.SetActive(false);
	}

	public void eventSetActiveFalse()
	{
		this._adsReward.SetActive(false);
		this._Eyeparticle.Stop();
		this._Eyeparticle.gameObject.SetActive(false);
	}

	public void eventSetActiveTrue()
	{
		this.DisplayRewardText();
		this._Eyeparticle.gameObject.SetActive(true);
		this._Eyeparticle.Play();
	}

	public void eventPlaySetEyeBye()
	{
		this._ani2.Play("Eye_Bye");
	}

	public void eventSetDisableButton()
	{
		this._button.interactable = false;
	}

	public void eventSetOnEnableButton()
	{
		this._button.interactable = true;
	}

	public void eventSetIdle()
	{
		// Returns to the idle clip, hides the start particle, then shows the reward amount and
		// restarts the eye particle.
		this._ani.Play("Idle");
		this.eventSetParticleStop();
		this.eventSetActiveTrue();
	}

	public void DisplayRewardText()
	{
		this._adsReward.SetActive(true);
		this.RefreshAdsReward();
	}

	public void RefreshAdsReward()
	{
		// Writes the value from UserGetCoinAdsReward as plain text, with no localization.
		this._adsRewardText.text = string.Format("{0}", AdsTimer.Instance.UserGetCoinAdsReward());
	}
}
