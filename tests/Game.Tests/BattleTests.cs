/*
 * The tests drive battles through GameHost by sending the animation events that the player's and
 * the enemies' clips carry, so each hit, guard and state change happens exactly when the test
 * chooses. Play and Land set up a run, and InLanes waits until three enemies stand still. Shot,
 * Clip, JustGuard and Guarded replay attacks and guards. The assertions then read state directly
 * from GameManager, EnemyManager and the data tables. Several tests edit shared enemy data before
 * pooled enemies respawn, so where those edits fall relative to NextThree decides which bodies
 * pick them up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	static GameManager Game { get { return GameManager.Instance; } }
	static EnemyManager Enemies { get { return Game._enemyManager; } }

	// title → start → the JumpDown clip's events land the player
	static void Land(string saveDir = null)
	{
		GameHost.StartGame(saveDir);
		GameHost.Run("wait 1", "send PlayerModel EventPlayerLandingEffect", "send PlayerModel EventPlayerLanding", "send PlayerModel EventCanChangeState");
	}

	// three enemies stand in their lanes
	static void InLanes(float seconds)
	{
		// The wait needs exactly three live enemies with none still moving. The seconds argument
		// bounds the wait.
		GameHost.RunUntil(() => Enemies._enemyLive.Count == 3 && !Enemies._enemyLive.Any(e => e._isMoving), seconds);
	}

	// a returning player: no tutorial; the back key on the skip prompt starts play, enemies come in
	static void Play()
	{
		GameHost.StartGame();
		// The flag is set before the landing events, so unlike Land this run skips the tutorial
		// and shows the skip prompt that Escape answers.
		PlayerPrefs.SetInt("Tutorial", 1);
		GameHost.Run("wait 1", "send PlayerModel EventPlayerLanding", "send PlayerModel EventCanChangeState", "key Escape");
		InLanes(20);
	}

	// one shot as the attack clip fires it
	static void Shot(int times = 1)
	{
		for (int i = 0; i < times; i++)
			GameHost.Run("send PlayerModel EventAttackActive left", "send PlayerModel EventCanChangeState", "send PlayerModel EventChangeState Attack1");
	}

	/// <summary>
	/// The tests first check that _enemyLive is ordered by lane, so index 0 is the enemy in lane 0.
	/// </summary>
	static CBaseEmemy Front { get { return Enemies._enemyLive[0]; } }

	// an animation event of an enemy's body clip
	static void Clip(CBaseEmemy enemy, string method)
	{
		// Body events go to the enemy's first body object, _monsters[0].
		GameHost.Run("send " + Engine.PathOf(enemy._monsters[0]) + " " + method);
	}

	// the guard button pressed as the front enemy's hit lands (a just guard); the counter shot may touch it
	static void JustGuard(string counter = null)
	{
		// The guard is pressed before the enemy's hit lands, which makes it a just guard. The 0.3
		// second wait gives the counter skill time to appear so it can be touched.
		GameHost.Run("send GuardButton OnPointerDown");
		Clip(Front, "EventAttackActive");
		GameHost.Run("wait 0.3");
		if (counter != null)
			GameHost.Run("touch " + Engine.PathOf(Front.gameObject) + " " + counter);
		GameHost.Run("send GuardButton OnPointerUp", "send PlayerModel EventCanChangeState", "send PlayerModel EventChangeState CounterAttack", "wait 0.5");
	}

	/// <summary>
	/// This is the dark gauge's fill amount, from 0 to 1. The tests compare it before and after
	/// hits and kills.
	/// </summary>
	static float Gauge { get { return Game._darkGauge._darkGauge.fillAmount; } }

	static void Guarded(int times)
	{
		for (int i = 0; i < times; i++)
			GameHost.Run("send GuardButton OnPointerDown", "send GUARDIAN_1/Guardian EventAttackActive", "send GuardButton OnPointerUp", "wait 3");
	}

	[Fact]
	public void EnemiesWalkToTheirLanesRunTheirSequenceAndHitThePlayer()
	{
		Play();
		Assert.Equal(new[] { 0, 1, 2 }, Enemies._enemyLive.Select(e => e._area));
		// The three lanes sit 2 units apart, at x = -12.5, -10.5 and -8.5.
		Assert.Equal(new[] { -12.5f, -10.5f, -8.5f }, Enemies._enemyLive.Select(e => e.transform.localPosition.x));
		GameHost.RunUntil(() => Front._state == E.UNITSTATE.PREATTACK, 5);
		Clip(Front, "EventReadyToNextAttack");
		Assert.Equal(E.UNITSTATE.ATTACK, Front._state);
		Clip(Front, "EventAttackActive");
		Assert.Equal(E.UNITSTATE.DAMAGED, Game._testPlayer._state);
		Assert.Contains("Text: 5", GameHost.Look());

		// The enemy in lane 1 dies. After 1.5 seconds the lanes must again run 0, 1, … with no
		// gap.
		Enemies._enemyLive[1].UnitDamaged(1000);	// the middle one dies: the one behind closes up
		GameHost.Run("wait 1.5");
		Assert.Equal(Enumerable.Range(0, Enemies._enemyLive.Count), Enemies._enemyLive.Select(e => e._area));
	}

	// the live enemies die; the next three from the pool walk in
	static void NextThree()
	{
		// The loop goes over a copy, so it does not depend on whether a death changes _enemyLive.
		foreach (CBaseEmemy e in Enemies._enemyLive.ToArray())
			e.UnitDamaged(1000);
		GameHost.Run("wait 2");
		InLanes(10);
	}

	[Fact]
	public void AnEnemyTypeNoNamedBodyMatchesTakesHitsInTheSpareBody()
	{
		Play();
		DataManager.Instance._enemyData["GUARDIAN_1"]._name = "GHOUL_1";	// the table's type matches no body by name
		NextThree();
		// Because no body name matches, the enemy must use the body at index 5.
		Assert.True(Front._monsters[5].activeSelf);
		Shot();
		Assert.True(Front._hp < Front._maxHP);
		Assert.DoesNotContain("Exception", GameHost.Output);
	}

	[Fact]
	public void PooledEnemiesFaceTheWayTheirTypeSaysOnEveryReuse()
	{
		Play();
		EnemyData guardian = DataManager.Instance._enemyData["GUARDIAN_1"];
		guardian._direction = E.DIRECTION.LEFT;
		NextThree();
		Assert.All(Enemies._enemyLive, e => Assert.Equal(-1f, e.transform.localScale.x));
		guardian._direction = E.DIRECTION.RIGHT;
		NextThree();
		// The pool holds six bodies and three come in per wave. The wave after the first NextThree
		// faced left, the next wave reuses the first set, and this wave brings back the
		// left-facing set, which must now face right.
		NextThree();	// the pool of six comes round to the bodies that faced left
		Assert.All(Enemies._enemyLive, e => Assert.Equal(1f, e.transform.localScale.x));
	}

	[Fact]
	public void HeldAttackShootsTheFrontEnemyAndChargesTheSkillGauge()
	{
		Play();
		GameHost.Run("send AttackButton OnPointerDown", "wait 0.1");
		// Holding attack may start any of the attack or critical states, so all of them are
		// accepted.
		Assert.Contains(Game._testPlayer._state, new[] { E.UNITSTATE.ATTACK, E.UNITSTATE.ATTACK_2, E.UNITSTATE.ATTACK_3, E.UNITSTATE.ATTACK_4, E.UNITSTATE.ATTACK_5, E.UNITSTATE.CRITICAL_1, E.UNITSTATE.CRITICAL_2 });
		CBaseEmemy front = Front;
		Shot();
		// The front enemy starts at 30 HP, so one shot leaves it at 20 or 10.
		Assert.Contains(front._hp, new[] { 20f, 10f });
		// The slider shows HP divided by the 30 maximum; for example, 20 gives about 0.667.
		Assert.Equal(front._hp / 30f, front._hpSlider._amount);
		Assert.Contains("Text: " + (30 - front._hp), GameHost.Look());
		// Exactly one gauge cell is lit after a single shot.
		Assert.Single(Game._uiMgr._skillGaugeController.GetComponentsInChildren<SkillGauge>(), g => g._onImg.gameObject.activeSelf);

		front.PlayerStateChange(E.UNITSTATE.GUARD);	// its sequence raises the guard
		float hp = front._hp;
		Shot();
		// While guarding, a shot takes 3 or 6 HP.
		Assert.Contains(hp - front._hp, new[] { 3f, 6f });
	}

	[Fact]
	public void SkillShotHitsEveryEnemyStunsTheGuardingAndUsesABullet()
	{
		Play();
		// The front enemy's HP is raised so that it survives five shots and the skill shot.
		Front._hp = Front._maxHP = 1000;
		CBaseEmemy[] live = Enemies._enemyLive.ToArray();
		// Five shots load one skill bullet.
		Shot(5);
		Assert.Equal(1, Game._testPlayer.SkillBulletCount());
		Assert.True(Game._uiMgr._bulletEffectCount[0].activeSelf);
		GameHost.Run("send UIManager EventSKillOn 0");	// the loaded bullet's effect clip lights its icon
		Assert.True(Game._uiMgr._bulletCount[0].activeSelf);
		float guardHp = live[0]._hp;
		GameHost.Run("click SkillButton");
		Front.PlayerStateChange(E.UNITSTATE.GUARD);	// its sequence raises the guard
		GameHost.Run("send PlayerModel EventUnitSpecialAttackActive");
		Assert.Equal(0, Game._testPlayer.SkillBulletCount());
		Assert.False(Game._uiMgr._bulletCount[0].activeSelf);
		// The guarding front enemy loses exactly 9 HP and is stunned. The two 30-HP enemies behind
		// it die.
		Assert.Equal(9f, guardHp - live[0]._hp);
		Assert.True(live[0]._stun);
		Assert.All(live.Skip(1), e => Assert.False(e._live));
	}

	[Fact]
	public void JustGuardsLaunchCountersAndTheThirdIsASuperCounter()
	{
		Play();
		Front._hp = Front._maxHP = 1000;
		JustGuard("CounterSkill");
		// A counter takes 30 HP, from 1000 to 970.
		Assert.Equal(970f, Front._hp);
		JustGuard();
		Assert.True(Game._testPlayer._counterSuccessMgr._marks[1].activeSelf);
		JustGuard("SuperCounterSkill");
		// The third just guard in a row is a super counter and takes 60 HP, from 970 to 910.
		Assert.Equal(910f, Front._hp);

		// The guard is pressed 0.5 seconds before the hit, which is too early for a just guard.
		// The hit still lands, for 1 damage.
		GameHost.Run("send GuardButton OnPointerDown", "wait 0.5");	// late: a plain guard
		Clip(Front, "EventAttackActive");
		Assert.Contains("Text: 1", GameHost.Look());
	}

	[Fact]
	public void HitsCostGaugeUnlessShieldedAndAFullGaugeEndsTheRun()
	{
		GameHost.StartGame();
		PlayerPrefs.SetInt("Tutorial", 1);
		// With the ads buff on, the first hit uses up the shield: the shield count drops to 0 and
		// the player does not enter DAMAGED.
		PassiveManager.Instance.AdsBuffFlag = true;
		GameHost.Run("wait 1", "send PlayerModel EventPlayerLanding", "send PlayerModel EventCanChangeState", "key Escape");
		GameHost.RunUntil(() => Enemies._enemyLive.Count > 0 && !Front._isMoving, 10);
		float gauge = Gauge;
		Clip(Front, "EventAttackActive");
		Assert.Equal(0, Game._testPlayer._adsShieldCount);
		Assert.NotEqual(E.UNITSTATE.DAMAGED, Game._testPlayer._state);
		GameHost.Run("wait 1");
		Assert.True(Gauge > gauge);
		gauge = Gauge;
		Clip(Front, "EventAttackActive");
		Clip(Front, "EventAttackActive");	// inside the invincible time
		// The second hit falls inside the invincible time, so the pair together adds only 0.05 to
		// 0.06 to the gauge.
		Assert.InRange(Gauge - gauge, 0.05f, 0.06f);
		Assert.True(Time.timeScale < 0.5f);

		// The test waits up to 200 seconds for the time-out. After that the death clip events move
		// the game to OVER.
		GameHost.RunUntil(() => Game._gameState == E.GAMESTATE.TIMEOUT, 200);
		GameHost.Run("send PlayerModel EventDeadEffect", "send PlayerModel EventTimeOutDeadAnimFinish", "wait 1");
		Assert.Equal(E.GAMESTATE.OVER, Game._gameState);
	}

	[Fact]
	public void KillsScoreDropCoinsAndSoulsAndAdvanceTheStage()
	{
		GameHost.Land(75, 75);
		GameHost.SkipTo(75);
		InLanes(20);
		int coins = DataManager.Instance._coin;
		float gauge = Gauge;
		// Shooting stops at the first kill past the skipped-to 75.
		while (Game._gameScore < 76)
			Shot();
		GameHost.Run("wait 4");
		Assert.True(Gauge < gauge);
		// That kill drops 1 or 2 coins. Both the running total and the saved coins count them.
		Assert.InRange(Game._currentCoin, 1, 2);
		Assert.Equal(coins + Game._currentCoin, DataManager.Instance._coin);
		Assert.Contains("_displayCoin: " + Game._currentCoin, GameHost.Look());

		while (Game._gameScore < 99)
			GameHost.Run("send PlayerModel EventAttackActive left", "wait 0.4");
		Assert.Equal(1, Game._gameStage);
		GameHost.RunUntil(() => Enemies.BossAppearFlag, 5);
		Assert.True(Enemies._bossEnemy._live);
	}

	[Fact]
	public void EachCoinDropPaysItsOwnAmountThoughPooledCoinsAreReused()
	{
		Play();
		int coin = Game._currentCoin;
		// Three drops of 10, 10 and 2 must add 22 coins even after the pool of 10 coins wraps.
		foreach (int amount in new[] { 10, 10, 2 })	// the pool of 10 wraps on the last drop
		{
			Game.CoinDrain(Vector3.zero, amount);
			GameHost.Run("wait 3");
		}
		Assert.Equal(coin + 22, Game._currentCoin);
	}

	[Fact]
	public void TutorialRunsStepByStepAndTheNextRunSkipsIt()
	{
		Land();
		GameHost.Run("wait 4", "send AttackButton OnPointerDown");
		Shot(5);
		Assert.Contains("A bullet is loaded", GameHost.Look());
		GameHost.Run("send AttackButton OnPointerUp", "click SkillButton", "send PlayerModel EventUnitSpecialAttackActive",
			"send PlayerModel EventCanChangeState", "send PlayerModel EventChangeState SAttack1", "wait 6");
		Assert.Contains("The enemy attacks. Press the guard button.", GameHost.Look());
		GameHost.Run("send GuardButton OnPointerDown", "wait 0.5");
		for (int i = 0; i < 3; i++)
			GameHost.Run("send GUARDIAN_1/Guardian EventAttackActive", "wait 0.5");
		GameHost.Run("send GuardButton OnPointerUp", "wait 8");
		// The three hits land 0.5 seconds after the guard press, too late to count as just guards,
		// so the counter stays at 0/3.
		Assert.Contains("GuardCount: Just guard 0/3", GameHost.Look());
		Guarded(3);
		GameHost.Run("wait 2");
		Assert.Contains("3 just guards in a row make a super counter!", GameHost.Look());
		// The flag is saved only after the last tutorial prompt is clicked.
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 0));
		GameHost.Run("click TutorialSuperCounter", "wait 1");
		Assert.Equal(E.GAMESTATE.PLAY, Game._gameState);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial", 0));

		// Landing again from the same save skips the tutorial and shows the skip prompt.
		Land(GameHost.SaveDir);
		Assert.NotEqual(E.GAMESTATE.TUTORIAL, Game._gameState);
		Assert.True(Game._uiMgr._skipController.gameObject.activeSelf);
	}
}
