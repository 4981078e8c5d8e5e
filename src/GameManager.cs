/*
 * Runs one battle scene as a scene-wide singleton. Start either replays a stored run (coins plus
 * kill count) or begins in READY and drops the player in. ReadyToStart then branches into the
 * tutorial, an animated skip of SkipCount kills, or a normal start. Score writes flow through
 * CheckGameStage, which walks DataManager's stage and split tables to advance stage and wave and
 * to trigger the between-wave jump. Every _gameState assignment first runs ChangeGameState, which
 * sets Time.timeScale for PLAY and PAUSED and runs the game-over result or ad popup flow on OVER.
 * Camera coroutines drive the skip, boss appearance and boss death zooms, and back-key handlers
 * are attached to PopupManager as the phase changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour
{
	
	public Camera _camera;
	/// <summary>
	/// Set by the first instance in Awake. Later instances destroy themselves, and OnDestroy clears
	/// it only when the registered instance goes away.
	/// </summary>
	private static GameManager _instance;

	public Canvas _bossCanvas;
	public SpriteRenderer _bossBg;
	public Animator _bossNameAnim;
	public UnityEngine.UI.Text _bossNameDes;

	public GameObject _testResBtn;

	/// <summary>
	/// Pool of soul objects that SoulDrain cycles through with _soulDrainOrder, preferring inactive
	/// ones.
	/// </summary>
	public GameObject[] _soulDrainObjs;
	public GameObject _test1;

	/// <summary>
	/// Pool cycled in order by CoinDrain through _coinDrainOrder.
	/// </summary>
	public GameObject[] _coinDrainObjs;	//	goal은 HUD에 Coin
	public delegate void CoinDelegate();

	public GameObject _mobSkillFireball;
	public GameObject _mobSkillMeteo;
	public GameObject _mobSkillWindKnife;
	public GameObject[] _mobSkillDeadScythe;
	public GameObject _mobSkillDarkball;
	public GameObject _mobSkillDarkballBezier;
	public GameObject _mobSkillEnergyBeam;
	public GameObject _mobSkillBigEnergyBeam;
	public GameObject _mobSkillBat;

	public DarkGauge _darkGauge;
	public delegate void ScoreDelegate(int score);
	
	public bool _testPaused;
	
	/// <summary>
	/// These gold-monster flags are set false in Awake and again whenever CheckGameStage enters a
	/// new wave. _goldMonIndex is incremented once per wave change.
	/// </summary>
	public bool _goldMonState;
	public bool _goldMonMustSummon;
	public int _goldMonIndex;
    
	private float _prveTimeScale = 1.0f;
	private float _prevTimeScale = 1.0f;
	
	public CameraShake _cameraShakeMgr;  //  카메라 쉐이크를 위한 스크립트.
	
	public UIManager _uiMgr;
	public EnemyManager _enemyManager;

	public GameObject _playerObject;

	public Material _monster1;
	public Material _monster1_weapon;
	public Material _monster2;
	public Material _monster3;
	public Material _monster3_weapon;
	public Material _monster4;
	public Material _monster4_shield;
	public Material _monster4_weapon;

	public Texture[] _monster1Tex;
	public Texture[] _monster1_weaponTex;
	public Texture[] _monster2Tex;
	public Texture[] _monster3Tex;
	public Texture[] _monster3_weaponTex;
	public Texture[] _monster4Tex;
	public Texture[] _monster4_shieldTex;
	public Texture[] _monster4_weaponTex;

	public GameObject[] _boss2EFrogffect;

	public CanvasGroup _uiObject;
	public GameObject[] _uiEffectObject;
	public UnityEngine.UI.Button[] _uiBtnEnable;

	public Animator _pendantsAnim;
	public Animator _stoneElise;
	public GameObject _eliseMask;
	
	public bool _isLastBoss;
	/// <summary>
	/// Read-once flag: the getter returns the stored value and clears it. A second read during the
	/// same boss appearance returns false unless the setter is called again. Each boss zoom-in
	/// coroutine reads it once.
	/// </summary>
	public bool IsLastBoss{
		get{
			bool is_last_boss = _isLastBoss;
			_isLastBoss = false;
			return is_last_boss;
		}
		set{
			_isLastBoss = value;
		}
	}

	/// <summary>
	/// Copied from DataManager in Awake; nothing shown here writes them back.
	/// </summary>
	public int _userHighScore;
   	public int _userCoin;
   	
   	public int _currentScore;
	
	public int _currentCoin;
	/// <summary>
	/// Only writes through this property raise OnCoinChanged. Assigning _currentCoin directly
	/// updates the value silently.
	/// </summary>
	public int CurrentCoin {
		get{
			return _currentCoin;
		}
		set{
			_currentCoin = value;
	        if (OnCoinChanged != null)
			{
	            OnCoinChanged();
	        }
		}
	}
		
	public GameObject _coinGoal;
	
	public UnitPlayer _testPlayer;
	
	/// <summary>
	/// Backing field for _gameState. It is serialized so the current state shows in the inspector.
	/// </summary>
	[SerializeField]
	private E.GAMESTATE gameState;
	
	/// <summary>
	/// The setter calls ChangeGameState before storing the value, so gameState still holds the old
	/// state while ChangeGameState runs. The side effects run on every assignment, even when the
	/// new state equals the old one.
	/// </summary>
	public E.GAMESTATE _gameState {
		get { return gameState; }
		set { ChangeGameState(value); gameState = value; }
	}
	
	/// <summary>
	/// Saved by OnGamePause when pausing and restored through the setter when resuming.
	/// </summary>
	public E.GAMESTATE _prevGameState;
		
	/// <summary>
	/// _gameStage indexes DataManager._stageData. _gameWave counts the stage-split entries passed
	/// so far and feeds GetStageTheme.
	/// </summary>
	public int _gameScore;
	public int _gameStage;
	public int _gameWave;
	
	/// <summary>
	/// The setter stores the score, lets CheckGameStage advance stage and wave, then notifies
	/// listeners. The replay and skip loops instead bump _gameScore directly and call
	/// CheckGameStage themselves, so they can choose how often OnScoreChanged fires.
	/// </summary>
	public int GameScore{
		get { 
			return _gameScore; 
		}
		set { 
			_gameScore = value; 
			CheckGameStage();
			if (OnScoreChanged != null)
			{
                OnScoreChanged(_gameScore);
            } 
		}
	}
	
	private float _time;
	
	public bool _gameReady;

	/// <summary>
	/// Set to Time.time whenever a game or a new wave begins.
	/// </summary>
	public float stageStartTime;

	/// <summary>
	/// Becomes true once the tutorial has attached InGameBackKeyDelegate, so Start and GameStart
	/// don't attach it a second time.
	/// </summary>
	private bool _isTutorialBackkey;

	/// <summary>
	/// Static events: handlers stay attached at class level until they are removed, independent of
	/// which GameManager instance is live.
	/// </summary>
	public static event ScoreDelegate OnScoreChanged;
	public static event CoinDelegate OnCoinChanged;

	public static GameManager Instance {
        get { return _instance; }
    }

	/// <summary>
	/// Maps the wave to a theme index. Wave 0 gives 0, the last split index gives 4, and any other
	/// wave gives wave mod 4. With 6 split entries, waves 1 to 4 give 1, 2, 3, 0, and wave 5 gives
	/// 4. It reads Instance rather than this.
	/// </summary>
	public int GetStageTheme() {
		int theme = Instance._gameWave;
		if(theme > 0) {
			if(theme != DataManager.Instance._stageSplit.Count - 1)
				theme %= 4;
			else
				theme = 4;
		}
		return theme;
	}
	
    /// <summary>
    /// The first instance registers itself, starts the battle BGM, copies coin and high score from
    /// DataManager and loads base data through DataIOManager. Any later instance removes its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
			_instance = this;
			
			_goldMonState = false;
			
			SoundManager.Instance.PlayBGMSound("BGM_Battle");
			
			_userCoin = DataManager.Instance._coin;
        	_userHighScore = DataManager.Instance._highScore;
      		
			SoundManager.Instance.SetVolBGMSound(true);
			
			DataIOManager.LoadBaseAll();
        } else{
			Destroy(gameObject);
		}
    }
	
	/// <summary>
	/// The check keeps a destroyed duplicate from clearing the live singleton.
	/// </summary>
	void OnDestroy(){
		if(_instance == this)
			_instance = null;
	}
	
	void Start() 
	{
		Debug.Log ("Game Manager");
		
		if(DataManager.Instance._EveryRECState && Everyplay.IsRecordingSupported())
			TalbeMex.EveryplayManager.Instance.StartRecording();
		
		PopupManager.Instance._currentActivePopUp.Clear();
		
		int coinBeforeShowEnding = DataManager.Instance.CoinBeforeShowEnding;
		int killBeforeShowEnding = DataManager.Instance.KillBeforeShowEnding;
		// The replay path runs only when both stored values are nonzero.
		if(coinBeforeShowEnding != 0 && killBeforeShowEnding != 0)
		{
			SoundManager.Instance.PlayBGMSound("BGM_Battle");

			// SKIP is set before the score loop on purpose. While in SKIP, CheckGameStage neither
			// stores ending values nor starts PlayerJumpAction.
			_gameState = E.GAMESTATE.SKIP;
			
			CurrentCoin = coinBeforeShowEnding;
			
			
			_uiMgr.DisplayCoin();
			
			// Adds the stored kills one at a time, so CheckGameStage crosses every stage threshold
			// in order, exactly as single kills would. OnScoreChanged fires on every step. A
			// stored count of 400 runs 400 iterations.
			for(int i=0;i<killBeforeShowEnding;++i) {
				_gameScore++;
				CheckGameStage();
				_enemyManager._summonCount++;
				if (OnScoreChanged != null)
				{
	                OnScoreChanged(_gameScore);
	            }
			}
						
			_uiMgr.TutorialBtnBlockDisable();
			
			BackgroundChanger.Instance.ImageChange(-1);
			
			// Attaches the in-game back handler unless the tutorial has already attached it.
			if(!_isTutorialBackkey)
				PopupManager.Instance.DefaultBackKeyDelegate += InGameBackKeyDelegate;
				
			_testPlayer.gameObject.SetActive(false);
			
			StartCameraShake();
						
			// This variant also sets _gameReady, which the normal path leaves to ReadyToStart.
			StartCoroutine("WaitPlayerLandingForEndless");
		}
		else
		{
			BackgroundChanger.Instance.ImageChange(-1);
			
			_gameState = E.GAMESTATE.READY;
			
			_testPlayer.gameObject.SetActive(false);
			
			StartCameraShake();
			
			StartCoroutine("WaitPlayerLanding");
		}
		// Preloads an interstitial unless ads have been removed.
		if(!AdUtils.getIsRemoveAd())
		{
			AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
		}
	}

	void StartCameraShake()
	{
		_cameraShakeMgr.shake = 0.000001f;
		_cameraShakeMgr.shakeAmount = 0.0000001f;
	}
	
	
	public void Boss4AttackCameraShake()
	{
		_cameraShakeMgr.shake = 0.1f;
		_cameraShakeMgr.shakeAmount = 0.2f;
	}

	
	/// <summary>
	/// Waits two end-of-frame yields before activating the player and starting its jump-down.
	/// </summary>
	IEnumerator WaitPlayerLanding ()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		_testPlayer.gameObject.SetActive (true);
		_testPlayer.PlayerJumpDownAction ();
	}
	
	IEnumerator WaitPlayerLandingForEndless ()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		_testPlayer.gameObject.SetActive (true);
		_gameReady = true;
		_testPlayer.PlayerJumpDownAction ();
	}
	
	/// <summary>
	/// Chooses the tutorial when the "Tutorial" pref is 0 or a replay was requested; only a
	/// first-time run is tracked as a tutorial start. Otherwise it shows the skip offer. While the
	/// offer is up, SkipBackKeyDelegate handles the back key, and the StartGame callback detaches
	/// it again before acting.
	/// </summary>
	public void ReadyToStart() {
		
		Debug.Log("ReadyToStart");
		
		_gameReady = true;
		if(PlayerPrefs.GetInt("Tutorial", 0) == 0 || DataManager.Instance._replayTutorial) {
			if(!DataManager.Instance._replayTutorial)	TrackingManager.TrackTutorialStart();
			DataManager.Instance._replayTutorial = false;
			
			_uiMgr.SkipEffectBGOffDirect();
			_gameState = E.GAMESTATE.TUTORIAL;
			
			BeforeTutorial();

			PopupManager.Instance.DefaultBackKeyDelegate += InGameBackKeyDelegate;	
			_isTutorialBackkey = true;				
		} else {
			
			_uiMgr.TutorialBtnBlockDisable();
			
			CallbackDelegate StartGame = delegate (object value) {
				int skip_count = DataManager.Instance.SkipCount;
				
				// A nonzero SkipCount plays the animated skip that adds that many kills. Zero
				// starts the game immediately.
				if(skip_count != 0){
					PopupManager.Instance.DefaultBackKeyDelegate -= SkipBackKeyDelegate;
					PopupManager.Instance._backKeyDefaultState = false;
					// Moves the player to z -14 for the skip effect. SkipDirect restores z to 0
					// before calling GameStart.
					_playerObject.transform.localPosition = new Vector3(_playerObject.transform.localPosition.x, _playerObject.transform.localPosition.y, -14);
					_uiMgr.SkipEffectBGActive(true);
					SoundManager.Instance.PlaySFXSound("SFX_skip_pre");
					_testPlayer.PlayerSkipAction();					

					StartCoroutine("SkipDirect", skip_count);
				} else {
					PopupManager.Instance.DefaultBackKeyDelegate -= SkipBackKeyDelegate;
					PopupManager.Instance._backKeyDefaultState = false;
					_uiMgr.SkipEffectBGOffDirect();
					GameStart();
				}
			};
			PopupManager.Instance._backKeyDefaultState = false;
			PopupManager.Instance.DefaultBackKeyDelegate += SkipBackKeyDelegate;
			_uiMgr.ActiveSkip(StartGame);
		}
	}
	
	/// <summary>
	/// The back key while the skip offer is up declines it: the skip controller is hidden and a
	/// normal game starts. The state argument is ignored.
	/// </summary>
	public void SkipBackKeyDelegate(bool state)
	{
		PopupManager.Instance.DefaultBackKeyDelegate -= SkipBackKeyDelegate;
		_uiMgr._skipController.gameObject.SetActive(false);
		_uiMgr.SkipEffectBGOffDirect();
		GameStart();
	}
	
	/// <summary>
	/// Assigning PLAY sets Time.timeScale to 1 through ChangeGameState. Enemy summoning begins
	/// after 1.5 s of scaled time.
	/// </summary>
	void GameStart()
	{
		stageStartTime = Time.time;
		_uiMgr.DisplayStageName();
		StartCoroutine(StartSummonWaitForSeconds(1.5f));
		_gameState = E.GAMESTATE.PLAY;
		
		if(!_isTutorialBackkey)
			PopupManager.Instance.DefaultBackKeyDelegate += InGameBackKeyDelegate;
			
		_testPlayer.DisplayAdsBuff();
	}
	
	/// <summary>
	/// Detaches the pause-on-back handler; UnlockStoneElise calls this.
	/// </summary>
	public void DeleteBackKetDelegate()
	{
		PopupManager.Instance.DefaultBackKeyDelegate -= InGameBackKeyDelegate;
	}
	
	public void InGameBackKeyDelegate(bool state){
		OnGamePause();
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the delay stretches whenever timeScale is below 1.
	/// </summary>
	IEnumerator StartSummonWaitForSeconds(float time) {
		
		yield return new WaitForSeconds(time);
				
		_enemyManager.SummonStart();
	}
	
	public void PlayerTalk(int key) {
		_uiMgr.LoadTextBox(key);
	}

	/// <summary>
	/// Repeats the UI attack flash every 0.01 to 0.03 s for as long as _shotEffect stays true.
	/// SkipActionEndFlag ends both this loop and SmallShot.
	/// </summary>
	IEnumerator BigShot() {
		while(true == _shotEffect) {
		
			_uiMgr.SkipAttackEffect();
			yield return new WaitForSeconds(UnityEngine.Random.Range (0.01f, 0.03f));
		}
	}
	
	IEnumerator SmallShot() {
		while(true == _shotEffect) {
			_uiMgr.SkipAttackEffectSmall();
			yield return new WaitForSeconds(UnityEngine.Random.Range (0.01f, 0.03f));
		}
	}
	
	/// <summary>
	/// Adds killCount kills in 13 steps, 0.1 s apart, with one score event per step. The remainder
	/// is added at once afterwards. For killCount 100, each step adds 7 (91 in total), then 9 more
	/// bring the score to 100. The coroutine then waits until SkipActionEndFlag clears _shotEffect,
	/// so that call is required before the zoom-out and GameStart can happen.
	/// </summary>
	IEnumerator SkipDirect(int killCount) {
		_gameState = E.GAMESTATE.SKIP;
		_skipActionEnd = false;
		
		StartCoroutine("CameraZoomIn");

		yield return new WaitForSeconds(1.1f);

		// Integer division. Counts under 13 give 0 per step, and the final loop adds everything.
		int kills_per_step = killCount/13;
		_shotEffect = true;	
		
		StartCoroutine("BigShot");
		StartCoroutine("SmallShot");
		SoundManager.Instance.PlaySFXSound("SFX_skip_after");
		
		for (int i = 0; i < 13; ++i) {
			for (int j = 0; j < kills_per_step; ++j) {
				_gameScore++;
				CheckGameStage();
				_enemyManager._summonCount++;
			}
			if (OnScoreChanged != null)
			{
                OnScoreChanged(_gameScore);
            }
			yield return new WaitForSeconds(0.1f);
		}
		
		// Reads through the getter but increments the field, so no event fires until the single
		// notification below.
		while(GameScore < killCount) {
			_gameScore++;
			CheckGameStage();
			_enemyManager._summonCount++;
		}
		
		if (OnScoreChanged != null)
		{
            OnScoreChanged(_gameScore);
        }
        
		while(_shotEffect) {
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(0.1f);
		
		BackgroundChanger.Instance.ImageChange(-1);
		
		_uiMgr.SkipEffectBGActive(false);
		
		StartCoroutine("CameraZoomOut");

		yield return new WaitForSeconds(1.0f);
		
		// Returns the player to z 0 after the -14 used during the skip.
		_playerObject.transform.localPosition = new Vector3(_playerObject.transform.localPosition.x, _playerObject.transform.localPosition.y, 0);
		GameStart();
	}

	bool _shotEffect = false;
	bool _skipActionEnd = false;

	public void SkipActionEndFlag() {
		_shotEffect = false;
	}
	

	/// <summary>
	/// Over 0.7 s of scaled time, moves the camera from (0, 0) at size 3.6 to (-3.1, -0.5) at size
	/// 1.5. Mathf.Lerp clamps t, so the last frame lands exactly on the end values. CameraZoomOut
	/// runs the same path in reverse.
	/// </summary>
	IEnumerator CameraZoomIn()
	{		
		float startTime = Time.time;
		float t = 0;
		
		float cam_posX;
		float cam_posY;
		float cam_orthographicSize;
			
		while(true)
		{
			t = (Time.time - startTime)/0.7f;
			
			cam_posX = Mathf.Lerp(0.0f, -3.1f, t);
			cam_posY = Mathf.Lerp(0.0f, -0.5f, t);
			cam_orthographicSize = Mathf.Lerp(3.6f, 1.5f, t);
			
			_camera.transform.localPosition = new Vector3 (cam_posX,cam_posY, -10);
			_camera.orthographicSize = cam_orthographicSize;
		
			if(t>=1) break;
			
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator CameraZoomOut()
	{		
		float startTime = Time.time;
		float t = 0;
		
		float cam_posX;
		float cam_posY;
		float cam_orthographicSize;
			
		while(true)
		{
			t = (Time.time - startTime)/0.7f;
			
			cam_posX = Mathf.Lerp(-3.1f, 0.0f, t);
			cam_posY = Mathf.Lerp(-0.5f, 0.0f, t);
			cam_orthographicSize = Mathf.Lerp(1.5f, 3.6f, t);
			
			_camera.transform.localPosition = new Vector3 (cam_posX,cam_posY, -10);
			_camera.orthographicSize = cam_orthographicSize;
		
			if(t>=1) break;
			
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// These methods forward enemy skill hits to the player unit, so enemies only need the
	/// singleton.
	/// </summary>
	public void PlayerFireballDamage()
	{
		_testPlayer.FireballDamaged();
	}
	
	public void PlayerMeteoDamage()
	{
		_testPlayer.MeteoDamaged();
	}

	public void PlayerWindKnifeDamage() 
	{
		_testPlayer.PlayerWindKnifeDamaged();
	}

	public void PlayerDeathScytheDamage() 
	{
		_testPlayer.PlayerDeathScytheDamaged();
	}

	public void PlayerBombDamage()
	{
		_testPlayer.PlayerBombDamaged();
	}
	
	public void PlayerDarkballDamge()
	{
		_testPlayer.PlayerDarkballDamged();
	}
	
	public void PlayerWolfDamaged() 
	{
		_testPlayer.WolfDamaged();
	}

	public void LazerHitEffect()
	{
		_testPlayer.LazerHitEffect();
	}

	public void BatHitEffect() 
	{
		_testPlayer.BatHitEffect();
	}
	
	public void TestEnemyAttack(float damage)
	{
		_testPlayer.Damaged(damage);
	}
	
	/// <summary>
	/// Uses the same shake values as CounterEffect.
	/// </summary>
	public void CameraShake() 
	{
		_cameraShakeMgr.shake = 0.3f;
		_cameraShakeMgr.shakeAmount = 0.1f;
	}
	
	public void CameraShakeDead()
	{
		StartCoroutine("CameraDeadZoomIn");
	}
		
	/// <summary>
	/// Waits one frame, then sets the dead-zoom flag together with the strongest shake used in this
	/// class.
	/// </summary>
	IEnumerator CameraDeadZoomIn()
	{
		yield return new WaitForEndOfFrame();
		
		_cameraShakeMgr.deadZoomInShake = true;
		_cameraShakeMgr.shake = 1f;
		_cameraShakeMgr.shakeAmount = 0.2f;
	}
		
	
	/// <summary>
	/// Records the camera's current local position on the shake component as the origin for boss
	/// shakes.
	/// </summary>
	public void SetCameraBossShakeOriginPos()
	{
		_cameraShakeMgr.bossZoominOriginalPos = _camera.transform.localPosition;
	}
	public void CameraBossShake()	
	{
		_cameraShakeMgr.bossShake = 0.2f;
		_cameraShakeMgr.bossShakeAmount = 0.2f;
	}
		
	public float GetPlayerCounterDamage()
	{
		return _testPlayer.CounterAttackCalc();
	}
	
	public float GetPlayerSuperCounter() {
		return _testPlayer.SuperCounterAttackMult();	
	}
	
	public void CounterEffect() {
		_cameraShakeMgr.shake = 0.3f;
		_cameraShakeMgr.shakeAmount = 0.1f;
	}
	
	/// <summary>
	/// Passes damage to the dark gauge rather than to the player unit.
	/// </summary>
	public void DecreasePlayerHeart(float damage) {
		_darkGauge.PlayerDamaged(damage);
	}
	
	/// <summary>
	/// Runs before the backing field changes. PLAY forces timeScale to 1 and PAUSED to 0. Every
	/// other state leaves timeScale as it is, so slow motion set elsewhere persists through JUMP or
	/// BOSS_DEAD. OVER tracks gold, then shows results directly unless SetActiveGoldPopUp has
	/// handed them to the popup.
	/// </summary>
	void ChangeGameState( E.GAMESTATE toState ) {
		switch ( toState ) {
			case E.GAMESTATE.PLAY:
				Time.timeScale = 1.0f;
				break;
			case E.GAMESTATE.PAUSED:
				Time.timeScale = 0.0f;
				break;
			case E.GAMESTATE.OVER:
				TrackingManager.TrackGoldGain(_currentCoin, TrackingManager.GoldGainType.Ingame);
				if(!SetActiveGoldPopUp())
				{
					AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
					AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);

					// The stage name comes from _stageData[_gameStage] and the weapon name from
					// the currently equipped weapon ID.
					AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore, DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);
					
					if(_eliseMask.activeSelf)
						_eliseMask.SetActive(false);
					
					_uiMgr.ShowResult(GameScore, _currentCoin, false);
					
					_uiMgr._achievement.CheckAchievement();
					
					TalbeMex.SocialManager.Instance.LeaderboardProgress(GameScore);
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Returns true only when ads are not removed, coins were earned and a 0–99 roll falls below
	/// _adRateGoldDouble. A rate of 30 gives a 30% chance, and 100 or more always shows the popup. While
	/// it is true, result display is left to the popup callbacks.
	/// </summary>
	public bool SetActiveGoldPopUp()
	{		
		// These two steps run even when the method returns false, so BGM stops and back-key
		// pausing ends on every game over.
		SoundManager.Instance.StopBGMSFXSound();
		
		PopupManager.Instance.DefaultBackKeyDelegate -= InGameBackKeyDelegate;
		
		if(!AdUtils.getIsRemoveAd())
		{						
			// With zero coins there is nothing to double, so no popup is shown.
			if(_currentCoin == 0)
				return false;
						
			int adRoll = UnityEngine.Random.Range (0, 100);
			
			if(DataManager.Instance._gameSettings._adRateGoldDouble > adRoll)
			{
				// Yes is passed in the first two callback slots of the popup. It submits the score
				// to the leaderboard, hides the popup and shows an ad. On success the result is
				// shown with its last argument set to true, and ad-view achievements are counted.
				CallbackDelegate YesResponse = delegate (object value) {
					TalbeMex.SocialManager.Instance.LeaderboardProgress(GameScore);
		
					PopupManager.Instance.SetActiveFalse(false);
				
					System.Action successAction = () => {
						TrackingManager.TrackAdView(GameScore, true);
						PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
						AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
						AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);
						
						AchievemantManager.Instance.CheckDailyAchieve(E.ACHIEVEMANT.ADVIEW , 1);
						
						AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore, DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);

						if(_eliseMask.activeSelf)
							_eliseMask.SetActive(false);
												
						_uiMgr.ShowResult(GameScore, _currentCoin, true);
						
						_uiMgr._achievement.CheckAchievement();
					};
					
					// If the ad fails, an error popup opens whose callbacks all lead to the normal
					// result. While it is open, the back key runs ShowResultMenuDelegate.
					System.Action failedAction = () => {
						CallbackDelegate ResponseError = delegate (object valueError) {
							PopupManager.Instance.SetActiveFalse(false);
							
							AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
							AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);

							AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore, DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);
							
							if(_eliseMask.activeSelf)
								_eliseMask.SetActive(false);
							
							_uiMgr.ShowResult(GameScore, _currentCoin, false);
							
							_uiMgr._achievement.CheckAchievement();
							
							PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
							TalbeMex.SocialManager.Instance.LeaderboardProgress(GameScore);
						};
						PopupManager.Instance.ExistBackKeyDelegate += ShowResultMenuDelegate;
						PopupManager.Instance.ActivePopup("Error_0", ResponseError, ResponseError, ResponseError);
					};
					// The handler stays detached while the ad is shown; only the error popup
					// attaches it again.
					PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
					AdSwitcherManager.Show(successAction, failedAction);
					
				};

				// Declining records an ad refusal and then runs the same result sequence as the
				// plain game-over path.
				CallbackDelegate NoResponse = delegate (object value) {
					
					PopupManager.Instance.SetActiveFalse(false);
					
					PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
					
					TrackingManager.TrackAdView(GameScore, false);
					
					AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
					AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);

					AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore, DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);
					
					if(_eliseMask.activeSelf)
							_eliseMask.SetActive(false);

					_uiMgr.ShowResult(GameScore, _currentCoin, false);
					
					_uiMgr._achievement.CheckAchievement();
					TalbeMex.SocialManager.Instance.LeaderboardProgress(GameScore);
				};
				
				// While the gold popup is open, the back key produces the normal result through
				// ShowResultMenuDelegate, without ad tracking.
				PopupManager.Instance.ExistBackKeyDelegate += ShowResultMenuDelegate;			
				
				PopupManager.Instance.ActivePopup("Gold_0", YesResponse, YesResponse, NoResponse);
				
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Removes itself first, so each attachment runs it at most once, and repeated back presses
	/// can't show the result twice.
	/// </summary>
	public void ShowResultMenuDelegate() {		
		PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
		AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
		AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);
		
		AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore, DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);
		
		if(_eliseMask.activeSelf)
			_eliseMask.SetActive(false);
		
		_uiMgr.ShowResult(GameScore, _currentCoin, false);
		
		_uiMgr._achievement.CheckAchievement();
		TalbeMex.SocialManager.Instance.LeaderboardProgress(GameScore);
		
		Debug.Log("ShowResultDelegate");				
	}
	
	/// <summary>
	/// Loads the scene at build index 2.
	/// </summary>
	public void Restart() {
		Application.LoadLevel(2);
		Debug.Log("GameManager - Restart()");
	}
	
	/// <summary>
	/// Credits the coins to this run (raising OnCoinChanged) and to DataManager's stored total at
	/// the same moment.
	/// </summary>
	public void IncreaseGameCoin(int coin)
	{
		CurrentCoin += coin;	
		DataManager.Instance._coin += coin;
	}
	
	/// <summary>
	/// Goes through the GameScore setter, so stage checks and the score event both follow.
	/// </summary>
	public void IncreaseGameScore(int score = 1)
	{
		GameScore += score;
	}

	/// <summary>
	/// Advances at most one stage per call. For example, if the current stage's clear score is 10
	/// and the score reaches 10, _gameStage goes from 0 to 1. A score jump spanning several
	/// thresholds catches up only on later calls, which is why the bulk loops add one kill at a
	/// time.
	/// </summary>
	private void CheckGameStage(){
		if(GameScore >= DataManager.Instance._stageData[_gameStage]._clearScore) {
			// Stage 증가
			_gameStage += 1;
			
			_darkGauge.SetGaugeInfo(DataManager.Instance._stageData[Instance._gameStage]);
			
			// Once _gameWave reaches the number of split entries, no further wave changes happen.
			if(DataManager.Instance._stageSplit.Count <= _gameWave)
				return;
			for(int i = 0; i < DataManager.Instance._stageSplit.Count; i++) {
				// A wave starts when the new stage's name matches a split entry. The loop does not
				// break, so every matching entry advances the wave.
				if(String.Compare(DataManager.Instance._stageData[_gameStage]._name, DataManager.Instance._stageSplit[i]._stageSplit) == 0) {
					_goldMonState = false;
					_goldMonMustSummon = false;
					_goldMonIndex++;
					_gameWave++;
					
					if(_gameState != E.GAMESTATE.SKIP)
					{
						// Outside SKIP, reaching exactly 400 stores the coin and kill values that
						// Start uses for its replay path, instead of starting the jump.
						if(GameScore == 400)
						{
							DataManager.Instance.CoinBeforeShowEnding = _currentCoin;
							DataManager.Instance.KillBeforeShowEnding = GameScore;
						}
						else
							StartCoroutine("PlayerJumpAction");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits an extra 1.5 s when the score is a multiple of 100 or a boss is appearing, then one
	/// more frame, before the jump.
	/// </summary>
	IEnumerator GainPendantParts() {
		if(GameScore % 100 == 0 || _enemyManager.BossAppearFlag) {
			yield return new WaitForSeconds(1.5f);
		}
		
		yield return new WaitForEndOfFrame();
		StartCoroutine("PlayerJumpAction");
	}
	
	/// <summary>
	/// JUMP is set at once, which also makes OnGamePause refuse to pause. The jump-up waits until
	/// both the boss-appearance and pendant-animation flags on the enemy manager are clear.
	/// </summary>
	IEnumerator PlayerJumpAction() {
		GameManager.Instance._gameState = E.GAMESTATE.JUMP;
		
		while(_enemyManager.BossAppearFlag || _enemyManager.PendantAnimationFlag) {
			yield return new WaitForEndOfFrame();
		}
		
		_testPlayer.PlayerJumpUpAction();
	}

	//	Fight
	public  void GameTimeOut() {
		_testPlayer.TimeOutDead();
		_uiMgr.StopAllCoroutines();
		StartCoroutine("CameraZoomIn");
		
		_gameState = E.GAMESTATE.TIMEOUT;
	}
	
	//	Game Over
	public  void GameOver() {
		Debug.Log("GameOver");

		_gameState = E.GAMESTATE.OVER;
	}
	
	//	게임 일시정지
	public void OnGamePause() {
		// AdUtils.pauseGame is called on every toggle, whether it pauses or resumes.
		AdUtils.pauseGame();
		if( true == _testPaused ) {
			// Restores the saved timeScale first. Assigning the previous state can then override
			// it, for example PLAY resets it to 1.
			Time.timeScale = _prevTimeScale;
			_prevTimeScale = 1.0f;
			_gameState = _prevGameState;
			_testPaused = false;
		} else {
			// Pausing is refused during game over, time-out, ready, jump and both boss cutscenes.
			// In those states _testPaused stays false and the UI is told so.
			if( _gameState != E.GAMESTATE.OVER &&
				_gameState != E.GAMESTATE.TIMEOUT &&
				_gameState != E.GAMESTATE.READY &&
				_gameState != E.GAMESTATE.JUMP &&
				_gameState != E.GAMESTATE.BOSS_APPEAR &&
				_gameState != E.GAMESTATE.BOSS_DEAD
			) {
				_prevTimeScale = Time.timeScale;
				_prevGameState = _gameState;
				_gameState = E.GAMESTATE.PAUSED;
				_testPaused = true;
			}
		}
		
		_uiMgr.ShowResult(_testPaused);
	}

	/// <summary>
	/// Ring cursors for the two pools; they keep their position between calls.
	/// </summary>
	int _soulDrainOrder = 0;
	int _coinDrainOrder = 0;

	//	포물선 운동 처리를 위한 함수들
	public void SoulDrain(Vector3 pos, float decreaseGaugeAmount, bool killDrain = false) {
		pos = new Vector3(pos.x, pos.y + 1.0f, -5.0f);
		
		//	Inactive된 오브젝트만 찾아서 쓰도록한다.
		//	Max에 도달하면 반복문을 탈출
		int loopCount = 0;
		while(_soulDrainObjs[_soulDrainOrder].activeSelf) {
			_soulDrainOrder++;
			if(_soulDrainOrder >= _soulDrainObjs.Length) _soulDrainOrder = 0;
			loopCount++;
			
			// When no inactive object turns up within 30 steps, the object at the cursor is reused
			// while still active. With a pool of 10 all active, 30 steps bring the cursor back to
			// where it started.
			if(loopCount >= 30) break;
		}
		
		_soulDrainObjs[_soulDrainOrder].transform.position = new Vector3(pos.x, pos.y, pos.z);
		_soulDrainObjs[_soulDrainOrder].gameObject.SetActive(true);
		
		ObjectDrain od = _soulDrainObjs[_soulDrainOrder].GetComponent<ObjectDrain>();
		od._killdrain = killDrain;
		od._decreaseGauge = decreaseGaugeAmount;
		od.Gogo();
	}

	//	코인 흩뿌리기
	public void CoinDrain(Vector3 pos, int amount) {
		float fAmount = (float)(amount);
		float up = 0;
		amount = Mathf.Min(amount, 5);
		pos = new Vector3(pos.x, pos.y + 1.0f, pos.z);
		
		//	풀에서 하나씩 꺼낸다.
		for(int i = 0; i < amount; i++) {
			_coinDrainObjs[_coinDrainOrder].SetActive(true);
			_coinDrainObjs[_coinDrainOrder].transform.position = new Vector3(pos.x, pos.y, pos.z);
			
			Rigidbody2D rigid = _coinDrainObjs[_coinDrainOrder].GetComponent<Rigidbody2D>();
			rigid.AddForce(new Vector2(UnityEngine.Random.Range(150, 100), UnityEngine.Random.Range(200, 250)));
			
			CoinDrain coin = _coinDrainObjs[_coinDrainOrder].GetComponent<CoinDrain>();
			coin._goal = _coinGoal;
			
			// For amounts over 5, each coin carries amount/5, and the fractional parts build up in
			// up. Whenever up reaches 1, that coin takes the whole part. For 12, the first coins
			// carry 2, 2, then 3. For 5 or less, each coin carries 1.
			if(fAmount > 5f)
			{
				int AddAmount = (int)fAmount / 5;
				up += fAmount / 5f - AddAmount;
				if(up >= 1)
				{
					AddAmount += (int)up;
					up -= (int)up;
				}
				
				coin._amount = AddAmount;
			}	
			else
				coin._amount = 1;
			
			coin.Gogo();
			
			_coinDrainOrder++;
			if(_coinDrainOrder >= _coinDrainObjs.Length) _coinDrainOrder = 0;
		}
	}
	
	/// <summary>
	/// These methods pass HUD updates and queries straight to the UI manager.
	/// </summary>
	public void DisplaySkillGauge(int count,int reloadCount)
	{	
		_uiMgr.DisplaySkillGauge(count, reloadCount);
	}
	
	public void DamagedScreenEffect()
	{
		_uiMgr.DamagedScreenEffect();
	}
	
	public void GaugeWarning(bool flag)
	{
		_uiMgr.GaugeWarning(flag);
	}
	
	public void InitSkillGauge(int count)
	{
		_uiMgr.InitSkillGauge(count);
	}
		
	public void DisplayLoadedSkillBullet()
	{
		_uiMgr.DisplayLoadedSkillBullet();
	}
	
	public int GetSkillLoadedCount()
	{
		return _testPlayer.SkillBulletCount();
	}
	
	public void DisplayDmg(int damage, bool playerDamage, Vector2 pos, bool isCritical = false) {
		_uiMgr.DisplayDmg(damage, playerDamage, pos, isCritical);
	}
	
	public void DisplayMiss(Vector2 pos) {
		_uiMgr.DisplayMiss(pos);
	}
	
	public void DisplayBlock(Vector2 pos) {
		_uiMgr.DisplayBlock(pos);
	}
	
	public bool IsGameResultActive() {
		return _uiMgr.IsGameResultActive();
	}
	
	/// <summary>
	/// Sets the game-over flag on the shake component.
	/// </summary>
	public void CameraPosSetOrigin() {
		_cameraShakeMgr._gameOver = true;
	}
	
	//	튜토리얼
	public void BeforeTutorial() {
		_uiMgr.ShowTutorialDialogue("TEXT_TUTO_TALK_START1", false);
		StartCoroutine("StartTutorial");
	}
	
	IEnumerator StartTutorial() {
		yield return new WaitForSeconds(2.0f);
		
		_enemyManager.SummonStart();
		ShowTutorialDialogue("TEXT_TUTO_TALK_FIRE1", false);
		StartCoroutine("TutorialSeq0");
	}
	
	IEnumerator TutorialSeq0() {
		yield return new WaitForSeconds(1.0f);
		_uiMgr.TutorialStart();
	}
	
	/// <summary>
	/// Shows the guard dialogue, then one second later has an enemy wind up an attack.
	/// </summary>
	public void PlayTutorialSeq1() {
		StartCoroutine("TutorialSeq1");
	}
	
	IEnumerator TutorialSeq1() {	
		ShowTutorialDialogue("TEXT_TUTO_TALK_GUARD1", false);
		yield return new WaitForSeconds(1.0f);
		TutorialEnemyPreAttack();
	}

	/// <summary>
	/// Resets the guard counter and redraws it.
	/// </summary>
	public void TutroialGuardReset() {
		_nTutorialGuardCount = 0;
		_uiMgr.AddTutorialGuardCount();
	}
	
	/// <summary>
	/// From the third guard onward, step 3 of the tutorial is turned off and the counter tally is
	/// shown. This repeats on every later call while the count stays at or above 3.
	/// </summary>
	public void TutorialGuardCountUp() {
		_nTutorialGuardCount++;
		_uiMgr.AddTutorialGuardCount();
		
		if(_nTutorialGuardCount >= 3) {
			_uiMgr.SetTutorialOff(3);
			_uiMgr.DisplayTutorialCounterCount();
		}
	}
	
	public void ShowTutorialDialogue(string key, bool isNotice = false) {
		_uiMgr.ShowTutorialDialogue(key, isNotice);
	}
	
	public int GetTutorialSeq() {
		return _uiMgr._tutorialSeq;
	}
	
	public void AddTutorialCounterCount() {
		_uiMgr.AddTutorialCounterCount();
	}
	
	public void RefreshTutorialSkillBulletCount(int count) {
		_uiMgr.RefreshTutorialSkillBulletCount(count);
	}
	
	/// <summary>
	/// The shield-button hint counts as shown when tutorial arrow 1 is active.
	/// </summary>
	public bool GetTutorialShieldBtn() {
		return _uiMgr._tutorialArrow[1].activeSelf;
	}
	
	public void SetTutorialOff(int order) {
		_uiMgr.SetTutorialOff(order);
	}
	
	public void TutorialEnemyPreAttack() {
		_enemyManager.TutorialPreAttack();
	}
	
	public void TutorialShieldGo() {
		// Clears any held attack input, so the player isn't still attacking when the shield step
		// begins.
		_testPlayer._isAttackBtnHold = false;
		_uiMgr.TutorialSheildEventOn();
	}
	
	public void TutorialCounterGo() {
		_testPlayer._isAttackBtnHold = false;
		_uiMgr.TutorialCounterGo();
	}
	
	/// <summary>
	/// Acts only in the TUTORIAL state at tutorial sequence 4 or later.
	/// </summary>
	public void TutorialCounterTiming(bool flag) {
        if(Instance._gameState == E.GAMESTATE.TUTORIAL && Instance.GetTutorialSeq() >= 4)
        {
			_uiMgr.TutorialCounterTiming(flag);
		}
	}
	
	public void TutorialEnemyAutoPreAttack() {
		_enemyManager.TutorialAutoPreAttack();
	}
	
	public void TutorialAutoPreAttackForCounter() {
		_enemyManager.TutorialAutoPreAttackForCounter();
	}
	
	/// <summary>
	/// Also starts the guard loop: about every 1.84 s of scaled time, a wind-up and then an attack,
	/// for as long as the tutorial stays at sequence 3.
	/// </summary>
	public void TutorialEnemyAttack() {
		_enemyManager.TutorialAttack();
		StartCoroutine("TutorialEnemyAIForGuardHold");
	}
	
	IEnumerator TutorialEnemyAIForGuardHold() {	//	그냥 건드려만 봤을 때, 계속 다음 공격으로 넘어가도록 만들어버렸음...
		yield return new WaitForSeconds(0.5f);
		while(_gameState == E.GAMESTATE.TUTORIAL && GetTutorialSeq() == 3) {
			TutorialEnemyAutoPreAttack();
			yield return new WaitForSeconds(0.84f);
			_enemyManager.TutorialAttack();
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	public int _nTutorialGuardCount;
	public bool _isGuardBlock;
	public bool _bTutorialMustCounter;
	bool _isFirst = false;
	/// <summary>
	/// Runs at most once per instance, since the private _isFirst is only ever set to true, and
	/// only when _isGuardBlock is false. It marks that a counter is required and starts the counter
	/// loop.
	/// </summary>
	public void TutorialEnemyAttackForCounter() {
		if(!_isFirst) {
			if(!_isGuardBlock) {
				_isFirst = true;
				_uiMgr.TutorialCounterGoOff();
				_bTutorialMustCounter = true;
				_enemyManager.TutorialAttack();
				StartCoroutine("TutorialEnemyAIForCounter");
			}
		}
	}
	
	/// <summary>
	/// After 2 s, each cycle winds up, attacks 0.84 s later, then waits 2 s. It repeats for as long
	/// as the tutorial stays at sequence 4.
	/// </summary>
	IEnumerator TutorialEnemyAIForCounter() {
		yield return new WaitForSeconds(2.0f);
		while(_gameState == E.GAMESTATE.TUTORIAL && GetTutorialSeq() == 4) {
			TutorialAutoPreAttackForCounter();
			yield return new WaitForSeconds(0.84f);
			_enemyManager.TutorialAttack();
			yield return new WaitForSeconds(2.0f);
		}
	}
	
	public void TutorialSeqAdd() {
		_enemyManager.TutorialSeqAdd();
	}
	
	/// <summary>
	/// Advances the enemy manager's tutorial sequence after a one-second delay.
	/// </summary>
	IEnumerator SeqAdd() {
		yield return new WaitForSeconds(1.0f);
		TutorialSeqAdd();
	}
	
	public void TutorialSkillGo() {
		_testPlayer._isAttackBtnHold = false;
		_uiMgr.TutorialSkillEventOn();
	}
	
	public int TutorialBulletCount() {
		return _testPlayer.SkillShotReloadCalc();
	}
	
	public void ShowWave() {
		_uiMgr.ShowWave();
	}

	/// <summary>
	/// Like GameStart, but it resumes summoning through SummonReStart and leaves _gameState
	/// untouched.
	/// </summary>
	public void StartNextWave() {
		stageStartTime = Time.time;
		_uiMgr.DisplayStageName();
		StartCoroutine ("StartNextSummon");
	}
	
	IEnumerator StartNextSummon() {
		yield return new WaitForSeconds(1.5f);

		_enemyManager.SummonReStart();
	}

	/// <summary>
	/// Requires a current boss on the enemy manager.
	/// </summary>
	public Vector3 GetBossHead() {
		return _enemyManager._bossEnemy._bossHead.transform.position;
	}

	/// <summary>
	/// Hides the HUD through the canvas group's alpha, deactivates its effect objects and disables
	/// its buttons. UIOn reverses all three.
	/// </summary>
	void UIOff() {
		_uiObject.alpha = 0.0f;

		for(int i = 0; i < _uiEffectObject.Length; ++i) {
			_uiEffectObject[i].SetActive(false);
		}
		for(int i = 0; i < _uiBtnEnable.Length; ++i) {
			_uiBtnEnable[i].interactable = false;
		}
	}

	void UIOn() {
		_uiObject.alpha = 1.0f;

		for(int i = 0; i < _uiEffectObject.Length; ++i) {
			_uiEffectObject[i].SetActive(true);
		}
		for(int i = 0; i < _uiBtnEnable.Length; ++i) {
			_uiBtnEnable[i].interactable = true;
		}
	}

	/// <summary>
	/// BOSS_APPEAR blocks pausing for the whole cutscene. The gauge is reduced before the boss
	/// arrives.
	/// </summary>
	public void BossAppearStart() {
		_gameState = E.GAMESTATE.BOSS_APPEAR;
		_darkGauge.DecreaseGaugeBeforeBoss();

		UIOff();
		_uiMgr.OnAttackBtnOff();
	}

	public void BossAppearZoomIn(Vector3 pos) {
		StartCoroutine(CameraBossZoomIn(pos, true));
	}

	public void BossAppearZoomOut(Vector3 pos) {
		StartCoroutine(CameraBossZoomOut(pos, true));
	}
	
	public void LastBossAppearZoomIn(Vector3 pos) {
		StartCoroutine(CameraLastBossZoomIn(pos, true));
	}
	
	public void LastBossAppearZoomOut(Vector3 pos) {
		StartCoroutine(CameraLastBossZoomOut(pos, true));
	}

	/// <summary>
	/// Death uses the zoom-in's non-appearance branch: it hides the UI, zooms almost instantly,
	/// slows time, then zooms back out to the boss head and sets JUMP.
	/// </summary>
	public void BossDeadZoomIn(Vector3 pos) {
		_gameState = E.GAMESTATE.BOSS_DEAD;
		StartCoroutine(CameraBossZoomIn(pos, false));
	}

	public void BossDeadZoomOut(Vector3 pos) {
	}

	/// <summary>
	/// Assigning PLAY also undoes the 0.2 slow motion from the zoom-in by setting timeScale to 1.
	/// </summary>
	public void BossAppearEnd() {
		UIOn();
		_gameState = E.GAMESTATE.PLAY;
		_uiMgr.DialogueBoss();
	}
	
	public void SayToEliseStone()
	{
		_uiMgr.DialoguePlayerToEliseStone();
	}
	
	public void LastBossAppearEnd() {
		UIOn();
		_gameState = E.GAMESTATE.PLAY;
		_uiMgr.DialoguePlayerToLastBoss();
		
		_enemyManager._bossAppear = true;	//	라스트보스 공격 시
	}

	/// <summary>
	/// The appearance zoom takes 0.15 s and stops one unit left of pos. The death zoom takes 0.01
	/// s, so in practice it jumps within a frame. On theme 1 the appearance hides the
	/// _boss2EFrogffect objects until the zoom-out shows them again.
	/// </summary>
	IEnumerator CameraBossZoomIn(Vector3 pos, bool isAppear) {
		float startTime = Time.time;
		float t = 0;

		float cam_posX;
		float cam_posY;
		float cam_orthographicSize;

		float sPosX = 0.0f;
		float ePosX = pos.x;

		float sPosY = 0.0f;
		float ePosY = pos.y;

		float sSize = 3.6f;
		float eSize = 1.5f;

		float duration = 0.01f;
		
		if(isAppear) {
			ePosX = pos.x - 1.0f;
			duration = 0.15f;
			if(GetStageTheme() == 1) {
				for(int i = 0; i < _boss2EFrogffect.Length; ++i) {
					_boss2EFrogffect[i].SetActive(false);
				}
			}
		} else UIOff();

		while(true) {
			t = (Time.time - startTime)/ duration / 1.0f;

			cam_posX = Mathf.Lerp(sPosX, ePosX, t);
			cam_posY = Mathf.Lerp(sPosY, ePosY, t);
			cam_orthographicSize = Mathf.Lerp(sSize, eSize, t);

			_camera.transform.localPosition = new Vector3 (cam_posX,cam_posY, -2000);
			_camera.orthographicSize = cam_orthographicSize;

			if(t >= 1) break;

			yield return new WaitForEndOfFrame();
		}
		// Slow motion for the name card or death pause. The death branch's 0.4 s wait then lasts
		// about 2 s of real time at 0.2.
		Time.timeScale = 0.2f;
		if(isAppear) {
			_bossBg.gameObject.SetActive(true);	
			_bossCanvas.gameObject.SetActive(true);
			
			if(GameManager.Instance.IsLastBoss)	//	라스트 보스
			{
				_bossNameAnim.SetTrigger ("LastBoss");
				_bossNameDes.gameObject.SetActive(true);
				_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_BAAL", DataManager.Instance._languageKey);
			}
			else
			{
				// The trigger is "Boss" plus theme + 1, so theme 2 fires "Boss3". Theme 4 fires
				// "Boss5" and sets no new description text.
				_bossNameAnim.SetTrigger ("Boss" + (GetStageTheme () + 1));
				
				_bossNameDes.gameObject.SetActive(true);
				if(GetStageTheme ()  == 0)
				{
					_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_MURMUR", DataManager.Instance._languageKey);
				}
				else if(GetStageTheme ()  == 1)
				{
					_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_BORMOS", DataManager.Instance._languageKey);
				}
				else if(GetStageTheme ()  == 2)
				{
					_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_LETHE-LA-TOS", DataManager.Instance._languageKey);
				}
				else if(GetStageTheme ()  == 3)
				{
					_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_PLUTON", DataManager.Instance._languageKey);
				}
			}
		} else {
			yield return new WaitForSeconds(0.4f);
			pos = GetBossHead ();
			StartCoroutine(CameraBossZoomOut(pos, false));
		}
	}

	/// <summary>
	/// Resets timeScale to 1 before animating, then snaps the size to 3.6 once the loop ends. The
	/// appearance path shows the theme-1 effects again; the death path restores the UI and moves to
	/// JUMP.
	/// </summary>
	IEnumerator CameraBossZoomOut(Vector3 pos, bool isAppear) {
		float startTime = Time.time;
		float t = 0;

		Time.timeScale = 1.0f;

		float cam_posX;
		float cam_posY;
		float cam_orthographicSize;

		float sPosX = pos.x;

		float sPosY = pos.y;
		float ePosY = 0.0f;	

		float sSize = 1.5f;
		float eSize = 3.6f;

		float duration = 0.01f;

		if(isAppear) {
			sPosX = pos.x - 1.0f;
			_bossBg.gameObject.SetActive(false);
			duration = 0.15f;
			
		}

		while(true) {
			t = (Time.time - startTime)/duration;

			cam_posX = Mathf.Lerp(sPosX, 0.0f, t);
			cam_posY = Mathf.Lerp(sPosY, ePosY, t);
			cam_orthographicSize = Mathf.Lerp(sSize, eSize, t);

			_camera.transform.localPosition = new Vector3 (cam_posX,cam_posY, -2000);
			_camera.orthographicSize = cam_orthographicSize;

			if(t >= 1) break;

			yield return new WaitForEndOfFrame();
		}
		_camera.orthographicSize = 3.6f;

		if(isAppear) {
			if(GetStageTheme() == 1) {
				for(int i = 0; i < _boss2EFrogffect.Length; ++i) {
					_boss2EFrogffect[i].SetActive(true);
				}
			}
		} else {
			UIOn();
			_gameState = E.GAMESTATE.JUMP;
			
		}
	}
	
	/// <summary>
	/// Identical to CameraBossZoomOut except for the 2.2 starting size, which matches the last-boss
	/// zoom-in.
	/// </summary>
	IEnumerator CameraLastBossZoomOut(Vector3 pos, bool isAppear) {
		float startTime = Time.time;
		float t = 0;

		Time.timeScale = 1.0f;

		float cam_posX;
		float cam_posY;
		float cam_orthographicSize;

		float sPosX = pos.x;

		float sPosY = pos.y;
		float ePosY = 0.0f;	

		float sSize = 2.2f;
		float eSize = 3.6f;

		float duration = 0.01f;

		if(isAppear) {
			sPosX = pos.x - 1.0f;
			_bossBg.gameObject.SetActive(false);
			duration = 0.15f;
			
		}

		while(true) {
			t = (Time.time - startTime)/duration;

			cam_posX = Mathf.Lerp(sPosX, 0.0f, t);
			cam_posY = Mathf.Lerp(sPosY, ePosY, t);
			cam_orthographicSize = Mathf.Lerp(sSize, eSize, t);

			_camera.transform.localPosition = new Vector3 (cam_posX,cam_posY, -2000);
			_camera.orthographicSize = cam_orthographicSize;
			
			if(t >= 1) break;

			yield return new WaitForEndOfFrame();
		}
		_camera.orthographicSize = 3.6f;

		if(isAppear) {
			if(GetStageTheme() == 1) {
				for(int i = 0; i < _boss2EFrogffect.Length; ++i) {
					_boss2EFrogffect[i].SetActive(true);
				}
			}
		} else {
			UIOn();
			_gameState = E.GAMESTATE.JUMP;
			
		}
	}
	
	/// <summary>
	/// Identical to CameraBossZoomIn except that it stops at size 2.2 instead of 1.5.
	/// </summary>
	IEnumerator CameraLastBossZoomIn(Vector3 pos, bool isAppear) {
		float startTime = Time.time;
		float t = 0;

		float cam_posX;
		float cam_posY;
		float cam_orthographicSize;

		float sPosX = 0.0f;
		float ePosX = pos.x;

		float sPosY = 0.0f;
		float ePosY = pos.y;

		float sSize = 3.6f;
		float eSize = 2.2f;

		float duration = 0.01f;
		
		if(isAppear) {
			ePosX = pos.x - 1.0f;
			duration = 0.15f;
			if(GetStageTheme() == 1) {
				for(int i = 0; i < _boss2EFrogffect.Length; ++i) {
					_boss2EFrogffect[i].SetActive(false);
				}
			}
		} else UIOff();

		while(true) {
			t = (Time.time - startTime)/ duration / 1.0f;

			cam_posX = Mathf.Lerp(sPosX, ePosX, t);
			cam_posY = Mathf.Lerp(sPosY, ePosY, t);
			cam_orthographicSize = Mathf.Lerp(sSize, eSize, t);

			_camera.transform.localPosition = new Vector3 (cam_posX,cam_posY, -2000);
			_camera.orthographicSize = cam_orthographicSize;

			if(t >= 1) break;

			yield return new WaitForEndOfFrame();
		}
		Time.timeScale = 0.2f;
		if(isAppear) {
			_bossBg.gameObject.SetActive(true);	
			_bossCanvas.gameObject.SetActive(true);
			
			if(GameManager.Instance.IsLastBoss)	//	라스트 보스
			{
				_bossNameAnim.SetTrigger ("LastBoss");
				_bossNameDes.gameObject.SetActive(true);
				_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_BAAL", DataManager.Instance._languageKey);
			}
			else
			{
				_bossNameAnim.SetTrigger ("Boss" + (GetStageTheme () + 1));
				
				_bossNameDes.gameObject.SetActive(true);
				if(GetStageTheme ()  == 0)
				{
					_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_MURMUR", DataManager.Instance._languageKey);
				}
				else if(GetStageTheme ()  == 1)
				{
					_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_BORMOS", DataManager.Instance._languageKey);
				}
				else if(GetStageTheme ()  == 2)
				{
					_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_LETHE-LA-TOS", DataManager.Instance._languageKey);
				}
				else if(GetStageTheme ()  == 3)
				{
					_bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_PLUTON", DataManager.Instance._languageKey);
				}
			}
		} else {
			yield return new WaitForSeconds(0.4f);
			pos = GetBossHead ();
			StartCoroutine(CameraBossZoomOut(pos, false));
		}
	}

	/// <summary>
	/// Hides the boss name description and the boss canvas shown by the zoom-in.
	/// </summary>
	public void EventBossNameDisplayEnd(){
		_bossNameDes.gameObject.SetActive(false);
		_bossCanvas.gameObject.SetActive(false);
	}
	
	public void GetPendantName()
	{
		// Integer division maps scores 1 to 100 to piece 0 and 101 to 200 to piece 1, so a score
		// of 100 fires "Piece0".
		int pendant_index = (GameScore-1)/100;
		
		_pendantsAnim.SetTrigger("Piece" + pendant_index);
		Instance.FadeInPendantBlackBG();
	}
	
	public void FadeInPendantBlackBG()
	{
		_uiMgr.FadeInPendantBlackBG();
	}
	
	public void FadeOutPendantBlackBG()
	{
		_uiMgr.FadeOutPendantBlackBG();
	}
	
	public void FadeInWhiteBG()
	{
		_uiMgr.FadeInWhiteBG();
	}

	public void AppearStoneElise()
	{
		_stoneElise.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Removes back-key pausing before the unlock. The ending music switch runs only when BGM
	/// volume is above zero.
	/// </summary>
	public void UnlockStoneElise()
	{		
		DeleteBackKetDelegate();
		
		_stoneElise.SetTrigger("Unlock");
		
		if(SoundManager.Instance.GetVolBGMSound() > 0)
			StartCoroutine("StartEndingBGM");
	}

	/// <summary>
	/// Fades the current BGM to silence over 1 s, waits 4 s, starts the ending track, then fades
	/// back to the original volume over 1 s. All timings are in scaled time.
	/// </summary>
	IEnumerator StartEndingBGM()
	{
		float startTime = Time.time;
		float t = 0;
		float vol = SoundManager.Instance.GetVolBGMSound();
		
		while(true) {
			t = (Time.time - startTime)/ 1.0f;

			SoundManager.Instance.SetVolBGMSound(Mathf.Lerp(vol, 0.0f, t));

			if(t >= 1) break;

			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(4f);
		
		SoundManager.Instance.PlayBGMSound("BGM_Ending");
		
		startTime = Time.time;
		while(true) {
			t = (Time.time - startTime)/ 1.0f;

			SoundManager.Instance.SetVolBGMSound(Mathf.Lerp(0.0f, vol, t));

			if(t >= 1) break;

			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Going to the background pauses the game if it isn't paused already. Returning does nothing,
	/// so play resumes only when the player unpauses.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			if(!_testPaused)
				OnGamePause();
		}
	}
}
