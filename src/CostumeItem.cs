/*
 * Drives one costume tile in the shop. SetItem fills the tile's name, price, colour and
 * passive-skill icons from CostumeData, then applies the locked or unlocked look through the
 * _itemUnlock property. Buying starts in OnWeaponBuy, which checks the coin balance and opens the
 * shared confirm popup. The popup then calls CostumeBuy, which either spends coins or starts an
 * in-app purchase. Both purchase paths unlock the tile, save the state through DataManager, show
 * the buy-info panel and equip the costume. Equipping swaps passives between
 * ShopController._currentCostume and this tile, so every tile reads and writes that controller
 * field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TalbeMex;

public class CostumeItem : MonoBehaviour
{
    public WeaponItemInfo _info;
    public UpgradeItemSprite _sprite;
    public ShopController _controller;
    public CostumeData _data;//id를 통해 가져올 무기 데이터
    public CanvasGroup _deemd;
    public Transform _infoTransform;

    public int _id;
    private bool itemUnlock;

    public Image _costumeSprite;
    public Image _costumeBG;
    public Text _costumeName;
    public Text _costumePrice;
    public Text _WeaponPackageName;

    public GameObject _unlockInfo;//Coin Unlock, IAP Unlock, selected Sprite
    public GameObject _lockInfo;//lock sprite, coin sprite, price;
    public GameObject _packageInfo;//PackageName;
    public GameObject _selectedSprite;//SelectedSprite;

    public Image _paymantSprite;

    public List<Image> _skillSprite;

    /// <summary>
    /// Setting true shows the locked look and false shows the unlocked look; the visuals are
    /// applied before the backing field is stored.
    /// </summary>
    public bool _itemUnlock
    {
        get { return itemUnlock; }
        set
        {
            if (value) SetLock();
            else SetUnlock();
            itemUnlock = value;
        }
    }

    //아이템의 기본 셋팅 theme의 정보에 따라 잠김 / 잠금풀림 셋팅해주기
    public void SetItem(ShopController controller, CostumeData data, bool isLocked, int ID)
    {
        _sprite = PassiveManager.Instance._sprite;

        _controller = controller;
        _data = data;
        _costumePrice.text = _data._unlockPrice.ToString();
        _costumeName.text = LocalTextData.GetLocalText(_data._name, DataManager.Instance._languageKey);
        _costumeName.color = new Color(_data._rgb[0], _data._rgb[1], _data._rgb[2]);

        _WeaponPackageName.text = LocalTextData.GetLocalText("TEXT_PKG_TITLE", DataManager.Instance._languageKey);

        if (_data._passive.Count == 0)
        {
            for (int i = 0; i < _skillSprite.Count; i++)
            {
                _skillSprite[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // Each icon slot shows the passive with the same index, using the on-icon chosen by
            // that passive's _index. With three slots and two passives, slots 0 and 1 are filled
            // and slot 2 is hidden.
            for (int i = 0; i < _skillSprite.Count; i++)
            {
                if (i >= _data._passive.Count)
                {
                    _skillSprite[i].gameObject.SetActive(false);
                }
                else
                {
                    _skillSprite[i].gameObject.SetActive(true);
                    _skillSprite[i].sprite = _sprite._skillOn[DataManager.Instance.GetPassiveData(_data._passive[i])._index];
                }
            }
        }

        // _id must be set before _itemUnlock, because SetLock and SetUnlock pick the costume
        // sprite by indexing with _id.
        _id = ID;
        _itemUnlock = isLocked;
    }

    public void SetLock(bool isLocked)
    {
        _costumeBG.sprite = _sprite._weaponUnlockBG;
    }

    private void SetLock()
    {
        _unlockInfo.SetActive(false);
        _lockInfo.SetActive(true);
        _costumeSprite.sprite = _sprite._costumeLock[_id];

        // Only coin costumes get the icon repositioning and the dimming check. With 500 coins and
        // a price of 300 the tile stays at alpha 1; with 200 coins it drops to 0.6.
        if (_data._type == E.COSTUMETYPE.COIN)
        {
            _paymantSprite.gameObject.transform.localPosition = new Vector3(_paymantSprite.gameObject.transform.localPosition.x, -3.6f);
            //돈이 부족하면 살수 없고 살수 없으면 스프라이트를 어둡게 표시해주기D
            if (DataManager.Instance._aCoin >= _data._unlockPrice)
            {
                _deemd.alpha = 1f;
            }
            else
            {
                _deemd.alpha = 0.6f;
            }
            _paymantSprite.sprite = _sprite._aCoinPurchase;
        }
        else if (_data._type == E.COSTUMETYPE.IAP)
        {
            _paymantSprite.sprite = _sprite._inAppPurchase;
        }
        else if (_data._type == E.COSTUMETYPE.PACKAGE)
        {
            // Package costumes hide the price lock panel shown above and show the package panel
            // when the tile has one.
            _lockInfo.SetActive(false);

            if (_packageInfo != null)
            {
                _packageInfo.SetActive(true);
            }
        }
        _costumeBG.sprite = _sprite._costuneLockBG;
    }

    private void SetUnlock()
    {
        // The unlocked look hides both the lock panel and the package panel, so an owned package
        // costume looks the same as a bought coin or IAP costume.
        _unlockInfo.SetActive(true);
        _lockInfo.SetActive(false);
        _packageInfo.SetActive(false);
        _costumeBG.sprite = _sprite._costuneUnlockBG;
        _costumeSprite.sprite = _sprite._costumeUnlock[_id];
    }

    //아이템 선택 OnClickEvent
    public void OnItemSelectToEquip()
    {
        SoundManager.Instance.PlaySFXSound("SFX_gunSelect");
        // Tapping the already equipped costume only plays the sound. _controller._currentCostume
        // must not be null. Its passives are removed before this costume's passives are added, so
        // a passive that both costumes share ends up added rather than deleted.
        if (_controller._currentCostume!=this)
        {
            _controller._currentCostume._selectedSprite.gameObject.SetActive(false);
            _controller._currentCostume._unlockInfo.SetActive(true);
            for (int i =0;i< _controller._currentCostume._data._passive.Count;i++)
            {
                PassiveManager.Instance.DeletePassive(_controller._currentCostume._data._passive[i]);
            }

            _selectedSprite.gameObject.SetActive(true);
            _controller._currentCostume = this;
            for (int i = 0; i < _controller._currentCostume._data._passive.Count; i++)
            {
                PassiveManager.Instance.AddPassive(_controller._currentCostume._data._passive[i]);
            }
            // After the swap, the choice is stored in PassiveManager and as PlayerCostumeID.
            // CalculateAll runs last, so it sees the new passive set.
            PassiveManager.Instance.SetCostumeData(_id);
            DataManager.Instance.PlayerCostumeID = _id;
            _controller.CalculateAll();
        }
    }

    /// <summary>
    /// Unlocks without spending coins and is called from the IAP result callback. The order is:
    /// unlock visuals, save, show the buy-info panel, then equip.
    /// </summary>
    public void UnLockThisItem()
    {
        _itemUnlock = false;
        DataManager.Instance.SetCostumeData(_id, _itemUnlock);
        _controller._showBuyInfo.gameObject.SetActive(true);
        _controller._showBuyInfo.ShowBuyWeaponInfo(this);
        OnItemSelectToEquip();
    }

    public void OnWeaponBuy()
    {
        // Only checks the balance and opens the confirm popup; coins are taken later in
        // CostumeBuy, once the popup's buy button is pressed.
        if (DataManager.Instance._aCoin < _data._unlockPrice)
        {
            PopupManager.Instance.ActiveTostPopUp(LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_COIN",DataManager.Instance._languageKey), Color.red, PopupManager.Instance._toastaCoin);
            SoundManager.Instance.PlaySFXSound("SFX_bt_unable");
        }
        else
        {
            SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
            _controller._remindPopUp.gameObject.SetActive(true);
            _controller._remindPopUp.ShowPopUp(this);
        }
    }

    public void ShowInfo()
    {
        SoundManager.Instance.PlaySFXSound("SFX_quest_paper");
        _info.gameObject.SetActive(true);
        _info.ShowInfo(_costumeSprite.sprite, _costumeName.text, _data._desc, 0, _data._passive, _infoTransform, false);
    }

    public void CostumeBuy()
    {
        if (_data._type == E.COSTUMETYPE.IAP)
        {
                // The IAP path returns at once, and unlocking happens only inside the callback.
                // Code 0 records the purchase for tracking and unlocks; code 7 unlocks without
                // tracking; -1005 or any other code leaves the tile locked.
                TalbeMex.IAPManager.Purchase(_data._unlockIAPCode, result => {
                    
                    int resultcode = result.result.response;


                    switch (resultcode)
                    {
                        case -1005:
                            break;

                        case 0:
                            TrackingManager.TrackBuyCostume(_data._id);

                            UnLockThisItem();
                            // Hides the unlock panel that SetUnlock just turned on.
                            // OnItemSelectToEquip re-showed the previous costume's panel, so only
                            // the equipped tile has it hidden.
                            _unlockInfo.SetActive(false);
                            break;
                        case 7:
                            UnLockThisItem();
                            _unlockInfo.SetActive(false);
                            break;
                    }
                });
        }
        else if (_data._type == E.COSTUMETYPE.COIN)
        {
            // Precondition: the balance covers the price, which OnWeaponBuy checks before opening
            // the confirm popup.
            DataManager.Instance._aCoin -= _data._unlockPrice;
            TrackingManager.TrackBuyCostume(_data._id);

            _itemUnlock = false;

            SoundManager.Instance.PlaySFXSound("SFX_success");
            _controller._showBuyInfo.gameObject.SetActive(true);
            _controller._showBuyInfo.ShowBuyWeaponInfo(this);
            DataManager.Instance.SetCostumeData(_id, _itemUnlock);

            OnItemSelectToEquip();

            // Called after the deduction and the equip, so it sees the reduced balance.
            DataManager.Instance.CheckCoinUseable();
            _unlockInfo.SetActive(false);
        }
    }

}
