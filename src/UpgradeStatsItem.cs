/*
 * One item in an upgrade row: either a normal level marker or a skill-unlock icon.
 * UpgradeStatsInfo calls SetItem for each item. It picks an animation trigger, stores the type and
 * stat, then assigns _lock, whose setter redraws the sprite for that type, and places the item at
 * the row's current _xSpace. Skill items also own glow animators, which are created once per
 * passive index and then cached.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeStatsItem : MonoBehaviour
{
    /// <summary>
    /// Glow animators keyed by passive index, made on the first skill draw and reused on later
    /// redraws.
    /// </summary>
    Dictionary<int, Animator> _iconlights = new Dictionary<int, Animator>();
    public ParticleSystem _bigParticle;
    public ParticleSystem _smallParticle;
    public UpgradeItemSprite _itemSprite;
    public SkillInfo _info;
    public Image _sprite;
    private PassiveData _passive;
    public Animator _ani;
    public E.UPGRADETYPE _type;
    E.STATSTYPE statstype;
    int _index;
    string _unlockPassive;
    [SerializeField]
    bool __lock;
    /// <summary>
    /// True means the level is reached and draws the on sprite. Setting it redraws by _type, so
    /// _type, statstype and the passive must already be set.
    /// </summary>
    public bool _lock
    {
        get
        {
            return __lock;
        }
        set
        {
            __lock = value;
            switch (_type)
            {
                case E.UPGRADETYPE.SKILL:
                    SetSkillSprite();
                    break;
                case E.UPGRADETYPE.NORMAL:
                    SetNormalSprite();
                    break;
            }
        }
    }

    public void SetItem(UpgradeStatsInfo info, E.UPGRADETYPE type, E.STATSTYPE stats, bool islock, int index, string passive = "null", bool upgrade = false, bool OnEnable = true)
    {
        _itemSprite = PassiveManager.Instance._sprite;
        // The passive is looked up only for names other than "null"; otherwise the earlier
        // _passive stays.
        if(string.Compare(passive, "null") != 0)
        {
            _passive = DataManager.Instance.GetPassiveData(passive);
        }
        if (upgrade)
        {
            // Upgrade fires only when the row is animating upgrades, the item is reached now but
            // was not before, and this is not the enable-time layout; skill items also play the
            // unlock sound. Every other case resets to Idle.
            if (islock && !_lock && !OnEnable)
            {
                _ani.SetTrigger("Upgrade");
                if (type == E.UPGRADETYPE.SKILL)
                {
                    SoundManager.Instance.PlaySFXSound("SFX_unlockSkill");
                }
            }
            else
            {
                _ani.SetTrigger("Idle");
            }
        }
        else
        {
            _ani.SetTrigger("Idle");
        }
        _index = index;
        _type = type;
        this.statstype = stats;
        // Assigned after _type and statstype because its setter reads both to choose sprites.
        _lock = islock;
        // Takes _xSpace at call time, which is why UpgradeStatsInfo adjusts it before and after
        // each call.
        transform.localPosition = new Vector3(info._xSpace, 0, 0);
    }

    void SetSkillSprite()
    {
        if(!_iconlights.ContainsKey(_passive._index))
        {
            GameObject _obj = Instantiate(_itemSprite._iconLight, Vector3.zero, Quaternion.identity) as GameObject;
            _obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            _obj.transform.localPosition = new Vector3(0, 0, 0);
            _obj.transform.SetParent(_sprite.gameObject.transform, false);
            _iconlights.Add(_passive._index, _obj.GetComponent<Animator>());
        }
        // Staggers the glow start time by passive index: 8 at 0 s, 5 and 7 at 0.1 s, 2, 4 and 6 at
        // 0.2 s, 1 and 3 at 0.3 s, 0 at 0.4 s; any other index keeps its current playback.
        if (_passive._index == 8)
        {
            _iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0);
        }
        else if (_passive._index == 5 || _passive._index == 7)
        {
            _iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0.1f);
        }
        else if(_passive._index == 2 || _passive._index == 4 ||_passive._index == 6)
        {
            _iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0.2f);
        }
        else if (_passive._index == 1 || _passive._index == 3)
        {
            _iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0.3f);
        }
        else if (_passive._index == 0)
        {
            _iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0.4f);
        }

        if (!_lock)
        {
            _sprite.sprite = _itemSprite._skillOff[_passive._index];
        }
        else
        {
            _sprite.sprite = _itemSprite._skillOn[_passive._index];
        }

        // Skill items are forced to 65 by 65, while normal items use their sprite's native size.
        GetComponent<RectTransform>().sizeDelta = new Vector2(65, 65);
    }
    void SetNormalSprite()
    {
        if (!_lock)
        {
            _sprite.sprite = _itemSprite._offUpgrade;
            _sprite.SetNativeSize();
        }
        else
        {
            // Reached normal items use a per-stat sprite indexed by the stat type's int value.
            _sprite.sprite = _itemSprite._onUpgradelist[(int)this.statstype];
            _sprite.SetNativeSize();
        }
    }

    public void OnShowInfo()
    {
        // Only skill items open the info panel, since only they carry a passive.
        if(_type != E.UPGRADETYPE.SKILL)
        {
            return;
        }

        _info.gameObject.SetActive(true);

        _info.ShowInfo(_passive, transform);
    }

    PassiveData GetPassiveData()
    {
        return DataManager.Instance.GetPassiveData(_unlockPassive);
    }
}
