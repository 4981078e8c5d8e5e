// The game scene's Screens part: the pause button and screen, the result screen and the skip minimap under UIManager.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameResultManager _result;

	static void BuildScreens()
	{
		Transform ui = _ui.transform;
		Button pause = Add<Button>("PauseButton", ui);
		pause.onClick.AddListener(_game.OnGamePause);
		_ui._pauseMgr = BuildPause(ui);
		_ui._resultMgr = _result = BuildResult(ui);
		_result._inGameButton = new List<GameObject> { pause.gameObject, _ui._tutorialAttackBtn, _ui._tutorialSheildBtn, _ui._tutorialSkillBtn };
		_ui._skipController = BuildSkip(ui);
	}

	static Button ScreenButton(string name, Transform parent, UnityAction action, bool active = true)
	{
		Button button = Add<Button>(name, parent, active);
		button.onClick.AddListener(action);
		return button;
	}

	// a button and its label, named after the field that holds the label
	static Text ScreenLabel(string name, Transform parent, UnityAction action, string label)
	{
		return Add<Text>(label, ScreenButton(name, parent, action).transform);
	}

	// a popup of the boot scene (under PopupManager) with the buttons its prefab has, each with its label
	public static T PopupWithButtons<T>(string name, Transform root, bool confirm, bool confirm1, bool cancel) where T : PopupForm
	{
		T popup = Add<T>(name, root, false);
		if (confirm)
			popup._confirmBtnText = ScreenLabel("ConfirmButton", popup.transform, popup.OnConfirm, "_confirmBtnText");
		if (confirm1)
			popup._confirm1BtnText = ScreenLabel("Confirm1Button", popup.transform, popup.OnConfirm1, "_confirm1BtnText");
		if (cancel)
			popup._cancelBtnText = ScreenLabel("CancelButton", popup.transform, popup.OnCancel, "_cancelBtnText");
		return popup;
	}

	static GamePauseManager BuildPause(Transform ui)
	{
		GamePauseManager pause = Add<GamePauseManager>("GamePause", ui, false);
		ScreenButton("ResumeButton", pause.transform, pause.OnGameResume);
		ScreenButton("QuitButton", pause.transform, pause.OnGameGoTitle);
		Obj("PauseExtra", pause.transform);	// child 2, hidden at Start
		return pause;
	}

	static GameResultManager BuildResult(Transform ui)
	{
		GameResultManager result = Add<GameResultManager>("GameResult", ui, false);
		Transform t = result.transform;
		Transform menu = Obj("ResultMenuButton", t).transform;
		Obj("FacebookButton", menu);
		ScreenButton("ReStartButton", menu, result.OnReStart);
		ScreenButton("TitleButton", menu, result.OnToTitle);
		ScreenButton("ShareButton", menu, result.OnShared);
		result._everyplayButtonImage = ScreenButton("EveryplayButton", menu, result.OnEveryplay).gameObject.AddComponent<Image>();

		// the animations that end in an event: the coin doubling and the best-score mark
		result._coinState = Add<Animator>("CoinState", t, false);
		result._coinState.gameObject.AddComponent<CoinDoubler>()._resultManager = result;
		BestMarkEffectEvent mark = Add<BestMarkEffectEvent>("BestMarkAnim", t, false);
		mark._resultMgr = result;
		result._bestMarkAnim = mark.gameObject;
		result._bestMarkImg = Obj("BestMarkImg", t, false);
		result._tutorialWeaponNotice = Obj("TutorialWeaponNotice", t, false);
		result._tutorialShopNotice = Obj("TutorialShopNotice", t, false);

		// the short road: the best-score signs and the road parts shown past 100
		result._bestSign = Obj("BestSign", t);
		result._bestText = Add<Text>("_bestText", result._bestSign.transform);
		result._nextBestSign = Obj("NextBestSign", t, false);
		result._nextBestText = Add<Text>("_nextBestText", result._nextBestSign.transform);
		result._miniRoadMoveFirst = Obj("MiniRoad", t).transform as RectTransform;
		result._miniRoad = new GameObject[3];
		for (int i = 0; i < result._miniRoad.Length; i++)
			result._miniRoad[i] = Obj("MiniRoad" + i, result._miniRoadMoveFirst, false);

		ScoreResultManager score = Add<ScoreResultManager>("ScoreResult", t);
		score._numberImgs = Sprites("Number", 10).ToArray();
		score._displayImgs = Many<Image>("Digit", 5, score.transform);
		result._scoreText = score;
		return result;
	}

	static SkipMinimapController BuildSkip(Transform ui)
	{
		SkipMinimapController skip = Add<SkipMinimapController>("SkipMinimap", ui, false);
		Transform t = skip.transform;
		skip._miniMapObject = Obj("MiniMap", t);
		// a node for the start and one for every 25 kills up to the furthest skip; ButtonInit names them "0", "25", "50", ...
		skip._skipGradeButtons = new Button[DataManager.Instance._gameSettings._stageJumpMax / 25 + 1];
		for (int i = 0; i < skip._skipGradeButtons.Length; i++)
		{
			skip._skipGradeButtons[i] = Add<Button>("Stage" + i, skip._miniMapObject.transform);
			skip._skipGradeButtons[i].transform.localPosition = new Vector3(i * 120f, 0f, 0f);
			Add<Text>("Text", skip._skipGradeButtons[i].transform);
		}

		// pick mode: pay and skip, or start from stage 1; without a skip tier only the start
		skip._canSkipButtons = Obj("CanSkipButtons", t, false);
		Button boost = ScreenButton("BoostButton", skip._canSkipButtons.transform, skip.EventSkip);
		skip._ok = Add<Text>("_ok", boost.transform);
		skip._dimdBurstBtn = boost.gameObject.AddComponent<Image>();
		skip._cancel = ScreenLabel("CancelButton", skip._canSkipButtons.transform, skip.OnClose, "_cancel");
		skip._startButton = ScreenButton("OnlyStartButton", t, skip.OnClose, false).gameObject;
		skip._onlycancel = Add<Text>("_onlycancel", skip._startButton.transform);
		// view mode
		skip._closeButton = ScreenButton("CloseButton", t, skip.OnClose, false).gameObject;
		skip._currentScoreCursor = Obj("CurrentScoreCursor", t, false);

		// the skip-ahead effects: the dark cover and the pooled shots
		_ui._skipEffectBG = Add<Image>("SkipEffectBG", ui, false);
		_ui._skipAttackObj = new GameObject[10];
		_ui._skipAttackObjSmall = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			_ui._skipAttackObj[i] = Obj("SkipShot" + i, ui, false);
			_ui._skipAttackObjSmall[i] = Obj("SkipShotSmall" + i, ui, false);
		}
		return skip;
	}
}
