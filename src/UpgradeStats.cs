/*
 * Drives one row of an upgrade shop, chosen by the GameObject's name: UpgradeAtk, UpgradeSpd or
 * UpgradeGrd selects row 0, 1 or 2 of DataManager's upgrade tables. OnEnable, which Unity runs
 * before Start on first activation, reads the saved level and the unlock levels. Start then loads
 * the price and bonus, fills the three passive ids, lays the slot boxes around a wheel and turns
 * _bullet to the current level. OnBuy spends coins, advances the level through CheckName(false)
 * and turns the wheel one slot with Rotate. While the next level is a passive unlock, the
 * ShowNewSkill coroutine blinks the increase label through the _newSkill property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

public class UpgradeStats : MonoBehaviour
{
    /// <summary>
    /// When true, each purchase also writes the raised level back to DataManager's PlayerAtkLv,
    /// PlayerSpeedLv or PlayerDefLv; when false, only the local _Index moves.
    /// </summary>
    public bool _Save;
    public UpgradeController   _upgradeController;
    public List<RectTransform> _normalBox;
    public List<RectTransform> _passiveBox;
    /// <summary>
    /// Passive ids of the three unlocks in unlock order, filled by CheckPassive; GetPassiveData
    /// indexes it from 0 to 2.
    /// </summary>
    public List<string>        _unlockPassive;
    public Text                _showPrice;    

    /// <summary>
    /// Running angle used while SetRotate lays out the slots; each slot is placed at its negative,
    /// and then it grows by xSpace.
    /// </summary>
    private float _currentSpace;  
    /// <summary>
    /// Target z angle of _bullet: xSpace times the level at Start, plus one xSpace per purchase.
    /// </summary>
    private float _indexSpace;  
    /// <summary>
    /// SetRotate replaces this with 360 divided by the slot count, so the 35 holds only until then.
    /// </summary>
    private float xSpace = 35;
    private float xStart = -310;
    
    private int _totalIndex;
    int _normalIndex;
    int _passiveIndex;
    /// <summary>
    /// Counts of normal and passive slots already passed; each count is also the index of the next
    /// slot of its kind that Rotate reveals.
    /// </summary>
    int _normalToIndex;   
    int _passiveToIndex;   

    /// <summary>
    /// Current level of this row; 15 or more means the row is finished.
    /// </summary>
    public   int  _Index;
    /// <summary>
    /// Unlock levels read from the data table, which are also the slot indices that hold passive
    /// boxes on the wheel.
    /// </summary>
    private  int  first;
    private  int  second;
    private  int  third;
    /// <summary>
    /// Cost of the level about to be bought, read from _upgradePrice by CheckName.
    /// </summary>
    public int price;
    

    public Image _FirstSkillUnlock;
    public Image _SecondSkillUnlock;
    public Image _ThirdSkillUnlock;

    public GameObject _bullet;

    /// <summary>
    /// Cumulative bonus shown in showIncrease; CheckName(true) adds to it rather than setting it,
    /// so any reload must zero it first.
    /// </summary>
    public float _showCurrentUpgradeStat;
    public GameObject _isUpgrade;
    public GameObject _UpgradeDone;
    public bool upgradeDone;

    public Text showIncText;
    public Text showIncrease;

    PassiveData tempData;


    /// <summary>
    /// One builder is reused for every label; each use ends by setting Length to 0, so the next
    /// format starts empty.
    /// </summary>
    StringBuilder _string;



    /// <summary>
    /// The order here matters. CheckPassive must fill _unlockPassive before SetRotate reads passive
    /// icons from it, and SetRotate must run before _indexSpace is computed because it replaces
    /// xSpace. StartCoroutine runs SetRotate through to its yield break at once, so its work is
    /// done when the call returns.
    /// </summary>
    IEnumerator Start()
    {
        _unlockPassive = new List<string>();

        _string = new StringBuilder();

        CheckName( true );
        CheckPassive();
        // third is fixed at 14 here, overriding the value CheckPassive read from the table.
        third = 14;

        StartCoroutine(SetRotate());
        // Example: with 15 slots xSpace is 24, so a saved level of 5 turns _bullet to 120 degrees
        // about z.
        _indexSpace += xSpace * _Index;

        Vector3 moveTo = new Vector3(0, 0, _indexSpace);

        _bullet.transform.localRotation = Quaternion.Euler(moveTo);

        // Only the two shown objects are switched here; upgradeDone is set by OnEnable on a
        // reopening and by OnBuy.
        if( 15 <= _Index ) 
        {
            _isUpgrade.SetActive( false );
            _UpgradeDone.SetActive( true );

            _upgradeController.CalculateAll();

        }
        else
        {
            _upgradeController.CalculateAll();
     
            _showPrice.text = price.ToString();

        }
        yield break;
    }

    /// <summary>
    /// The blink enumerator is created on the first enable and reused on every later one;
    /// LoadLevels supplies _Index, first and second for the blink check below.
    /// </summary>
    void OnEnable()
    {
        LoadLevels();

        if ( _newSkillRutine == null)
        {
            _newSkillRutine = ShowNewSkill();
        }
        else
        {
            // A reopening: levels may have been bought in the shop since, so the price, bonus and
            // finished state are read again from the saved level, as Start read them.
            _showCurrentUpgradeStat = 0;
            // The zero above matters because CheckName(true) adds level times increase to the
            // bonus; without it, each reopening would stack the total again.
            CheckName( true );
            upgradeDone = 15 <= _Index;
            _isUpgrade.SetActive( !upgradeDone );
            _UpgradeDone.SetActive( upgradeDone );
            _showPrice.text = price.ToString();
        }


        // The blink runs when the next level to buy is a passive slot (first, second or 14).
        // Stopping before starting keeps a single run, and because the same enumerator object is
        // passed, it resumes where it left off rather than starting from the top.
        if (_Index == first || _Index == second || _Index == 14)
        {
           
            StopCoroutine(_newSkillRutine);
            StartCoroutine(_newSkillRutine);
        }
        else
        {
            StopCoroutine(_newSkillRutine);
        }
    }


    /// <summary>
    /// Walks slot indices 0 to _totalIndex - 1, giving passive boxes the indices first, second and
    /// third and normal boxes the rest, in order. _passiveBox needs an entry for each of those
    /// three indices below _totalIndex, and _normalBox needs one for every other index, or the list
    /// indexing throws. Only _normalIndex and _passiveIndex are reset here, not _currentSpace or
    /// the passed counters.
    /// </summary>
    IEnumerator SetRotate()
    {
        _normalIndex = 0;
        _passiveIndex = 0;

        _totalIndex = _normalBox.Count + _passiveBox.Count;

        // Example: 12 normal and 3 passive boxes give xSpace 24, placing slot i at -24*i degrees.
        xSpace = 360f / _totalIndex;

        for (int i = 0; i < _totalIndex; ++i)
        {
           

            if ( i == first )
            {
                // A slot below the current level counts as passed: it is counted and, for a
                // passive slot, its unlocked icon is shown at once.
                if( _Index > i )
                {
                    _passiveToIndex++;
                    
                    tempData = GetPassiveData( 0 );

                    _FirstSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite( tempData._icon );

                }

                _passiveBox[_passiveIndex++].rotation = Quaternion.Euler(0, 0,- _currentSpace);
                _currentSpace += xSpace;
            }

            else if (i == second)
            {
                if ( _Index > i  )
                {                 
                    tempData = GetPassiveData( 1 );
                    _passiveToIndex++;
                    _SecondSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite( tempData._icon );
                }

                _passiveBox[_passiveIndex++].rotation = Quaternion.Euler(0, 0, -_currentSpace);
                _currentSpace += xSpace;
            }

            else if (i == third)
            {
                if (_Index  > i )
                {                  
                    tempData = GetPassiveData( 2 );
                    _passiveToIndex++;
                    _ThirdSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite( tempData._icon );
                }

                _passiveBox[_passiveIndex++].rotation = Quaternion.Euler(0, 0, -_currentSpace);
                _currentSpace += xSpace;
            }
            else
            {
                
                if (_Index  > i )
                {
                    _normalToIndex++;
                }
                _normalBox[_normalIndex++].rotation = Quaternion.Euler(0, 0, -_currentSpace);
                _currentSpace += xSpace;
            }
        }        
        yield break;
    }
    
    /// <summary>
    /// Runs after OnBuy has raised _Index, so the slot just passed has index _Index - 1.
    /// </summary>
    IEnumerator Rotate(Vector3 moveTo)
    {
        float time = 0.0f;

        // The level just bought was a passive level, so the icon of the next unreached passive
        // slot is revealed, chosen by how many passives were already passed, and that count moves on.
        if (_Index == first + 1 || _Index == second + 1 || _Index == third + 1)
        {
            if( _passiveToIndex == 0 )
            {
                tempData = GetPassiveData( 0 );
                _FirstSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite( tempData._icon );
            }

            if( _passiveToIndex == 1 )
            {
                tempData = GetPassiveData( 1 );
                _SecondSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite( tempData._icon );
            }

            if( _passiveToIndex == 2 )
            {
                tempData = GetPassiveData( 2 );
                _ThirdSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite( tempData._icon );
            }
            _passiveToIndex++;
        }
        else
        {
            // _normalToIndex is the number of normal slots passed, so it indexes the next normal
            // box, which takes the upgraded sprite before the count moves on.
            _normalBox[_normalToIndex++].gameObject.GetComponent<Image>().sprite = _upgradeController._sprite._onUpgrade;
        }


        // For 0.3 seconds, each frame moves _bullet from its current angles toward moveTo by a
        // fraction equal to the time elapsed so far, so the steps grow as the turn goes on.
        while (time < 0.3f)
        {
            time += Time.deltaTime;

            _bullet.transform.localRotation = Quaternion.Euler( Vector3.Lerp( _bullet.transform.localRotation.eulerAngles , moveTo, time ) );
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Buying needs a row not yet finished and coins at least equal to price, the cost of the level
    /// being bought. The coins are taken before CheckName(false) raises _Index and reprices to the
    /// next level.
    /// </summary>
    public void OnBuy()
    {
        
        // The check comes before the deduction, so a failed purchase leaves both coins and level
        // untouched.
        if( upgradeDone || DataManager.Instance._coin < price )
        {
            return;
        }
        DataManager.Instance._coin -= price;
        if( !upgradeDone ) 
        {
            CheckName( false );
        }


        // Counts one purchase toward the upgrade-count achievement.
        AchievemantManager.Instance.CheckArchievemant( E.ACHIEVEMANT.UPGRADECOUNT, 1 );

        // After this increment, _Index is the new level. Up to 14 the wheel turns one step; past
        // that, the row finishes and shows the final passive (PassiveManager applies passives by level).
        if ( _Index <= 14 )
        {
            _indexSpace += xSpace;

            Vector3 moveTo = new Vector3(0, 0, _indexSpace);

            StartCoroutine(Rotate(moveTo));


            // Example: with first at 5, a purchase that brings _Index to 5 means the next purchase
            // reaches the first passive slot, so the label starts blinking.
            if (_Index == first || _Index == second || _Index == 14 )
            {
                StopCoroutine(_newSkillRutine);
                StartCoroutine(_newSkillRutine);
            }
            else
            {
                StopCoroutine(_newSkillRutine);
                // Setting false through the property rewrites showIncText to the per-level
                // increase, so a stopped blink does not leave the new-skill text showing.
                _newSkill = false;
            }
        }
        else
        {    
            // The last passive's icon is set here because Rotate, which reveals icons on other
            // purchases, is not started on this path.
            tempData = GetPassiveData( 2 );
            _ThirdSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite( tempData._icon );
        
            
            _isUpgrade.SetActive( false );
            _UpgradeDone.SetActive( true );

            upgradeDone = true;


            // The finished row no longer blinks, and the false assignment restores the increase
            // label.
            StopCoroutine( _newSkillRutine );
            _newSkill = false;
        }
    }       

    /// <summary>
    /// Opens the shared stats panel with this row's passive ids, how many of them are passed, and
    /// this row's local position.
    /// </summary>
    public void OnStatsView()
    {
        _upgradeController._showStatsInfo.gameObject.SetActive( true );
        _upgradeController._showStatsInfo.ShowStatsInfo( _unlockPassive, _passiveToIndex, this.gameObject.transform.localPosition );
    }

    /// <summary>
    /// Looks up the passive by id in DataManager. index must be 0 to 2, and CheckPassive must have
    /// filled the list first; an empty list throws ArgumentOutOfRangeException.
    /// </summary>
    PassiveData GetPassiveData( int index )
    {
        return DataManager.Instance.GetPassiveData( _unlockPassive[index] );
    }
    /// <summary>
    /// The GameObject's name picks the table row: UpgradeAtk is row 0, UpgradeSpd row 1 and
    /// UpgradeGrd row 2, and any other name changes nothing. Entries are appended, so a second call
    /// would add three more ids after the first three; Start makes a fresh list before its single
    /// call.
    /// </summary>
    public void CheckPassive()
    {
        if ( string.Compare( this.name, "UpgradeAtk" ) == 0 )
        {
            first               = DataManager.Instance._upgradeData[0]._data._skillUnlock[0]._unlockLevel;
            second              = DataManager.Instance._upgradeData[0]._data._skillUnlock[1]._unlockLevel;
            third               = DataManager.Instance._upgradeData[0]._data._skillUnlock[2]._unlockLevel;

            _unlockPassive.Add( DataManager.Instance._upgradeData[0]._data._skillUnlock[ 0 ]._passive );
            _unlockPassive.Add( DataManager.Instance._upgradeData[0]._data._skillUnlock[ 1 ]._passive );
            _unlockPassive.Add( DataManager.Instance._upgradeData[0]._data._skillUnlock[ 2 ]._passive );

            // showIncText shows the per-level increase: the localized stat name followed by, for
            // example, +2 when the row adds 2 per level.
            _string.AppendFormat( "{0} +{1}", LocalTextData.GetLocalText( "TEXT_STAT_ATK", DataManager.Instance._languageKey ) , DataManager.Instance._upgradeData[0]._data._increaseAmount );
            showIncText.text = _string.ToString();
            _string.Length = 0;
        }

        if ( string.Compare( this.name, "UpgradeSpd" ) == 0 )
        {
            first               = DataManager.Instance._upgradeData[1]._data._skillUnlock[0]._unlockLevel;
            second              = DataManager.Instance._upgradeData[1]._data._skillUnlock[1]._unlockLevel;
            third               = DataManager.Instance._upgradeData[1]._data._skillUnlock[2]._unlockLevel;

            _unlockPassive.Add( DataManager.Instance._upgradeData[1]._data._skillUnlock[ 0 ]._passive );
            _unlockPassive.Add( DataManager.Instance._upgradeData[1]._data._skillUnlock[ 1 ]._passive );
            _unlockPassive.Add( DataManager.Instance._upgradeData[1]._data._skillUnlock[ 2 ]._passive );

            _string.AppendFormat( "{0} +{1}", LocalTextData.GetLocalText( "TEXT_STAT_SPD", DataManager.Instance._languageKey ) , DataManager.Instance._upgradeData[1]._data._increaseAmount );
            showIncText.text = _string.ToString();
            _string.Length = 0;
        }

        if ( string.Compare( this.name, "UpgradeGrd" ) == 0 )
        {
            first               = DataManager.Instance._upgradeData[2]._data._skillUnlock[0]._unlockLevel;
            second              = DataManager.Instance._upgradeData[2]._data._skillUnlock[1]._unlockLevel;
            third               = DataManager.Instance._upgradeData[2]._data._skillUnlock[2]._unlockLevel;

            _unlockPassive.Add( DataManager.Instance._upgradeData[2]._data._skillUnlock[ 0 ]._passive );
            _unlockPassive.Add( DataManager.Instance._upgradeData[2]._data._skillUnlock[ 1 ]._passive );
            _unlockPassive.Add( DataManager.Instance._upgradeData[2]._data._skillUnlock[ 2 ]._passive );

            _string.AppendFormat( "{0} +{1}",LocalTextData.GetLocalText( "TEXT_STAT_DEF", DataManager.Instance._languageKey ) , DataManager.Instance._upgradeData[2]._data._increaseAmount );
            showIncText.text = _string.ToString();

            _string.Length = 0;
        }
    }

    /// <summary>
    /// Reads only the three unlock levels and the saved level, touching no price, label or passive
    /// list. It also resets third to the table value, replacing the 14 that Start sets whenever the
    /// table holds another number.
    /// </summary>
    void LoadLevels()
    {
        if ( string.Compare( this.name, "UpgradeAtk" ) == 0 )
        {
            first               = DataManager.Instance._upgradeData[0]._data._skillUnlock[0]._unlockLevel;
            second              = DataManager.Instance._upgradeData[0]._data._skillUnlock[1]._unlockLevel;
            third               = DataManager.Instance._upgradeData[0]._data._skillUnlock[2]._unlockLevel;

            _Index = DataManager.Instance.PlayerAtkLv;

        }

        if ( string.Compare( this.name, "UpgradeSpd" ) == 0 )
        {
            first               = DataManager.Instance._upgradeData[1]._data._skillUnlock[0]._unlockLevel;
            second              = DataManager.Instance._upgradeData[1]._data._skillUnlock[1]._unlockLevel;
            third               = DataManager.Instance._upgradeData[1]._data._skillUnlock[2]._unlockLevel;

            _Index = DataManager.Instance.PlayerSpeedLv;
        }

        if ( string.Compare( this.name, "UpgradeGrd" ) == 0 )
        {
            first               = DataManager.Instance._upgradeData[2]._data._skillUnlock[0]._unlockLevel;
            second              = DataManager.Instance._upgradeData[2]._data._skillUnlock[1]._unlockLevel;
            third               = DataManager.Instance._upgradeData[2]._data._skillUnlock[2]._unlockLevel;

            _Index = DataManager.Instance.PlayerDefLv;
        }
    }

    /// <summary>
    /// With start set, this loads the saved level, price and cumulative bonus. Without it, it
    /// applies one purchase: _Index moves up by one and price takes the next level's cost.
    /// It returns false only for an unrecognised name.
    /// </summary>
    public bool CheckName(bool start)
    {
        if ( string.Compare( this.name, "UpgradeAtk" ) == 0 )
        {
            if( !start )
            {
                if ( _Save )
                {
                    // Only with _Save does the purchase persist into DataManager's level.
                    DataManager.Instance.PlayerAtkLv += 1;
                }

                // Both branches add one to _Index. Here price and the shown price become the next
                // level's cost; at the third unlock, the last level, both stay the current cost.
                if ( _Index != third )
                {
                    // Example: at level 4 with third at 14, price and the label take entry 5 and
                    // _Index becomes 5; at level 14, both take entry 14 and _Index becomes 15,
                    // which finishes the row.
                    price = DataManager.Instance._upgradePrice[0]._data[_Index + 1];
                    _showPrice.text = DataManager.Instance._upgradePrice[0]._data[ ++_Index ].ToString();
                }
                else
                {
                    price = DataManager.Instance._upgradePrice[0]._data[ _Index ];
                    _showPrice.text = DataManager.Instance._upgradePrice[0]._data[ _Index++ ].ToString();
                }
                _showCurrentUpgradeStat += DataManager.Instance._upgradeData[0]._data._increaseAmount;

                _upgradeController.CalculateAll();
            }
            else
            {
                _Index              = DataManager.Instance.PlayerAtkLv;
                // The price table needs an entry at the saved level itself, so a finished row
                // saved at 15 reads entry 15.
                price = DataManager.Instance._upgradePrice[0]._data[ _Index ];

                // Example: a saved level of 3 with an increase of 2 adds 6, so the label reads the
                // localized stat name followed by +6.
                _showCurrentUpgradeStat += ( _Index * DataManager.Instance._upgradeData[0]._data._increaseAmount );
            }

            _string.AppendFormat( "{0} +{1}", LocalTextData.GetLocalText( "TEXT_STAT_ATK", DataManager.Instance._languageKey ) , _showCurrentUpgradeStat  );
            showIncrease.text = _string.ToString();

            _string.Length = 0;
            return true;
        }

        if ( string.Compare( this.name, "UpgradeSpd" ) == 0 )
        {
            if( !start )
            {
                if ( _Save )
                {
                    DataManager.Instance.PlayerSpeedLv += 1;
                }

                if ( _Index != third )
                {
                    price = DataManager.Instance._upgradePrice[1]._data[_Index + 1];
                    _showPrice.text = DataManager.Instance._upgradePrice[1]._data[ ++_Index ].ToString();
                }
                else
                {
                    price = DataManager.Instance._upgradePrice[1]._data[_Index];
                    _showPrice.text = DataManager.Instance._upgradePrice[1]._data[ _Index++ ].ToString();
                }
                _showCurrentUpgradeStat += DataManager.Instance._upgradeData[1]._data._increaseAmount;

                _upgradeController.CalculateAll();
            }
            else
            {
                _Index              = DataManager.Instance.PlayerSpeedLv;
                price = DataManager.Instance._upgradePrice[ 1 ]._data[ _Index ];

                _showCurrentUpgradeStat += ( _Index * DataManager.Instance._upgradeData[1]._data._increaseAmount );
            }

            _string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText( "TEXT_STAT_SPD", DataManager.Instance._languageKey ) , _showCurrentUpgradeStat );
            showIncrease.text = _string.ToString();
            _string.Length = 0;

            return true;
        }

        if ( string.Compare( this.name, "UpgradeGrd" ) == 0 )
        {
            if( !start )
            {
                if ( _Save )
                {
                    DataManager.Instance.PlayerDefLv += 1;
                }
                if ( _Index != third )
                {
                    price = DataManager.Instance._upgradePrice[2]._data[_Index + 1];
                    _showPrice.text = DataManager.Instance._upgradePrice[2]._data[ ++_Index ].ToString();
                }
                else
                {
                    price = DataManager.Instance._upgradePrice[2]._data[_Index];
                    _showPrice.text = DataManager.Instance._upgradePrice[2]._data[ _Index++ ].ToString();
                }

                _showCurrentUpgradeStat += DataManager.Instance._upgradeData[2]._data._increaseAmount;

                _upgradeController.CalculateAll();
            }
            else
            {
                _Index              = DataManager.Instance.PlayerDefLv;
                price = DataManager.Instance._upgradePrice[ 2 ]._data[ _Index ];
                _showCurrentUpgradeStat += ( _Index * DataManager.Instance._upgradeData[2]._data._increaseAmount );
            }

            _string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText( "TEXT_STAT_DEF", DataManager.Instance._languageKey ),  _showCurrentUpgradeStat );
            showIncrease.text = _string.ToString();
            _string.Length = 0;

            return true;
        }

        return false;
    }


    /// <summary>
    /// Created once in OnEnable and reused for every start and stop, so the blink keeps a single
    /// enumerator.
    /// </summary>
    IEnumerator _newSkillRutine;    
    bool newSkill;
    /// <summary>
    /// Assigning false writes this row's per-level increase to showIncText; assigning true writes
    /// the localized new-skill text wrapped in a yellow rich-text color tag. The label is rewritten
    /// on every assignment, even when the value does not change.
    /// </summary>
    bool _newSkill
    {
        get { return newSkill;  }
        set
        {
            if ( true != value )    
            {
                if ( string.Compare( this.name, "UpgradeAtk" ) == 0 )
                {
                    _string.AppendFormat( "{0} +{1}", LocalTextData.GetLocalText( "TEXT_STAT_ATK", DataManager.Instance._languageKey ) , DataManager.Instance._upgradeData[0]._data._increaseAmount );
                }
                else if ( string.Compare( this.name, "UpgradeSpd" ) == 0 )
                {
                    _string.AppendFormat( "{0} +{1}", LocalTextData.GetLocalText( "TEXT_STAT_SPD", DataManager.Instance._languageKey ) , DataManager.Instance._upgradeData[1]._data._increaseAmount );
                }
                else if ( string.Compare( this.name, "UpgradeGrd" ) == 0 )
                {
                    _string.AppendFormat( "{0} +{1}", LocalTextData.GetLocalText( "TEXT_STAT_DEF", DataManager.Instance._languageKey ) , DataManager.Instance._upgradeData[2]._data._increaseAmount );
                }

                showIncText.text = _string.ToString();
                _string.Length = 0;

                newSkill = value;
            }
            else
            {
                _string.AppendFormat( "<color=yellow>{0}</color>", LocalTextData.GetLocalText( "TEXT_NEW_SKILL", DataManager.Instance._languageKey ) );
                showIncText.text = _string.ToString();
                _string.Length = 0;

                newSkill = value;
            }
        }
    }
    


    /// <summary>
    /// Loops until stopped, flipping _newSkill every 0.5 seconds, so the label alternates between
    /// the new-skill text and the increase, one full cycle each second.
    /// </summary>
    IEnumerator ShowNewSkill()
    {
        while( true  )
        {
            yield return new WaitForSeconds( 0.5f );

            if ( _newSkill )
            {
                _newSkill = false;
            }
            else
            {
                _newSkill = true;
            }
        }
    }
}
