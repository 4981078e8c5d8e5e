/*
 * Shows a popup for a newly unlocked weapon or costume. Each ShowBuyWeaponInfo overload stores its
 * item, fills the shared name text, switches between the gun and costume banner and image, and
 * adds the popup to PopupManager's active list. OnCloseBuyInfo removes it from that list and
 * clears both stored items. OnShare picks its share text by which stored item is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyWeaponInfo : MonoBehaviour
{
    private WeaponItem _data;
    private CostumeItem _cData;

    public ParticleSystem _particle;
    public ParticleSystem _particle1;

    public Image _image;
    public Text _weaponName;
    public Image _weaponImage;
    public Image _costumeImage;

    public GameObject _gunUnLock;
    public GameObject _costumeUnLock;

    public void ShowBuyWeaponInfo(WeaponItem data)
    {
        PopupManager.Instance._currentActivePopUp.Add(gameObject);

        _data = data;
        _weaponName.text = _data._weaponName.text;

        // The item's 0–255 RGB values are scaled to 0–1. The alpha 0.39215687 equals 100/255.
        _image.color = new Color(data._data._rgb[0] / 255f, data._data._rgb[1] / 255f, data._data._rgb[2] / 255f, 0.39215687f);
        _particle.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);
        _particle1.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);
        _costumeImage.gameObject.SetActive(false);

        _gunUnLock.SetActive(true);
        _costumeUnLock.SetActive(false);

        _weaponImage.gameObject.SetActive(true);
        _weaponImage.sprite = _data._weaponSprite.sprite;
    }

    /// <summary>
    /// _image colour is not set here, so it keeps whatever the last weapon gave it.
    /// </summary>
    public void ShowBuyWeaponInfo(CostumeItem data)
    {
        PopupManager.Instance._currentActivePopUp.Add(gameObject);

        _cData = data;
        _weaponName.text = _cData._costumeName.text;

        _particle.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);
        _particle1.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);

        _gunUnLock.SetActive(false);
        _costumeUnLock.SetActive(true);

        _costumeImage.gameObject.SetActive(true);
        _weaponImage.gameObject.SetActive(false);
        _costumeImage.sprite = _cData._costumeSprite.sprite;
    }

    /// <summary>
    /// Clearing both items makes OnShare do nothing until the popup is shown again.
    /// </summary>
    public void OnCloseBuyInfo()
    {
        PopupManager.Instance._currentActivePopUp.Remove(gameObject);

        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        _data = null;
        _cData = null;
        gameObject.SetActive(false);
    }

    public void OnShare()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

        // A stored weapon takes precedence over a stored costume.
        if (_data != null)
            TalbeMex.NativeShareManager.Instance.ShareMedia("DevilEater", LocalTextData.GetLocalText("TEXT_SHARE_FACEBOOK_WEAPON_AOS", DataManager.Instance._languageKey));
        else if (_cData != null)
            TalbeMex.NativeShareManager.Instance.ShareMedia("DevilEater", LocalTextData.GetLocalText("TEXT_SHARE_FACEBOOK_COSTUME_AOS", DataManager.Instance._languageKey));
    }

    public void OnFacebookShare()
    {

    }
}
