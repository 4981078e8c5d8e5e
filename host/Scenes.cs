// The scene stand-in: each builder makes its scene's root objects and sets what the scene file would have given.
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// DataManager._buildLocal as the boot scene sets it; false loads the tables from the data server
	public static bool BuildLocal = true;

	/// <summary>
	/// Each build index maps to a builder. Main loads 0 first, and index 3 is the scene that
	/// EnemyBoss.ShowEnding loads.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, Boot);
		Engine.RegisterScene(1, Title);
		Engine.RegisterScene(2, Game);
		Engine.RegisterScene(3, Ending);
	}

	// ---- helpers ----

	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// SetParent with worldPositionStays false keeps the new object's local transform under the
		// parent. The active flag is applied after parenting.
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static T[] Many<T>(string name, int count, Transform parent, bool active = true) where T : Component
	{
		T[] parts = new T[count];
		// The objects are named by suffixing the index, for example EndingText0 to EndingText3.
		for (int i = 0; i < count; i++)
			parts[i] = Add<T>(name + i, parent, active);
		return parts;
	}

	public static List<Sprite> Sprites(string name, int count)
	{
		List<Sprite> sprites = new List<Sprite>();
		// Each sprite carries only a name, built as the prefix plus its index.
		for (int i = 0; i < count; i++)
			sprites.Add(new Sprite { name = name + i });
		return sprites;
	}

	// a [SerializeField] private field, as the scene file sets it
	public static void Set(object owner, string field, object value)
	{
		// GetField searches only the owner's runtime type, so a private field declared in a base
		// class is not found. In that case GetField returns null and SetValue throws.
		owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);
	}

	public static TextAsset Data(string name)
	{
		// The cast yields null when the resource is missing or is not a TextAsset.
		return Resources.Load("Data/" + name) as TextAsset;
	}

	// the values of one key in every row of a data table
	static List<string> Column(string table, string key)
	{
		List<string> values = new List<string>();
		// The table's JSON must hold, under a key equal to the table name, an array of rows. Each
		// row's value for the key is taken as a string, so the list has one entry per row, in row
		// order.
		JSONNode rows = JSON.Parse(Data(table).text)[table];
		for (int i = 0; i < rows.Count; i++)
			values.Add(rows[i][key]);
		return values;
	}

	// ---- 0: boot ----

	static void Boot()
	{
		Add<SplashManager>("SplashManager");

		DataManager data = Add<DataManager>("DataManager");
		// This is copied from the static flag, which Main sets before scene 0 is built.
		data._buildLocal = BuildLocal;
		data._playerDataAsset = Data("PlayerData");
		data._enemyDataAsset = Data("EnemyData");
		data._stageDataAsset = Data("StageLevelData");
		data._enemyseqDataAsset = Data("EnemySequenceData");
		data._upgradeDataAsset = Data("UpgradeData");
		data._weaponDataAsset = Data("SPWeaponData");
		data._passiveSkillDataAsset = Data("PassiveSkillData");
		data._talkDataAsset = Data("TalkData");
		data._achieveDataAsset = Data("AchieveData");
		data._gameSettingDataAsset = Data("GameSettings");
		data._costumeDataAsset = Data("CostumeData");
		data._dailyAchieveDataAsset = Data("DailyAchieveData");
		data.ShowProgress = Add<Text>("ShowProgress", data.transform);
		data._enemyAnimatorData = new List<RuntimeAnimatorController>();
		// Five enemy animator controllers are created, named EnemyAnimator0 to EnemyAnimator4.
		for (int i = 0; i < 5; i++)
			data._enemyAnimatorData.Add(new RuntimeAnimatorController { name = "EnemyAnimator" + i });

		Add<SoundManager>("SoundManager")._soundData = Resources.Load("SoundData") as TextAsset;

		PassiveManager passive = Add<PassiveManager>("PassiveManager");
		UpgradeItemSprite sprite = Add<UpgradeItemSprite>("UpgradeItemSprite", passive.transform);
		passive._sprite = sprite;
		sprite._itemOnSprite = new List<Sprite>();
		// There is one item sprite per SPWeaponData row, named by its shopImg, so list position
		// matches the weapon row.
		foreach (string shopImg in Column("SPWeaponData", "shopImg"))
			sprite._itemOnSprite.Add(new Sprite { name = shopImg });
		// The passive skill icons, the SkillOn list and the SkillOff list all take their length
		// from the PassiveSkillData rows, so an index into one fits the others.
		List<string> icons = Column("PassiveSkillData", "Index");
		List<Sprite> skillIcon = new List<Sprite>();
		foreach (string icon in icons)
			skillIcon.Add(new Sprite { name = icon });
		// _skillIcon is filled through reflection because it is a non-public field, set as a scene
		// would set it.
		Set(sprite, "_skillIcon", skillIcon);
		sprite._skillOn = Sprites("SkillOn", icons.Count);
		sprite._skillOff = Sprites("SkillOff", icons.Count);
		sprite._toastNoti = Sprites("ToastNoti", 4);
		sprite._onUpgradelist = Sprites("OnUpgrade", 3);
		// The costume count comes from the CostumeData rows, and the lock sprites, unlock sprites,
		// front textures and back textures all get that many entries.
		int costumes = Column("CostumeData", "id").Count;
		sprite._costumeLock = Sprites("CostumeLock", costumes);
		sprite._costumeUnlock = Sprites("CostumeUnlock", costumes);
		sprite._playerFront = new List<Texture2D>();
		sprite._playerBack = new List<Texture2D>();
		for (int i = 0; i < costumes; i++)
		{
			sprite._playerFront.Add(new Texture2D { name = "PlayerFront" + i });
			sprite._playerBack.Add(new Texture2D { name = "PlayerBack" + i });
		}

		AchievemantManager achieve = Add<AchievemantManager>("AchievemantManager");
		// One icon is made per achievement, counted by casting MAX_ACHIVEMANT to int.
		achieve._achieveIcon = Sprites("AchieveIcon", (int)E.ACHIEVEMANT.MAX_ACHIVEMANT);
		achieve._getSprite = Sprites("GetSprite", 2).ToArray();
		// The completion text, name and icon are children of the pop-up animator's object.
		achieve._popUpAnimator = Add<Animator>("AchievePopUp", achieve.transform);
		achieve._achieveCompleteText = Add<Text>("CompleteText", achieve._popUpAnimator.transform);
		achieve._achieveCompleteName = Add<Text>("CompleteName", achieve._popUpAnimator.transform);
		achieve._achieveCompleteIcon = Add<Image>("CompleteIcon", achieve._popUpAnimator.transform);

		BootPopups(Add<PopupManager>("PopupManager"));

		Add<AdSwitcherManager>("AdSwitcherManager");
		Add<AdsTimer>("AdsTimer");
		Add<LCNotification>("LCNotification");
		Add<TalbeMex.ChartboostManager>("ChartboostManager");
		Add<AdColonyManager>("AdColonyManager");
	}

	// the popups live under the persistent PopupManager
	static void BootPopups(PopupManager popups)
	{
		Transform root = popups.transform;
		// Every popup becomes a child of the PopupManager's own object.
		popups._canSkipPopUp = PopupWithButtons<PopupCanSkip>("PopupCanSkip", root, false, false, true);
		popups._errorPopUp = PopupWithButtons<PopupError>("PopupError", root, true, false, false);
		popups._buffPopUp = PopupWithButtons<PopupBuff>("PopupBuff", root, true, false, true);
		popups._goldPopUp = PopupWithButtons<PopupGold>("PopupGold", root, true, false, true);
		popups._reviewPopUp = PopupWithButtons<PopupReview>("PopupReview", root, true, true, false);
		popups._angelShopPopUp = StarterPack(PopupWithButtons<PopupStarterPackOne>("PopupStarterPackOne", root, false, false, true));
		popups._angelShopConfirmPopup = PopupWithButtons<PopUpAngelConfirm>("PopUpAngelConfirm", root, true, false, true);
		popups._exitAngelShopPopUp = PopupWithButtons<PopUpExit>("PopUpExit", root, true, false, true);
		// The toast starts inactive, with its text and icon beneath it.
		popups._toastPopUp = Obj("ToastPopUp", root, false);
		popups._toastText = Add<Text>("ToastText", popups._toastPopUp.transform);
		popups._toastIcon = Add<Image>("ToastIcon", popups._toastPopUp.transform);
	}

	// the three packages: a buy button each (OnConfirm(0/1/2)) with its price label and its sold-out mark
	static PopupStarterPackOne StarterPack(PopupStarterPackOne pack)
	{
		pack._souldOut = new List<Image>();
		Text[] prices = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			// Each lambda captures its own copy. Capturing the loop variable i instead would make
			// all three buttons call OnConfirm(3), the value i holds after the loop ends.
			int index = i;
			Transform buy = ScreenButton("BuyButton" + i, pack.transform, () => pack.OnConfirm(index)).transform;
			prices[i] = Add<Text>("Price", buy);
			// The sold-out mark starts hidden under its buy button, so _souldOut[i] belongs to
			// BuyButton i.
			pack._souldOut.Add(Add<Image>("SoldOut", buy, false));
		}
		// The first package's price label is stored as _confirmBtnText; the other two get their
		// own fields.
		pack._confirmBtnText = prices[0];
		pack._Item2PriceText = prices[1];
		pack._Item3PriceText = prices[2];
		return pack;
	}

	// ---- 1: title ----

	static void Title()
	{
		TitleManager title = Add<TitleManager>("TitleManager");
		// The start button sits at the scene root and calls the title manager directly.
		Add<Button>("StartButton").onClick.AddListener(title.OnGameStart);

		// the options panel: active in the scene, its Awake hides it; Start (on the first opening) Finds its parts by name
		OptionController option = Add<OptionController>("OptionController");
		Transform panel = option.transform;
		// The option button lives at the root, outside the panel, so it can re-show the panel
		// after Awake hides it.
		ScreenButton("OptionButton", null, () => option.gameObject.SetActive(true));
		option._titleText = Add<Text>("_titleText", panel);
		option.BGMSlider = Add<Slider>("BGMSlider", panel);
		option.SFXSlider = Add<Slider>("SFXSlider", panel);
		// The BGM and SFX buttons each get an Image, and that Image is stored as the panel's
		// sprite field.
		option._bgmSprite = ScreenButton("BGMButton", panel, option.OnBGMButton).gameObject.AddComponent<Image>();
		option._sfxSprite = ScreenButton("SFXButton", panel, option.OnSFXButton).gameObject.AddComponent<Image>();
		option._tutorialReplay = ScreenLabel("TutorialReplay", panel, option.OnTutorialReplay, "_tutorialReplay");
		// Load and Save each hold a child named "GameObject" with an Image. The panel's Start
		// finds parts by name, so these names must stay as they are.
		foreach (string name in new string[] { "Load", "Save" })
			Add<Image>("GameObject", Obj(name, panel).transform);
		option._fanSiteText = ScreenLabel("FanSite", panel, option.OnFansiteOpen, "_fanSiteText");
		option._moreGamesText = ScreenLabel("MoreGames", panel, option.OnMoreGamesOpen, "_moreGamesText");
		option._purchaseText = ScreenLabel("RestorePurchase", panel, option.OnRestorePurchase, "_purchaseText");
		option._creditText = ScreenLabel("Credit", panel, option.OnCreditOpen, "_creditText");
		option._eulaText = ScreenLabel("Eula", panel, option.OnEulaButton, "_eulaText");
		// This name is kept exactly as it is, since the panel looks up parts by name.
		Add<Text>("Text (2)", panel);
	}

	// ---- 3: ending ----

	static void Ending()
	{
		EndingManager ending = Add<EndingManager>("EndingManager");
		// The four ending texts start inactive under the manager.
		ending._endingText = Many<Text>("EndingText", 4, ending.transform, false);
		ending._camera = Add<Camera>("Main Camera");
		// The MainCamera tag lets Camera.main find this camera.
		ending._camera.tag = "MainCamera";
		ending._camera.orthographicSize = 3.6f;
		ending._elise = Add<Animator>("Elise");
		// The infinity-mode button starts inactive, and its GameObject is what the manager keeps.
		ending._goInfinityButton = ScreenButton("GoInfinityButton", ending.transform, ending.GoInfinityMode, false).gameObject;
	}
}
