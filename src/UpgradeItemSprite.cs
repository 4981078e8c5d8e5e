/*
 * Holds the sprites and textures for the upgrade screens. Awake builds name-keyed lookups for
 * skill icons and gun sprites, so the Get methods work only after Awake. Keys are the assets'
 * names: a duplicate name makes Dictionary.Add throw in Awake, and an unknown key throws
 * KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;


public class UpgradeItemSprite : MonoBehaviour
{
    // 나의 기능
    public List<Sprite> _itemOnSprite;

    // 스킬 및 업그레이드 용
    [SerializeField]
    private List<Sprite> _skillIcon;
    public Dictionary<string, Sprite> _userSkillIcon;
    public Dictionary<string, Sprite> _userGunIcon;
    /// <summary>
    /// Maps a skill icon's name to its position in _skillIcon.
    /// </summary>
    public Dictionary<string, int> _skillUpgradeIndex;

    public List<Texture2D> _playerFront;
    public List<Texture2D> _playerBack;
    public List<Sprite> _skillOn;
    public List<Sprite> _skillOff;
    public List<Sprite> _toastNoti;

    public List<Sprite> _costumeLock;
    public List<Sprite> _costumeUnlock;

    [HideInInspector]
    public Sprite _onUpgrade;
    public Sprite _offUpgrade;
    [HideInInspector]
    public Sprite _isUpgrade;
    public List<Sprite> _onUpgradelist;
    [HideInInspector]
    public Sprite _selectSprite;
    public Sprite _tabOnSprite;
    public Sprite _tabOffSprite;
    public Sprite _tabOnCostumeSprite;
    public Sprite _tabOffCostumeSprite;

    public Sprite _weaponUnlockBG;
    public Sprite _weaponLockBG;
    public Sprite _costuneUnlockBG;
    public Sprite _costuneLockBG;

    public Sprite _inAppPurchase;
    public Sprite _coinPurchase;
    public Sprite _aCoinPurchase;

    public GameObject _iconLight;

    /// <summary>
    /// Both loops key by Sprite.name, so renaming an asset changes the key that callers must pass.
    /// </summary>
    void Awake() {
        _userSkillIcon = new Dictionary<string, Sprite>();
        _skillUpgradeIndex = new Dictionary<string, int>();
        _userGunIcon = new Dictionary<string, Sprite>();

        for (int i = 0; i < _skillIcon.Count; i++) {
            _userSkillIcon.Add(_skillIcon[i].name, _skillIcon[i]);
            _skillUpgradeIndex.Add(_skillIcon[i].name, i);
        }
        for (int i = 0; i < _itemOnSprite.Count; i++) {
            _userGunIcon.Add(_itemOnSprite[i].name, _itemOnSprite[i]);
        }
    }

    public Sprite GetGunSprite(string key) {
        return _userGunIcon[key];
    }

    public int GetIconIndex(string key) {
        return _skillUpgradeIndex[key];
    }

    public Sprite GetIconSprite(string key) {
        return _userSkillIcon[key];
    }
}
