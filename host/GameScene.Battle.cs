// The game scene's Battle part: camera, player and model, enemy pool, boss, gauges, drains, projectiles, backgrounds, the HUD and the tutorial under UIManager.
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Indexed by enemy body kind. BattleEnemy builds body i under BodyNames[i] and special-cases
	/// indexes 0, 2 and 3, so reordering this array moves the extra weapon, the lower-case mesh
	/// name and the sword and shield to other bodies.
	/// </summary>
	static readonly string[] BodyNames = { "Guardian", "Swifter", "Witch", "Tanker", "Gold", "Other" };
	/// <summary>
	/// One boss body per entry; BattleBoss sizes both _bosses and _bossHeads from this length.
	/// </summary>
	static readonly string[] BossNames = { "Boss1", "Boss2", "Boss3", "Boss4", "LastBoss" };
	/// <summary>
	/// Set by BattlePlayer and read by BattleBoss as the end object of every projectile template,
	/// so it links those two steps.
	/// </summary>
	static GameObject _playerHitPoint;

	/// <summary>
	/// Wires the camera and the shared managers into _game, then builds each battle part in turn.
	/// The order matters: BattleBoss reads _playerHitPoint set by BattlePlayer, BattleBoss
	/// positions the boss under the enemy manager that BattleEnemies has already placed, and
	/// BattleDrains reads _game._darkGauge set by BattleHud.
	/// </summary>
	static void BuildBattle()
	{
		// The root is created inactive, so everything parented under it here and in BattleBoss is
		// inactive in the hierarchy as well.
		Transform prefabs = Obj("Prefabs", null, false).transform;	// templates, as prefabs are
		Camera camera = Add<Camera>("Main Camera");
		camera.tag = "MainCamera";
		// An orthographic size is half the view height, so the camera shows 7.2 world units from
		// top to bottom.
		camera.orthographicSize = 3.6f;
		camera.transform.localPosition = new Vector3(0, 0, -10);
		CameraShake shake = camera.gameObject.AddComponent<CameraShake>();
		shake.camTransform = camera.transform;
		// Read after the position is assigned, so the shake component stores (0, 0, -10). Moving
		// this line above the assignment would store the camera's earlier position instead.
		shake.bossZoominOriginalPos = camera.transform.localPosition;
		_game._camera = camera;
		_game._cameraShakeMgr = shake;
		// The UI manager, the enemy manager and the player are shared objects, built before this
		// method runs and referenced from _game here.
		_game._uiMgr = _ui;
		_game._enemyManager = _enemies;
		_game._testPlayer = _player;
		_game._playerObject = _player.gameObject;

		BattlePlayer(prefabs);
		BattleHud();
		BattleTutorial();
		BattleEnemies();
		BattleBoss(prefabs);
		BattleDrains();
		BattleBackground();
	}

	static Texture[] BattleTextures(string name)
	{
		// Always five textures, each named with its index appended: "Monster1" gives Monster10
		// through Monster14.
		Texture[] textures = new Texture[5];
		for (int i = 0; i < textures.Length; i++)
			textures[i] = new Texture2D { name = name + i };
		return textures;
	}

	/// <summary>
	/// Puts a renderer of type T on a new child and gives it a fresh Material that carries only the
	/// given name.
	/// </summary>
	static T BattleRenderer<T>(string name, Transform parent, string material) where T : Renderer
	{
		T renderer = Add<T>(name, parent);
		renderer.material = new Material { name = material };
		return renderer;
	}

	// a HUD button held down and let go, wired as the scene's EventTrigger is
	static GameObject BattleHoldButton(string name, Transform parent, UnityAction down, UnityAction up)
	{
		// The Canvas places the button on the "UI" sorting layer. The Button gets no click
		// listener, because presses arrive through the EventTrigger entries below.
		GameObject button = Obj(name, parent);
		button.AddComponent<Canvas>().sortingLayerName = "UI";
		button.AddComponent<Button>();
		EventTrigger trigger = button.AddComponent<EventTrigger>();
		foreach (EventTriggerType id in new EventTriggerType[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp })
		{
			EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
			// action is declared inside the loop, so each lambda captures its own variable: the
			// PointerDown entry calls down and the PointerUp entry calls up. Declaring it outside
			// the loop would make both entries call up.
			UnityAction action = id == EventTriggerType.PointerDown ? down : up;
			entry.callback.AddListener(data => action());
			trigger.triggers.Add(entry);
		}
		return button;
	}

	// ---- the player and its model ----

	static void BattlePlayer(Transform prefabs)
	{
		UnitPlayer player = _player;
		Transform root = player.transform;
		// The same data file is parsed again by BattleColumn just below to read the state names.
		player._playerJson = Data("PlayerData");
		player._emTest = _enemies;

		GameObject model = Obj("PlayerModel", root);
		player._animator = model.AddComponent<Animator>();
		model.AddComponent<PlayerAnimationEvent>()._player = player;
		List<AnimationClip> clips = new List<AnimationClip>();
		// One clip per row of the PlayerStateData table, named "Player_" plus that row's name
		// value; a row named Run gives the clip Player_Run.
		foreach (string key in BattleColumn("PlayerData", "PlayerStateData", "name"))
			clips.Add(new AnimationClip { name = "Player_" + key });
		player._animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "Player", animationClips = clips.ToArray() };
		BattleRenderer<SkinnedMeshRenderer>("body_front", model.transform, "player_front");
		BattleRenderer<SkinnedMeshRenderer>("body_back", model.transform, "player_back");
		BattleRenderer<MeshRenderer>("gun_l_basic", model.transform, "shopImg_wep_basic");
		BattleRenderer<MeshRenderer>("gun_r_basic", model.transform, "shopImg_wep_basic");
		// Only the large gun's renderer is stored on the player. The two body meshes and the two
		// basic guns are built but not kept by this method.
		player._skillWeaponMeshRenderer = BattleRenderer<MeshRenderer>("gun_large", model.transform, "gun_large_01");

		player._guardEffect = Many<ParticleSystem>("GuardEffect", 4, root);
		player._skipGunEffect = Many<ParticleSystem>("SkipGunEffect", 2, root);
		player._wolfAffackAnim = Many<Animator>("WolfAttack", 2, root);
		player._counterSuccessMgr = Add<CounterSuccessManager>("CounterSuccess", root);
		// Three hidden marks under the CounterSuccess object, in the order Mark0 to Mark2.
		player._counterSuccessMgr._marks = new GameObject[3];
		for (int i = 0; i < 3; i++)
			player._counterSuccessMgr._marks[i] = Obj("Mark" + i, player._counterSuccessMgr.transform, false);

		GameObject hitPoint = _playerHitPoint = Obj("PlayerHitPoint", root);
		// The hit point and the counter skill manager share the local position (-4, 0.5, 0) under
		// the player.
		hitPoint.transform.localPosition = new Vector3(-4, 0.5f, 0);
		CounterSkillManager counter = Add<CounterSkillManager>("CounterSkillManager", root);
		counter.transform.localPosition = new Vector3(-4, 0.5f, 0);
		counter._skills = new GameObject[] { Obj("CounterSkill", counter.transform, false), Obj("SuperCounterSkill", counter.transform, false) };
		foreach (GameObject skill in counter._skills)
			skill.AddComponent<BoxCollider2D>();
		counter._endObject = Obj("CounterEnd", counter.transform);
		// Set in world space, unlike the local positions above, so the end object sits at world x
		// 8 wherever the player is.
		counter._endObject.transform.position = new Vector3(8, 0.5f, 0);
		// The player holds a one-element array containing this single counter manager.
		player._csMgr = new CounterSkillManager[] { counter };

		// one shield per charge is cloned from this template (its clip gives the spread)
		GameObject shield = Obj("AdShield", prefabs);
		shield.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new AnimationClip[] { new AnimationClip { name = "Shield_Play" } } };
		player._adShieldObject = shield;
		player._adShieldEffectLine = Obj("AdShieldLine", root, false);
		player._spdUpBuffEffect = Obj("SpeedUpBuff", root, false);
		player._ladingEffect = Add<ParticleSystem>("LandingEffect", root, false);
	}

	// ---- HUD ----

	static void BattleHud()
	{
		Transform ui = _ui.transform;
		UnitPlayer player = _player;

		// The attack button notifies both the player and the UI on press and on release; the guard
		// button only notifies the player.
		GameObject attack = BattleHoldButton("AttackButton", ui, () => { player.OnUnitAttackB(); _ui.OnAttackBtnOn(); }, () => { player.OnUnitAttackBtnUp(); _ui.OnAttackBtnOff(); });
		GameObject guard = BattleHoldButton("GuardButton", ui, player.OnUnitGuard, player.OnUnitGuardRelease);
		// The skill button acts on click rather than on hold, so it gets a plain Button listener
		// instead of an EventTrigger.
		GameObject skill = Obj("SkillButton", ui);
		skill.AddComponent<Canvas>().sortingLayerName = "UI";
		skill.AddComponent<Button>().onClick.AddListener(player.OnUnitAttackA);
		_ui._tutorialAttackBtn = attack;
		_ui._tutorialSheildBtn = guard;
		_ui._tutorialSkillBtn = skill;
		_ui._tutorialSkillBulletBtn = Obj("SkillBullets", ui);
		_ui._tutorialSkillBulletBtn.AddComponent<Canvas>().sortingLayerName = "UI";
		// The array order is attack, guard, skill; code that indexes _uiBtnEnable relies on this
		// order.
		_game._uiBtnEnable = new Button[] { attack.GetComponent<Button>(), guard.GetComponent<Button>(), skill.GetComponent<Button>() };
		_game._uiObject = Add<CanvasGroup>("HUD", ui);
		_game._uiEffectObject = new GameObject[] { Obj("HudEffect", ui) };

		_ui._attackBtnCircle = Obj("AttackCircle", attack.transform, false);
		_ui._attackBtnCircleTutorial = Obj("AttackCircleTutorial", attack.transform, false);
		_ui._skillBtnAnim = skill.AddComponent<Animator>();
		_ui._skillDisableBtnImg = Add<Image>("SkillDisable", skill.transform);
		_ui._skillableBtnImg = Add<Image>("Skillable", skill.transform, false);
		_ui._skillDisableBulletImg = Add<Image>("SkillDisableBullet", _ui._tutorialSkillBulletBtn.transform);
		// Three bullet slots and three matching effects, all hidden, under SkillBullets. Index i
		// in one array pairs with index i in the other.
		_ui._bulletCount = new GameObject[3];
		_ui._bulletEffectCount = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			_ui._bulletCount[i] = Obj("Bullet" + i, _ui._tutorialSkillBulletBtn.transform, false);
			_ui._bulletEffectCount[i] = Obj("BulletEffect" + i, _ui._tutorialSkillBulletBtn.transform, false);
		}
		SkillGaugeController gauge = Add<SkillGaugeController>("SkillGaugeController", _ui._tutorialSkillBulletBtn.transform);
		// The gauge cell template is a child of the controller and holds an Off image and an On
		// image.
		gauge._gaugeTemplate = Add<SkillGauge>("SkillGaugeCell", gauge.transform);
		gauge._gaugeTemplate._offImg = Add<Image>("Off", gauge._gaugeTemplate.transform);
		gauge._gaugeTemplate._onImg = Add<Image>("On", gauge._gaugeTemplate.transform);
		_ui._skillGaugeController = gauge;

		_ui._displayCoin = Add<Text>("_displayCoin", ui);
		_ui._coinAnim = _ui._displayCoin.gameObject.AddComponent<Animator>();
		_game._coinGoal = Obj("CoinGoal", ui);
		// World position (6, 3, 0), set in world space rather than relative to the UI.
		_game._coinGoal.transform.position = new Vector3(6, 3, 0);
		_ui._scoreObject = Obj("ScoreObject", ui);

		DarkGauge dark = Add<DarkGauge>("DarkGauge", ui);
		dark._darkGauge = Add<Image>("Gauge", dark.transform);
		// The gauge starts empty. The same DarkGauge object is then given to both _game and the
		// enemy manager, so both work on one gauge.
		dark._darkGauge.fillAmount = 0;
		dark._uiAura = Add<ParticleSystem>("Aura", dark.transform);
		dark._uiAuraObject = Obj("AuraObject", dark.transform, false);
		dark._uiEyeBeam = Obj("EyeBeam", dark.transform, false);
		_game._darkGauge = dark;
		_enemies._darkGauge = dark;
		_ui._gaugeWarning = Obj("GaugeWarning", ui, false);

		DisplayDamageManager damage = Add<DisplayDamageManager>("DisplayDamage", ui);
		// Five damage numbers, but only three miss and three block markers. The first loop runs
		// over the damage array's length and the second over a fixed three.
		damage._displayDmg = new GameObject[5];
		damage._displayMiss = new GameObject[3];
		damage._displayBlock = new GameObject[3];
		for (int i = 0; i < damage._displayDmg.Length; i++)
		{
			damage._displayDmg[i] = Obj("Damage" + i, damage.transform);
			// Each damage number holds a Text child with an Animator on that same child.
			Add<Text>("Text", damage._displayDmg[i].transform).gameObject.AddComponent<Animator>();
		}
		for (int i = 0; i < 3; i++)
		{
			damage._displayMiss[i] = Obj("Miss" + i, damage.transform);
			Add<Animator>("Anim", damage._displayMiss[i].transform);
			damage._displayBlock[i] = Obj("Block" + i, damage.transform);
			Add<Animator>("Anim", damage._displayBlock[i].transform);
		}
		_ui._displayDmgMgr = damage;

		_ui._dsEffect = Add<DamagedScreenEffect>("DamagedScreen", ui);
		_ui._dsEffect._damagedEffect = Many<Image>("Overlay", 2, _ui._dsEffect.transform);
		foreach (Image overlay in _ui._dsEffect._damagedEffect)
			overlay.color = new Color(1, 1, 1, 0);

		_ui._stageChangeWall = Obj("StageChangeWall", ui);
		// World x 1750, far to the right of the camera, which sits at x 0.
		_ui._stageChangeWall.transform.position = new Vector3(1750, 0, 0);
		GameObject stageName = Obj("StageName", ui);
		_ui._displayStageNameBG = Add<Image>("StageNameBG", stageName.transform);
		_ui._displayStageNameImg = Add<Image>("StageNameImg", stageName.transform);
		_ui._displayStageNameName = Add<Text>("_displayStageNameName", stageName.transform);
		_ui._displayStageNameSub = Add<Text>("_displayStageNameSub", stageName.transform);
		// Five stage images, the same count as the five themes BattleBackground builds sprites
		// for.
		_ui._displayStageImgs = Sprites("StageImg", 5).ToArray();
		_ui._dialoguePlayer = Obj("DialoguePlayer", ui, false);
		_ui._dialoguePlayerText = Add<Text>("_dialoguePlayerText", _ui._dialoguePlayer.transform);
		_ui._dialogueBoss = Obj("DialogueBoss", ui, false);
		_ui._dialogueBossText = Add<Text>("_dialogueBossText", _ui._dialogueBoss.transform);
		_ui._blackBG = Obj("BlackBG", ui, false);
		_ui._whiteBG = Add<Image>("WhiteBG", ui, false);
		// White with alpha 0, so the fade layer is transparent as well as inactive.
		_ui._whiteBG.color = new Color(1, 1, 1, 0);

		// boss intro banner and the pendant / Elise stone, whose clips fire the boss relay events
		_game._bossCanvas = Add<Canvas>("BossCanvas", ui, false);
		_game._bossNameAnim = _game._bossCanvas.gameObject.AddComponent<Animator>();
		_game._bossNameAnim.gameObject.AddComponent<EnemyBossAnimationEvent>();
		_game._bossNameDes = Add<Text>("_bossNameDes", _game._bossCanvas.transform, false);
		_game._eliseMask = Obj("EliseMask", ui, false);
	}

	// ---- tutorial ----

	static void BattleTutorial()
	{
		// All tutorial pieces sit under one TutorialObjects child of the UI.
		Transform t = Obj("TutorialObjects", _ui.transform).transform;
		_ui._tutorialAttackBtnBlock = Add<Canvas>("AttackBlock", t);
		_ui._tutorialShieldBtnBlock = Add<Canvas>("ShieldBlock", t);
		_ui._tutorialSkillBtnBlock = Add<Canvas>("SkillBlock", t);
		_ui._tutorialBG = Obj("TutorialBG", t, false);
		_ui._tutorialDialogueObject = Obj("TutorialDialogue", t, false);
		_ui._tutorialDialogue = Add<Text>("_tutorialDialogue", _ui._tutorialDialogueObject.transform);
		_ui._tutorialDialogueAnim = _ui._tutorialDialogueObject.AddComponent<Animator>();
		_ui._tutorialOKEffect = Obj("TutorialLighting", t, false);
		Add<Text>("Text", _ui._tutorialOKEffect.transform);
		_ui._attackEffectTutorial = Add<ParticleSystem>("AttackEffectTutorial", t);

		// A name's position here is its index in _tutorialArrow: 0 is the attack arrow, 2 the
		// skill count, 4 the guard count, 5 the shield text, 6 the end panel and 7 the super
		// counter panel.
		string[] arrows = { "TutorialAttackArrow", "TutorialShieldArrow", "TutorialSkillCount", "TutorialSkillArrow", "TutorialGuardCount", "TutorialShieldText", "TutorialEnd", "TutorialSuperCounter" };
		_ui._tutorialArrow = new GameObject[arrows.Length];
		for (int i = 0; i < arrows.Length; i++)
			_ui._tutorialArrow[i] = Obj(arrows[i], t, false);
		// a mirrors _tutorialArrow as transforms, so a[5] is TutorialShieldText and a[7] is
		// TutorialSuperCounter.
		Transform[] a = System.Array.ConvertAll(_ui._tutorialArrow, o => o.transform);
		Add<Text>("Text", a[0]);
		Add<Text>("Text (1)", a[1]);
		_ui._tutorialSkillBulletCount = Add<Text>("_tutorialSkillBulletCount", a[2]);
		_ui._tutorialSkillBulletCountAnim = _ui._tutorialSkillBulletCount.gameObject.AddComponent<Animator>();
		_ui._tutorialShieldTiming = Add<Image>("ShieldTiming", a[5], false);
		_ui._tutorialShiledTimingJust = Add<Image>("ShieldTimingJust", a[5], false);
		Add<Text>("Text (1)", a[5]);
		_ui._tutorialEndText = Add<Text>("_tutorialEndText", a[6]);
		_ui._tutorialEndTextImg = (RectTransform)Obj("EndTextImg", a[6]).transform;
		// Indexes 0 and 1 are the guard count and its shadow under TutorialGuardCount; indexes 2
		// and 3 are the super counter text and the tap prompt under TutorialSuperCounter.
		_ui._tutorialText = new Text[] { Add<Text>("GuardCount", a[4]), Add<Text>("GuardCountShadow", a[4]), Add<Text>("SuperCounterText", a[7]), Add<Text>("TapToContinue", a[7]) };
		// A Button on the whole super counter panel lets a tap anywhere on it call
		// EventTutorialSuperCounterExplain.
		a[7].gameObject.AddComponent<Button>().onClick.AddListener(_ui.EventTutorialSuperCounterExplain);
	}

	// ---- enemies ----

	static void BattleEnemies()
	{
		// Each set holds the five textures from BattleTextures. Monster2 gets no weapon set, and
		// Monster4 also gets a shield set.
		_game._monster1Tex = BattleTextures("Monster1");
		_game._monster1_weaponTex = BattleTextures("Monster1Weapon");
		_game._monster2Tex = BattleTextures("Monster2");
		_game._monster3Tex = BattleTextures("Monster3");
		_game._monster3_weaponTex = BattleTextures("Monster3Weapon");
		_game._monster4Tex = BattleTextures("Monster4");
		_game._monster4_weaponTex = BattleTextures("Monster4Weapon");
		_game._monster4_shieldTex = BattleTextures("Monster4Shield");

		_enemies.transform.position = new Vector3(14, 0, 0);	// the lanes lie right of the player
		_enemies._enemyDead = new List<CBaseEmemy>();
		_enemies._enemyLive = new List<CBaseEmemy>();
		_enemies._enemyWalkOut = new List<CBaseEmemy>();
		// The six enemies form a pool: all of them start in _enemyDead, while the live and
		// walk-out lists start empty.
		for (int e = 0; e < 6; e++)
			_enemies._enemyDead.Add(BattleEnemy("Enemy" + e));
	}

	static CBaseEmemy BattleEnemy(string name)
	{
		// One enemy object holds all six body kinds, each hidden, plus an HP bar and a stun marker
		// per kind, so it can take on any kind.
		CBaseEmemy enemy = Add<CBaseEmemy>(name, _enemies.transform);
		Transform root = enemy.transform;
		// Every pooled enemy starts at world position (10, -2, 0).
		root.position = new Vector3(10, -2, 0);
		enemy._emTest = _enemies;
		enemy._monsters = new GameObject[6];
		enemy._hpbars = new GameObject[6];
		enemy._stuns = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject body = Obj(BodyNames[i], root, false);
			body.AddComponent<Animator>();
			body.AddComponent<EnemyAnimationEvent>()._baseEnemy = enemy;
			BattleRenderer<SkinnedMeshRenderer>(i == 2 ? "monster_body" : "Monster_body", body.transform, "monster");	// the witch's mesh is named in lower case
			// Body 0 also gets a skinned weapon mesh. Body 3 gets a Sword in place of a Weapon,
			// plus a Shield and five head aura particle systems, fx_head_aura_1 to fx_head_aura_5.
			if (i == 0)
				BattleRenderer<SkinnedMeshRenderer>("Weapon_skin", body.transform, "weapon");
			BattleRenderer<MeshRenderer>(i == 3 ? "Sword" : "Weapon", body.transform, "weapon");
			if (i == 3)
			{
				BattleRenderer<MeshRenderer>("Shield", body.transform, "shield");
				for (int k = 1; k <= 5; k++)
					Add<ParticleSystem>("fx_head_aura_" + k, body.transform);
			}
			enemy._monsters[i] = body;
			enemy._hpbars[i] = Obj("HPBar" + i, root, false);
			// Each kind's HP bar gets an EnemyHP whose _hp is the transform of its Bar child.
			enemy._hpbars[i].AddComponent<EnemyHP>()._hp = Obj("Bar", enemy._hpbars[i].transform).transform;
			enemy._stuns[i] = Obj("Stun" + i, root, false);
		}
		enemy._spines = new GameObject[5];
		enemy._shadows = new GameObject[5];
		// Spines and shadows are built only for the first five bodies, so body 5 (Other) has
		// neither. _spine and _shadow start on body 0.
		for (int i = 0; i < 5; i++)
		{
			enemy._spines[i] = Obj("Spine" + i, enemy._monsters[i].transform);
			enemy._shadows[i] = Obj("Shadow" + i, root);
		}
		enemy._spine = enemy._spines[0];
		enemy._shadow = enemy._shadows[0];
		enemy._preAttackNoticeParticles = new GameObject[4];
		enemy._attackNoticeParticles = new GameObject[4];
		// Four pre-attack notices and four attack notices, all hidden, with index 0 chosen as the
		// current pair.
		for (int i = 0; i < 4; i++)
		{
			enemy._preAttackNoticeParticles[i] = Obj("PreAttackNotice" + i, root, false);
			enemy._attackNoticeParticles[i] = Obj("AttackNotice" + i, root, false);
		}
		enemy._preAttackNoticeParticle = enemy._preAttackNoticeParticles[0];
		enemy._attackNoticeParticle = enemy._attackNoticeParticles[0];
		// one hit effect per weapon hitEffect, switched on at its first use
		int effects = 1;
		// The count is the largest hitEffect value in the weapon table, and at least 1: values 1,
		// 3 and 2 give three effects, HitEffect0 to HitEffect2. int.Parse throws if a value is not
		// a whole number.
		foreach (string n in BattleColumn("SPWeaponData", "SPWeaponData", "hitEffect"))
			effects = Mathf.Max(effects, int.Parse(n));
		enemy._hitEffect = new ParticleSystem[effects];
		for (int i = 0; i < effects; i++)
		{
			enemy._hitEffect[i] = Add<ParticleSystem>("HitEffect" + i, root, false);
			Add<ParticleSystem>("Spark", enemy._hitEffect[i].transform).gameObject.AddComponent<ParticleEmssionInfo>();
		}
		enemy._hitEffectPlayEmit = Add<ParticlePlayEmit>("HitEffectPlayEmit", root);
		// The collider sits on the enemy's root object, not on any of its bodies.
		enemy._collider = root.gameObject.AddComponent<BoxCollider2D>();
		enemy._guardAnim = Add<Animator>("GuardAnim", root);
		enemy._skillHitAnim = Add<Animator>("SkillHitAnim", root, false);
		enemy._preattackFireballEffect = Obj("PreAttackFireball", root, false);
		enemy._cloudEffect = Add<ParticleSystem>("Cloud", root, false);
		return enemy;
	}

	// ---- the boss, its relay objects and the projectiles it and the enemies throw ----

	static void BattleBoss(Transform prefabs)
	{
		EnemyBoss boss = Add<EnemyBoss>("EnemyBoss", _enemies.transform);
		_enemies._bossEnemy = boss;
		boss._emTest = _enemies;
		// The enemy manager was placed at world x 14 in BattleEnemies, so this local x of -9 puts
		// the boss at world x 5.
		boss.transform.localPosition = new Vector3(-9, 0.5f, 0);
		boss._bosses = new GameObject[BossNames.Length];
		boss._bossHeads = new GameObject[BossNames.Length];
		for (int i = 0; i < BossNames.Length; i++)
		{
			boss._bosses[i] = Obj(BossNames[i], boss.transform, false);
			boss._bosses[i].AddComponent<Animator>();
			boss._bosses[i].AddComponent<EnemyBossAnimationEvent>()._bossEnemy = boss;
			boss._bossHeads[i] = Obj("Head", boss._bosses[i].transform);
			// Each head sits 1.5 units above its boss body's origin. _bossHead starts as the first
			// boss's head.
			boss._bossHeads[i].transform.localPosition = new Vector3(0, 1.5f, 0);
		}
		boss._bossHead = boss._bossHeads[0];
		// The boss HP bar starts hidden and uses the same EnemyHP setup as the enemy bars: its _hp
		// is the transform of a Bar child.
		boss._hpSlider = Add<EnemyHP>("BossHP", boss.transform, false);
		boss._hpSlider._hp = Obj("Bar", boss._hpSlider.transform).transform;
		boss._collider = boss.gameObject.AddComponent<BoxCollider2D>();
		// Three hidden magic squares, followed by the hidden attack effect objects.
		boss._magicSquares = new GameObject[3];
		for (int i = 0; i < 3; i++)
			boss._magicSquares[i] = Obj("MagicSquare" + i, boss.transform, false);
		boss._preAttackEffect = Obj("PreAttackEffect", boss.transform, false);
		boss._bombEffect = Obj("BombEffect", boss.transform, false);
		boss._groundEffect = Obj("GroundEffect", boss.transform, false);
		boss._lazerEffect = Obj("LazerEffect", boss.transform, false);
		boss._groundEffects = new GameObject[] { Obj("GroundEffect1", boss.transform, false), Obj("GroundEffect2", boss.transform, false) };

		_game._pendantsAnim = Add<Animator>("Pendants", _ui.transform);
		_game._pendantsAnim.gameObject.AddComponent<EnemyBossAnimationEvent>()._bossEnemy = boss;
		_game._stoneElise = Add<Animator>("StoneElise", null, false);
		_game._stoneElise.gameObject.AddComponent<EnemyBossAnimationEvent>()._bossEnemy = boss;
		_game._bossBg = Add<SpriteRenderer>("BossBG", null, false);
		_game._boss2EFrogffect = new GameObject[] { Obj("Boss2Frog", null) };

		// Copied into a local that the Template function captures. Every FireballAttack template
		// and the bezier end at the player hit point, which is why BattlePlayer must run first.
		GameObject hit = _playerHitPoint;
		FireballAttack Template(string name)
		{
			FireballAttack template = Add<FireballAttack>(name, prefabs);
			template._endObject = hit;
			return template;
		}
		_game._mobSkillFireball = Template("Fireball").gameObject;
		_game._mobSkillMeteo = Template("Meteo").gameObject;
		_game._mobSkillWindKnife = Template("WindKnife").gameObject;
		// Three dead scythe templates, kept in the order 0 to 2.
		_game._mobSkillDeadScythe = new GameObject[] { Template("DeadScythe0").gameObject, Template("DeadScythe1").gameObject, Template("DeadScythe2").gameObject };
		_game._mobSkillDarkball = Template("Darkball").gameObject;
		_game._mobSkillEnergyBeam = Template("EnergyBeam").gameObject;
		_game._mobSkillBigEnergyBeam = Template("BigEnergyBeam").gameObject;
		_game._mobSkillBat = Template("Bat").gameObject;
		DarkballBezier bezier = Add<DarkballBezier>("DarkballBezier", prefabs);
		bezier._endObject = hit;
		// The two control points are children of the bezier object, so they move with it.
		bezier._control1Object = Obj("Control1", bezier.transform);
		bezier._control2Object = Obj("Control2", bezier.transform);
		_game._mobSkillDarkballBezier = bezier.gameObject;
	}

	// ---- soul orbs and coins ----

	static void BattleDrains()
	{
		Transform pool = Obj("Drains").transform;
		GameObject gauge = _game._darkGauge.gameObject;
		// Thirty hidden soul orbs. Each orb's end object and both control objects are the dark
		// gauge taken from _game._darkGauge, which BattleHud has already set.
		_game._soulDrainObjs = new GameObject[30];
		for (int i = 0; i < _game._soulDrainObjs.Length; i++)
		{
			ObjectDrain soul = Add<ObjectDrain>("Soul" + i, pool, false);
			soul._endObject = gauge;
			soul._control1Object = gauge;
			soul._control2Object = gauge;
			_game._soulDrainObjs[i] = soul.gameObject;
		}
		// Ten hidden coins, each with a Rigidbody2D and a CoinDrain on the same object.
		_game._coinDrainObjs = new GameObject[10];
		for (int i = 0; i < _game._coinDrainObjs.Length; i++)
		{
			_game._coinDrainObjs[i] = Obj("Coin" + i, pool, false);
			_game._coinDrainObjs[i].AddComponent<Rigidbody2D>();
			_game._coinDrainObjs[i].AddComponent<CoinDrain>();
		}
	}

	// ---- backgrounds: the main picture and the parallax layers, one sprite set per stage theme ----

	static void BattleBackground()
	{
		BackgroundChanger changer = Add<BackgroundChanger>("BackgroundChanger");
		changer._background = Add<SpriteRenderer>("Background", changer.transform);
		// Five main background sprites, one per theme.
		changer._backgroundImages = Sprites("Background", 5).ToArray();
		BackgroundManager manager = Add<BackgroundManager>("BackgroundManager");
		// Layer 0 holds mountain and cloud; layer 1 holds tree and ground.
		string[][] layers = { new string[] { "mountain", "cloud" }, new string[] { "tree", "ground" } };
		List<Sprite> sprites = new List<Sprite>();
		manager._layers = new BGController[layers.Length];
		for (int l = 0; l < layers.Length; l++)
		{
			BGController layer = Add<BGController>("Layer" + l, manager.transform);
			layer._layerLv = l;
			// Speed grows with depth: 0.5 for layer 0 and 1.0 for layer 1.
			layer._moveSpeed = 0.5f * (l + 1);
			layer._placedObjects = new List<BGObject>();
			foreach (string piece in layers[l])
			{
				Add<SpriteRenderer>(piece, layer.transform).sprite = new Sprite { name = piece };
				// Find looks up the child just added by its name so the BGObject lands next to its
				// SpriteRenderer. Piece names within a layer are distinct, so the lookup finds
				// that child.
				layer.transform.Find(piece).gameObject.AddComponent<BGObject>();
				for (int theme = 0; theme < 5; theme++)
					sprites.Add(new Sprite { name = theme + "_" + l + "_" + piece });
			}
			manager._layers[l] = layer;
		}
		manager._stageSprites = sprites.ToArray();
	}

	// the values of one key in every row of a table inside a data file
	static List<string> BattleColumn(string file, string table, string key)
	{
		List<string> values = new List<string>();
		// The file is parsed again on every call. Each rows[i][key] becomes a string through
		// SimpleJSON's implicit conversion.
		JSONNode rows = JSON.Parse(Data(file).text)[table];
		for (int i = 0; i < rows.Count; i++)
			values.Add(rows[i][key]);
		return values;
	}
}
