// The game scene's Shop part: the shop (stats, weapons, costumes and its popups), the older upgrade screen and their HUD buttons.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the shop under the UI: three HUD entry buttons with badges, then the tabs, the
	/// popups, and the stats, weapon and costume lists, then the older upgrade screen. The weapon
	/// count found here is passed on to BuildOldUpgrade.
	/// </summary>
	static void BuildShop()
	{
		UIManager ui = _ui;
		Transform hud = ui.transform;
		ShopController shop = Add<ShopController>("Shop", hud, false);
		Transform s = shop.transform;
		ui._upgrade = shop;
		// Each HUD shop button gets a hidden Noti badge. Here the button is only used as the
		// badge's parent.
		ui._showNotiStats = Obj("Noti", ShopButton("StatsShopButton", hud, ui.OnUpgradeStatsShopOpen).transform, false);
		ui._showNotiWeapon = Obj("Noti", ShopButton("GunShopButton", hud, ui.OnUpgradeGunShopOpen).transform, false);
		ui._showNotiCostume = Obj("Noti", ShopButton("CostumeShopButton", hud, ui.OnUpgradeCostumeShopOpen).transform, false);

		// tab is reused for all three tabs. Each tab gets an Image kept on the shop and a hidden
		// Noti badge kept on the UI.
		Button tab = ShopButton("StatsTab", s, shop.OnOpenStats);
		shop._statsShoptabSprite = tab.gameObject.AddComponent<Image>();
		ui._showNotiOnStats = Obj("Noti", tab.transform, false);
		tab = ShopButton("GunTab", s, shop.OnOpenGunShop);
		shop._gunShoptabSprite = tab.gameObject.AddComponent<Image>();
		ui._showNotiOnWeapon = Obj("Noti", tab.transform, false);
		tab = ShopButton("CostumeTab", s, shop.OnOpenCostumeShop);
		shop._costumeShoptabSprite = tab.gameObject.AddComponent<Image>();
		ui._showNotiOnCostume = Obj("Noti", tab.transform, false);
		ShopButton("ShopClose", s, shop.CloseShop);
		ShopButton("CurrentWeaponButton", s, shop.OnShowCurrentWeapon);
		shop._gunPassive = ShopImages("GunPassive", 2, s);
		shop._costumePassive = ShopImages("CostumePassive", 2, s);
		shop._upgradeParticle = new List<ParticleSystem>();
		for (int t = 0; t < 3; t++)
			shop._upgradeParticle.Add(Add<ParticleSystem>("UpgradeParticle" + t, s));

		// popups: weapon info, skill info, buy confirm, unlock (its share button is hidden every frame by the shop)
		WeaponItemInfo info = Add<WeaponItemInfo>("WeaponInfo", s, false);
		// The close button starts hidden; ShopButton's last argument is the active flag it
		// forwards to Add.
		info._closeButton = ShopButton("InfoClose", info.transform, info.OnCloseInfo, false).gameObject;
		info._skillObj = new List<GameObject>();
		info._skillIcon = new List<Image>();
		info._skillName = new List<Text>();
		info._skillDesc = new List<Text>();
		// Two skill slots. The icon, name and description of slot j sit at index j in their lists.
		for (int j = 0; j < 2; j++)
		{
			GameObject slot = Obj("Skill" + j, info.transform);
			info._skillObj.Add(slot);
			info._skillIcon.Add(Add<Image>("Icon", slot.transform));
			info._skillName.Add(Add<Text>("Name", slot.transform));
			info._skillDesc.Add(Add<Text>("Desc", slot.transform));
		}
		SkillInfo skill = Add<SkillInfo>("SkillInfo", s, false);
		skill._closeButton = ShopButton("SkillClose", skill.transform, skill.OnCloseInfo, false).gameObject;
		RemindBuyPopUp remind = shop._remindPopUp = Add<RemindBuyPopUp>("RemindBuyPopUp", s, false);
		ShopButton("YesButton", remind.transform, remind.OnBuy);
		ShopButton("NoButton", remind.transform, remind.OnCancel);
		BuyWeaponInfo unlock = shop._showBuyInfo = Add<BuyWeaponInfo>("WeaponUnlock", s, false);
		ShopButton("ShareButton", unlock.transform, unlock.OnShare);
		ShopButton("CloseButton", unlock.transform, unlock.OnCloseBuyInfo);

		// stats tab: one row per stat, a node per level 0..14
		shop._stats = Obj("Stats", s);
		shop._statsList = new List<UpgradeStatsInfo>();
		string[] stats = { "StatsAtk", "StatsSpd", "StatsDef" };
		for (int t = 0; t < 3; t++)
		{
			UpgradeStatsInfo row = Add<UpgradeStatsInfo>(stats[t], shop._stats.transform);
			// Row t takes E.STATSTYPE value t, so the name order Atk, Spd, Def has to match values
			// 0, 1 and 2.
			row._type = (E.STATSTYPE)t;
			row._controller = shop;
			row._stats = new List<UpgradeStatsItem>();
			for (int i = 0; i < 15; i++)
			{
				UpgradeStatsItem node = Add<UpgradeStatsItem>("Node" + i, row.transform);
				// All 45 nodes, 15 in each of 3 rows, share the one SkillInfo popup.
				node._info = skill;
				node.gameObject.AddComponent<Button>().onClick.AddListener(node.OnShowInfo);
				row._stats.Add(node);
			}
			row._buyButton = ShopButton("BuyButton", row.transform, row.OnBuy);
			row._upgradeMax = Obj("UpgradeMax", row.transform, false);
			shop._statsList.Add(row);
		}

		// weapon tab: one cell per weapon row, in table order
		shop._gunShop = Obj("GunShop", s, false);
		shop._verticalScrollRect = Obj("WeaponScroll", shop._gunShop.transform);
		shop._weaponList = new List<WeaponItem>();
		// The cell count is the number of id values in the weapon table. Adding a weapon row adds
		// a cell here and in the old upgrade screen.
		int weapons = Column("SPWeaponData", "id").Count;
		for (int i = 0; i < weapons; i++)
		{
			WeaponItem item = Add<WeaponItem>("WeaponItem" + i, shop._verticalScrollRect.transform);
			Transform c = item.transform;
			item._info = info;
			item._unlockInfo = Obj("WeaponUnlockInfo", c);
			Add<Text>("WeaponPrice", ShopButton("EquipButton", item._unlockInfo.transform, item.OnItemSelectToEquip).transform);
			item._lockInfo = Obj("WeaponLockInfo", c);
			item._weaponPrice = Add<Text>("Price", ShopButton("BuyButton", item._lockInfo.transform, item.OnWeaponBuy).transform);
			// item is declared inside the loop, so each lambda calls its own cell's
			// OnWeaponShowInfo.
			ShopButton("InfoButton", c, () => item.OnWeaponShowInfo());
			item._packageInfo = Obj("PackageInfo", c, false);
			item._WeaponPackageName = Add<Text>("PackageName", item._packageInfo.transform);
			item._skillSprite = ShopImages("Skill", 2, c);
			shop._weaponList.Add(item);
		}

		// costume tab: one cell per costume row
		shop._costume = Obj("CostumeShop", s, false);
		shop._costumeList = new List<CostumeItem>();
		int costumes = Column("CostumeData", "id").Count;
		for (int i = 0; i < costumes; i++)
		{
			CostumeItem item = Add<CostumeItem>("CostumeItem" + i, shop._costume.transform);
			Transform c = item.transform;
			// Costume cells share the weapon info popup, and their buy buttons call OnWeaponBuy.
			item._info = info;
			item._unlockInfo = Obj("CostumeUnlockInfo", c);
			ShopButton("EquipButton", item._unlockInfo.transform, item.OnItemSelectToEquip);
			item._lockInfo = Obj("CostumeLockInfo", c);
			item._costumePrice = Add<Text>("Price", ShopButton("BuyButton", item._lockInfo.transform, item.OnWeaponBuy).transform);
			ShopButton("InfoButton", c, item.ShowInfo);
			item._packageInfo = Obj("PackageInfo", c, false);
			item._WeaponPackageName = Add<Text>("PackageName", item._packageInfo.transform);
			item._skillSprite = ShopImages("Skill", 2, c);
			shop._costumeList.Add(item);
		}

		BuildOldUpgrade(ui, weapons);
	}

	// the older upgrade screen, under UIManager._upgradeController
	static void BuildOldUpgrade(UIManager ui, int weapons)
	{
		// The old screen starts hidden. The HUD UpgradeButton calls OpenUpgrade(true), and its
		// close button calls OpenUpgrade(false).
		UpgradeController old = Add<UpgradeController>("UpgradeController", ui.transform, false);
		ui._upgradeController = old.gameObject;
		ShopButton("UpgradeButton", ui.transform, () => ui.OpenUpgrade(true));
		ShopButton("UpgradeClose", old.transform, () => ui.OpenUpgrade(false));

		foreach (string name in new string[] { "UpgradeAtk", "UpgradeSpd", "UpgradeGrd" })
		{
			UpgradeStats row = Add<UpgradeStats>(name, old.transform);
			row._Save = true;
			row._upgradeController = old;
			// Each of the three rows gets 13 level boxes and 3 skill boxes, held as
			// RectTransforms.
			row._normalBox = ShopRects("Box", 13, row.transform);
			row._passiveBox = ShopRects("SkillBox", 3, row.transform);
			row._isUpgrade = ShopButton("BuyButton", row.transform, row.OnBuy).gameObject;
			row._UpgradeDone = Obj("UpgradeDone", row.transform, false);
			ShopButton("StatsButton", row.transform, row.OnStatsView);
		}

		old._itemList = new List<UpgradeItemInfo>();
		Transform list = Obj("UpgradeItems", old.transform).transform;
		for (int i = 0; i < weapons; i++)
		{
			UpgradeItemInfo cell = Add<UpgradeItemInfo>("UpgradeItem" + i, list);
			cell._upgradeController = old;
			cell._itemImage = ShopButton("UpgradeEquip" + i, cell.transform, cell.OnItemSelectToEquip).gameObject.AddComponent<Image>();
			// Cell i takes sprite i from PassiveManager.Instance. That instance must exist and
			// hold at least as many sprites as there are weapons when BuildShop runs; otherwise
			// this line throws.
			cell._itemImage.sprite = PassiveManager.Instance._sprite._itemOnSprite[i];
			cell._showButton = ShopButton("UpgradeBuy" + i, cell.transform, cell.OnItemBuyItem).gameObject;
			cell._showInfo = ShopButton("UpgradeInfo" + i, cell.transform, cell.OnItemViewWeaponData).gameObject;
			old._itemList.Add(cell);
		}

		UpgradeShowWeaponInfo weapon = old._showWeaponInfo = Add<UpgradeShowWeaponInfo>("WeaponDataInfo", old.transform);
		weapon._CloseButton = ShopButton("WeaponDataClose", weapon.transform, weapon.OnCloseShowInfo, false).gameObject;
		// active in the scene: its Awake hides it on the screen's first opening
		UpgradeShowStatsInfo stats = old._showStatsInfo = Add<UpgradeShowStatsInfo>("StatsInfo", old.transform);
		stats._upgradeController = old;
		stats._closeButton = ShopButton("StatsInfoClose", stats.transform, stats.CloseStatsInfo, false).gameObject;
		// Three icons, with the three names and descriptions at matching indexes.
		stats._skillIcon = ShopImages("Icon", 3, stats.transform);
		stats._skillName = new List<Text>();
		stats._skillDesc = new List<Text>();
		for (int j = 0; j < 3; j++)
		{
			stats._skillName.Add(Add<Text>("Name" + j, stats.transform));
			stats._skillDesc.Add(Add<Text>("Desc" + j, stats.transform));
		}
	}

	static Button ShopButton(string name, Transform parent, UnityAction action, bool active = true)
	{
		// Returns the button so callers can hang children or components on it.
		Button button = Add<Button>(name, parent, active);
		button.onClick.AddListener(action);
		return button;
	}

	static List<Image> ShopImages(string name, int count, Transform parent)
	{
		// Copies what Many yields into a new List.
		return new List<Image>(Many<Image>(name, count, parent));
	}

	static List<RectTransform> ShopRects(string name, int count, Transform parent)
	{
		List<RectTransform> rects = new List<RectTransform>();
		foreach (Image image in Many<Image>(name, count, parent))
			rects.Add((RectTransform)image.transform);
		return rects;
	}
}
