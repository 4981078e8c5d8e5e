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
		GameHost.Run("wait 1", "send PlayerModel EventPlayerLandingEffect", "send PlayerModel EventPlayerLanding");
	}

	// a returning player: no tutorial; the back key on the skip prompt starts play, enemies come in
	static void Play()
	{
		GameHost.StartGame();
		PlayerPrefs.SetInt("Tutorial", 1);
		GameHost.Run("wait 1", "send PlayerModel EventPlayerLanding", "key Escape");
		GameHost.RunUntil(() => Enemies._enemyLive.Count == 3 && !Enemies._enemyLive.Any(e => e._isMoving), 20);
	}

	// one shot as the attack clip fires it
	static void Shot(int times = 1)
	{
		for (int i = 0; i < times; i++)
			GameHost.Run("send PlayerModel EventAttackActive left", "send PlayerModel EventCanChangeState", "send PlayerModel EventChangeState Attack1");
	}

	static void Guarded(int times)
	{
		for (int i = 0; i < times; i++)
			GameHost.Run("send GuardButton OnPointerDown", "send GUARDIAN_1/Guardian EventAttackActive", "send GuardButton OnPointerUp", "wait 3");
	}

	[Fact]
	public void StartLandsThePlayerAndTheFirstRunOpensTheTutorial()
	{
		Land();
		GameHost.Run("wait 0.5");
		Assert.Contains("_tutorialDialogue: Devils are coming! Get ready.", GameHost.Look());
		GameHost.Run("wait 3");
		Assert.Equal(E.GAMESTATE.TUTORIAL, Game._gameState);
		Assert.Contains("_tutorialDialogue: Hold the attack button to shoot.", GameHost.Look());
		Assert.NotEmpty(Enemies._enemyLive);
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
		Assert.Contains("GuardCount: Just guard 0/3", GameHost.Look());
		Guarded(3);
		GameHost.Run("wait 2");
		Assert.Contains("3 just guards in a row make a super counter!", GameHost.Look());
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 0));
		GameHost.Run("click TutorialSuperCounter", "wait 1");
		Assert.Equal(E.GAMESTATE.PLAY, Game._gameState);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial", 0));

		Land(GameHost.SaveDir);
		Assert.NotEqual(E.GAMESTATE.TUTORIAL, Game._gameState);
		Assert.True(Game._uiMgr._skipController.gameObject.activeSelf);
	}
}
