// The screens around a run: the skip minimap, pause, game over with the coin-double offer, the result screen, failed videos, the review prompt; the title's options.
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
	// The player shoots (button down, the clip's shot, button up) until the run has this many kills.
	static void Kill(int score)
	{
		// Each round is one full attack: press, the clip's shot event, the state-change event,
		// release, with short waits so the game advances between sends. The cap of 100 rounds ends
		// the loop if shots stop scoring, and the assert below then reports the shortfall.
		for (int i = 0; i < 100 && GameManager.Instance.GameScore < score; i++)
			GameHost.Run("send AttackButton OnPointerDown", "send PlayerModel EventAttackActive left", "wait 0.2",
				"send PlayerModel EventCanChangeState", "send AttackButton OnPointerUp", "wait 0.3");
		// The check is exact, not "at least". A round that adds more than one kill fails here, and
		// so does a target below the current score.
		Assert.Equal(score, GameManager.Instance.GameScore);
	}

	static bool Shown(string name)
	{
		// Tests pass both bare object names and slash paths such as "PopupGold/ConfirmButton". The
		// result is true only while FindActive finds an active match.
		return Engine.FindActive(name) != null;
	}

	static string Saved()
	{
		// The basic save table is read as raw text so rows can be matched by substring. The
		// trailing comma in checks like "COIN,75," keeps them from matching "COIN,750".
		return File.ReadAllText(Path.Combine(GameHost.SaveDir, "PZPlayerBasic.pzd"));
	}

	[Fact]
	public void SkipAheadPaysTheGoldAndStartsAtTheChosenStage()
	{
		// The first argument shows up as the best score and the second as the gold. With a best of
		// 60 and 100 gold, the minimap offers a start at 50 kills.
		GameHost.Land(60, 100);
		// Look dumps the on-screen fields as "name: value" text, which the asserts match by
		// substring.
		string screen = GameHost.Look();
		Assert.Contains("_readyMoney: 100", screen);
		Assert.Contains("_ok: Start at 50 kills", screen);
		// A best of 60 does not reach the 75 tier, so that stage button stays disabled.
		Assert.False(Engine.FindActive("SkipMinimap/MiniMap/75").GetComponent<Button>().interactable);

		// Skipping to 25 kills costs 25 gold, so 100 becomes 75, and the save file must already
		// hold that 75.
		GameHost.SkipTo(25);
		Assert.False(Shown("SkipMinimap"));
		Assert.Equal(25, GameManager.Instance.GameScore);
		Assert.Equal(E.GAMESTATE.PLAY, GameManager.Instance._gameState);
		Assert.Contains("COIN,75,", Saved());
	}

	[Fact]
	public void SkipWithoutTheGoldShowsTheToastAndClosingStartsFromStageOne()
	{
		// With 10 gold the boost is refused: only the toast appears and the gold stays at 10.
		GameHost.Land(60, 10);
		GameHost.Run("click BoostButton");
		Assert.Contains("ToastText: Not enough gold.", GameHost.Look());
		Assert.Equal(10, DataManager.Instance._coin);

		// The two-second wait lets the minimap close and play begin. Closing without a skip starts
		// the run at score 0.
		GameHost.Run("click CancelButton", "wait 2");
		Assert.False(Shown("SkipMinimap"));
		Assert.Equal(0, GameManager.Instance.GameScore);
		Assert.Equal(E.GAMESTATE.PLAY, GameManager.Instance._gameState);
	}

	[Fact]
	public void WithoutASkipTierOnlyTheStartIsOfferedAndTheBackKeyStarts()
	{
		// A best of 20 is below the lowest tier (25), so only the plain start button is offered
		// and the 25 button is disabled.
		GameHost.Land(20, 100);
		Assert.True(Shown("OnlyStartButton"));
		Assert.False(Shown("CanSkipButtons"));
		Assert.False(Engine.FindActive("SkipMinimap/MiniMap/25").GetComponent<Button>().interactable);

		GameHost.Run("key Escape", "wait 2");
		Assert.False(Shown("SkipMinimap"));
		Assert.Equal(E.GAMESTATE.PLAY, GameManager.Instance._gameState);
	}

	[Fact]
	public void PauseAndResumeByButtonAndBackKeyThenQuitToTheTitle()
	{
		GameHost.Land(0, 0);
		GameHost.Run("click OnlyStartButton", "wait 2", "click PauseButton");
		Assert.True(Shown("GamePause"));
		// Pausing stops game time by setting timeScale to 0; resuming sets it back to 1.
		Assert.Equal(0f, Time.timeScale);
		GameHost.Run("click ResumeButton");
		Assert.False(Shown("GamePause"));
		Assert.Equal(1f, Time.timeScale);

		// Escape toggles the pause screen: the first press opens it and the second closes it.
		GameHost.Run("key Escape");
		Assert.True(Shown("GamePause"));
		GameHost.Run("key Escape");
		Assert.False(Shown("GamePause"));

		// Escape pauses, and Quit then loads level 1 (the title). timeScale must be back to 1
		// there, or the title would stay frozen.
		GameHost.Run("key Escape", "click QuitButton", "wait 1");
		Assert.Equal(1, Engine.LoadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void GameOverDoublesTheCoinsByVideoAndMarksAndSavesTheNewBest()
	{
		// A best of 25 with 100 gold, then a skip to 25 kills, leaves 75 gold. Two more kills
		// reach 27, a new best.
		GameHost.Land(25, 100);
		GameHost.SkipTo(25);
		Kill(27);
		// Ending the run with kills earns coins, and only then does the coin-double offer appear,
		// showing the earned amount with "X2".
		GameHost.TimeOut();
		int coins = GameManager.Instance._currentCoin;
		Assert.True(coins > 0);
		Assert.Contains("_descCoin: " + coins + " X2", GameHost.Look());

		// Confirm plays the video, and the four-second wait lets it end and the result screen
		// replace the play HUD.
		GameHost.Run("click PopupGold/ConfirmButton", "wait 4");
		Assert.True(Shown("GameResult"));
		Assert.False(Shown("PauseButton"));
		// The CoinState animation event applies the double. With c coins the text shows 2c, and
		// the gold becomes 75 + 2c.
		GameHost.Run("send CoinState eventOnCoinDouble", "wait 2");
		string screen = GameHost.Look();
		Assert.Contains("_playerScoreText: 27", screen);
		Assert.Contains("_coinText: " + (coins * 2), screen);
		Assert.Contains("_desc: You can now start further ahead. Gold bonus 25%", screen);
		Assert.Equal(75 + coins * 2, DataManager.Instance._coin);
		Assert.Contains("HIGHSCORE,27,", Saved());

		Assert.True(Shown("BestMarkAnim"));
		// The best-mark image appears only once the animation's event fires, so the test sends
		// that event by hand.
		GameHost.Run("send BestMarkAnim EventBestMarkOn");
		Assert.True(Shown("BestMarkImg"));
	}

	[Fact]
	public void RefusingTheCoinDoubleShowsTheResultWithTheRunsCoins()
	{
		// A best of 30 and no gold, then a start from stage one. A single kill cannot beat 30, so
		// the best text, the stored high score and the absent best mark all stay at 30.
		GameHost.Land(30, 0);
		GameHost.Run("click CancelButton", "wait 2");
		Kill(1);
		GameHost.TimeOut();
		int coins = GameManager.Instance._currentCoin;
		GameHost.Run("click PopupGold/CancelButton", "wait 3");
		string screen = GameHost.Look();
		Assert.Contains("_coinText: " + coins, screen);
		Assert.Contains("_bestText: 30", screen);
		Assert.False(Shown("BestMarkAnim"));
		Assert.False(Shown("PopupCanSkip"));
		// Refusing the double adds exactly the run's coins to the starting 0.
		Assert.Equal(coins, DataManager.Instance._coin);
		Assert.Equal(30, DataManager.Instance._highScore);
	}

	// the coin double, the ad monster and the buff each meet a failed video
	[Fact]
	public void AFailedVideoShowsTheErrorAndItsConfirmGoesOnWithoutTheReward()
	{
		GameHost.Land(0, 0);
		GameHost.Run("click OnlyStartButton", "wait 1");
		Kill(1);
		GameHost.TimeOut();
		int coins = GameManager.Instance._currentCoin;
		// NoFill makes every video fail. It is static, so the finally resets it and later tests
		// get working videos again.
		Advertisement.NoFill = true;
		try
		{
			GameHost.Run("click PopupGold/ConfirmButton");
			Assert.Contains("_desc: The video could not be shown.", GameHost.Look());
			GameHost.Run("click PopupError/ConfirmButton", "wait 3");
			Assert.False(Shown("PopupError"));
			// After the error is confirmed, the result shows the single coin count.
			Assert.Contains("_coinText: " + coins, GameHost.Look());

			// The ten-second wait comes before AdsReward is clicked. The failed video grants no
			// gold, and AdsTimer still reports ads as enabled.
			GameHost.Run("wait 10", "click AdsReward");
			Assert.True(Shown("PopupError"));
			GameHost.Run("click PopupError/ConfirmButton", "wait 1");
			Assert.Equal(coins, DataManager.Instance._coin);
			Assert.True(AdsTimer.Instance.AdsEnable);

			// The buff video also fails, and confirming its error carries on into the next run.
			GameHost.Run("wait 10", "click ReStartButton", "click PopupBuff/ConfirmButton", "click PopupError/ConfirmButton");
			GameHost.NextRun();
		}
		finally
		{
			Advertisement.NoFill = false;
		}
		GameHost.Run("click OnlyStartButton", "wait 1");
		// Because the buff video failed, the new run starts with no shield.
		Assert.Equal(0, GameManager.Instance._testPlayer._adsShieldCount);
	}

	// a run that ends with no kill: no coins, so no offer; straight to the result
	[Fact]
	public void RestartWithTheBuffVideoGivesTheNextRunAShield()
	{
		GameHost.Land(0, 0);
		GameHost.LoseARun();
		GameHost.Run("click ReStartButton");
		Assert.Contains("_title: Blessing", GameHost.Look());
		// Confirming the Blessing plays the buff video. After the four-second wait and the next
		// run's start, the player holds one shield.
		GameHost.Run("click PopupBuff/ConfirmButton", "wait 4");
		GameHost.NextRun();
		GameHost.Run("click OnlyStartButton", "wait 1");
		Assert.Equal(1, GameManager.Instance._testPlayer._adsShieldCount);
	}

	[Fact]
	public void TheBuffRefusedTheBackKeyShowsTheResultOverTheCoinOfferThenGoesToTheTitle()
	{
		GameHost.Land(0, 0);
		GameHost.LoseARun();
		// Refusing the buff gives the next run no shield.
		GameHost.Run("click ReStartButton", "click PopupBuff/CancelButton");
		GameHost.NextRun();
		GameHost.Run("click OnlyStartButton", "wait 1");
		Assert.Equal(0, GameManager.Instance._testPlayer._adsShieldCount);

		Kill(1);
		GameHost.TimeOut();
		// Escape during the coin offer skips it: the result shows the single coins and the game
		// scene (level 2) stays loaded. A second Escape then goes to the title.
		GameHost.Run("key Escape", "wait 3");
		Assert.Equal(2, Engine.LoadedLevel);
		Assert.False(Shown("PopupGold"));
		Assert.Contains("_coinText: " + GameManager.Instance._currentCoin, GameHost.Look());

		GameHost.Run("key Escape", "wait 1");
		Assert.Equal(1, Engine.LoadedLevel);
	}

	[Fact]
	public void AfterAFewPlaysTheReviewIsAskedOnceAndLikingItOpensTheStoreAndThanks()
	{
		GameHost.Land(0, 0);
		// The play counter is preset to 2, so the next lost run is the one that asks for a review.
		PlayerPrefs.SetInt("PlayCountForReview", 2);
		GameHost.LoseARun();
		Assert.Contains("_confirmBtnText: I LIKE IT", GameHost.Look());
		GameHost.Run("click PopupReview/ConfirmButton", "wait 1");
		Assert.Contains("Application.OpenURL: https://store.example/", GameHost.Output);
		Assert.Contains("_title: Thank you", GameHost.Look());
		// ShowReviewCount records that the prompt was shown. The later loss, after a trip through
		// the title, shows no prompt again.
		Assert.Equal(1, PlayerPrefs.GetInt("ShowReviewCount"));

		GameHost.Run("click PopupError/ConfirmButton", "click TitleButton", "wait 1");
		Assert.Equal(1, Engine.LoadedLevel);
		GameHost.Run("click StartButton");
		GameHost.NextRun();
		GameHost.LoseARun();
		Assert.False(Shown("PopupReview"));
	}

	[Fact]
	public void LaterClosesTheReviewAndCountsAsAsked()
	{
		GameHost.Land(0, 0);
		PlayerPrefs.SetInt("PlayCountForReview", 2);
		GameHost.LoseARun();
		// The second button is "Later": it closes the prompt without opening the store or showing
		// thanks, yet still counts the prompt as shown.
		GameHost.Run("click PopupReview/Confirm1Button", "wait 1");
		Assert.False(Shown("PopupReview"));
		Assert.False(Shown("PopupError"));
		Assert.DoesNotContain("Application.OpenURL", GameHost.Output);
		Assert.Equal(1, PlayerPrefs.GetInt("ShowReviewCount"));
	}

	[Fact]
	public void OptionsKeepTheSliderVolumeOpenThePlatformScreensAndReplayTheTutorial()
	{
		GameHost.StartTitle();
		// Tutorial is marked as done, so the dialogue seen afterwards comes from the replay and
		// not from a first play.
		PlayerPrefs.SetInt("Tutorial", 1);
		GameHost.Run("click OptionButton", "wait 1", "send OptionController OnAchievenemtOpen", "send OptionController OnLeaderboardOpen");
		Assert.Contains("[GooglePlayManager] ShowAchievementsUI", GameHost.Output);
		Assert.Contains("[GooglePlayManager] ShowLeaderBoard leaderboard_score", GameHost.Output);
		// In Unity, setting Slider.value fires its change callback just as a drag does, and that
		// callback sets the effects volume.
		Engine.FindActive("SFXSlider").GetComponent<Slider>().value = 0.5f;	// dragged
		Assert.Equal(0.5f, SoundManager.Instance._SFX_Source.volume);

		GameHost.Run("click TutorialReplay");
		GameHost.NextRun();
		Assert.Contains("_tutorialDialogue: Devils are coming! Get ready.", GameHost.Look());
		// Booting again from the save folder shows that the 0.5 volume was stored.
		GameHost.StartTitle(GameHost.SaveDir);
		Assert.Equal(0.5f, SoundManager.Instance._SFX_Source.volume);
	}
}
