/*
 * A single weapon card in the shop. ShopController fills it through SetItem from a WeaponData, and
 * the lock state then shows either the locked panel (gold, IAP or package) or the unlocked panel.
 * OnWeaponBuy checks coins and opens the controller's remind popup with this card. WeaponBuy does
 * the purchase: it spends coins or runs an in-app purchase, saves the unlock with SetItemData and
 * equips the weapon. Equipping moves passives from the controller's current weapon to this one and
 * records PlayerEquipID.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class WeaponItem : MonoBehaviour
{
    public WeaponItemInfo _info;
    public UpgradeItemSprite _sprite;
    public ShopController _controller;
    public CanvasGroup _deemd;
    public Transform _infoTransform;

    public WeaponData _data;

    public Image _weaponBG;
    public Image _weaponSprite;
    public Image _paymantSprite;
    public Button _buyButton;
    public Text _weaponName;
    public Text _weaponDmg;
    public Text _WeaponPackageName;
    public Text _weaponPrice;
    public List<Image> _skillSprite;
    public GameObject _unlockInfo;
    public GameObject _lockInfo;
    public GameObject _packageInfo;
    public GameObject _selectedSprite;

    public int _id;
    public string _name;
    public string _desc;
    public float _damage;
    public E.UNLOCKTYPE _type;
    public int _unlockGoldPrice;
    public string _unlockIAPCode;

    public string _unlockid;
    public List<string> _passive;

    bool itemUnlock;
    public StringBuilder _string = new StringBuilder();
    /// <summary>
    /// True means locked: the setter runs SetLock for true and SetUnlock for false, then stores the
    /// value.
    /// </summary>
    public bool _itemUnlock
    {
        get
        {
            return itemUnlock;
        }
        set
        {
            if (value)
            {
                SetLock();
            }
            else
            {
                SetUnlock();
            }
            itemUnlock = value;
        }
    }

    public void SetItem(ShopController controller, WeaponData data, bool isLocked, int ID)
    {
        _sprite = PassiveManager.Instance._sprite;
        _controller = controller;
        _data = data;
        _weaponSprite.sprite = _sprite.GetGunSprite(_data._assetName);
        // The name is localized here, but the description stays a key; WeaponItemInfo localizes it
        // when shown.
        _name = LocalTextData.GetLocalText(data._name, DataManager.Instance._languageKey);
        _desc = data._desc;
        _damage = data._damage;
        _type = data._type;
        _unlockGoldPrice = data._unlockGoldPrice;
        _unlockIAPCode = data._unlockIAPCode;
        _unlockid = data._unlockid;
        _passive = data._passive;


        _weaponName.text = _name;
        _weaponDmg.text = string.Format("{0} 伤害", _damage);
        _weaponPrice.text = _unlockGoldPrice.ToString();

        // The first _passive.Count icon slots show each passive's on sprite and the rest are
        // hidden; with 2 passives and 3 slots, slots 0 and 1 show. Passives beyond the slot count
        // are not shown.
        if (_passive.Count == 0)
        {
            for (int i = 0; i < _skillSprite.Count; i++)
            {
                _skillSprite[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < _skillSprite.Count; i++)
            {
  
                if(i >= _passive.Count)
                {
                    _skillSprite[i].gameObject.SetActive(false);
                }
                else
                {
                    _skillSprite[i].gameObject.SetActive(true);
                    _skillSprite[i].sprite = _sprite._skillOn[DataManager.Instance.GetPassiveData(_passive[i])._index];
                }
            }
        }
        _id = ID;
        // Set last because SetLock reads _type, _unlockGoldPrice, _unlockid and _sprite, which are
        // assigned above.
        _itemUnlock = isLocked;
    }

    public void SetLock(bool isLocked)
    {
        // Refreshes _sprite first, because SetLock and SetUnlock both read it.
        _sprite = PassiveManager.Instance._sprite;
        _itemUnlock = isLocked;
    }

    void SetLock()
    {
        _unlockInfo.SetActive(false);
        _lockInfo.SetActive(true);
        // Gold weapons dim to 0.6 alpha when coins are short. IAP weapons show _unlockid in the
        // price text. Package weapons hide the normal lock panel and show the package panel if one
        // exists.
        if (_type == E.UNLOCKTYPE.GOLD)
        {

            _paymantSprite.gameObject.transform.localPosition = new Vector3(_paymantSprite.gameObject.transform.localPosition.x, -3.6f);
            if (DataManager.Instance._coin >= _unlockGoldPrice)
            {
                _deemd.alpha = 1;
            }
            else
            {
                _deemd.alpha = 0.6f;
            }
            _paymantSprite.sprite = _sprite._coinPurchase;
            _paymantSprite.SetNativeSize();
        }
        else if (_type == E.UNLOCKTYPE.IAP)
        {
            _paymantSprite.sprite = _sprite._inAppPurchase;
            _paymantSprite.SetNativeSize();
            _paymantSprite.gameObject.transform.localPosition = new Vector3(_paymantSprite.gameObject.transform.localPosition.x, -3.6f);

            _weaponPrice.text = _unlockid;
        }
        else if (_type == E.UNLOCKTYPE.PACKAGE)
        {
            _lockInfo.SetActive(false);
            if (_packageInfo != null)
            {
                _packageInfo.SetActive(true);
                _WeaponPackageName.text = LocalTextData.GetLocalText("TEXT_PKG_TITLE", DataManager.Instance._languageKey);
            }
        }

        _weaponBG.sprite = _sprite._weaponLockBG;
    }

    void SetUnlock()
    {
        _unlockInfo.SetActive(true);
        _lockInfo.SetActive(false);
        if (_packageInfo != null)
        {
            _packageInfo.SetActive(false);
        }
        _weaponBG.sprite = _sprite._weaponUnlockBG;
        // Reaches the price text by the fixed child path WeaponUnlockInfo/EquipButton/WeaponPrice
        // and sets a fixed label; if any name in the path is missing, Find returns null and the
        // next call throws NullReferenceException.
        gameObject.transform.Find("WeaponUnlockInfo").Find("EquipButton").Find("WeaponPrice").GetComponent<Text>().text = "选择";
    }

    public void OnItemSelectToEquip()
    {
        SoundManager.Instance.PlaySFXSound("SFX_gunSelect");
        // Acts only on a different weapon, and _controller._currentWeapon must be set. The old
        // weapon's passives are removed before this one's are added, so passives do not pile up
        // across swaps. Then the damage, the saved equip ID, the animation and the recalculation
        // follow.
        if (_controller._currentWeapon != this)
        {
            _controller._currentWeapon._selectedSprite.gameObject.SetActive(false);
            _controller._currentWeapon._unlockInfo.SetActive(true);
            for (int i = 0; i < _controller._currentWeapon._passive.Count; i++)
            {
                PassiveManager.Instance.DeletePassive(_controller._currentWeapon._passive[i]);
            }
            _selectedSprite.gameObject.SetActive(true);
            _controller._currentWeapon = this;
            for (int i = 0; i < _controller._currentWeapon._passive.Count; i++)
            {
                PassiveManager.Instance.AddPassive(_controller._currentWeapon._passive[i]);
            }
            PassiveManager.Instance.SetWeaponData(_controller._currentWeapon._damage);

            DataManager.Instance.PlayerEquipID = _id;

            _controller._playerAni.SetTrigger("Equip");
            _controller.CalculateAll();
        }
    }

    /// <summary>
    /// Shared unlock path for successful purchases and debug builds: it marks the card unlocked,
    /// saves it, counts the achievement, shows the buy info and equips the weapon.
    /// </summary>
    public void UnLockThisItem()
    {

        SoundManager.Instance.PlaySFXSound("SFX_success");
        AnalyticsManager.WeaponBuy(_data._name);

        _itemUnlock = false;
        DataManager.Instance.SetItemData(_id, _itemUnlock);
        AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GUNUNLOCK, 1);
        _controller._showBuyInfo.gameObject.SetActive(true);
        _controller._showBuyInfo.ShowBuyWeaponInfo(this);
        OnItemSelectToEquip();
    }

    public void WeaponBuy()
    {
        if (_type == E.UNLOCKTYPE.IAP)
        {
            // Debug builds unlock at once without a purchase.
            if(Debug.isDebugBuild)
            {
                UnLockThisItem();
                return;
            }
            Action<TalbeMex.IAPManager.PurchaseResult> _action = (result) => 
            {
                // Response -1005 is ignored; 0 tracks the purchase and unlocks, 7 unlocks without
                // tracking, and any other code does nothing.
                int num = result.result.response;
                if (num != -1005)
                {
                    switch (num)
                    {
                        case 0:
                            TrackingManager.TrackBuyWeapon(_data._id);
                            UnLockThisItem();
                            _unlockInfo.SetActive(false);
                            break;
                        case 7:
                            UnLockThisItem();
                            _unlockInfo.SetActive(false);
                            break;
                    }
                }
            };
            TalbeMex.IAPManager.Purchase(_unlockIAPCode, _action);
        }
        else if (_type == E.UNLOCKTYPE.GOLD)
        {
            // Relies on OnWeaponBuy having checked the coins; the card is unlocked and saved
            // before it is equipped, and CheckCoinUseable runs after the spend.
            DataManager.Instance._coin -= _unlockGoldPrice;
            TrackingManager.TrackGoldUse(_unlockGoldPrice, TrackingManager.GoldUseType.Buy_weapon);
            TrackingManager.TrackBuyWeapon(_data._id);
            AnalyticsManager.WeaponBuy(_data._name);
            _itemUnlock = false;
            SoundManager.Instance.PlaySFXSound("SFX_success");
            _controller._showBuyInfo.gameObject.SetActive(true);
            _controller._showBuyInfo.ShowBuyWeaponInfo(this);
            DataManager.Instance.SetItemData(_id, _itemUnlock);
            AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GUNUNLOCK, 1);
            OnItemSelectToEquip();
            DataManager.Instance.CheckCoinUseable();
            _unlockInfo.SetActive(false);
        }
    }

    public void OnWeaponBuy()
    {
        // Coins below the gold price give a red toast with icon slot 0 and the unable sound, and
        // the popup does not open.
        if (DataManager.Instance._coin < _unlockGoldPrice)
        {
            PopupManager.Instance.ActiveTostPopUp(LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey), Color.red, _controller._sprite._toastNoti[0]);
            SoundManager.Instance.PlaySFXSound("SFX_bt_unable");
            return;
        }
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _controller._remindPopUp.gameObject.SetActive(true);
        _controller._remindPopUp.ShowPopUp(this);
    }

    /// <summary>
    /// Opens the panel beside _infoTransform as a shop card, not as the current weapon.
    /// </summary>
    public void OnWeaponShowInfo()
    {
        SoundManager.Instance.PlaySFXSound("SFX_quest_paper");
        _info.gameObject.SetActive(true);
        _info.ShowInfo(_sprite.GetGunSprite(_data._assetName), _name, _desc, _damage, _passive, _infoTransform, false);
    }

    /// <summary>
    /// Passes true, so WeaponItemInfo uses its fixed placement for the current weapon instead of
    /// the side placement.
    /// </summary>
    public void OnWeaponShowInfo(Transform position)
    {
        _info.gameObject.SetActive(true);
        _info.ShowInfo(_sprite.GetGunSprite(_data._assetName), _name, _desc, _damage, _passive, position, true);
    }
}
