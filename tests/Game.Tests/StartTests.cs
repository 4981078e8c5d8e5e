// The start jobs through the host: boot to the title, the sheet missing, the game's first prompt, a second GameManager, saves across a restart, local text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using WELROFEN;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheSplashWhileEveryTableLoadsThenTheTitle()
	{
		GameHost.Start();
		List<string> splash = new List<string>();
		// Each step, the predicate records each new splash progress text while scene 0 is loaded,
		// and the loop stops once the title (scene 1) is loaded. The 20 bounds the wait.
		GameHost.RunUntil(() =>
		{
			if (Engine.LoadedLevel == 0 && !splash.Contains(DataManager.Instance.ShowProgress.text))
				splash.Add(DataManager.Instance.ShowProgress.text);
			return Engine.LoadedLevel == 1;
		}, 20);

		Assert.Equal(1, Engine.LoadedLevel);
		Assert.NotNull(Engine.FindActive("StartButton"));
		Assert.Contains("LOADING PlayerData", splash);
		Assert.Equal("COMPLETE", splash[splash.Count - 1]);
		DataManager data = DataManager.Instance;
		// Every table must have rows after the boot, and the stage-jump maximum must be above
		// zero.
		int[] rows = { data._playerData._dicStateData.Count, data._enemyData.Count, data._stageData.Count, data._enemySeqData.Count,
			data._upgradeData.Count, data._weaponData.Count, data._passiveData.Count, data._talkData.Count, data._achieveData.Count,
			data._costumeData.Count, data._dailyAchieveData.Count, data._gameSettings._stageJumpMax };
		Assert.All(rows, count => Assert.True(count > 0));
	}

	// LCDebug.LogWarning prints only under the code's own switch LCDebug.isDebug, which it leaves off.
	[Fact]
	public void WithoutTheTextSheetLoadingGoesOnWithTheWarningOrTheStoredCopy()
	{
		string sheet = Path.Combine(AppContext.BaseDirectory, "Resources", "DataStorage", "LocalText.csv");
		// The sheet is moved aside, and the table is cleared because it is static and may still
		// hold an earlier boot's text.
		File.Move(sheet, sheet + ".away");
		LocalTextData._textTable.Clear();
		bool debug = LCDebug.isDebug;
		LCDebug.isDebug = true;
		try
		{
			Assert.True(GameHost.StartTitle());
			GameHost.Run("click OptionButton");
			Assert.Contains("DataIOManager.LoadForBase : Can't Read Init Data( LocalText )", GameHost.Output);
			// With no text loaded, the option title shows its key as it stands.
			Assert.Contains("_titleText: TEXT_OPTION_TITLE", GameHost.Look());

			// a boot with the sheet stores its copy in the save folder; later boots read that copy
			File.Move(sheet + ".away", sheet);
			// This boot finds the sheet and writes its copy to the save folder. The next boot,
			// with the sheet gone again, reads that copy and shows real text.
			GameHost.StartTitle();
			File.Move(sheet, sheet + ".away");
			LocalTextData._textTable.Clear();
			Assert.True(GameHost.StartTitle(GameHost.SaveDir));
			GameHost.Run("click OptionButton");
			Assert.Contains("_titleText: OPTIONS", GameHost.Look());
		}
		finally
		{
			LCDebug.isDebug = debug;
			// The overwrite flag lets the sheet be moved back even when a file already sits at its
			// path.
			File.Move(sheet + ".away", sheet, true);
		}
	}

	// the JumpDown clip's events land the player
	[Fact]
	public void StartButtonLeadsToTheGameWhereTheLandedPlayerGetsTheTutorial()
	{
		GameHost.StartGame();
		Assert.Equal(2, Engine.LoadedLevel);
		// The landing events that the JumpDown clip would fire are sent by hand.
		GameHost.Run("wait 1", "send PlayerModel EventPlayerLandingEffect", "send PlayerModel EventPlayerLanding", "send PlayerModel EventCanChangeState", "wait 0.5");
		Assert.Contains("_tutorialDialogue: Devils are coming! Get ready.", GameHost.Look());
		GameHost.Run("wait 3");
		// After three more seconds the game is in the tutorial state, shows its second line and
		// has enemies alive.
		Assert.Equal(E.GAMESTATE.TUTORIAL, GameManager.Instance._gameState);
		Assert.Contains("_tutorialDialogue: Hold the attack button to shoot.", GameHost.Look());
		Assert.NotEmpty(GameManager.Instance._enemyManager._enemyLive);
	}

	// a second GameManager, as a reload of the game scene may make while the old one lives, destroys itself
	[Fact]
	public void ASecondGameManagerLeavesTheLiveOneInCharge()
	{
		GameHost.StartGame();
		GameManager live = GameManager.Instance;
		// Instantiate clones the live manager. Half a second later, Instance must still be the
		// original.
		UnityEngine.Object.Instantiate(live);
		GameHost.Run("wait 0.5");
		Assert.Same(live, GameManager.Instance);
	}

	[Fact]
	public void SavesLastAcrossARestart()
	{
		GameHost.StartTitle();
		DataManager data = DataManager.Instance;
		data._coin = 1234;
		data.PlayerAtkLv = 3;
		// Passing false marks weapon 2 and costume 1 as owned. Weapon 3, never bought, still reads
		// true after the reboot.
		data.SetItemData(2, false);
		data.SetCostumeData(1, false);
		GameHost.Run("click OptionButton", "click BGMButton");
		PlayerPrefs.SetInt("Tutorial", 1);

		Assert.True(GameHost.StartTitle(GameHost.SaveDir));
		data = DataManager.Instance;
		Assert.Equal(1234, data._coin);
		Assert.Equal(3, data.PlayerAtkLv);
		Assert.False(data.GetItemData(2));
		Assert.False(data.GetCostumeData(1));
		Assert.True(data.GetItemData(3));
		// The BGM button mutes the music, and the reboot keeps its volume at 0.
		Assert.Equal(0f, SoundManager.Instance._BGM_Source.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
	}

	[Fact]
	public void TextsOnScreenComeFromTheSheetInTheChosenLanguage()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		// The UI culture ko-KR selects the language key ko_KR. The finally puts back the original
		// culture for later tests.
		CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
		try
		{
			GameHost.StartTitle();
			GameHost.Run("click OptionButton");
			Assert.Equal("ko_KR", DataManager.Instance._languageKey);
			Assert.Contains("_titleText: 설정", GameHost.Look());
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
	}
}
