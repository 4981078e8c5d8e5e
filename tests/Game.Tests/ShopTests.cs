// The shop (stat upgrades, weapons, costumes, starter packs, purchases), the older upgrade screen, and what they hand to the fight.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test and calls Dispose after it.
/// </summary>
public class ShopTests : IDisposable
{
	// the store's purchases that a test marked are forgotten after it
	public void Dispose()
	{
		// A fresh inventory drops the products marked by TestMarkPurchased, so a later test does
		// not find them already bought.
		AndroidInAppPurchaseManager.Instance.inventory = new AndroidInventory();
	}

	// Boots into the game scene with this much gold and second currency, and opens the shop at a tab (HUD button).
	static void Open(int coin, int aCoin, string hudButton)
	{
		// The gold is set after the boot so the loaded save does not overwrite it. The click comes
		// last, so the shop first draws with these amounts.
		GameHost.StartGame();
		DataManager.Instance._coin = coin;
		DataManager.Instance._aCoin = aCoin;
		GameHost.Run("click " + hudButton, "wait 1");
	}

	static bool Shown(string name)
	{
		return Engine.FindActive(name) != null;
	}

	static string Saved(string table)
	{
		// The tests use the tables "Basic", "Weapon" and "Costume".
		return File.ReadAllText(Path.Combine(GameHost.SaveDir, "PZPlayer" + table + ".pzd"));
	}

	[Fact]
	public void TheShopOpensFromTheHudAndSwitchesTabsWithTotals()
	{
		Open(0, 0, "StatsShopButton");
		Assert.True(Shown("Shop/Stats"));
		string screen = GameHost.Look();
		Assert.Contains("_atkText: Attack", screen);
		// At level 0 with no gold, attack shows 10 and critical chance shows 10 %.
		Assert.Contains("_userAtkText: 10", screen);
		Assert.Contains("_userCriText: 10 %", screen);
		GameHost.Run("click GunTab");
		Assert.True(Shown("Shop/GunShop") && !Shown("Shop/Stats"));
		Assert.False(Shown("WeaponItem18"));
		GameHost.Run("click CostumeTab");
		Assert.True(Shown("Shop/CostumeShop") && !Shown("Shop/GunShop"));
	}

	[Fact]
	public void AStatUpgradeSpendsGoldRaisesTheSavedLevelAndUnlocksItsPassive()
	{
		Open(1000, 0, "StatsShopButton");
		// Five attack levels from 1000 gold cost 150 in total, leaving 850. The screen then shows
		// attack 20, critical 15 and a next price of 60.
		for (int i = 0; i < 5; i++)
			GameHost.Run("click StatsAtk/BuyButton");
		GameHost.Run("wait 3");
		Assert.Equal(850, DataManager.Instance._coin);
		Assert.Contains("COIN,850,", Saved("Basic"));
		Assert.Contains("LV_ATK,5,", Saved("Basic"));
		// Reaching attack level 5 unlocks a passive worth 0.05 critical; the last argument
		// compares to three decimals.
		Assert.Equal(0.05f, PassiveManager.Instance.GetPassiveData()._critUp, 3);
		string screen = GameHost.Look();
		Assert.Contains("_userAtkText: 20", screen);
		Assert.Contains("_userCriText: 15", screen);
		Assert.Contains("_showPriceText: 60", screen);
	}

	[Fact]
	public void AStatUpgradeIsRefusedWithoutGoldAndStopsAtTheMaximum()
	{
		GameHost.StartGame();
		// Defence level 15 is the maximum, and with 0 gold the attack buy is refused.
		DataManager.Instance.PlayerDefLv = 15;
		GameHost.Run("click StatsShopButton", "wait 1", "click StatsAtk/BuyButton");
		Assert.Contains("ToastText: Not enough gold.", GameHost.Look());
		Assert.Equal(0, DataManager.Instance.PlayerAtkLv);
		DataManager.Instance._coin = 1000;
		GameHost.Run("click StatsDef/BuyButton");
		// At the maximum the buy button is inactive, so the host logs that it found none. The max
		// mark shows instead, and neither the gold nor the level changes.
		Assert.Contains("no active button on StatsDef/BuyButton", GameHost.Output);
		Assert.True(Shown("StatsDef/UpgradeMax"));
		Assert.Equal(1000, DataManager.Instance._coin);
		Assert.Equal(15, DataManager.Instance.PlayerDefLv);
	}

	[Fact]
	public void TheStatsBadgeComparesEachStatWithItsOwnPrice()
	{
		GameHost.StartGame();
		// Attack at 15 is maxed and drops out. The badge stays off at 80 gold and turns on at 90,
		// so one of the remaining stats costs more than 80 and at most 90.
		DataManager.Instance.PlayerAtkLv = 15;
		DataManager.Instance.PlayerDefLv = 14;
		DataManager.Instance.PlayerSpeedLv = 5;
		DataManager.Instance._coin = 80;
		Assert.False(Shown("StatsShopButton/Noti"));
		DataManager.Instance._coin = 90;
		Assert.True(Shown("StatsShopButton/Noti"));
	}

	[Fact]
	public void AWeaponBoughtWithGoldIsEquippedAndReachesTheFight()
	{
		Open(1000, 0, "GunShopButton");
		// Weapon 2 costs 300 gold, so 1000 becomes 700. Buying it saves it as owned, equips it,
		// shows the unlock popup and adds a 0.1 damage passive.
		GameHost.Run("click WeaponItem2/WeaponLockInfo/BuyButton", "click RemindBuyPopUp/YesButton", "wait 1");
		Assert.Equal(700, DataManager.Instance._coin);
		Assert.Contains("WEAPON2,On,", Saved("Weapon"));
		Assert.Equal(2, DataManager.Instance.PlayerEquipID);
		Assert.True(Shown("WeaponUnlock"));
		Assert.Contains("_gunName: Silver gun", GameHost.Look());
		Assert.Equal(0.1f, PassiveManager.Instance.GetPassiveData()._totalDmgUp, 3);
		GameHost.Run("click WeaponUnlock/CloseButton", "click WeaponItem2/InfoButton");
		Assert.Contains("Name: Counter up", GameHost.Look());

		// Reloading the game scene shows that the equipped weapon reaches the fight: the private
		// field is read by reflection from the live UnitPlayer.
		Application.LoadLevel(2);
		GameHost.Run("wait 1");
		FieldInfo weaponAtk = typeof(UnitPlayer).GetField("_weaponAtk", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Equal(10f, weaponAtk.GetValue(Engine.FindActive("UnitPlayer").GetComponent<UnitPlayer>()));

		// Equipping the default weapon 0 clears both the weapon damage and its damage passive.
		GameHost.Run("click GunShopButton", "wait 1", "click WeaponItem0/WeaponUnlockInfo/EquipButton");
		Assert.Equal(0, DataManager.Instance.PlayerEquipID);
		Assert.Equal(0f, PassiveManager.Instance._weaponDamage);
		Assert.Equal(0f, PassiveManager.Instance.GetPassiveData()._totalDmgUp);
	}

	[Fact]
	public void ACostumeBoughtWithTheSecondCurrencyIsEquippedWithItsPassive()
	{
		Open(0, 50, "CostumeShopButton");
		// Costume 1 costs 10 of the second currency, so 50 becomes 40.
		GameHost.Run("click CostumeItem1/CostumeLockInfo/BuyButton", "click RemindBuyPopUp/YesButton", "wait 1");
		Assert.Equal(40, DataManager.Instance._aCoin);
		Assert.Contains("COSTUME1,On,", Saved("Costume"));
		Assert.Equal(1, DataManager.Instance.PlayerCostumeID);
		Assert.Equal(0.05f, PassiveManager.Instance.GetPassiveData()._jguardTimeIncrease, 3);
	}

	[Fact]
	public void ItemsSoldForMoneyAreGrantedOnlyWhenTheStoreMarksThemBoughtAndAreRestored()
	{
		Open(1000, 0, "GunShopButton");
		// The store has not marked this product, so the purchase reports a failure code and
		// nothing is granted. GetItemData stays true for an item still locked, the equip stays at
		// 0 and the gold stays at 1000.
		GameHost.Run("click WeaponItem3/WeaponLockInfo/BuyButton", "click RemindBuyPopUp/YesButton");
		Assert.Contains("Purchase wep_uq_6: -1005", GameHost.Output);
		Assert.True(DataManager.Instance.GetItemData(3));
		Assert.Equal(0, DataManager.Instance.PlayerEquipID);
		Assert.Equal(1000, DataManager.Instance._coin);

		// Once the product is marked as bought, the same flow grants weapon 4, saves it, equips it
		// and hides its lock panel.
		AndroidInAppPurchaseManager.TestMarkPurchased("wep_le_3");
		GameHost.Run("click WeaponItem4/WeaponLockInfo/BuyButton", "click RemindBuyPopUp/YesButton", "wait 1");
		Assert.Contains("WEAPON4,On,", Saved("Weapon"));
		Assert.Equal(4, DataManager.Instance.PlayerEquipID);
		Assert.False(Shown("WeaponItem4/WeaponLockInfo"));
		AndroidInAppPurchaseManager.TestMarkPurchased("cos_uq_1");
		GameHost.Run("click CostumeTab", "click CostumeItem4/CostumeLockInfo/BuyButton", "click RemindBuyPopUp/YesButton");
		Assert.Contains("COSTUME4,On,", Saved("Costume"));
		Assert.Equal(4, DataManager.Instance.PlayerCostumeID);
		Assert.Equal(0.5f, PassiveManager.Instance.GetPassiveData()._caDmgUp, 3);

		AndroidInAppPurchaseManager.TestMarkPurchased("wep_le_10");
		// Weapon 4 stays owned after a reboot because it was saved. Weapon 5, marked only in the
		// store, remains locked until the restore below grants it.
		GameHost.StartTitle(GameHost.SaveDir);
		Assert.False(DataManager.Instance.GetItemData(4));
		Assert.True(DataManager.Instance.GetItemData(5));
		// OptionController.Start hides its restore button, so the handler is sent as the scene wires it
		GameHost.Run("click OptionButton", "wait 1", "send OptionController OnRestorePurchase");
		Assert.False(DataManager.Instance.GetItemData(5));
	}

	[Fact]
	public void ClosingTheShopOffersTheStarterPacksWhichNeedTheStore()
	{
		Open(0, 0, "GunShopButton");
		// Escape closes the shop and opens the starter-pack popup in its place.
		GameHost.Run("key Escape", "wait 1");
		Assert.True(Shown("PopupStarterPackOne") && !Shown("Shop"));
		// An unmarked pack grants nothing: its flag stays 0 and the gold stays 0. Escape then asks
		// before leaving the pack popup.
		GameHost.Run("click PopupStarterPackOne/BuyButton2", "key Escape");
		Assert.Equal(0, PlayerPrefs.GetInt("package_bless"));
		Assert.Equal(0, DataManager.Instance._coin);
		Assert.Contains("_desc: Leave the package shop?", GameHost.Look());
		GameHost.Run("click PopUpExit/ConfirmButton");
		Assert.False(Shown("PopupStarterPackOne") || Shown("PopUpExit"));

		// A marked weapon pack grants 3000 gold and weapon 6, equips it, sets its flag, shows it
		// as sold out and lists the gifts.
		AndroidInAppPurchaseManager.TestMarkPurchased("package_wep");
		GameHost.Run("click GunShopButton", "wait 1", "click ShopClose", "click PopupStarterPackOne/BuyButton0");
		Assert.Equal(3000, DataManager.Instance._coin);
		Assert.Equal(6, DataManager.Instance.PlayerEquipID);
		Assert.Contains("WEAPON6,On,", Saved("Weapon"));
		Assert.Equal(1, PlayerPrefs.GetInt("package_wep"));
		Assert.True(Shown("PopupStarterPackOne/BuyButton0/SoldOut"));
		Assert.Contains("_desc: These items were given:\nPackage weapon, 3000 gold", GameHost.Look());
		// Weapon 6's damage of 20 replaces the none left from before.
		Assert.Equal(20f, PassiveManager.Instance._weaponDamage);
	}

	[Fact]
	public void TheOlderScreenBuysLevelsWithinTheGoldAndEquipsWeapons()
	{
		Open(155, 0, "UpgradeButton");
		string screen = GameHost.Look();
		// The older screen shows 15 as the price of the first attack level.
		Assert.Contains("_showPrice: 15", screen);
		for (int i = 0; i < 3; i++)
			GameHost.Run("click UpgradeAtk/BuyButton");
		// Three levels from 155 gold cost 60 in total, leaving 95.
		Assert.Equal(95, DataManager.Instance._coin);
		Assert.Equal(3, DataManager.Instance.PlayerAtkLv);
		DataManager.Instance._coin = 145;
		for (int i = 0; i < 3; i++)
			GameHost.Run("click UpgradeAtk/BuyButton");
		// From 145 gold the three clicks raise the level only from 3 to 5 and spend 90, so the
		// third click is refused while the 55 left is short of the price.
		Assert.Equal(55, DataManager.Instance._coin);
		Assert.Equal(5, DataManager.Instance.PlayerAtkLv);
		GameHost.Run("click UpgradeAtk/StatsButton");
		Assert.Contains("Name0: Sharp eye", GameHost.Look());

		DataManager.Instance._coin = 100;
		// 100 gold buys weapon 1, which is then equipped and adds 5 weapon damage.
		GameHost.Run("click UpgradeBuy1", "click UpgradeEquip1", "click UpgradeInfo1");
		Assert.Equal(1, DataManager.Instance.PlayerEquipID);
		Assert.Equal(5f, PassiveManager.Instance._weaponDamage);
		screen = GameHost.Look();
		Assert.Contains("_showInfoName: Hunter gun", screen);
		Assert.Contains("_itemDesc: A gun that lands more critical hits.", screen);
		Assert.False(Shown("UpgradeBuy3"));

		// levels bought in the new shop meanwhile: a reopening shows and charges the saved level's price and state
		DataManager.Instance._coin = 1000;
		// Two attack buys in the new shop raise the saved level from 5 to 7, and defence is then
		// set to its maximum.
		GameHost.Run("click UpgradeClose", "click StatsShopButton", "wait 1", "click StatsAtk/BuyButton", "click StatsAtk/BuyButton", "wait 1");
		DataManager.Instance.PlayerDefLv = 15;
		int coin = DataManager.Instance._coin;
		GameHost.Run("click UpgradeButton", "wait 1");
		// Reopened, the older screen reads the saved levels: level 8 is priced at 100, one attack
		// buy charges exactly that, and the maxed defence shows as done and charges nothing.
		Assert.Contains("_showPrice: 100", GameHost.Look());
		GameHost.Run("click UpgradeAtk/BuyButton", "click UpgradeGrd/BuyButton");
		Assert.Equal(coin - 100, DataManager.Instance._coin);
		Assert.Equal(8, DataManager.Instance.PlayerAtkLv);
		Assert.True(Shown("UpgradeGrd/UpgradeDone"));
		Assert.Equal(15, DataManager.Instance.PlayerDefLv);
	}
}
