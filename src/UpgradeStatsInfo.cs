/*
 * Runs one stat upgrade row in the shop for attack, defense or speed: it reads the stat's level
 * from DataManager, lays out a row of level items, shows the price and the increase text, and
 * sells the next level for coins. OnEnable reads the three skill-unlock levels first, because
 * SetCurrent uses them to place the items, and the progress bar's width depends on those positions
 * and on the _xSpace total left behind. OnBuy spends coins, raises the level through the index
 * setter and refreshes the price. SetProgress then grows the bar and restarts SetCurrent, so items
 * reached just now play their upgrade animation. isUpgrade stays false until the first layout in
 * OnEnable is done, which keeps that first layout silent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;

public class UpgradeStatsInfo : MonoBehaviour
{
    public ShopController _controller;
    public List<UpgradeStatsItem> _stats;
    public RectTransform _progres;
    /// <summary>
    /// Selects the stat this row edits; its int value indexes _upgradeData, _upgradePrice, the
    /// upgrade particles and, offset by one, the toast icons.
    /// </summary>
    public E.STATSTYPE _type;
    /// <summary>
    /// Holds the running SetCurrent coroutine so SetProgress can stop it before starting a fresh
    /// layout.
    /// </summary>
    public Coroutine _rutine;
    /// <summary>
    /// Levels at which skill-unlock items sit instead of normal ones; OnEnable sets them from the
    /// first three _skillUnlock entries, so that array needs at least three.
    /// </summary>
    int first;
    int second;
    int third;
    /// <summary>
    /// Running x offset that SetCurrent resets to 0 and advances; each item reads it as its
    /// localPosition.x while SetItem runs, so the additions around each SetItem call decide where
    /// that item lands.
    /// </summary>
    public float _xSpace;
    public Text _showIncText;
    public Text _showPriceText;
    public Button _buyButton;
    public GameObject _upgradeMax;
    public CanvasGroup _buyButtonDeemd;
    public bool _max;

    /// <summary>
    /// The bar's sizeDelta, so progress.x is the bar's width.
    /// </summary>
    Vector2 progress
    {
        get
        {
            return _progres.sizeDelta;
        }
        set
        {
            _progres.sizeDelta = value;
        }
    }

    /// <summary>
    /// Current level of the selected stat, or 0 for any other type.
    /// </summary>
    int index
    {
        get
        {
            switch (_type)
            {
                case E.STATSTYPE.ATK:
                    return DataManager.Instance.PlayerAtkLv;
                case E.STATSTYPE.DEF:
                    return DataManager.Instance.PlayerDefLv;
                case E.STATSTYPE.SPD:
                    return DataManager.Instance.PlayerSpeedLv;
            }
            return 0;
        }
        // The assigned value is ignored: any assignment adds exactly one level, fires the stat's
        // animator trigger and reports one upgrade to achievements and analytics, so index++ in
        // OnBuy raises the level by one.
        set
        {
            switch (_type)
            {
                case E.STATSTYPE.ATK:
                    DataManager.Instance.PlayerAtkLv += 1;
                    _controller._playerAni.SetTrigger("ATK");
                    break;
                case E.STATSTYPE.DEF:
                    DataManager.Instance.PlayerDefLv += 1;
                    _controller._playerAni.SetTrigger("DEF");
                    break;
                case E.STATSTYPE.SPD:
                    DataManager.Instance.PlayerSpeedLv += 1;
                    _controller._playerAni.SetTrigger("SPD");
                    break;
            }
            AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.UPGRADECOUNT, 1);
            AnalyticsManager.UpgradeStats(_type);
        }
    }

    /// <summary>
    /// Cost of the next level, looked up by the current level in the stat's price table, which
    /// needs an entry at every level read below 15.
    /// </summary>
    int price
    {
        get
        {
            return DataManager.Instance._upgradePrice[(int)_type]._data[index];
        }
    }

    void OnEnable()
    {
        _xSpace = 0;
        first = DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[0]._unlockLevel;
        second = DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[1]._unlockLevel;
        third = DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[2]._unlockLevel;
        // StartCoroutine runs SetCurrent at once up to its yield, so the items and _xSpace are
        // already laid out when the bar code below reads them.
        _rutine = StartCoroutine(SetCurrent(true));
        SetStats();
        SetPrice();
        float Plus = 0;
        // At level 0 or 1 the bar keeps its current width; at level n it ends at item n-2's x,
        // plus _xSpace/17 when n is first+2 or second+2 (a final _xSpace of 340 adds 20).
        if (index != 0 && index != 1)
        {
            if (index == first + 2 || index == second + 2)
            {
                Plus = (_xSpace / 17);
            }
            progress = new Vector2(_stats[index - 2].gameObject.transform.localPosition.x + Plus, progress.y);
        }

        // Later SetCurrent calls pass true, so items reached after this point can play their
        // Upgrade animation.
        isUpgrade = true;
    }

    /// <summary>
    /// space is the step between two normal items; space2 is the extra gap on each side of a skill
    /// item.
    /// </summary>
    float space = 25;
    float space2 = 32.5f;
    public bool isUpgrade;

    IEnumerator SetCurrent(bool OnEnable)
    {
        _xSpace = 0;
        for (int i = 0; i < _stats.Count; i++)
        {
            bool isActive;
            // Items below the current level are drawn as reached: at level 3, items 0 to 2 are.
            if (i < index)
            {
                isActive = true;
            }
            else
            {
                isActive = false;
            }

            // A skill item advances 12.5 + 32.5 = 45 before it is placed and 32.5 - 12.5 = 20
            // after it, and a normal item advances 25. Example: normal item at 25, skill item at
            // 70, next normal item at 115. If two unlock levels are equal, only the first branch
            // runs.
            if (i == first)
            {
                _xSpace += (space / 2);
                _xSpace += space2;
                _stats[i].SetItem(this, E.UPGRADETYPE.SKILL, _type, isActive, i, DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[0]._passive, isUpgrade, OnEnable);
                _xSpace += space2;
                _xSpace -= (space / 2);
            }
            else if (i == second)
            {
                _xSpace += (space / 2);
                _xSpace += space2;
                _stats[i].SetItem(this, E.UPGRADETYPE.SKILL, _type, isActive, i, DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[1]._passive, isUpgrade, OnEnable);
                _xSpace += space2;
                _xSpace -= (space / 2);
            }
            else if (i == third)
            {
                _xSpace += (space / 2);
                _xSpace += space2;
                _stats[i].SetItem(this, E.UPGRADETYPE.SKILL, _type, isActive, i, DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[2]._passive, isUpgrade, OnEnable);
                _xSpace += space2;
                _xSpace -= (space / 2);
            }
            else
            {
                _xSpace += space;
                // The "null" passive tells SetItem that there is no passive to look up.
                _stats[i].SetItem(this, E.UPGRADETYPE.NORMAL, _type, isActive, i, "null", isUpgrade, OnEnable);
            }
        }
        // Waits one frame, then locks the buy button at the level cap of 15.
        yield return null;
        if (index >= 15)
        {
            _buyButton.interactable = false;
        }
    }

    public void OnBuy()
    {
        // The price is read before the level rises, so the coins spent are the cost of the level
        // being bought.
        if(DataManager.Instance._coin >= price)
        {
            DataManager.Instance._coin -= price;
            TrackingManager.TrackGoldUse(price, TrackingManager.GoldUseType.Upgrade);
            index++;
            _controller.CalculateAll();
            // Runs after the level rises, so it shows the next level's price, or the max state at
            // 15.
            SetPrice();
            SoundManager.Instance.PlaySFXSound("SFX_sell");
            StartCoroutine(SetProgress());
        }
        else
        {
            SoundManager.Instance.PlaySFXSound("SFX_bt_unable");
            PopupManager.Instance.ActiveTostPopUp(LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey));
        }
        
    }

    public void SetPrice()
    {
        // At the cap it disables buying and shows the max marker, leaving the last price text as
        // it was.
        if(index >= 15)
        {
            _buyButton.interactable = false;
            _upgradeMax.SetActive(true);
        }
        else
        {
            _showPriceText.text = price.ToString();
            if (DataManager.Instance._coin >= price)
            {
                // When coins are short the button is dimmed to 0.6 alpha but stays clickable;
                // OnBuy then plays the unable sound and shows the not-enough-gold toast.
                _buyButtonDeemd.alpha = 1;
            }
            else
            {
                _buyButtonDeemd.alpha = 0.6f;
            }
        }
    }

    /// <summary>
    /// Reused builder; SetStats empties it after each use by setting Length to 0.
    /// </summary>
    StringBuilder _string = new StringBuilder();

    void SetStats()
    {
        // Builds a key such as TEXT_STAT_ATK; an unknown type gives TEXT_STAT_.
        string _text = string.Format("TEXT_STAT_{0}", GetString());
        // Produces the localized stat name followed by "+" and the stat's increase amount, for
        // example "name +5".
        _string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText(_text, DataManager.Instance._languageKey), DataManager.Instance._upgradeData[(int)_type]._data._increaseAmount);
        _showIncText.text = _string.ToString();
        _string.Length = 0;
    }



    IEnumerator SetProgress()
    {
        float time = 0;
        float end = 0;
        // The toast copies the increase text's RGB with alpha 1; its icon index is the stat type
        // plus one, because WeaponItem uses slot 0 for the not-enough-gold toast.
        PopupManager.Instance._toastText.color = new Color(_showIncText.color.r, _showIncText.color.g, _showIncText.color.b);
        PopupManager.Instance.ActiveTostPopUp(_showIncText.text, _showIncText.color, _controller._sprite._toastNoti[(int)_type + 1]);
        _controller._upgradeParticle[(int)_type].Play();
        DataManager.Instance.CheckCoinUseable();
        // Target width: item n-2's x, plus 20 if that item is a skill item; at level 0 or 1 it
        // stays 0.
        if (index != 0 && index != 1)
        {
            end = _stats[index - 2].gameObject.transform.localPosition.x;
            if (_stats[index - 2]._type == E.UPGRADETYPE.SKILL)
            {
                end += 20;
            }
        }
        float progressX;
        while (true)
        {
            // Each step lerps from the current width toward end, with t growing 0.015 per step, so
            // the bar closes in faster than linearly. Once it reaches end-0.1 the old layout
            // coroutine is stopped and SetCurrent reruns with false, so items reached now animate.
            progressX = Mathf.Lerp(progress.x, end, time);
            progress = new Vector2(progressX, progress.y);

            if (Mathf.Approximately(progressX, end) || progressX >= (end - 0.1f))
            {
                StopCoroutine(_rutine);
                _rutine = StartCoroutine(SetCurrent(false));
                SetStats();
                break;
            }

            time += 0.015f;

            // WaitForSeconds resumes no earlier than the next frame, so this is about one step per
            // frame.
            yield return new WaitForSeconds(0.001f);
        }
    }

    /// <summary>
    /// Maps the stat type to the key suffix used by SetStats.
    /// </summary>
    string GetString()
    {
        switch(_type)
        {
            case E.STATSTYPE.ATK:
                return "ATK";
            case E.STATSTYPE.SPD:
                return "SPD";
            case E.STATSTYPE.DEF:
                return "DEF";
        }
        return string.Empty;
    }
}
