/*
 * One cell of the weapon upgrade list. SetItem fills its labels and picks a locked or unlocked
 * look; OnItemBuyItem spends coins to unlock it and saves that through DataManager.
 * OnItemSelectToEquip moves the equipped state from the UpgradeController's _currentItem to this
 * cell, swaps passives in PassiveManager and refreshes the controller's shared info panel. Sprites
 * come from the controller's UpgradeItemSprite lookups.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeItemInfo : MonoBehaviour {
    public UpgradeController _upgradeController;

    public Image _itemBG;
    public Image _itemSelected;
    public Image _itemImage;
    public Image _itemPaymant;
    public Image _itemCanBuy;
    public Image _itemlockSkillOne;
    public Text _itemNameText;
    public Text _itemPriceText;
    public Text _itemDmgText;
    public Text _itemUnNameText;
    public Text _itemUnDmgText;

    public string _itemName;
    public string _itemDesc;
    public int _itemDamage;
    public int _itemPrice;
    public List<string> _itemPassive;

    public GameObject _showButton;
    public GameObject _showInfo;

    /// <summary>
    /// Blocks equipping while true; set by SetItem and cleared only by a purchase.
    /// </summary>
    [SerializeField] private bool _islocked = true;

    private PassiveData tempPassive;

    /// <summary>
    /// Index into DataManager._weaponData, also used as the key for SetItemData and PlayerEquipID;
    /// only the WeaponData overload of SetItem sets it.
    /// </summary>
    private int _id;

    /// <summary>
    /// The localized name becomes both the GameObject name and the label text. On a locked cell
    /// _itemCanBuy appears when coins are below the price (coins 300, price 500: shown); the check
    /// runs only here.
    /// </summary>
    public void SetItem(WeaponData data, bool isLocked, int ID) {
        name = LocalTextData.GetLocalText(data._name, DataManager.Instance._languageKey);

        _itemName = LocalTextData.GetLocalText(data._name, DataManager.Instance._languageKey);
        _itemDesc = LocalTextData.GetLocalText(data._desc, DataManager.Instance._languageKey);
        _itemDamage = (int)data._damage;
        _itemPrice = data._unlockGoldPrice;
        _itemNameText.text = _itemName;
        _itemPriceText.text = _itemPrice.ToString();
        _itemDmgText.text = _itemDamage.ToString()+" 伤害";
        _itemUnNameText.text = _itemName;
        _itemUnDmgText.text = _itemDamage.ToString()+ " 伤害";
        _itemSelected.sprite = _upgradeController._sprite._selectSprite;
        _islocked = isLocked;

        // The list reference from data is assigned, so this cell and data share one list.
        _itemPassive = data._passive;
        _id = ID;

        if (_islocked) {
            _itemBG.sprite = _upgradeController._sprite._weaponLockBG;
            _showButton.SetActive(true);
            if (DataManager.Instance._coin >= _itemPrice) {
                _itemCanBuy.gameObject.SetActive(false);
            }
            else {
                _itemCanBuy.gameObject.SetActive(true);
            }
            _showInfo.SetActive(false);
        }
        else {
            _itemBG.sprite = _upgradeController._sprite._weaponUnlockBG;
            _showButton.SetActive(false);
            _showInfo.SetActive(true);
            _itemCanBuy.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This overload leaves _id, _itemPassive, _itemDesc and the two un-labels unchanged and writes
    /// damage without a suffix.
    /// </summary>
    public void SetItem(string name, int damage, int price, bool islocked) {
        this.name = name;

        _itemName = name;
        _itemDamage = damage;
        _itemPrice = price;
        _itemNameText.text = _itemName;
        _itemPriceText.text = _itemPrice.ToString();
        _itemDmgText.text = _itemDamage.ToString();
        _islocked = islocked;


        if (_islocked) {
            _itemBG.sprite = _upgradeController._sprite._weaponLockBG;
            _showButton.SetActive(true);
            if (DataManager.Instance._coin >= _itemPrice) {
                _itemCanBuy.gameObject.SetActive(false);
            }
            else {
                _itemCanBuy.gameObject.SetActive(true);
            }
            _showInfo.SetActive(false);
        }
        else {
            _itemBG.sprite = _upgradeController._sprite._weaponUnlockBG;
            _showButton.SetActive(false);
            _showInfo.SetActive(true);
            _itemCanBuy.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Returns silently when coins are short. Otherwise it deducts the price, saves the unlocked
    /// state under _id, counts one gun unlock toward the achievement and switches to the unlocked
    /// look.
    /// </summary>
    public void OnItemBuyItem() {
        if (DataManager.Instance._coin < _itemPrice)
            return;

        DataManager.Instance._coin -= _itemPrice;
        _islocked = false;

        DataManager.Instance.SetItemData(_id, _islocked);
        AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GUNUNLOCK, 1);
        _itemBG.sprite = _upgradeController._sprite._weaponUnlockBG;
        _showButton.SetActive(false);
        _showInfo.SetActive(true);

       
    }

    /// <summary>
    /// Does nothing on a locked cell or on the current one. The old cell's passives are removed
    /// before this cell's are added, so the two sets are never active together; then damage, hit
    /// effect, skill icons, the controller's totals and the saved equip ID follow. _currentItem
    /// must already be set.
    /// </summary>
    public void OnItemSelectToEquip() {
        if (_islocked == true) {
            return;
        }
        if (_upgradeController._currentItem != this) {
            _upgradeController._currentItem._itemSelected.gameObject.SetActive(false);
            // The old cell's image goes back to its own gun sprite.
            _upgradeController._currentItem.SetWeaponOnSprite();
            // This still reads the old cell, so it has to run before _currentItem is reassigned
            // below.
            for (int i = 0; i < _upgradeController._currentItem._itemPassive.Count; i++) {
                PassiveManager.Instance.DeletePassive(_upgradeController._currentItem._itemPassive[i]);
            }


            _itemSelected.gameObject.SetActive(true);

            _upgradeController._currentItem = this;
            _upgradeController._showInfoDmg.text = _upgradeController._currentItem._itemDamage.ToString() + " DMG";
            _upgradeController._showInfoName.text = _upgradeController._currentItem._itemName;
            _upgradeController._showInfoSprite.sprite = _upgradeController._currentItem._itemImage.sprite;

            for (int i = 0; i < _upgradeController._currentItem._itemPassive.Count; i++) {
                PassiveManager.Instance.AddPassive(_upgradeController._currentItem._itemPassive[i]);
            }
            PassiveManager.Instance.SetWeaponData(_upgradeController._currentItem._itemDamage);
            PassiveManager.Instance._weaponHitEffectNum = DataManager.Instance._weaponData[_upgradeController._currentItem._id]._hitEffect;


            SetSkillIcon();

            _upgradeController.CalculateAll();

            DataManager.Instance.PlayerEquipID = _id;
        }
    }

    public void OnItemViewWeaponData() {
        _upgradeController._showWeaponInfo.ShowWeaponData(this);
    }

    /// <summary>
    /// The sprite is looked up by the asset name of weapon _id; an unknown name throws
    /// KeyNotFoundException.
    /// </summary>
    public void SetWeaponOnSprite() {
        _itemImage.sprite = _upgradeController._sprite.GetGunSprite(DataManager.Instance._weaponData[_id]._assetName);
    }

    /// <summary>
    /// Shows one icon per passive, up to two. A list longer than two matches no case and leaves the
    /// panel icons as they were.
    /// </summary>
    public void SetSkillIcon() {
        switch(_itemPassive.Count)
        {
            case 0:
                _upgradeController._showInfoSkillOne.gameObject.SetActive(false);
                _upgradeController._showInfoSkillTwo.gameObject.SetActive(false);
                break;
            case 1:
                _upgradeController._showInfoSkillOne.gameObject.SetActive(true);
                tempPassive = DataManager.Instance.GetPassiveData(_itemPassive[0]);
                _upgradeController._showInfoSkillOne.sprite = _upgradeController._sprite.GetIconSprite(tempPassive._icon);
                _upgradeController._showInfoSkillTwo.gameObject.SetActive(false);
                break;
            case 2:
                _upgradeController._showInfoSkillOne.gameObject.SetActive(true);
                tempPassive = DataManager.Instance.GetPassiveData(_itemPassive[0]);
                _upgradeController._showInfoSkillOne.sprite = _upgradeController._sprite.GetIconSprite(tempPassive._icon);
                _upgradeController._showInfoSkillTwo.gameObject.SetActive(true);
                tempPassive = DataManager.Instance.GetPassiveData(_itemPassive[1]);
                _upgradeController._showInfoSkillTwo.sprite = _upgradeController._sprite.GetIconSprite(tempPassive._icon);
                break;
        }
    }
}
