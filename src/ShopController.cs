/*
 * Drives the shop screen: on enable it localizes labels, builds weapon and costume rows from
 * DataManager, selects the equipped entries and recomputes the displayed player stats. The tab
 * buttons set _upgrade, whose setter makes OpenShop swap panels and tab sprites. Assigning
 * _currentWeapon or _currentCostume refreshes the info panel and passive icons, and CalculateAll
 * reads _currentWeapon, so the equip setup must come first. Closing the shop or pressing back
 * opens the angel shop popup; its cvs callback grants packages, and handlers swapped on
 * PopupManager's back-key delegate decide what each later back press does.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Text;

public class ShopController : MonoBehaviour {

    public List<WeaponItem> _weaponList;
    public List<UpgradeStatsInfo> _statsList;
    public List<CostumeItem> _costumeList;
    public Transform weaponPosition;
    public BuyWeaponInfo _showBuyInfo;
    public Image _needCoinSprite;
    public Animator _playerAni;

    public WeaponItem currentWeapon;                //현재 선택된 무기 정보
    public CostumeItem currentCostume;
    

    /// <summary>
    /// Replaced in OnEnable by PassiveManager's sprite set, which supplies the tab, skill and
    /// passive sprites used below.
    /// </summary>
    public UpgradeItemSprite _sprite;
    /// <summary>
    /// Reused for each formatted stat label; CalculateAll empties it after every use.
    /// </summary>
    StringBuilder _string = new StringBuilder();

    #region PROPERTY
    /// <summary>
    /// The setter refreshes the name, damage text, icon, materials and passive slots through
    /// SetCurrentWeapon, hides the item's unlock info, and only then stores the item; assign
    /// through this property rather than currentWeapon so the panel stays in sync.
    /// </summary>
    public WeaponItem _currentWeapon
    {
        get { return currentWeapon; }
        set
        {
            SetCurrentWeapon(value._data);
            value._unlockInfo.SetActive(false);
            currentWeapon = value;
        }
    }
    /// <summary>
    /// Same pattern as _currentWeapon: SetCurrentCostume updates the costume panel, the item's
    /// unlock info is hidden, then the item is stored.
    /// </summary>
    public CostumeItem _currentCostume
    {
        get { return currentCostume; }
        set
        {
            SetCurrentCostume(value._data);
            value._unlockInfo.SetActive(false);
            currentCostume = value;
        }
    }
	#endregion

    E.SHOP upgrade;                              //현재 선택된 상점 타입(무기, 스탯 상점)
    /// <summary>
    /// Setting this property switches the visible panel through OpenShop before the value is
    /// stored.
    /// </summary>
    public E.SHOP _upgrade
    {
        get { return upgrade; }
        set { OpenShop(value); upgrade = value; }
    }

    public GameObject _verticalScrollRect;
    public GameObject _arrowRight;
    public GameObject _arrowLeft;
    public RemindBuyPopUp _remindPopUp;

    [Header("User Gun Info")]
    public Image _gunSprite;
    public List<Image> _gunPassive;
    public Text _gunName;
    public Text _gunDesc;

    [Header("User Costume Info")]
    public GameObject _costumeOnOff;
    public List<Image> _costumePassive;        //코스튬
    public ScrollRect _rect;           

    [Header("Shop Info")]    
    public Image _statsShoptabSprite;        //스텟상점 탭 이미지
    public Image _gunShoptabSprite;          //무기상점 탭 이미지
    public Image _costumeShoptabSprite;          //코스튬상점 탭 이미지
    public GameObject _stats;                //스텟 게임오브젝트
    public GameObject _gunShop;              //무기상점 게임오브젝트
    public GameObject _costume;              //코스튬상점 게임오브젝트
    public List<ParticleSystem> _upgradeParticle;

    #region UI TEXT ELEMENTS
    [Header("Shop Text")]
    public Text _upgradeStatsText;
    public Text _upgradeWeaponText;
    public Text _upgradeCostumeText;

    public Text _atkText;
    public Text _defText;
    public Text _spdText;
    public Text _criText;

    public Text _userAtkText;
    public Text _userDefText;
    public Text _userSpdText;
    public Text _userCriText;
    #endregion


    /// <summary>
    /// Latest totals written by CalculateAll and shown in the user stat labels.
    /// </summary>
    float _totalAtk;
    float _totalDef;                    //유저 방어력 총합
    float _totalSpd;                    //유저 이속 총합
    float _totalCrt;

    float _AtkB;
    float _AtkC;
    float _DefB;
    float _DefC;

    /// <summary>
    /// Localized stat names cached in OnEnable.
    /// </summary>
    string ATK;
    string DEF;
    string SPD;
    string CRI;

    /// <summary>
    /// Registers this screen as an open popup and hooks ShowAngelShop to the back key, so each
    /// enable adds one subscription that ShowAngelShop later removes.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("ShopController");
        // The interstitial is only loaded when the remove-ad flag is off.
        if (!AdUtils.getIsRemoveAd())
            AdUtils.loadInterstitialAdBetweenScreens(this.gameObject.name);
        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);
        PopupManager.Instance.ExistBackKeyDelegate += ShowAngelShop;
        _sprite = PassiveManager.Instance._sprite;
        _upgradeStatsText.text = LocalTextData.GetLocalText("TEXT_UPGRADE", DataManager.Instance._languageKey);
        _upgradeWeaponText.text = LocalTextData.GetLocalText("TEXT_WEAPON", DataManager.Instance._languageKey);
        _upgradeCostumeText.text = LocalTextData.GetLocalText("TEXT_COSTUME", DataManager.Instance._languageKey);

        // The stat names are cached in ATK, DEF, SPD and CRI and then copied to the stat labels.
        ATK =  LocalTextData.GetLocalText("TEXT_STAT_ATK", DataManager.Instance._languageKey);
        DEF = LocalTextData.GetLocalText("TEXT_STAT_DEF", DataManager.Instance._languageKey) ;
        SPD = LocalTextData.GetLocalText("TEXT_STAT_SPD", DataManager.Instance._languageKey);
        CRI = LocalTextData.GetLocalText("TEXT_STAT_CRT", DataManager.Instance._languageKey);
        _atkText.text = ATK;
        _defText.text = DEF;
        _spdText.text = SPD;
        _criText.text = CRI;
        // Order matters: SetWeapon assigns _currentWeapon, whose weapon damage CalculateAll adds
        // into attack; running CalculateAll first would read a stale or null weapon.
        SetWeapon();
        SetCostume();
        CalculateAll();
    }

    //무기 리스트의 해금시도해볼 무기 표시해주기
    public void SetWeaponDeem()
    {
        for (int i = 0; i < _weaponList.Count; i++)
        {
            // Each weapon row gets its lock state from DataManager by the same index, so
            // _weaponList order must match DataManager's item indices; the stat rows then refresh
            // their prices.
            _weaponList[i].SetLock(DataManager.Instance.GetItemData(i));
        }

        for (int i = 0; i < _statsList.Count; i++)
        {
            _statsList[i].SetPrice();
        }

    }


    public void SetCostume()
    {
        // Rows are matched to DataManager by position: row i gets _costumeData[i] and the stored
        // costume state for i. Only the row whose index equals PlayerCostumeID is marked selected
        // and assigned to _currentCostume; if no row matches, _currentCostume keeps its previous
        // value.
        int equipID = DataManager.Instance.PlayerCostumeID;
        for (int i = 0; i < _costumeList.Count; i++)
        {
            if (i != equipID)
            {
                _costumeList[i].SetItem(this, DataManager.Instance._costumeData[i], DataManager.Instance.GetCostumeData(i), i);
                _costumeList[i]._selectedSprite.gameObject.SetActive(false);
            }
            else
            {
                _costumeList[i].SetItem(this, DataManager.Instance._costumeData[i],  DataManager.Instance.GetCostumeData(i), i);
                _costumeList[i]._selectedSprite.gameObject.SetActive(true);
                _currentCostume = _costumeList[i];
            }
        }

    }
    //무기 요소 중에 무기 데이터 셋팅.
    //DataManager에 저장돼있는 무기 데이터를 가져와서 현재 무기 데이터를 세팅해준다.
    public void SetWeapon()
    {
        // Unequipped rows take their lock state from GetItemData, while the equipped row is always
        // passed false, so it is never shown locked whatever is stored.
        int equipID = DataManager.Instance.PlayerEquipID;
        for (int i = 0; i < _weaponList.Count; i++)
        {
            //장착되어있는 무기가 아닌 무기는 디폴트 상태의 아이템 으로
            if (i != equipID)
            {
                _weaponList[i].SetItem(this, DataManager.Instance._weaponData[i], DataManager.Instance.GetItemData(i) , i);
                _weaponList[i]._selectedSprite.gameObject.SetActive(false);
            }
            else
            {                                   //현재 장착되어있는 무기는 장착되어있는 상태의 아이템으로 설정
                _weaponList[i].SetItem(this, DataManager.Instance._weaponData[i], false, i);
                _weaponList[i]._selectedSprite.gameObject.SetActive(true);
                // The content is shifted left 200 units per row to bring the equipped weapon into
                // view: equipped index 3 gives x = -600 and index 0 leaves x at 0, with y kept.
                _verticalScrollRect.transform.localPosition = new Vector2(-200 * i, _verticalScrollRect.transform.localPosition.y);
                _currentWeapon = _weaponList[i];
                _weaponList[i]._unlockInfo.gameObject.SetActive(false);
            }
        }
    }

    #region Shop FUNCITIONS

    //스탯 상점버튼을 눌렀을 때
    public void OnOpenStats()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgrade = E.SHOP.STATS;
    }

    //무기 상점 버튼을 눌렀을 때
    public void OnOpenGunShop()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgrade = E.SHOP.GUN;
    }

    //코스튬 상점 버튼을 눌렀을 때
    public void OnOpenCostumeShop()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgrade = E.SHOP.COSTUME;
    }

    //상점 상태 체인지.
    void OpenShop(E.SHOP whatShop)
    {
        // Each case activates exactly one of the three panels and gives one tab its on sprite; the
        // costume tab uses its own on/off sprites. Only the stats case hides both scroll arrows;
        // the weapon and costume cases leave them as OnValueChanged last set them.
        switch (whatShop)
        {
            //스탯 상점을 열어
            case E.SHOP.STATS:
                _gunShop.SetActive(false);
                _stats.SetActive(true);
                _costume.SetActive(false);
                _arrowRight.SetActive(false);
                _arrowLeft.SetActive(false);
                _statsShoptabSprite.sprite = _sprite._tabOnSprite;
                _gunShoptabSprite.sprite = _sprite._tabOffSprite;
                _costumeShoptabSprite.sprite = _sprite._tabOffCostumeSprite;
                break;

            //무기 상점을 열어
            case E.SHOP.GUN:
                _gunShop.SetActive(true);
                _stats.SetActive(false);
                _costume.SetActive(false);
                _statsShoptabSprite.sprite = _sprite._tabOffSprite;
                _gunShoptabSprite.sprite = _sprite._tabOnSprite;
                _costumeShoptabSprite.sprite = _sprite._tabOffCostumeSprite;
                break;

            case E.SHOP.COSTUME:
                
                _gunShop.SetActive(false);
                _stats.SetActive(false);
                _costume.SetActive(true);
                _statsShoptabSprite.sprite = _sprite._tabOffSprite;
                _gunShoptabSprite.sprite = _sprite._tabOffSprite;
                _costumeShoptabSprite.sprite = _sprite._tabOnCostumeSprite;
                break;
        }
    }

    //현재 착용중인 무기 정보를 보여줌
    public void OnShowCurrentWeapon()
    {
        SoundManager.Instance.PlaySFXSound("SFX_quest_paper");
        // Opens the equipped item's info at weaponPosition; _currentWeapon must already be set by
        // SetWeapon.
        _currentWeapon.OnWeaponShowInfo(weaponPosition);
    }

    #endregion
    /// <summary>
    /// Every frame the ShareButton under the WeaponUnlock child and weapon rows 18, 21 and 28 are
    /// deactivated, so anything that re-enables them is undone on the next frame. A missing child
    /// makes Find return null and the chained call throw, and _weaponList needs at least 29
    /// entries.
    /// </summary>
    void Update()
    {
        gameObject.transform.Find("WeaponUnlock").Find("ShareButton").gameObject.SetActive(false);
        _weaponList[18].gameObject.SetActive(false);
        _weaponList[21].gameObject.SetActive(false);
        _weaponList[28].gameObject.SetActive(false);
    }

    //Current Stats 갱신
    public void CalculateAll()
    {
        // Totals combine base player stats, upgrade level times the per-level increase, and
        // passive multipliers; upgrade entries are indexed 0 for attack, 1 for speed and 2 for
        // defence. Example: attack 10, attack level 5 with increase 2 and weapon damage 8 under a
        // 0.2 damage bonus gives (10 + 10 + 8) * 1.2 = 33.6.
        PassiveEffect passive = PassiveManager.Instance.GetPassiveData();

        _totalAtk = (DataManager.Instance._playerData._attack + DataManager.Instance.PlayerAtkLv * DataManager.Instance._upgradeData[0]._data._increaseAmount + _currentWeapon._data._damage) * (1 + passive._totalDmgUp);
        _totalDef = (DataManager.Instance._playerData._defence + DataManager.Instance.PlayerDefLv * DataManager.Instance._upgradeData[2]._data._increaseAmount) * (1 + passive._totalDefUp);
        _totalSpd = (DataManager.Instance._playerData._attackRate + DataManager.Instance.PlayerSpeedLv * DataManager.Instance._upgradeData[1]._data._increaseAmount) * (1 + passive._speedUp);
        // Critical rate is additive rather than multiplied and is displayed scaled by 100, so a
        // combined 0.25 shows as 25 %; defence gets a % suffix without scaling.
        _totalCrt = DataManager.Instance._playerData._critRate + passive._critUp;

        _userAtkText.text = _totalAtk.ToString();

        // The shared builder is emptied by setting Length to 0 after each label; without that the
        // next label would contain the previous text as well.
        _string.AppendFormat("{0} /秒",_totalSpd);              //공속
        _userSpdText.text = _string.ToString();
        _string.Length = 0;

        _string.AppendFormat("{0} %",_totalDef);                  //방어력
        _userDefText.text = _string.ToString();
        _string.Length = 0;

        _string.AppendFormat("{0} %", _totalCrt*100); //치명타
        _userCriText.text = _string.ToString();
        _string.Length = 0;
    }
    
    //코스튬을 설정할 때마다 유저 정보 변경
    public void SetCurrentCostume(CostumeData data)
    {
        // The costume info block is hidden only for the NONE costume type.
        if(data._type == E.COSTUMETYPE.NONE)
        {
            _costumeOnOff.SetActive(false);
        }
        else
        {
            _costumeOnOff.SetActive(true);
        }

        // Passive slots are filled from the start: with two passives and three slots, slots 0 and
        // 1 show the passive's skill sprite and slot 2 is hidden; with no passives every slot is
        // hidden.
        if (data._passive.Count == 0)
        {
            for (int i = 0; i < _gunPassive.Count; i++)
            {
                _costumePassive[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int j = 0; j < _gunPassive.Count; j++)
            {
                if (j >= data._passive.Count)
                {
                    _costumePassive[j].gameObject.SetActive(false);
                }
                else
                {
                    _costumePassive[j].gameObject.SetActive(true);
                    // The sprite index comes from the passive data looked up by the stored passive
                    // key, not from the key itself.
                    _costumePassive[j].sprite = _sprite._skillOn[DataManager.Instance.GetPassiveData(data._passive[j])._index];
                }
            }
        }
    }
    
    //무기를 설정할 때마다 유저 정보 변경
    public void SetCurrentWeapon(WeaponData data)
    {
        // Besides the panel texts, this sets PassiveManager's hit-effect number and copies the
        // weapon icon into both the shop and in-game gun materials, so equipping a weapon here
        // changes how it is drawn outside the shop.
        _gunName.text = LocalTextData.GetLocalText(data._name, DataManager.Instance._languageKey);
        _gunDesc.text = data._damage.ToString() +" 伤害";
        _gunSprite.sprite = PassiveManager.Instance._sprite._userGunIcon[data._assetName];
        PassiveManager.Instance._weaponHitEffectNum = data._hitEffect;
        PassiveManager.Instance._gunMaterial.mainTexture = UtilFuncs.textureFromSprite(PassiveManager.Instance._sprite._userGunIcon[data._assetName]);
        PassiveManager.Instance._gunInGameMaterial.mainTexture = UtilFuncs.textureFromSprite(PassiveManager.Instance._sprite._userGunIcon[data._assetName]);
        
        // Same slot filling as the costume passives, using _gunPassive for the images.
        if (data._passive.Count == 0)
        {
            for (int i = 0; i < _gunPassive.Count; i++)
            {
                _gunPassive[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int j = 0; j < _gunPassive.Count; j++)
            {
                if (j >= data._passive.Count)
                {
                    _gunPassive[j].gameObject.SetActive(false);
                }
                else
                {
                    _gunPassive[j].gameObject.SetActive(true);
                    _gunPassive[j].sprite = _sprite._skillOn[DataManager.Instance.GetPassiveData(data._passive[j])._index];
                }
            }
        }
    }

    //스크롤바가 끝까지 내려갔을 때 오른쪽 화살표 안보임
    //스크롤바가 끝까지 올라갔을 때 왼쪽 화살표 안보임
    public void OnValueChanged(Vector2 position)
    {
        // position is the scroll view's normalized position; x above 0 shows the left arrow and x
        // below 1 shows the right one, so at 0 only the right arrow shows, at 1 only the left, and
        // both in between.
        if (position.x > 0)
        {
            _arrowLeft.SetActive(true);
        }
        else
        {
            _arrowLeft.SetActive(false);
        }
        if (position.x < 1)
        {
            _arrowRight.SetActive(true);
        }
        else
        {
            _arrowRight.SetActive(false);
        }
    }

    #region ANGEL SHOP FUNCTIONS
    /// <summary>
    /// Removes this screen from the active popup list, opens the angel shop, then hides the stats
    /// and weapon panels and the screen itself; the costume panel is left as it was.
    /// </summary>
    public void CloseShop()
    {
        PopupManager.Instance._currentActivePopUp.Remove(this.gameObject);
        ShowAngelShop();
        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        _gunShop.SetActive(false);
        _stats.SetActive(false);
        gameObject.SetActive(false);
    
    }

    /// <summary>
    /// Unsubscribes itself so the back key opens the angel shop only once, and through
    /// SetAciveDoubleFalse arms ActiveExitAngelShop as the next back-key action. cvs receives the
    /// buy choice and OnAngelShopCancel the cancel.
    /// </summary>
    public void ShowAngelShop()
    {
        PopupManager.Instance.ExistBackKeyDelegate -= ShowAngelShop;
        SetAciveDoubleFalse();
        PopupManager.Instance._angelShopPopUp.InitPopup(string.Empty, string.Empty, OnAngelShopCancel, cvs);
        PopupManager.Instance._angelShopPopUp.gameObject.SetActive(true);
        PopupManager.Instance._currentActivePopUp.Add(PopupManager.Instance._angelShopPopUp.gameObject);
    }

    /// <summary>
    /// Runs when a purchase or restore finishes: while the OKINAPP_0 confirmation is up the back
    /// key runs SetAciveDoubleFalse and the skip flag is cleared. Every button of that popup also
    /// runs SetAciveDoubleFalse, which hands the back key back to ActiveExitAngelShop.
    /// </summary>
    public void ActiveFonfirmShop()
    {
        PopupManager.Instance.ExistBackKeyDelegate -= ActiveExitAngelShop;
        PopupManager.Instance.ExistBackKeyDelegate += SetAciveDoubleFalse;
        PopupManager.Instance._existBackKeySkipActiveFalseState = false;
        CallbackDelegate okinAppCallback = new CallbackDelegate((value2) =>
        {
            SetAciveDoubleFalse();
        });

        CallbackDelegate noInAppCallback = okinAppCallback;
        CallbackDelegate yesInAppCallback = okinAppCallback;

        PopupManager.Instance.ActivePopup("OKINAPP_0", noInAppCallback, null, yesInAppCallback);
    }

    /// <summary>
    /// Shows the AngelQuit_0 confirmation and swaps the back-key handler to SetAciveDoubleFalse
    /// while it is open.
    /// </summary>
    public void ActiveExitAngelShop()
    {
        PopupManager.Instance.ExistBackKeyDelegate -= ActiveExitAngelShop;
        PopupManager.Instance.ExistBackKeyDelegate += SetAciveDoubleFalse;
        // okAngelCallback detaches both back-key handlers and resets the skip and default-state
        // flags before the three SetActiveFalse calls.
        CallbackDelegate okAngelCallback = new CallbackDelegate((value2) =>
        {
            PopupManager.Instance.ExistBackKeyDelegate -= SetAciveDoubleFalse;
            PopupManager.Instance.ExistBackKeyDelegate -= ActiveExitAngelShop;
            PopupManager.Instance._existBackKeySkipActiveFalseState = false;
            PopupManager.Instance._backKeyDefaultState = false;
            PopupManager.Instance.SetActiveFalse(false);
            PopupManager.Instance.SetActiveFalse(false);
            PopupManager.Instance.SetActiveFalse(false);
        });

        // yesAngelCallback keeps the angel shop open and re-arms ActiveExitAngelShop for the next
        // back press.
        CallbackDelegate yesAngelCallback = new CallbackDelegate((value2) =>
        {
            PopupManager.Instance.ExistBackKeyDelegate -= SetAciveDoubleFalse;
            PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
            PopupManager.Instance._existBackKeySkipActiveFalseState = true;
        });
        PopupManager.Instance.ActivePopup("AngelQuit_0", okAngelCallback, null, yesAngelCallback);
    }

    /// <summary>
    /// Makes ActiveExitAngelShop the back-key action and sets the skip flag. Because += does not
    /// check for duplicates, calling this twice without an intervening removal subscribes
    /// ActiveExitAngelShop twice.
    /// </summary>
    public void SetAciveDoubleFalse()
    {
        
        PopupManager.Instance.ExistBackKeyDelegate -= SetAciveDoubleFalse;
        PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
        PopupManager.Instance._existBackKeySkipActiveFalseState = true;
    }

    /// <summary>
    /// Opens the confirmation first, then fills its text with a shared header line plus the line
    /// for the package; an unrecognized SKU leaves the description empty. The angel shop popup is
    /// marked sold out in every case.
    /// </summary>
    public void Purchased(string SKU)
    {
        ActiveFonfirmShop();
        string desc = string.Empty;

        if (SKU == "package_wep")
        {
            desc = string.Format(LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_DESC", DataManager.Instance._languageKey) + "\n" + LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_ITEM1", DataManager.Instance._languageKey));
            
        }
        else if (SKU == "package_wing")
        {
            desc = string.Format(LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_DESC", DataManager.Instance._languageKey) + "\n" + LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_ITEM2", DataManager.Instance._languageKey));

        }
        else if (SKU == "package_bless")
        {
           desc = string.Format(LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_DESC", DataManager.Instance._languageKey) + "\n" + LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_ITEM3", DataManager.Instance._languageKey));

        }
        PopupManager.Instance._angelShopPopUp.SetSoldOut();
        PopupManager.Instance._angelShopConfirmPopup._desc.text = desc;
    }

    /// <summary>
    /// Mirrors Purchased with the restore header line and also replaces the confirmation title with
    /// the restore title.
    /// </summary>
    public void Restored(string SKU)
    {
        ActiveFonfirmShop();
        string desc = string.Empty;

        if (SKU == "package_wep")
        {
            desc = string.Format(LocalTextData.GetLocalText("TEXT_OPTION_RESTORE_DSEC", DataManager.Instance._languageKey) + "\n" + LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_ITEM1", DataManager.Instance._languageKey));

        }
        else if (SKU == "package_wing")
        {
            desc = string.Format(LocalTextData.GetLocalText("TEXT_OPTION_RESTORE_DSEC", DataManager.Instance._languageKey) + "\n" + LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_ITEM2", DataManager.Instance._languageKey));

        }
        else if (SKU == "package_bless")
        {
            desc = string.Format(LocalTextData.GetLocalText("TEXT_OPTION_RESTORE_DSEC", DataManager.Instance._languageKey) + "\n" + LocalTextData.GetLocalText("TEXT_PKG_ITEM_GIVEN_ITEM3", DataManager.Instance._languageKey));

        }

        PopupManager.Instance._angelShopPopUp.SetSoldOut();
        PopupManager.Instance._angelShopConfirmPopup._desc.text = desc;
        PopupManager.Instance._angelShopConfirmPopup._title.text = LocalTextData.GetLocalText("TEXT_OPTION_RESTORE", DataManager.Instance._languageKey);
    }

    /// <summary>
    /// Buy handler for the angel shop: value 0 is the weapon package, 1 the wing package, 2 the
    /// bless package, and any other value starts nothing. ActiveExitAngelShop is unsubscribed
    /// first, so the back key no longer runs it while a purchase is pending.
    /// </summary>
    void cvs(object value)
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        PopupManager.Instance.ExistBackKeyDelegate -= ActiveExitAngelShop;
        if (Convert.ToInt64(value) == 0)
        {
            // Debug.isDebugBuild is true in the editor and development builds; there the package
            // is granted at once without contacting the store and the method returns.
            if (Debug.isDebugBuild)
            {
                DataManager.Instance._coin += 3000;
                DataManager.Instance.SetItemData(DataManager.Instance._inAppWeaponData["package_wep"].index, false);
                PlayerPrefs.SetInt("package_wep", 1);
                DataManager.Instance.PlayerEquipID = DataManager.Instance._inAppWeaponData["package_wep"].index;
                Purchased("package_wep");
                return;
            }
            Debug.Log("WEP");
            // The store response decides the outcome: -1005 re-arms ActiveExitAngelShop and grants
            // nothing, 0 grants and shows Purchased, 7 grants and shows Restored, and any other
            // value grants nothing and leaves the back-key handler detached.
            System.Action<TalbeMex.IAPManager.PurchaseResult> callback = (result) =>
            {
                int num = result.result.response;
                if (num == -1005)
                {
                    PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
                    return;
                }
                if (num == 0)
                {
                    // A grant adds 3000 coins, unlocks the package weapon, records the SKU in
                    // PlayerPrefs, equips it and selects its row, so the package's weapon index
                    // must lie within _weaponList.
                    DataManager.Instance._coin += 3000;
                    DataManager.Instance.SetItemData(DataManager.Instance._inAppWeaponData["package_wep"].index, false);
                    PlayerPrefs.SetInt("package_wep", 1);
                    DataManager.Instance.PlayerEquipID = DataManager.Instance._inAppWeaponData["package_wep"].index;
                    _weaponList[DataManager.Instance.PlayerEquipID].OnItemSelectToEquip();
                    Purchased("package_wep");
                }
                else if (num == 7)
                {
                    DataManager.Instance._coin += 3000;
                    DataManager.Instance.SetItemData(DataManager.Instance._inAppWeaponData["package_wep"].index, false);
                    PlayerPrefs.SetInt("package_wep", 1);
                    DataManager.Instance.PlayerEquipID = DataManager.Instance._inAppWeaponData["package_wep"].index;
                    _weaponList[DataManager.Instance.PlayerEquipID].OnItemSelectToEquip();
                    Restored("package_wep");
                }
            };
            TalbeMex.IAPManager.Purchase("package_wep", callback);

        }

        // The bless grant adds 10000 coins and turns on the double state both through
        // SetDoubleState and the _DoubleState field.
        if (Convert.ToInt64(value) == 2)
        {
            if (Debug.isDebugBuild)
            {
                DataManager.Instance._coin += 10000;
                DataManager.Instance.SetDoubleState(true);
                DataManager.Instance._DoubleState = true;
                PlayerPrefs.SetInt("package_bless", 1);
                Purchased("package_bless");
                gameObject.SetActive(true);
                return;
            }
            System.Action<TalbeMex.IAPManager.PurchaseResult> callback = (result) =>
            {
                int num = result.result.response;
                if (num == -1005)
                {
                    PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
                    return;
                }
                if (num == 0)
                {
                    DataManager.Instance._coin += 10000;
                    DataManager.Instance.SetDoubleState(true);
                    DataManager.Instance._DoubleState = true;
                    PlayerPrefs.SetInt("package_bless", 1);
                    Purchased("package_bless");
                }
                // A separate if rather than else-if; it behaves the same since a response cannot
                // be both 0 and 7.
                if (num == 7)
                {
                    DataManager.Instance._coin += 10000;
                    DataManager.Instance.SetDoubleState(true);
                    DataManager.Instance._DoubleState = true;
                    PlayerPrefs.SetInt("package_bless", 1);
                    Restored("package_bless");
                }
            };
            TalbeMex.IAPManager.Purchase("package_bless", callback);

        }
        // The wing grant adds 5000 coins and unlocks and equips the package costume; the debug
        // path applies it through PassiveManager.SetCostumeData, the store path through the
        // costume row's OnItemSelectToEquip.
        if (Convert.ToInt64(value) == 1)
        {
            Debug.Log("WING");
            if (Debug.isDebugBuild)
            {
                DataManager.Instance._coin += 5000;
                DataManager.Instance.SetCostumeData(DataManager.Instance._inAppWeaponData["package_wing"].index, false);
                PlayerPrefs.SetInt("package_wing", 1);
                DataManager.Instance.PlayerCostumeID = DataManager.Instance._inAppWeaponData["package_wing"].index;
                PassiveManager.Instance.SetCostumeData(DataManager.Instance.PlayerCostumeID);
                Purchased("package_wing");
                return;
            }
            System.Action<TalbeMex.IAPManager.PurchaseResult> callback = (result) =>
            {
                int num = result.result.response;
                if (num == -1005)
                {
                    PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
                    return;
                }
                if (num == 0)
                {
                    DataManager.Instance._coin += 5000;
                    DataManager.Instance.SetCostumeData(DataManager.Instance._inAppWeaponData["package_wing"].index, false);
                    PlayerPrefs.SetInt("package_wing", 1);
                    DataManager.Instance.PlayerCostumeID = DataManager.Instance._inAppWeaponData["package_wing"].index;
                    _costumeList[DataManager.Instance.PlayerCostumeID].OnItemSelectToEquip();
                    Purchased("package_wing");
                }
                else if (num == 7)
                {
                    DataManager.Instance._coin += 5000;
                    DataManager.Instance.SetCostumeData(DataManager.Instance._inAppWeaponData["package_wing"].index, false);
                    PlayerPrefs.SetInt("package_wing", 1);
                    DataManager.Instance.PlayerCostumeID = DataManager.Instance._inAppWeaponData["package_wing"].index;
                    _costumeList[DataManager.Instance.PlayerCostumeID].OnItemSelectToEquip();
                    Restored("package_wing");
                }
            };
            TalbeMex.IAPManager.Purchase("package_wing", callback);
        }
    }
       
    /// <summary>
    /// Does nothing while the exit confirmation is already showing, so repeated cancels open only
    /// one; otherwise it opens it and clears the skip flag afterwards.
    /// </summary>
    void OnAngelShopCancel(object value)
    {
        if (PopupManager.Instance._exitAngelShopPopUp.gameObject.activeInHierarchy)
            return;
        ActiveExitAngelShop();
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        PopupManager.Instance._existBackKeySkipActiveFalseState = false;
    
    }

    #endregion
}
