// The scene stand-in: each builder makes its scene's root objects and sets what the scene file would have given.
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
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
		for (int i = 0; i < count; i++)
			parts[i] = Add<T>(name + i, parent, active);
		return parts;
	}

	public static List<Sprite> Sprites(string name, int count)
	{
		List<Sprite> sprites = new List<Sprite>();
		for (int i = 0; i < count; i++)
			sprites.Add(new Sprite { name = name + i });
		return sprites;
	}

	// a [SerializeField] private field, as the scene file sets it
	public static void Set(object owner, string field, object value)
	{
		owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);
	}

	public static TextAsset Data(string name)
	{
		return Resources.Load("Data/" + name) as TextAsset;
	}

	// the values of one key in every row of a data table
	static List<string> Column(string table, string key)
	{
		List<string> values = new List<string>();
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
		data._buildLocal = true;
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
		for (int i = 0; i < 5; i++)
			data._enemyAnimatorData.Add(new RuntimeAnimatorController { name = "EnemyAnimator" + i });

		Add<SoundManager>("SoundManager")._soundData = Resources.Load("SoundData") as TextAsset;

		PassiveManager passive = Add<PassiveManager>("PassiveManager");
		UpgradeItemSprite sprite = Add<UpgradeItemSprite>("UpgradeItemSprite", passive.transform);
		passive._sprite = sprite;
		sprite._itemOnSprite = new List<Sprite>();
		foreach (string shopImg in Column("SPWeaponData", "shopImg"))
			sprite._itemOnSprite.Add(new Sprite { name = shopImg });
		List<string> icons = Column("PassiveSkillData", "Index");
		List<Sprite> skillIcon = new List<Sprite>();
		foreach (string icon in icons)
			skillIcon.Add(new Sprite { name = icon });
		Set(sprite, "_skillIcon", skillIcon);
		sprite._skillOn = Sprites("SkillOn", icons.Count);
		sprite._skillOff = Sprites("SkillOff", icons.Count);
		sprite._toastNoti = Sprites("ToastNoti", 4);
		sprite._onUpgradelist = Sprites("OnUpgrade", 3);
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
		achieve._achieveIcon = Sprites("AchieveIcon", (int)E.ACHIEVEMANT.MAX_ACHIVEMANT);
		achieve._getSprite = Sprites("GetSprite", 2).ToArray();

		BootPopups(Add<PopupManager>("PopupManager"));

		Add<AdSwitcherManager>("AdSwitcherManager");
		Add<AdsTimer>("AdsTimer");
		Add<LCNotification>("LCNotification");
	}

	// the popups live under the persistent PopupManager
	static void BootPopups(PopupManager popups)
	{
		Transform root = popups.transform;
		popups._canSkipPopUp = Add<PopupCanSkip>("PopupCanSkip", root, false);
		popups._errorPopUp = Add<PopupError>("PopupError", root, false);
		popups._buffPopUp = Add<PopupBuff>("PopupBuff", root, false);
		popups._goldPopUp = Add<PopupGold>("PopupGold", root, false);
		popups._angelShopPopUp = Add<PopupStarterPackOne>("PopupStarterPackOne", root, false);
		popups._angelShopConfirmPopup = Add<PopUpAngelConfirm>("PopUpAngelConfirm", root, false);
		popups._exitAngelShopPopUp = Add<PopUpExit>("PopUpExit", root, false);
		popups._toastPopUp = Obj("ToastPopUp", root, false);
		popups._toastText = Add<Text>("ToastText", popups._toastPopUp.transform);
	}

	// ---- 1: title ----

	static void Title()
	{
		TitleManager title = Add<TitleManager>("TitleManager");
		Add<Button>("StartButton").onClick.AddListener(title.OnGameStart);
		Add<OptionController>("OptionController");
		foreach (string name in new string[] { "Load", "Save", "FanSite", "MoreGames", "RestorePurchase", "Credit", "Eula" })
			Obj(name);
	}

	// ---- 3: ending ----

	static void Ending()
	{
		EndingManager ending = Add<EndingManager>("EndingManager");
		ending._endingText = Many<Text>("EndingText", 5, ending.transform, false);
	}
}
