/*
 * One confirm-purchase popup serves both the weapon and the costume shops. Each ShowPopUp overload
 * clears the other reference, switches on the matching preview group and copies the sprite and
 * texts the tile already shows. While shown, the popup is registered in
 * PopupManager._currentActivePopUp. OnBuy or OnCancel unregisters and hides it, and OnBuy calls
 * WeaponBuy or CostumeBuy on whichever reference is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemindBuyPopUp : MonoBehaviour
{
    public WeaponItem _data;//장착 창에서 구매를 했을때 참조용
    public CostumeItem _cdata;//코스튬 창 에서 구매를 했을때 참조용
    public Image _weaponPurchaseSpirte;
    public Image _weaponSprite;//미리보기용 무기 스프라이트
    public Image _costumeSprite;//미리보기용 코스튬 스프라이트
    public Image _weaponBGCirlce;//미리보기용 무기배경 원형 색상 바꾸기용
    public Text _weaponName;//미리보기용 무기이름 텍스트
    public Text _weaponPrice;//미리보기용 가격 텍스트
    public Text _remindText;

    public Text _remindTitle;

    public Text _yesButtonText;
    public Text _noButtonText;

    public GameObject _weaponBuy;
    public GameObject _costumeBuy;

    /// <summary>
    /// 구매시 표시해주는 팝업창 정보 넣어주기
    /// </summary>
    /// <param name="data"></param>
    public void ShowPopUp(WeaponItem data)
    {
        // Each channel is divided by 255 to fit Color's 0–1 range, with a fixed alpha of 70/255.
        // For example, rgb 255, 128, 0 gives about 1, 0.5, 0 at alpha 0.27.
        _weaponBGCirlce.color = new Color(data._data._rgb[0] / 255f, data._data._rgb[1] / 255f, data._data._rgb[2] / 255f, 70f / 255f);

        _remindTitle.text = LocalTextData.GetLocalText("TEXT_BUY_CONFIRM_TITLE", DataManager.Instance._languageKey);
        _remindText.text = LocalTextData.GetLocalText("TEXT_BUY_CONFIRM_DESC", DataManager.Instance._languageKey);
        _yesButtonText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
        _noButtonText.text = LocalTextData.GetLocalText("TEXT_CANCEL_CAPS", DataManager.Instance._languageKey);

        _weaponBuy.SetActive(true);
        _costumeBuy.SetActive(false);

        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);
        // Clearing _cdata makes OnBuy call only WeaponBuy.
        _cdata = null;

        _data = data;
        _weaponPurchaseSpirte.sprite = _data._paymantSprite.sprite;
        _weaponSprite.sprite = _data._weaponSprite.sprite;
        _weaponName.text = _data._weaponName.text;
        _weaponPrice.text = _data._weaponPrice.text;
    }


    public void ShowPopUp(CostumeItem data)
    {
        _remindTitle.text = LocalTextData.GetLocalText("TEXT_COSTUME_BUY_CONFIRM_TITLE", DataManager.Instance._languageKey);
        _remindText.text = LocalTextData.GetLocalText("TEXT_BUY_CONFIRM_DESC", DataManager.Instance._languageKey);
        _yesButtonText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
        _noButtonText.text = LocalTextData.GetLocalText("TEXT_CANCEL_CAPS", DataManager.Instance._languageKey);

        _weaponBuy.SetActive(false);
        _costumeBuy.SetActive(true);

        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);
        _data = null;

        _cdata = data;
        // The costume preview reuses the weapon name, price and payment-icon fields, reading what
        // the tile's SetItem and SetLock already put on screen.
        _weaponPurchaseSpirte.sprite = _cdata._paymantSprite.sprite;
        _costumeSprite.sprite = _cdata._costumeSprite.sprite;
        _weaponName.text = _cdata._costumeName.text;
        _weaponPrice.text = _cdata._costumePrice.text;
    }

    public void OnBuy()
    {
        // The popup leaves the active list before the buy runs. An IAP costume purchase only
        // starts here and finishes in its own callback after this popup is hidden.
        PopupManager.Instance._currentActivePopUp.Remove(this.gameObject);
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

        if(_data != null)
            _data.WeaponBuy();
        
        if(_cdata != null)
            _cdata.CostumeBuy();
        
        this.gameObject.SetActive(false);
    }

    public void OnCancel()
    {
        PopupManager.Instance._currentActivePopUp.Remove(this.gameObject);
        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        _data = null;
        _cdata = null;
        this.gameObject.SetActive(false);
    }

}
