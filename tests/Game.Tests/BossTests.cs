/*
 * The tests play boss fights by sending the boss, camera, pendant and ending clip events through
 * GameHost. Play lands a returning player and skips ahead to a kill count. ShootUntil fires
 * attacks until a condition holds, for at most 4000 rounds. Intro plays the appear clip and checks
 * the zoomed camera. ClearWave chains these to kill a wave and its boss and then jump on. The name
 * of the active boss body picks the event names to send, so Body is read while that boss is shown;
 * First throws if no body is active.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	static GameManager Game { get { return GameManager.Instance; } }
	static EnemyManager Enemies { get { return Game._enemyManager; } }
	static EnemyBoss Boss { get { return Enemies._bossEnemy; } }
	static string Body { get { return Boss._bosses.First(b => b.activeSelf).name; } }

	// a returning player with a best score skips ahead on the minimap to these kills (the tiers are every 25; each wave's boss is its hundredth kill)
	static void Play(int kills = 75)
	{
		GameHost.Land(375, kills);
		GameHost.SkipTo(kills);
	}

	// holds attack and lets the attack clip fire until the condition holds
	static void ShootUntil(Func<bool> done)
	{
		// Each round waits 0.4 seconds, so the cap bounds the run at about 1600 seconds of game
		// time.
		for (int i = 0; i < 4000 && !done(); i++)
			GameHost.Run("send PlayerModel EventAttackActive left", "send PlayerModel EventCanChangeState", "send PlayerModel EventChangeState Attack1", "wait 0.4");
	}

	// the boss's appear clip
	static void Intro()
	{
		// LastBoss uses its own zoom event names; every other body uses EventAppearZoomIn and
		// EventAppearZoomOut.
		string b = Body, zoom = b == "LastBoss" ? "EventLastBossAppear" : "EventAppear";
		GameHost.Run("send " + b + " EventAppearStart", "wait 0.3", "send " + b + " " + zoom + "ZoomIn", "wait 0.5");
		if (b == "Boss3" || b == "Boss4")	// their wake-up shakes the zoomed camera
			GameHost.Run("send " + b + (b == "Boss3" ? " EventBoss3AppearStart" : " EventBoss4WakeUpHandSound"), "wait 1.5");
		// While zoomed in, the camera sits 1 unit left of the boss's head, at z = -2000.
		Assert.Equal(new Vector3(Boss._bossHead.transform.position.x - 1, Boss._bossHead.transform.position.y, -2000), Game._camera.transform.localPosition);
		GameHost.Run("send BossCanvas EventBossNameDisplayEnd", "send " + b + " " + zoom + "ZoomOut", "wait 0.5", "send " + b + " EventAppearEnd", "wait 0.5");
	}

	// kills the wave and its boss; the death clip, the pendant clip, then the jump clips
	static void ClearWave()
	{
		ShootUntil(() => Enemies.BossAppearFlag);
		Intro();
		string b = Body;
		ShootUntil(() => !Boss._live);
		GameHost.Run("send " + b + " EventDeadZoomIn", "wait 1", "send " + b + " EventDeadZoomOut", "send " + b + " EventBossDead", "wait 0.5");
		// At 400 kills there is no next wave, so no pendant or jump follows. The caller continues
		// with the last boss.
		if (Game._gameScore == 400)
			return;
		GameHost.Run("send Pendants EventPendantAnimationEnd", "wait 1.5", "send PlayerModel EventPlayerJumping", "wait 0.5", "send PlayerModel EventPlayerLanding", "wait 2");
	}

	static int PopUps()
	{
		return AchievemantManager.Instance._popUpAnimator.calls.Count(c => c == "SetTrigger PlayPopUp");
	}

	static float Gauge { get { return Game._darkGauge._darkGauge.fillAmount; } }

	[Fact]
	public void TheWaveBossAppearsWithItsBannerAndItsProjectileHitsThePlayer()
	{
		Play();
		ShootUntil(() => Enemies.BossAppearFlag);
		Assert.Equal("Boss1", Body);
		GameHost.Run("send Boss1 EventAppearStart", "wait 0.3", "send Boss1 EventAppearZoomIn", "wait 0.5");
		Assert.Equal(E.GAMESTATE.BOSS_APPEAR, Game._gameState);
		// The appear zoom sets the camera's orthographic size to 1.5.
		Assert.Equal(1.5f, Game._camera.orthographicSize);
		Assert.Contains("_bossNameDes: Murmur the Whisperer", GameHost.Look());
		GameHost.Run("send BossCanvas EventBossNameDisplayEnd", "send Boss1 EventAppearZoomOut", "wait 0.5", "send Boss1 EventAppearEnd", "wait 0.5");
		Assert.Equal(E.GAMESTATE.PLAY, Game._gameState);
		Assert.Contains("_dialogueBossText: Stop right there!", GameHost.Look());
		float gauge = Gauge;
		GameHost.Run("send Boss1 EventBoss1Attack1", "wait 2");
		Assert.Equal(E.UNITSTATE.DAMAGED, Game._testPlayer._state);
		// One projectile costs at least 0.1 of the gauge.
		Assert.True(Gauge - gauge >= 0.1f);
	}

	[Fact]
	public void TheBossTakesHitsOutsideItsMissFlyAndGuardStatesAndDiesWithTheDeathZoom()
	{
		Play();
		ShootUntil(() => Enemies.BossAppearFlag);
		Intro();
		float hp = Boss._hp;
		GameHost.Run("send Boss1 EventBossStateMiss 1");
		ShootUntil(() => true);
		GameHost.Run("send PlayerModel EventAttackActive left", "send Boss1 EventBossStateMiss 0", "send Boss1 EventBossStateFly 1", "send PlayerModel EventAttackActive left",
			"send Boss1 EventBossStateFly 0", "send Boss1 EventBossStateHellFireGaurd 1", "send PlayerModel EventAttackActive left", "send Boss1 EventBossStateHellFireGaurd 0");
		// Hits in the Miss, Fly and HellFireGaurd states leave HP unchanged. Each one plays a miss
		// or block trigger, three in all.
		Assert.Equal(hp, Boss._hp);
		Assert.Equal(3, Game._uiMgr._displayDmgMgr._missAnimator.Concat(Game._uiMgr._displayDmgMgr._blockAnimator).Count(a => a.calls.Contains("SetTrigger Miss") || a.calls.Contains("SetTrigger Block")));
		GameHost.Run("send PlayerModel EventAttackActive left");
		Assert.True(Boss._hp < hp);
		hp = Boss._hp;
		GameHost.Run("click SkillButton", "send PlayerModel EventUnitSpecialAttackActive", "send PlayerModel EventCanChangeState", "send PlayerModel EventChangeState SAttack1",
			"send Boss1 EventBoss1Attack1", "wait 0.7", "send GuardButton OnPointerDown", "wait 0.5", "touch EnemyBoss CounterSkill");
		// The counter taken during the skill attack takes exactly 60 HP.
		Assert.Equal(hp - 60, Boss._hp);
		ShootUntil(() => !Boss._live);
		GameHost.Run("send Boss1 EventDeadZoomIn", "wait 0.1");
		Assert.Equal(E.GAMESTATE.BOSS_DEAD, Game._gameState);
		GameHost.Run("wait 3");
		// Three seconds after the death zoom, the game moves on to JUMP.
		Assert.Equal(E.GAMESTATE.JUMP, Game._gameState);
	}

	[Fact]
	public void AfterTheBossThePendantPlaysAndThePlayerJumpsToTheNextWave()
	{
		Play();
		ShootUntil(() => Enemies.BossAppearFlag);
		Intro();
		ShootUntil(() => !Boss._live);
		GameHost.Run("send Boss1 EventDeadZoomIn", "wait 1", "send Boss1 EventDeadZoomOut", "send Boss1 EventBossDead", "wait 2");
		// Killing the first boss brings the score to 100 and the wave to 1.
		Assert.Equal(100, Game.GameScore);
		Assert.Equal(1, Game._gameWave);
		Assert.Contains("SetTrigger Piece0", Game._pendantsAnim.calls);
		Assert.True(Game._uiMgr._blackBG.activeSelf);
		// The jump starts only after the pendant clip ends.
		Assert.DoesNotContain("SetTrigger JumpUp", Game._testPlayer._animator.calls);
		GameHost.Run("send Pendants EventPendantAnimationEnd", "wait 1.5");
		Assert.Contains("SetTrigger JumpUp", Game._testPlayer._animator.calls);
		GameHost.Run("send PlayerModel EventPlayerJumping", "wait 0.5");
		// The background changes at the jumping event, before the landing.
		Assert.Equal("Background1", BackgroundChanger.Instance._background.sprite.name);
		GameHost.Run("send PlayerModel EventPlayerLanding", "wait 4");
		Assert.Contains("_displayStageNameName: Area 2", GameHost.Look());
		Assert.NotEmpty(Enemies._enemyLive);
	}

	[Fact]
	public void TheLastBossAppearsAfterTheFinalWaveAndItsDeathLoadsTheEnding()
	{
		// The test starts at 375 kills, so one cleared wave reaches 400, the final wave.
		Play(375);
		ClearWave();
		Assert.Equal(400, Game._gameScore);
		// The pendant and stone events create the last boss after the final wave.
		GameHost.Run("send Pendants EventAppearStoneElise", "send StoneElise EventCreateLastBoss", "wait 0.5");
		Assert.Equal("LastBoss", Body);
		Intro();
		Assert.Contains("_dialogueBossText: You are the last one.", GameHost.Look());
		ShootUntil(() => !Boss._live);
		// The key stays 0 until the death events run.
		Assert.Equal(0, PlayerPrefs.GetInt("LastBoss", 0));
		int popups = PopUps();
		GameHost.Run("send LastBoss EventDeadZoomIn", "wait 1", "send LastBoss EvnetLastBossDead", "send LastBoss EventLastBossDeadEffect");
		Assert.Equal(1, PlayerPrefs.GetInt("LastBoss", 0));
		Assert.Contains("CompleteName: Demon slayer", GameHost.Look());
		GameHost.Run("send StoneElise EventElisePurifySound", "send StoneElise EventShowEnding", "wait 2");
		// The ending loads level 3. Its button returns to level 2.
		Assert.Equal(3, Engine.LoadedLevel);
		GameHost.Run("send EndingManager EventEndingEnd", "wait 30");
		Assert.All(Engine.FindActive("EndingManager").GetComponent<EndingManager>()._endingText, t => Assert.Equal(1f, t.color.a));
		Assert.Contains("EndingText3: Let's go together.", GameHost.Look());
		GameHost.Run("click GoInfinityButton", "wait 1");
		Assert.Equal(2, Engine.LoadedLevel);
		// The goal's popup played exactly once over the death and the ending.
		Assert.Equal(popups + 1, PopUps());	// the goal's toast played once
		Assert.DoesNotContain("Exception", GameHost.Output);
	}

	[Fact]
	public void EndlessPlayResumesWithTheCoinsAndKillsSavedAt400()
	{
		GameHost.StartTitle();
		PlayerPrefs.SetInt("Tutorial", 1);
		// These values are set before the run starts, so the landing resumes at score 400 in wave
		// 4 with 123 coins shown.
		DataManager.Instance.CoinBeforeShowEnding = 123;	// as GameManager keeps them when the score reaches 400
		DataManager.Instance.KillBeforeShowEnding = 400;
		GameHost.Run("click StartButton", "wait 1", "send PlayerModel EventPlayerLanding", "wait 3");
		Assert.Equal(400, Game._gameScore);
		Assert.Equal(4, Game._gameWave);
		Assert.Equal(E.GAMESTATE.PLAY, Game._gameState);
		Assert.Contains("_displayCoin: 123", GameHost.Look());
		Assert.Contains("_displayStageNameName: Endless field", GameHost.Look());
		GameHost.RunUntil(() => Enemies._enemyLive.Count > 0, 5);
		Assert.NotEmpty(Enemies._enemyLive);
	}
}
