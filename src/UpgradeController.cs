// The older upgrade screen: its weapon cells, the equipped weapon's info, the info panels and the player's totals.
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class UpgradeController : MonoBehaviour
{
	public UpgradeItemSprite _sprite;
	public List<UpgradeItemInfo> _itemList;		//무기 칸, _weaponData 순서
	public UpgradeItemInfo _currentItem;		//장착중인 무기 칸

	[Header("Equipped Weapon")]
	public Text _showInfoName;
	public Text _showInfoDmg;
	public Image _showInfoSprite;
	public Image _showInfoSkillOne;
	public Image _showInfoSkillTwo;

	public UpgradeShowWeaponInfo _showWeaponInfo;
	public UpgradeShowStatsInfo _showStatsInfo;

	[Header("User Stats")]
	public Text _userAtkText;
	public Text _userSpdText;
	public Text _userDefText;
	public Text _userCriText;

	StringBuilder _string = new StringBuilder();

	/// <summary>
	/// Runs each time the screen is shown, so the cells and totals are refreshed from DataManager
	/// then. Cell i shows weapon i, so _itemList must not be longer than _weaponData, and the
	/// equipped ID must be a valid cell index for _currentItem.
	/// </summary>
	void OnEnable()
	{
		// The sprite set comes from PassiveManager, which must exist before this screen opens.
		_sprite = PassiveManager.Instance._sprite;

		int equipID = DataManager.Instance.PlayerEquipID;
		for (int i = 0; i < _itemList.Count; i++)
		{
			_itemList[i].SetItem(DataManager.Instance._weaponData[i], DataManager.Instance.GetItemData(i), i);
			// Only the equipped weapon's cell shows its selected marker.
			_itemList[i]._itemSelected.gameObject.SetActive(i == equipID);
			// This screen sells for gold only: a weapon sold for money gets no buy button here.
			if (DataManager.Instance._weaponData[i]._type != E.UNLOCKTYPE.GOLD)
				_itemList[i]._showButton.SetActive(false);
		}

		_currentItem = _itemList[equipID];
		_showInfoDmg.text = _currentItem._itemDamage.ToString() + " DMG";
		_showInfoName.text = _currentItem._itemName;
		_showInfoSprite.sprite = _currentItem._itemImage.sprite;
		_currentItem.SetSkillIcon();

		CalculateAll();
	}

	/// <summary>
	/// Each stat is its base plus its level times that upgrade's step, then scaled by its passive
	/// bonus. Attack also adds the equipped weapon's damage, which PassiveManager.SetPassiveData
	/// must have set. With attack 10, level 3, step 2, weapon 5 and a 0.1 bonus, (10 + 6 + 5) × 1.1
	/// gives 23.1. Crit is only added to, not scaled.
	/// </summary>
	public void CalculateAll()
	{
		PassiveEffect passive = PassiveManager.Instance.GetPassiveData();

		float atk = (DataManager.Instance._playerData._attack + DataManager.Instance.PlayerAtkLv * DataManager.Instance._upgradeData[0]._data._increaseAmount + PassiveManager.Instance._weaponDamage) * (1 + passive._totalDmgUp);
		float spd = (DataManager.Instance._playerData._attackRate + DataManager.Instance.PlayerSpeedLv * DataManager.Instance._upgradeData[1]._data._increaseAmount) * (1 + passive._speedUp);
		float def = (DataManager.Instance._playerData._defence + DataManager.Instance.PlayerDefLv * DataManager.Instance._upgradeData[2]._data._increaseAmount) * (1 + passive._totalDefUp);
		float crt = DataManager.Instance._playerData._critRate + passive._critUp;

		_userAtkText.text = atk.ToString();

		_string.AppendFormat("{0} /秒", spd);
		_userSpdText.text = _string.ToString();
		// The shared builder must be emptied after each use, or the next text would start with
		// this one.
		_string.Length = 0;

		_string.AppendFormat("{0} %", def);
		_userDefText.text = _string.ToString();
		_string.Length = 0;

		// Crit is a fraction and is shown times 100, so 0.05 plus a 0.02 passive shows 7 %.
		// Defence is shown with % as it is, without that scaling.
		_string.AppendFormat("{0} %", crt * 100);
		_userCriText.text = _string.ToString();
		_string.Length = 0;
	}
}
