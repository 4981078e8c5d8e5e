/*
 * Drives the in-game HUD and the tutorial overlay. Start subscribes to coin and achievement events
 * and OnDestroy removes the same handlers, keeping the coin label and the shop and achievement
 * badges current. Gameplay code calls the public methods to show skill bullets, damage numbers,
 * skip-mode effects, stage banners and dialogue, and most of these finish through timed
 * coroutines. The tutorial is a step counter, _tutorialSeq, that SetTutorialOff and
 * AddTutorialCounterCount advance. Which buttons stand above the tutorial background is decided by
 * switching canvas sorting layers between "TopUI" and "UI", using the canvases cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Bit flags read by TutorialBtnBlockOn and combined by value: 3 is attack plus shield, 5 is
    /// attack plus skill, 6 is shield plus skill, and ETUTOBLOCK_ALL (7) sets all three.
    /// </summary>
    private const int ETUTOBLOCK_ATTACK = 1;
    private const int ETUTOBLOCK_SHIELD = 2;
    private const int ETUTOBLOCK_SKILL = 4;
    private const int ETUTOBLOCK_ALL = 7;

    public SkillGaugeController _skillGaugeController;
    /// <summary>
    /// Skill bullet slot icons indexed from 0. DisplaySkillGauge hides slots at or above the loaded
    /// count, and EventSKillOn shows a slot again. _bulletEffectCount is read with the same index.
    /// </summary>
    public GameObject[] _bulletCount;
    public GameObject[] _bulletEffectCount;

    public GameObject _upgradeController;
    public ShopController _upgrade;

    public AchievemantController _achievement;

    public GameResultManager _resultMgr;
    public GamePauseManager _pauseMgr;
    public TextBoxManager _textBoxMgr;
    public DisplayDamageManager _displayDmgMgr;

    public Animator _skillBtnAnim;
    public Image _skillDisableBtnImg;
    public Image _skillableBtnImg;
    public Image _skillDisableBulletImg;

    public DamagedScreenEffect _dsEffect;
    public GameObject _gaugeWarning;

    public Image _skipEffectBG;
    public ParticleSystem _skipPlayerParticle;
    public ParticleSystem _skipPlayerParticleBack;
    public GameObject[] _skipAttackObj;
    public GameObject[] _skipAttackObjSmall;

    public ParticleSystem _attackBtnEffect;
    public ParticleSystem _attackBtnEffect1;
    public GameObject _attackBtnCircle;

    public ParticleSystem _attackEffectTutorial;
    public GameObject _attackBtnCircleTutorial;
    public SkipMinimapController _skipController;

    public Text _displayCoin;
    public Animator _coinAnim;



    /// <summary>
    /// Successful counters during the tutorial's counter step. The third one ends that step in
    /// AddTutorialCounterCount.
    /// </summary>
    private int _tutorialCounterCount = 0;

    public Canvas _tutorialAttackBtnBlock;
    public Canvas _tutorialShieldBtnBlock;
    public Canvas _tutorialSkillBtnBlock;
    public Text[] _tutorialText;
    public GameObject _tutorialBG;
    public GameObject[] _tutorialArrow;
    public Text _tutorialSkillBulletCount;
    public Animator _tutorialSkillBulletCountAnim;
    public GameObject _tutorialSheildBtn;
    public GameObject _tutorialAttackBtn;
    public GameObject _tutorialSkillBtn;
    public GameObject _tutorialSkillBulletBtn;
    public Text _tutorialEndText;
    public RectTransform _tutorialEndTextImg;

    /// <summary>
    /// Canvases of the tutorial-highlighted buttons, cached in Awake. OnAttackBtnOn reads the
    /// attack canvas layer to choose between tutorial and normal press effects.
    /// </summary>
    private Canvas _attackBtnCanvas;
    private Canvas _shieldBtnCanvas;
    private Canvas _skillBtnCanvas;
    private Canvas _skillBulletCanvas;
    /// <summary>
    /// Starts at -1 and is set to 0 by TutorialStart. SetTutorialOff moves it through 1 to 4 and
    /// the third counter moves it past 4. Methods gate on it with checks such as == 3, &gt; 2 and
    /// &gt; 3.
    /// </summary>
    public int _tutorialSeq = -1;


    public GameObject _tutorialOKEffect;
    public Text _tutorialDialogue;
    public Animator _tutorialDialogueAnim;
    public GameObject _tutorialDialogueObject;
    public Image _tutorialShieldTiming;
    public Image _tutorialShiledTimingJust;

    public GameObject _stageChangeWall;
    public GameObject _showNoti;
    public GameObject _showNotiWeapon;
    public GameObject _showNotiOnWeapon;
    public GameObject _showNotiStats;
    public GameObject _showNotiOnStats;
    public GameObject _showNotiCostume;
    public GameObject _showNotiOnCostume;
    public GameObject _showNotiDAchive;
    public GameObject _showNotiOnAchieve;
    public GameObject _showNotiOnDAchieve;
    public GameObject _showNotiAchieve;
    public Image _displayStageNameBG;
    public Image _displayStageNameImg;
    public Text _displayStageNameName;
    public Text _displayStageNameSub;
    public Sprite[] _displayStageImgs;
    public GameObject _dialoguePlayer;
    public Text _dialoguePlayerText;
    public GameObject _dialogueBoss;
    public Text _dialogueBossText;
    public GameObject _blackBG;
    public Image _whiteBG;
    public GameObject _scoreObject;

    /// <summary>
    /// Ring-buffer positions into _skipAttackObj and _skipAttackObjSmall. Each wraps to 0 once it
    /// reaches its array length.
    /// </summary>
    private int _skipattackeffectOrder = 0;
    private int _skipattackeffectOrder1 = 0;
    /// <summary>
    /// Set on the first press so the normal attack particles burst once per hold. OnAttackBtnOff
    /// clears it.
    /// </summary>
    private bool isAttack = false;

    /// <summary>
    /// Removes exactly the four handlers added in Start, so the static GameManager event and the
    /// DataManager singleton stop calling into this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        GameManager.OnCoinChanged -= DisplayCoin;
        DataManager.Instance.eventOnCoinChangeValue -= ShowNoti;
        _achievement.OnAchieveShowNotiDelegate -= CheckAchieve;
        _achievement.OnCheckDailyAchieveDelegate -= CheckDAchieve;
    }

    private void Awake()
    {
        // Each tutorial button object must carry a Canvas. These are read in Awake, so they are
        // ready before any tutorial method switches layers.
        _attackBtnCanvas = _tutorialAttackBtn.gameObject.GetComponent<Canvas>();
        _shieldBtnCanvas = _tutorialSheildBtn.gameObject.GetComponent<Canvas>();
        _skillBtnCanvas = _tutorialSkillBtn.gameObject.GetComponent<Canvas>();
        _skillBulletCanvas = _tutorialSkillBulletBtn.gameObject.GetComponent<Canvas>();
    }

    private void Start()
    {
        // Each handler is added once per Start. A second subscription without a matching removal
        // would make every coin change or achievement check call it twice.
        GameManager.OnCoinChanged += DisplayCoin;
        DataManager.Instance.eventOnCoinChangeValue += ShowNoti;
        _achievement.OnAchieveShowNotiDelegate += CheckAchieve;
        _achievement.OnCheckDailyAchieveDelegate += CheckDAchieve;

        // Scans costume entries from index 1 up to Count-2. For a non-package entry that
        // GetCostumeData accepts, an affordable price turns both costume badges on and stops the
        // scan, while an unaffordable one turns them off. If nothing affordable is found, the last
        // qualifying entry leaves them off. Example: with Count 5, only indices 1, 2 and 3 are
        // checked.
        for (int i = 1; i < DataManager.Instance._costumeData.Count - 1; i++)
        {
            if (DataManager.Instance._costumeData[i]._type != E.COSTUMETYPE.PACKAGE)
                if (DataManager.Instance.GetCostumeData(i))
                    if (DataManager.Instance._costumeData[i]._unlockPrice <= DataManager.Instance._aCoin)
                    {
                        _showNotiOnCostume.SetActive(true);
                        _showNotiCostume.SetActive(true);
                        break;
                    }
                    else
                    {
                        _showNotiOnCostume.SetActive(false);
                        _showNotiCostume.SetActive(false);
                    }
        }
        // Shows the current coin total and plays the ScoreUp animation once at startup.
        DisplayCoin();
        _tutorialEndText.GetComponent<Text>().text = "立刻点击";
        // Each Find returns null if that child path is missing, so the chained GetComponent call
        // would then throw.
        transform.Find("TutorialObjects").Find("TutorialAttackArrow").Find("Text").GetComponent<Text>().text = "点击并按住";
        transform.Find("TutorialObjects").Find("TutorialShieldArrow").Find("Text (1)").GetComponent<Text>().text = "按住";
        transform.Find("TutorialObjects").Find("TutorialShieldText").Find("Text (1)").GetComponent<Text>().text = "立刻点击";
        transform.Find("TutorialObjects").Find("TutorialLighting").Find("Text").GetComponent<Text>().text = "太棒了";
    }

    /// <summary>
    /// Runs on every coin change. It mirrors the weapon and stats notice flags onto their badge
    /// pairs, refreshes weapon dimming in the shop, and repeats the costume scan. Unlike Start, a
    /// package entry that GetCostumeData accepts turns the costume badges off without ending the
    /// loop, so a later affordable costume can still turn them back on.
    /// </summary>
    public void ShowNoti()
    {
        if (DataManager.Instance._GunNotiState)
        {
            _showNotiWeapon.SetActive(true);
            _showNotiOnWeapon.SetActive(true);
        }
        else
        {
            _showNotiWeapon.SetActive(false);
            _showNotiOnWeapon.SetActive(false);
        }

            if (DataManager.Instance._StatsNotiState)
        {
            _showNotiStats.SetActive(true);
            _showNotiOnStats.SetActive(true);
        }

        else
        {
            _showNotiStats.SetActive(false);
            _showNotiOnStats.SetActive(false);
        }
            _upgrade.SetWeaponDeem();

        for (int i = 1; i < DataManager.Instance._costumeData.Count - 1; i++)
        {
            // Logs price and coin for every entry on every coin change.
            Debug.Log(DataManager.Instance._costumeData[i]._unlockPrice + "     " + DataManager.Instance._aCoin);
            if (DataManager.Instance.GetCostumeData(i))
            {
                if (DataManager.Instance._costumeData[i]._type == E.COSTUMETYPE.PACKAGE)
                {
                    _showNotiOnCostume.SetActive(false);
                    _showNotiCostume.SetActive(false);
                }
                else
                {
                    if (DataManager.Instance._costumeData[i]._unlockPrice <= DataManager.Instance._aCoin)
                    {
                        _showNotiOnCostume.SetActive(true);
                        _showNotiCostume.SetActive(true);
                        break;
                    }
                    else
                    {
                        _showNotiOnCostume.SetActive(false);
                        _showNotiCostume.SetActive(false);
                    }
                }
            }
        }
    }

    public void DisplayCoin()
    {
        // The format string only turns the integer into text, with no separators.
        _displayCoin.text = string.Format("{0}", GameManager.Instance._currentCoin);
        _coinAnim.Play("ScoreUp");
    }

    /// <summary>
    /// The same flag drives the achievement badge and its second indicator.
    /// </summary>
    public void CheckAchieve(bool state)
    {
            _showNoti.SetActive(state);
            _showNotiOnAchieve.SetActive(state);
    }

    public void CheckDAchieve(bool state)
    {
        _showNotiDAchive.SetActive(state);
        _showNotiOnDAchieve.SetActive(state);
    }

    /// <summary>
    /// Refreshes the skill bullet row and button for a new loaded count.
    /// </summary>
    public void DisplaySkillGauge(int count, int reloadCount)
    {
        // Only hides slots. Slots below count keep whatever state they had and are shown again
        // through EventSKillOn. Example: 5 slots and count 2 hide slots 2, 3 and 4 and leave 0 and
        // 1 untouched.
        for (int i = 0; i < _bulletCount.Length; i++)
            if (i >= count)
                _bulletCount[i].SetActive(false);

        // With no bullets loaded, the disabled button and bullet images replace the usable button
        // image.
        if (count == 0)
        {
            _skillDisableBtnImg.gameObject.SetActive(true);
            _skillDisableBulletImg.gameObject.SetActive(true);
            _skillableBtnImg.gameObject.SetActive(false);
        }
        else
        {
            _skillDisableBtnImg.gameObject.SetActive(false);
            _skillDisableBulletImg.gameObject.SetActive(false);
            _skillableBtnImg.gameObject.SetActive(true);
        }

        _skillGaugeController.SkillOn(count, reloadCount);
    }

    /// <summary>
    /// Plays the glow for the newest loaded bullet only while its icon slot is still hidden.
    /// Example: count 3 checks _bulletCount[2] and, if it is inactive, enables
    /// _bulletEffectCount[2]. A count of 0, or one above the effect array length, does nothing.
    /// </summary>
    public void DisplayLoadedSkillBullet()
    {
        int count = GameManager.Instance.GetSkillLoadedCount();

        if (count <= _bulletEffectCount.Length)
           if( count >= 1)
                if (!_bulletCount[count - 1].activeSelf)
                    _bulletEffectCount[count - 1].SetActive(true);
    }


    public void SkipEffectBGOffDirect()
    {
        _skipEffectBG.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the skip-mode background with a one-second fade.
    /// </summary>
    public void SkipEffectBGActive(bool flag)
    {
        if (flag)
        {
            // The fade-out's deactivation coroutine was started by name, so it is stopped by name.
            // Otherwise a pending SkipEffectBGOff could switch the background off right after it
            // is shown again.
            StopCoroutine("SkipEffectBGOff");
            _skipEffectBG.gameObject.SetActive(flag);
            StartCoroutine(UtilFuncs.ImageFadeTo(_skipEffectBG, 1f, 1f));
            _skipPlayerParticle.gameObject.SetActive(true);
        }
        else
        {
            // Fades alpha to 0 over 1 second, and SkipEffectBGOff deactivates the object after the
            // same second.
            StartCoroutine(UtilFuncs.ImageFadeTo(_skipEffectBG, 0f, 1f));
            StartCoroutine("SkipEffectBGOff");
            _skipPlayerParticle.gameObject.SetActive(false);
        }   
    }

    private IEnumerator SkipEffectBGOff()
    {
        yield return new WaitForSeconds(1f);
        _skipEffectBG.gameObject.SetActive(false);
    }

    public void SkipAttackEffect()
    {
        // Deactivating before moving and reactivating makes the pooled object go through enable
        // again at its new spot, even if it was still showing.
        _skipAttackObj[_skipattackeffectOrder].SetActive(false);
        // x is drawn from -4.5 to 0 and y lands between -2 and 0.5, with z kept. Example with 3
        // objects: calls use slots 0, 1, 2, then 0 again.
        _skipAttackObj[_skipattackeffectOrder].transform.position = new Vector3(
            UnityEngine.Random.Range(-4.5f, 0f), 
            UnityEngine.Random.Range(0.5f, -2f), 
            _skipAttackObj[_skipattackeffectOrder].transform.position.z);
        _skipAttackObj[_skipattackeffectOrder++].SetActive(true);

        if (_skipattackeffectOrder >= _skipAttackObj.Length)
            _skipattackeffectOrder = 0;
    }

    public void SkipAttackEffectSmall()
    {
        _skipAttackObjSmall[_skipattackeffectOrder1].SetActive(false);
        _skipAttackObjSmall[_skipattackeffectOrder1].transform.position = new Vector3(
            UnityEngine.Random.Range(-4.5f, 0f),
            UnityEngine.Random.Range(0.5f, -2f),
            _skipAttackObjSmall[_skipattackeffectOrder1].transform.position.z);
        _skipAttackObjSmall[_skipattackeffectOrder1++].SetActive(true);

        if (_skipattackeffectOrder1 >= _skipAttackObjSmall.Length)
            _skipattackeffectOrder1 = 0;
    }

    /// <summary>
    /// Shows a slot only if its index is at least the loaded count minus one. Example: with 3
    /// loaded, index 2 or higher is shown and index 1 is ignored.
    /// </summary>
    public void EventSKillOn(int index)
    {
        if(index >= GameManager.Instance.GetSkillLoadedCount() - 1)
            _bulletCount[index].SetActive(true);
    }

    public void InitSkillGauge(int count)
    {
        _skillGaugeController.InitGauge(count);
    }

    /// <summary>
    /// Shows a random line of talk category key in the text box.
    /// </summary>
    public void LoadTextBox(int key)
    {
        // Any key except 1 restarts the 8-second PlayerTalk timer, which then shows a key-1 line.
        // Because key 1 does not restart the timer, that line follows each other line once instead
        // of looping.
        if (key != 1)
        {
            StopCoroutine("PlayerTalk");
            StartCoroutine("PlayerTalk");
        }
        // The integer Random.Range excludes its maximum, so keys 0, 1 and 3 pick 0–2, key 2 picks
        // 0–1, and key 4 picks 0–4. Other keys use index 0. _talkData[key] must hold at least that
        // many lines.
        int index = 0;
        switch (key)
        {
            case 0:
                index = UnityEngine.Random.Range(0, 3);
                break;
            case 1:
                index = UnityEngine.Random.Range(0, 3);
                break;
            case 2:
                index = UnityEngine.Random.Range(0, 2);
                break;
            case 3:
                index = UnityEngine.Random.Range(0, 3);
                break;
            case 4:
                index = UnityEngine.Random.Range(0, 5);
                break;
        }
        _textBoxMgr.gameObject.SetActive(true);
        _textBoxMgr.InitTextBox(DataManager.Instance._talkData[key][index]);
    }

    /// <summary>
    /// Waits 8 seconds of scaled time, so a zero time scale holds it.
    /// </summary>
    private IEnumerator PlayerTalk()
    {
        yield return new WaitForSeconds(8f);

        LoadTextBox(1);
    }

    public void OnAchievementOpen()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _achievement.gameObject.SetActive(true);
    }

    public void OnAchievementClose()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        _achievement.gameObject.SetActive(false);
    }

    /// <summary>
    /// The three shop openers differ only in which tutorial notice they hide and which E.SHOP mode
    /// they set. The stats shop checks the weapon notice, while the costume and gun shops check the
    /// shop notice.
    /// </summary>
    public void OnUpgradeStatsShopOpen()
    {
        if(_resultMgr._tutorialWeaponNotice.activeSelf)
            _resultMgr._tutorialWeaponNotice.SetActive(false);

        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgrade.gameObject.SetActive(true);
        _upgrade._upgrade = E.SHOP.STATS;
    }

    public void OnUpgradeCostumeShopOpen()
    {
        if(_resultMgr._tutorialShopNotice.activeSelf)
            _resultMgr._tutorialShopNotice.SetActive(false);

        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgrade.gameObject.SetActive(true);
        _upgrade._upgrade = E.SHOP.COSTUME;
    }

    public void OnUpgradeGunShopOpen()
    {
        if(_resultMgr._tutorialShopNotice.activeSelf)
            _resultMgr._tutorialShopNotice.SetActive(false);

        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgrade.gameObject.SetActive(true);
        _upgrade._upgrade = E.SHOP.GUN;
    }

    public void OnShopClose()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
    }

    /// <summary>
    /// Resets the camera immediately and defers showing the result panel.
    /// </summary>
    public void ShowResult(int score, int coin, bool coinAd = false)
    {
        GameManager.Instance.CameraPosSetOrigin();
        StartCoroutine(ShowResultDelay(score, coin, coinAd));
    }

    IEnumerator ShowResultDelay(int score, int coin, bool coinAd = false)
    {
        // Waits 0.1 seconds of scaled time before activating the result panel.
        yield return new WaitForSeconds(0.1f);

        _resultMgr.gameObject.SetActive(true);
        // Gives the newly activated panel until the end of the frame before DisplayResult fills in
        // score and coins.
        yield return new WaitForEndOfFrame();
        _resultMgr.DisplayResult(score, coin, coinAd);
    }

    public bool IsGameResultActive()
    {
        return _resultMgr.gameObject.activeSelf;
    }

    /// <summary>
    /// This overload toggles the pause panel, not the result panel.
    /// </summary>
    public void ShowResult(bool flag)
    {
        _pauseMgr.gameObject.SetActive(flag);
    }

    public void DamagedScreenEffect()
    {
        _dsEffect.Damaged();
    }

    public void GaugeWarning(bool flag)
    {
        _gaugeWarning.SetActive(flag);
    }

    public void OpenUpgrade(bool flag)
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgradeController.SetActive(flag);
    }

    public void DisplayDmg(int damage, bool playerDamage, Vector2 pos, bool isCritical = false)
    {
        _displayDmgMgr.DisplayDmg(damage, playerDamage, pos, isCritical);
    }

    public void DisplayBlock(Vector2 pos)
    {
        _displayDmgMgr.DisplayBlock(pos);
    }

    public void DisplayMiss(Vector2 pos)
    {
        _displayDmgMgr.DisplayMiss(pos);
    }

    public void OnAttackBtnOn()
    {
        // The attack canvas sits on "TopUI" only between TutorialAttackEventOn and TSkillOn.
        // During that window every press plays the tutorial effect.
        if (_attackBtnCanvas.sortingLayerName.CompareTo("TopUI") == 0)
        {
            _attackEffectTutorial.Play();
            _attackBtnCircleTutorial.SetActive(true);
        }
        else if(!isAttack)
        {
            // Outside the tutorial window, the isAttack flag limits this burst of 1 and 3
            // particles to the first call until OnAttackBtnOff resets it.
            _attackBtnEffect.Emit(1);
            _attackBtnEffect1.Emit(3);
            _attackBtnCircle.SetActive(true);
            isAttack = true;
        }
    }

    /// <summary>
    /// Clears the press flag so the next OnAttackBtnOn can burst again, and hides both press
    /// circles.
    /// </summary>
    public void OnAttackBtnOff()
    {
        isAttack = false;
        _attackBtnCircle.SetActive(false);

        if (_attackBtnCircleTutorial.activeSelf)
            _attackBtnCircleTutorial.SetActive(false);
    }

    public void ActiveSkip(CallbackDelegate callback)
    {
        _skipController.gameObject.SetActive(true);
        _skipController.Init(callback);
    }

    /// <summary>
    /// These two coroutines re-enter the attack or shield step 2 seconds (scaled) after being
    /// started.
    /// </summary>
    private IEnumerator TutorailAttackGo()
    {
        yield return new WaitForSeconds(2f);

        TutorialAttackEventOn();
    }

    private IEnumerator TutorailShieldGo()
    {
        yield return new WaitForSeconds(2f);

        TutorialSheildEventOn();

    }



    /// <summary>
    /// Activates the dialogue box on first use and sets its text from the local text table for the
    /// current language.
    /// </summary>
    public void ShowTutorialDialogue(string key, bool _isNotice = false)
    {
        if (!_tutorialDialogueObject.activeSelf)
        {
            _tutorialDialogueObject.SetActive(true);
            _tutorialDialogue.gameObject.SetActive(true);
        }

        _tutorialDialogue.text = LocalTextData.GetLocalText(key, DataManager.Instance._languageKey);
        
        // Playing on layer -1 from normalized time 0 restarts the animation even if the same state
        // is already playing.
        if(_isNotice)
            _tutorialDialogueAnim.Play("Notice", -1, 0f);
        else
            _tutorialDialogueAnim.Play("Start", -1, 0f);
    }

    /// <summary>
    /// Hides all three block canvases, then applies value 3: attack and shield blocks go to "TopUI"
    /// and skill to "UI". The layers take effect whenever the canvases are shown again.
    /// </summary>
    public void TutorialBtnBlockDisable()
    {
        _tutorialAttackBtnBlock.gameObject.SetActive(false);
        _tutorialShieldBtnBlock.gameObject.SetActive(false);
        _tutorialSkillBtnBlock.gameObject.SetActive(false);

        TutorialBtnBlockOn(3);
    }

    /// <summary>
    /// A set bit puts that block canvas on "TopUI" and a clear bit puts it on "UI". Example: 6
    /// leaves attack on "UI" and raises shield and skill.
    /// </summary>
    public void TutorialBtnBlockOn(int value)
    {
        //value - 1 : attack, 2: shield, 4: skill
        if ((value & ETUTOBLOCK_ATTACK) == ETUTOBLOCK_ATTACK)
            _tutorialAttackBtnBlock.sortingLayerName = "TopUI";
        else
            _tutorialAttackBtnBlock.sortingLayerName = "UI";

        if ((value & ETUTOBLOCK_SHIELD) == ETUTOBLOCK_SHIELD)
            _tutorialShieldBtnBlock.sortingLayerName = "TopUI";
        else
            _tutorialShieldBtnBlock.sortingLayerName = "UI";

        if ((value & ETUTOBLOCK_SKILL) == ETUTOBLOCK_SKILL)
            _tutorialSkillBtnBlock.sortingLayerName = "TopUI";
        else
            _tutorialSkillBtnBlock.sortingLayerName = "UI";
    }

    /// <summary>
    /// Raises the attack button first and then marks step 0, the step that SetTutorialOff(0)
    /// expects.
    /// </summary>
    public void TutorialStart()
    {
        _tutorialOKEffect.SetActive(false);
        TutorialAttackEventOn();
        _tutorialSeq = 0;
    }

    /// <summary>
    /// Each case acts only when order equals the current step, so repeated or out-of-order calls
    /// are ignored and each accepted call advances one step. Example: at step 1, SetTutorialOff(0)
    /// does nothing and SetTutorialOff(1) ends the skill step, shows the OK effect and moves to
    /// step 2.
    /// </summary>
    public void SetTutorialOff(int order)
    {
        switch (order)
        {
            case 0:
                if (_tutorialSeq == 0)
                {
                    TutorialAttackEventOff();
                    _tutorialSeq++;
                }
                break;

            case 1:
                if (_tutorialSeq == 1)
                {
                    TutorialSkillEventOff();
                    TutorialOKEffect();
                    _tutorialSeq++;
                }
                break;

            case 2:
                if (_tutorialSeq == 2)
                {
                    GameManager.Instance.TutorialEnemyAttack();
                    TutorialSheildEventOff();
                    _tutorialSeq++;
                }
                break;
            case 3:
                if (_tutorialSeq == 3)
                {
                    TutorialOKEffect();
                    StartCoroutine("EnemyPreAttackForCounter");
                    _tutorialSeq++;
                }
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Waits until the OK effect hides, which is about 3 seconds after TutorialOKEffect, then waits
    /// 3 more seconds before the enemy pre-attack.
    /// </summary>
    private IEnumerator EnemyPreAttackForCounter()
    {
        yield return StartCoroutine("IsTutorialOkEnd");
        yield return new WaitForSeconds(3f);
        GameManager.Instance.TutorialAutoPreAttackForCounter();
    }

    /// <summary>
    /// Tells GameManager to advance its own tutorial step only after the OK effect has gone.
    /// </summary>
    private IEnumerator TSeqAdd()
    {
        yield return StartCoroutine("IsTutorialOkEnd");
        GameManager.Instance.TutorialSeqAdd();
    }

    /// <summary>
    /// Shows the OK effect and praise line. TutorialWait hides the effect after 3 seconds, and
    /// IsTutorialOkEnd polls for exactly that.
    /// </summary>
    public void TutorialOKEffect()
    {
        _tutorialOKEffect.SetActive(true);
        ShowTutorialDialogue("TEXT_TUTO_TALK_GREAT");
        StartCoroutine("TutorialWait");
    }

    /// <summary>
    /// Raises all three blocks during the praise. They stay at 7 until a later step sets another
    /// value.
    /// </summary>
    public IEnumerator TutorialWait()
    {
        TutorialBtnBlockOn(ETUTOBLOCK_ALL);
        yield return new WaitForSeconds(3f);
        _tutorialOKEffect.SetActive(false);
    }

    /// <summary>
    /// Checks once per frame and finishes immediately if the effect is already inactive.
    /// </summary>
    public IEnumerator IsTutorialOkEnd()
    {
        while (_tutorialOKEffect.activeSelf)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Formats the label as the current count over GameManager's tutorial bullet total, then pulses
    /// it.
    /// </summary>
    public void RefreshTutorialSkillBulletCount(int count)
    {
        _tutorialSkillBulletCount.text = String.Format("击 : {0}/{1}", count, GameManager.Instance.TutorialBulletCount());
        _tutorialSkillBulletCountAnim.SetTrigger("ScoreUp");
    }

    /// <summary>
    /// Block value 6 raises the shield and skill blocks but not the attack block. The attack button
    /// canvas itself goes to "TopUI", the layer OnAttackBtnOn checks.
    /// </summary>
    public void TutorialAttackEventOn()
    {
        _tutorialBG.SetActive(true);
        TutorialBtnBlockOn(6);
        _attackBtnCanvas.sortingLayerName = "TopUI";
        _tutorialArrow[0].gameObject.SetActive(true);
    }

    /// <summary>
    /// Leaves the attack canvas on "TopUI". TSkillOn lowers it, so tutorial press effects continue
    /// until then.
    /// </summary>
    public void TutorialAttackEventOff()
    {
        _tutorialBG.SetActive(false);
        TutorialBtnBlockOn(6);
        // Disabling and re-enabling the Button component runs it through disable and enable
        // without otherwise changing it.
        Button btn = _tutorialAttackBtn.GetComponent<Button>();
        btn.enabled = false;
        btn.enabled = true;

        _tutorialArrow[2].gameObject.SetActive(true);
    }

    /// <summary>
    /// Ignored once the tutorial is past step 2. Value 5 raises the attack and skill blocks and
    /// leaves the shield reachable, with its canvas raised.
    /// </summary>
    public void TutorialSheildEventOn()
    {
        if (_tutorialSeq > 2)
            return;
        TutorialBtnBlockOn(5);
        _tutorialBG.SetActive(true);
        _shieldBtnCanvas.sortingLayerName = "TopUI";

        _tutorialArrow[1].gameObject.SetActive(true);
    }

    public void TutorialSheildEventOff()
    {
        _tutorialBG.SetActive(false);
        _shieldBtnCanvas.sortingLayerName = "UI";

        // The local text is a format string with a {0} slot, filled here with 3 for both labels.
        _tutorialText[0].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_TALK_GUARD3", DataManager.Instance._languageKey), 3);
        _tutorialText[1].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_TALK_GUARD3", DataManager.Instance._languageKey), 3);
        _tutorialArrow[4].gameObject.SetActive(true);
    }

    public void TutorialSkillEventOn()
    {
        StartCoroutine("TSkillOn");
    }


    /// <summary>
    /// Starts the skill step: lowers the attack canvas (ending the tutorial press effects) and
    /// blocks every button for 1 second.
    /// </summary>
    private IEnumerator TSkillOn()
    {
        ShowTutorialDialogue("TEXT_TUTO_TALK_SKILL1");
        Button btn = _tutorialAttackBtn.GetComponent<Button>();
        btn.enabled = false;
        _attackBtnCanvas.sortingLayerName = "UI";
        btn.enabled = true;
        // Blocks everything during the 1-second pause, which uses scaled time.
        TutorialBtnBlockOn(ETUTOBLOCK_ALL);
        yield return new WaitForSeconds(1f);
        // Value 3 raises the attack and shield blocks so only the skill button, raised below along
        // with its bullet display, is reachable.
        TutorialBtnBlockOn(3);

        _tutorialArrow[0].gameObject.SetActive(false);
        _tutorialSkillBulletCount.text = "点击!";
        _tutorialBG.SetActive(true);
        _skillBtnCanvas.sortingLayerName = "TopUI";
        _skillBulletCanvas.sortingLayerName = "TopUI";
        _tutorialArrow[3].gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the skill step: blocks all, lowers the skill canvases, hides arrows 2 and 3, then
    /// chains into the guard step.
    /// </summary>
    public void TutorialSkillEventOff()
    {
        TutorialBtnBlockOn(ETUTOBLOCK_ALL);
        _tutorialBG.SetActive(false);
        _skillBtnCanvas.sortingLayerName = "UI";
        _skillBulletCanvas.sortingLayerName = "UI";

        _tutorialArrow[2].gameObject.SetActive(false);
        _tutorialArrow[3].gameObject.SetActive(false);
        StartCoroutine("TGuardCountOn");
    }

    /// <summary>
    /// Waits for IsTutorialOkEnd, then with value 5 leaves only the shield reachable and starts
    /// GameManager's next tutorial sequence.
    /// </summary>
    private IEnumerator TGuardCountOn()
    {
        StartCoroutine("TutorialOKEffect");
        yield return StartCoroutine("IsTutorialOkEnd");
        TutorialBtnBlockOn(5);
        GameManager.Instance.PlayTutorialSeq1();
    }

    /// <summary>
    /// Guard progress text is refreshed only during step 3, using GameManager's guard count.
    /// </summary>
    public void AddTutorialGuardCount()
    {
        if (_tutorialSeq == 3)
        {
            _tutorialText[0].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_TALK_GUARD3", DataManager.Instance._languageKey),GameManager.Instance._nTutorialGuardCount);
            _tutorialText[1].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_TALK_GUARD3", DataManager.Instance._languageKey),GameManager.Instance._nTutorialGuardCount);
        }
    }

    /// <summary>
    /// Raises the shield button over the tutorial background for a counter attempt.
    /// TutorialCounterGoOff lowers it again.
    /// </summary>
    public void TutorialCounterGo()
    {
        TutorialBtnBlockOn(5);
        _tutorialBG.SetActive(true);
        _shieldBtnCanvas.sortingLayerName = "TopUI";
    }

    public void TutorialCounterGoOff()
    {
        _tutorialBG.SetActive(false);
        _shieldBtnCanvas.sortingLayerName = "UI";

        _tutorialArrow[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the shield arrow and starts the counter-count intro.
    /// </summary>
    public void DisplayTutorialCounterCount()
    {
        _tutorialArrow[1].gameObject.SetActive(false);
        StartCoroutine("TCounterCountOn");
    }

    private IEnumerator TCounterCountOn()
    {
        StartCoroutine("TutorialOKEffect");
        yield return StartCoroutine("IsTutorialOkEnd");
        // Sets the guard-block flag once the OK effect is gone. TutorialTapNowActive clears it
        // when its timing ring fills.
        GameManager.Instance._isGuardBlock = true;
        TutorialBtnBlockOn(5);
        ShowTutorialDialogue("TEXT_TUTO_TALK_JUSTGUARD1");
        yield return new WaitForSeconds(2f);
        ShowTutorialDialogue("TEXT_TUTO_TALK_JUSTGUARD2");
        _tutorialText[0].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_JUSTGUARD", DataManager.Instance._languageKey), _tutorialCounterCount);
        _tutorialText[1].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_JUSTGUARD", DataManager.Instance._languageKey), _tutorialCounterCount);
    }

    /// <summary>
    /// Increments and shows the counter count only after step 3. The completion check below runs
    /// regardless of step.
    /// </summary>
    public void AddTutorialCounterCount()
    {
        if (_tutorialSeq > 3)
        {
            ShowTutorialDialogue("TEXT_TUTO_TALK_GREAT");
            _tutorialText[0].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_JUSTGUARD", DataManager.Instance._languageKey), ++_tutorialCounterCount);
            _tutorialText[1].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_JUSTGUARD", DataManager.Instance._languageKey), _tutorialCounterCount);

        }

        // The third counter hides the timing arrows, advances the step and opens the super-counter
        // explanation. Example: counts 1, 2, 3, with the last triggering it.
        if (_tutorialCounterCount >= 3)
        {
            _tutorialArrow[4].gameObject.SetActive(false);
            _tutorialArrow[5].gameObject.SetActive(false);
            _tutorialSeq++;
            StartCoroutine("ShowSuperCounterExplain");
        }
    }

    /// <summary>
    /// Disables all blocks, waits for the OK effect, swaps the timing UI for the explanation texts
    /// and arrow 7, then pauses the game.
    /// </summary>
    private IEnumerator ShowSuperCounterExplain()
    {
        TutorialBtnBlockDisable();

        StartCoroutine("TutorialOKEffect");
        yield return StartCoroutine("IsTutorialOkEnd");


        _tutorialShieldTiming.gameObject.SetActive(false);
        _tutorialArrow[5].gameObject.SetActive(false);
        _tutorialShiledTimingJust.gameObject.SetActive(false);
        _tutorialText[2].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_SUPERGUARD", DataManager.Instance._languageKey),_tutorialCounterCount);
        _tutorialText[3].text = String.Format(LocalTextData.GetLocalText("TEXT_TUTO_TAPTOCONTINUE", DataManager.Instance._languageKey),_tutorialCounterCount);
        _tutorialArrow[7].gameObject.SetActive(true);
        // A time scale of 0 stalls every WaitForSeconds coroutine until
        // EventTutorialSuperCounterExplain restores 1.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Resumes time, marks the tutorial complete, reports it, returns the game to PLAY, and starts
    /// the step advance and the end-text timer.
    /// </summary>
    public void EventTutorialSuperCounterExplain()
    {
        _tutorialDialogueObject.gameObject.SetActive(false);
        Time.timeScale = 1f;
        _tutorialArrow[7].gameObject.SetActive(false);
        _tutorialArrow[6].gameObject.SetActive(true);
        _tutorialEndText.text = LocalTextData.GetLocalText("TEXT_TUTO_END", DataManager.Instance._languageKey);
        // Stores 1 under the "Tutorial" key in PlayerPrefs.
        PlayerPrefs.SetInt("Tutorial", 1);
        TrackingManager.TrackTutorialComplete();
        GameManager.Instance._gameState = E.GAMESTATE.PLAY;
        StartCoroutine("TSeqAdd");
        StartCoroutine("DisableTutorialEndText");
    }

    /// <summary>
    /// Resizes the end-text backing to the new text, then hides arrow 6 after 1.5 seconds.
    /// </summary>
    private IEnumerator DisableTutorialEndText()
    {
        yield return new WaitForEndOfFrame();

        // Reads the text width after the frame ends and pads the backing by 100. Example: a width
        // of 300 gives a backing width of 400, with height unchanged.
        RectTransform textSize = _tutorialEndText.GetComponent<RectTransform>();
        _tutorialEndTextImg.sizeDelta = new Vector2(textSize.rect.width + 100f, _tutorialEndTextImg.sizeDelta.y);

        yield return new WaitForSeconds(1.5f);
        _tutorialArrow[6].gameObject.SetActive(false);
    }

    /// <summary>
    /// Active only after step 3. true starts the shrinking timing ring, and false hides the ring,
    /// arrow 5 and the "just" marker.
    /// </summary>
    public void TutorialCounterTiming(bool flag)
    {
        if (_tutorialSeq > 3)
        {
            if (flag)
            {
                StartCoroutine("TutorialTapNowActive");
            }
            else
            {
                _tutorialArrow[5].gameObject.SetActive(flag);
                _tutorialShieldTiming.gameObject.SetActive(flag);
                _tutorialShiledTimingJust.gameObject.SetActive(flag);
            }
        }
    }

    /// <summary>
    /// Animates the counter timing ring until it fills or the OK effect appears.
    /// </summary>
    private IEnumerator TutorialTapNowActive()
    {
        float time = 0.85f;
        float startTime = Time.time;
        _tutorialShieldTiming.gameObject.SetActive(true);
        RectTransform rect = _tutorialShieldTiming.GetComponent<RectTransform>();

        while(!_tutorialOKEffect.activeSelf)
        {
            // Over 0.85 seconds the scale goes from 2 to 1 and alpha from 0 to 1. Mathf.Lerp
            // clamps, so later frames stay at 1. Example: 0.425 seconds in gives value 0.5, scale
            // 1.5 and alpha 0.5.
            float value = (Time.time - startTime) / time;
            float size = Mathf.Lerp(2f, 1f, value);
            float alpha = Mathf.Lerp(0f, 1f, value);
            rect.localScale = new Vector3(size, size, size);
            _tutorialShieldTiming.color = new Color(1f, 1f, 1f, alpha);

            // When full, it clears the guard-block flag, shows the just marker and arrow, and ends
            // with the ring left visible.
            if (alpha >= 1f)
            {
                if (GameManager.Instance._isGuardBlock)
                {
                    GameManager.Instance._isGuardBlock = false;
                }
                _tutorialArrow[5].gameObject.SetActive(true);
                _tutorialShiledTimingJust.gameObject.SetActive(true);
                yield break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Reached only when the OK effect appeared first, so the unfinished ring is hidden.
        _tutorialShieldTiming.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slides the stage-change wall in from x 1750 over 0.3 seconds. The callback changes the
    /// background and slides the wall out to -1750 over 0.15 seconds.
    /// </summary>
    public void ShowWave()
    {
        _stageChangeWall.transform.position = new Vector2(1750, 0);

        CallbackDelegate callback = (object value) =>
        {
            BackgroundChanger.Instance.ImageChange(-1);
            StartCoroutine(UtilFuncs.GameObjectMoveToLocal(_stageChangeWall, new Vector2(-1750, 0), 0.15f, null));
        };

        // The background only changes after the inward move completes, while the wall covers the
        // screen.
        StartCoroutine(UtilFuncs.GameObjectMoveToLocal(_stageChangeWall, new Vector2(0, 0), 0.3f, callback));

    }


    /// <summary>
    /// Maps the wave to a style key from 0 to 4 for the name colour and image.
    /// </summary>
    public void DisplayStageName()
    {
        int key = GameManager.Instance._gameWave;
        // Wave 0 stays 0, the last index of _stageSplit becomes 4, and any other wave uses wave %
        // 4. Example with Count 10: wave 9 gives 4, wave 6 gives 2 and wave 4 gives 0.
        // _displayStageImgs needs at least 5 sprites.
        if (key > 0)
        {
            if (key == DataManager.Instance._stageSplit.Count - 1)
            {
                key = 4;
            }
            else
                key = key % 4;
        }

        _displayStageNameName.text = LocalTextData.GetLocalText(string.Format("TEXT_STAGE{0}_NAME", GameManager.Instance._gameWave + 1), DataManager.Instance._languageKey);
        _displayStageNameSub.text = LocalTextData.GetLocalText("TEXT_STAGE_INFINITY", DataManager.Instance._languageKey);

        switch (key)
        {
            case 0:
                // Every colour has alpha 0 so the name starts invisible and DisplayStageNameAnim
                // fades it in.
                _displayStageNameName.color = new Color(217 / 255f, 219 / 255f, 184 / 255f, 0f);
                break;
            case 1:
                _displayStageNameName.color = new Color(11f / 255f, 195f / 255f, 46f / 255f, 0f);
                break;
            case 2:
                _displayStageNameName.color = new Color(52f / 255f, 139f / 255f, 236f / 255f, 0f);
                break;
            case 3:
                _displayStageNameName.color = new Color(128f / 255f, 59f / 255f, 251f / 255f, 0f);
                break;
            case 4:
                // Shifts the name up 13 world units on each call for key 4.
                _displayStageNameName.gameObject.transform.position = new Vector3(_displayStageNameName.gameObject.transform.position.x, _displayStageNameName.gameObject.transform.position.y + 13f, _displayStageNameName.gameObject.transform.position.z);
                _displayStageNameName.color = new Color(203f / 255f, 0f / 255f, 0f / 255f, 0f);
                break;
        }

        // SetNativeSize resizes the image to the chosen sprite's pixel size.
        _displayStageNameImg.sprite = _displayStageImgs[key];
        _displayStageNameImg.SetNativeSize();

        StartCoroutine("DisplayStageNameAnim");
    }

    /// <summary>
    /// Shows the banner in order: background, name, optional subtitle, then image. It holds for 1
    /// second, fades everything out together over 0.5 seconds, waits 1 second, then shows the
    /// player dialogue.
    /// </summary>
    private IEnumerator DisplayStageNameAnim()
    {
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(UtilFuncs.ImageFadeTo(_displayStageNameBG, 1f, 0.1f));
        yield return new WaitForSeconds(0.05f);
        yield return StartCoroutine(UtilFuncs.TextFadeTo(_displayStageNameName, 1f, 0.25f));
        // Repeats the same wave-to-key mapping as DisplayStageName, so the subtitle shows only for
        // the last stage key.
        int stage = GameManager.Instance._gameWave;
        if (stage > 0)
        {
            if (stage == DataManager.Instance._stageSplit.Count - 1)
            {
                stage = 4;
            }
            else
                stage = stage % 4;
        }
        if (stage == 4)
        {
            yield return StartCoroutine(UtilFuncs.TextFadeTo(_displayStageNameSub, 1f, 0.25f));
        }
        yield return StartCoroutine(UtilFuncs.ImageFadeTo(_displayStageNameImg, 1f, 0.25f));
        yield return new WaitForSeconds(1f);
        if (stage == 4)
        {
            yield return StartCoroutine(UtilFuncs.TextFadeTo(_displayStageNameSub, 0f, 0.5f));
        }
        // These fades are not awaited, so they overlap the following 1-second wait.
        StartCoroutine(UtilFuncs.ImageFadeTo(_displayStageNameBG, 0f, 0.5f));
        StartCoroutine(UtilFuncs.TextFadeTo(_displayStageNameName, 0f, 0.5f));
        StartCoroutine(UtilFuncs.ImageFadeTo(_displayStageNameImg, 0f, 0.5f));
        yield return new WaitForSeconds(1f);
        DialoguePlayer();
    }

    /// <summary>
    /// The dialogue methods show a panel, fill its text from the local table (keyed by wave + 1 or
    /// by a fixed key), and hide it 2 seconds later.
    /// </summary>
    public void DialoguePlayer()
    {
        _dialoguePlayer.SetActive(true);
        _dialoguePlayerText.text = LocalTextData.GetLocalText(string.Format("TEXT_DIALOGUE_PLAYER_{0}", GameManager.Instance._gameWave + 1), DataManager.Instance._languageKey);
        StartCoroutine("DialogueDisappear", _dialoguePlayer);
    }

    public void DialogueBoss()
    {
        _dialogueBoss.SetActive(true);
        _dialogueBossText.text = LocalTextData.GetLocalText(string.Format("TEXT_DIALOGUE_BOSS{0}", GameManager.Instance._gameWave + 1), DataManager.Instance._languageKey);
        StartCoroutine("DialogueDisappear", _dialogueBoss);
    }

    /// <summary>
    /// Shows the player dialogue panel with fixed text.
    /// </summary>
    public void DialoguePlayerToEliseStone()
    {
        _dialoguePlayer.SetActive(true);
        _dialoguePlayerText.text = LocalTextData.GetLocalText("TEXT_DIALOGUE_PLAYER_ELISE", DataManager.Instance._languageKey);
        StartCoroutine("DialogueDisappear", _dialoguePlayer);
    }

    public void DialoguePlayerToLastBoss()
    {
        _dialogueBoss.SetActive(true);
        _dialogueBossText.text = LocalTextData.GetLocalText("TEXT_DIALOGUE_PLAYER_BAAL", DataManager.Instance._languageKey);
        StartCoroutine("DialogueDisappear", _dialogueBoss);
    }

    /// <summary>
    /// Each call starts its own timer and does not stop earlier ones, so an earlier timer can hide
    /// a panel that was just reshown.
    /// </summary>
    private IEnumerator DialogueDisappear(GameObject obj)
    {
        yield return new WaitForSeconds(2f);
        obj.SetActive(false);
    }

    /// <summary>
    /// Shows the black background and hides the score. FadeOutPendantBlackBG reverses both.
    /// </summary>
    public void FadeInPendantBlackBG()
    {
        _blackBG.SetActive(true);
        _scoreObject.SetActive(false);
    }

    public void FadeOutPendantBlackBG()
    {
        _blackBG.SetActive(false);
        _scoreObject.SetActive(true);
    }

    /// <summary>
    /// Fades the white background to full alpha over 0.5 seconds.
    /// </summary>
    public void FadeInWhiteBG()
    {
        _whiteBG.gameObject.SetActive(true);
        StartCoroutine(UtilFuncs.ImageFadeTo(_whiteBG, 1, 0.5f));
    }

    void Update()
    {

    }
}
