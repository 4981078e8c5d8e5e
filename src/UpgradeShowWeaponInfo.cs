/*
 * Shows a popup for one upgrade item with its name, damage and description, plus the icon, name
 * and description of up to two passive skills. ShowWeaponData restarts the SetWeaponPos coroutine
 * by name. That coroutine raises the alpha, fills the item text, and calls SetWeaponVector, which
 * picks the visible panels, the popup height and the offset from the item's passive count.
 * OnCloseShowInfo hides the popup through alpha and the close button only.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UpgradeShowWeaponInfo : MonoBehaviour
{
    /// <summary>
    /// The SKILL values are popup heights and the POS values are y offsets, chosen by passive
    /// count. For example, an item at local (100, 50) with one passive places the popup at (130,
    /// 106.5) with height 260.
    /// </summary>
    private static float WEAPON_NONE_SKILL = 100;
    private static float WEAPON_ONE_SKILL = 260;
    private static float WEAPON_TWO_SKILL = 397;
    private static float WEAPON_NONE_POS = 16.2f;
    private static float WEAPON_ONE_POS = 56.5f;
    private static float WEAPON_TWO_POS = 108.4f;
    private static float WEAPON_XPOS = 30f;

    public GameObject _weaponInfo;
    public GameObject _weaponSkillOneInfo;
    public GameObject _weaponSkillTwoInfo;
    public RectTransform _popUpRect;
    public CanvasGroup _alpha;

    private int Test;
    private PassiveData weaponPassiveOne;
    private PassiveData weaponPassiveTwo;

    public Image _itemSprite;
    public Text _itemName;
    public Text _itemDMG;
    public Text _itemDesc;

    public Image _skillOneSprite;
    public Text _skillOneName;
    public Text _skillOneDesc;

    public Image _skillTwoSprite;
    public Text _skillTwoName;
    public Text _skillTwoDesc;
    public GameObject _CloseButton;

    private void Awake()
    {
        _alpha.alpha = 0f;
    }

    public void ShowWeaponData(UpgradeItemInfo item)
    {
        // StopCoroutine with a string only stops coroutines started with that same string, so both
        // calls must keep using the name form. Because SetWeaponPos never waits, it runs to
        // completion inside StartCoroutine.
        StopCoroutine("SetWeaponPos");
        StartCoroutine("SetWeaponPos", item);
    }

    public IEnumerator SetWeaponPos(UpgradeItemInfo item)
    {
        _alpha.alpha = 1f;
        _CloseButton.SetActive(true);
        // The item's local position is copied into the popup's local position plus offsets, so
        // both are read in their own parents' local spaces.
        SetWeaponVector(item, item.gameObject.transform.localPosition);
        _itemDesc.text = item._itemDesc;
        _itemDMG.text = item._itemDamage.ToString() + " 伤害";
        _itemName.text = item._itemName;
        yield break;
    }
    


    public void SetWeaponVector(UpgradeItemInfo item, Vector3 newVector)
    {
        newVector.x = newVector.x + WEAPON_XPOS;
        // A passive count outside 0 to 2 matches no case, so panels and height keep their previous
        // values while the position is still updated at the end.
        switch (item._itemPassive.Count)
        {
            case 0:
                _weaponInfo.SetActive(true);
                _weaponSkillOneInfo.SetActive(false);
                _weaponSkillTwoInfo.SetActive(false);
                newVector.y = newVector.y + WEAPON_NONE_POS;
                // A sizeDelta x of 0 makes the width equal to the span between the rect's anchors,
                // so only the height changes per case.
                _popUpRect.sizeDelta = new Vector2(0, WEAPON_NONE_SKILL);
                break;
            case 1:
                _weaponInfo.SetActive(true);
                _weaponSkillOneInfo.SetActive(true);
                _weaponSkillTwoInfo.SetActive(false);
                newVector.y = newVector.y + WEAPON_ONE_POS;
                // Only the first passive is read here, so the second skill panel, which is hidden,
                // keeps text from any earlier two-passive item.
                weaponPassiveOne = DataManager.Instance.GetPassiveData(item._itemPassive[0]);
                _skillOneSprite.sprite = item._upgradeController._sprite.GetIconSprite(weaponPassiveOne._icon);
                _skillOneDesc.text = LocalTextData.GetLocalText(weaponPassiveOne._desc, DataManager.Instance._languageKey);
                _skillOneName.text = LocalTextData.GetLocalText(weaponPassiveOne._name, DataManager.Instance._languageKey);
                _popUpRect.sizeDelta = new Vector2(0, WEAPON_ONE_SKILL);
                break;
            case 2:
                _weaponInfo.SetActive(true);
                _weaponSkillOneInfo.SetActive(true);
                _weaponSkillTwoInfo.SetActive(true);
                newVector.y = newVector.y + WEAPON_TWO_POS;
                _popUpRect.sizeDelta = new Vector2(0, WEAPON_TWO_SKILL);
                weaponPassiveOne = DataManager.Instance.GetPassiveData(item._itemPassive[0]);
                _skillOneSprite.sprite = item._upgradeController._sprite.GetIconSprite(weaponPassiveOne._icon);
                _skillOneDesc.text = LocalTextData.GetLocalText(weaponPassiveOne._desc, DataManager.Instance._languageKey);
                _skillOneName.text = LocalTextData.GetLocalText(weaponPassiveOne._name, DataManager.Instance._languageKey);
                weaponPassiveTwo = DataManager.Instance.GetPassiveData(item._itemPassive[1]);
                _skillTwoSprite.sprite = item._upgradeController._sprite.GetIconSprite(weaponPassiveTwo._icon);
                _skillTwoDesc.text = LocalTextData.GetLocalText(weaponPassiveTwo._desc, DataManager.Instance._languageKey);
                _skillTwoName.text = LocalTextData.GetLocalText(weaponPassiveTwo._name, DataManager.Instance._languageKey);
                break;
        }
        // The offset vector is assigned after the switch, so the popup always moves even when no
        // case matched.
        this._popUpRect.localPosition = newVector;
    }

    /// <summary>
    /// Unlike the stats popup, this close leaves the GameObject active and only clears the alpha
    /// and the close button.
    /// </summary>
    public void OnCloseShowInfo()
    {
        _CloseButton.SetActive(false);
        _alpha.alpha = 0f;
    }
}
