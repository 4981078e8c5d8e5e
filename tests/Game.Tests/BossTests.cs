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

	// a returning player starts play with the back key on the skip prompt
	static void Play(string saveDir = null)
	{
		GameHost.StartGame(saveDir);
		PlayerPrefs.SetInt("Tutorial", 1);
		GameHost.Run("wait 1", "send PlayerModel EventPlayerLanding", "key Escape", "wait 3");
	}

	// holds attack and lets the attack clip fire until the condition holds
	static void ShootUntil(Func<bool> done)
	{
		for (int i = 0; i < 4000 && !done(); i++)
			GameHost.Run("send PlayerModel EventAttackActive left", "send PlayerModel EventCanChangeState", "send PlayerModel EventChangeState Attack1", "wait 0.4");
	}

	// the boss's appear clip
	static void Intro()
	{
		string b = Body, zoom = b == "LastBoss" ? "EventLastBossAppear" : "EventAppear";
		GameHost.Run("send " + b + " EventAppearStart", "wait 0.3", "send " + b + " " + zoom + "ZoomIn", "wait 0.5",
			"send BossCanvas EventBossNameDisplayEnd", "send " + b + " " + zoom + "ZoomOut", "wait 0.5", "send " + b + " EventAppearEnd", "wait 0.5");
	}

	// kills the wave and its boss; the death clip, the pendant clip, then the jump clips
	static void ClearWave()
	{
		ShootUntil(() => Enemies.BossAppearFlag);
		Intro();
		string b = Body;
		ShootUntil(() => !Boss._live);
		GameHost.Run("send " + b + " EventDeadZoomIn", "wait 1", "send " + b + " EventDeadZoomOut", "send " + b + " EventBossDead", "wait 0.5");
		if (Game._gameScore == 400)
			return;
		GameHost.Run("send Pendants EventPendantAnimationEnd", "wait 1.5", "send PlayerModel EventPlayerJumping", "wait 0.5", "send PlayerModel EventPlayerLanding", "wait 2");
	}

	[Fact]
	public void TheLastBossLeadsToTheEndingAndEndlessPlayResumesAt400()
	{
		Play();
		for (int wave = 0; wave < 4; wave++)
			ClearWave();
		Assert.Equal(400, Game._gameScore);
		GameHost.Run("send Pendants EventAppearStoneElise", "send StoneElise EventCreateLastBoss", "wait 0.5");
		Assert.Equal("LastBoss", Body);
		Intro();
		ShootUntil(() => !Boss._live);
		GameHost.Run("send LastBoss EventDeadZoomIn", "wait 1", "send LastBoss EvnetLastBossDead", "send LastBoss EventLastBossDeadEffect",
			"send StoneElise EventElisePurifySound", "send StoneElise EventShowEnding", "wait 2");
		Assert.Equal(3, Engine.LoadedLevel);
		int coin = DataManager.Instance._coin;
		GameHost.Run("send EndingManager EventEndingEnd", "wait 30", "click GoInfinityButton", "wait 1", "send PlayerModel EventPlayerLanding", "wait 3");
		Assert.Equal(2, Engine.LoadedLevel);
		Assert.Equal(400, Game._gameScore);
		Assert.Equal(4, Game._gameWave);
		Assert.Equal(E.GAMESTATE.PLAY, Game._gameState);
	}
}
