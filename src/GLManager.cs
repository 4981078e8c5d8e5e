// The player's four save tables, kept as CSV files PZPlayerBasic/PZPlayerCostume/PZPlayerWeapon/PZPlayerAchieve.pzd in the save folder.
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

public static class GLManager
{
	// Slots reserved for weapons, costumes and achievements; the tables may hold fewer entries.
	const int ITEM_SLOT_COUNT = 50;
	const int COSTUME_SLOT_COUNT = 50;
	const int ACHIEVE_SLOT_COUNT = 100;
	// Achievement progress rows come first; achievement ID n is kept in row ACHIEVE_SUCCESS_ROW + n.
	public const int ACHIEVE_SUCCESS_ROW = 21;

	const string SAVE_BASIC = "PlayerBasic";
	const string SAVE_COSTUME = "PlayerCostume";
	const string SAVE_WEAPON = "PlayerWeapon";
	const string SAVE_ACHIEVE = "PlayerAchieve";

	static readonly List<string> _columns = new List<string> { "saveKey", "saveValue", "saveState" };

	public static List<Hashtable> saveDataTableList { get; set; }
	public static List<Hashtable> costumeDataTableList { get; set; }
	public static List<Hashtable> itemDataTableList { get; set; }
	public static List<Hashtable> achievemantTableList { get; set; }

	// Builds every table with the values a new player starts with: the first weapon and costume owned, the rest "Off".
	public static void InitializeSaveKeyList()
	{
		saveDataTableList = new List<Hashtable>();
		for (int i = 0; i < (int)E.NORMSAVE._END; i++)
		{
			E.NORMSAVE slot = (E.NORMSAVE)i;
			bool isVolume = slot == E.NORMSAVE.BGM || slot == E.NORMSAVE.SFX;
			saveDataTableList.Add(NewRow(slot.ToString(), isVolume ? "1" : "0", "Off"));
		}

		costumeDataTableList = new List<Hashtable>();
		costumeDataTableList.Add(NewRow(E.COSTUMESAVE.ASHEN.ToString(), "0", "Off"));
		costumeDataTableList.Add(NewRow(E.COSTUMESAVE.CURCOSTUMEID.ToString(), "0", "Off"));
		for (int i = 0; i < COSTUME_SLOT_COUNT; i++)
			costumeDataTableList.Add(NewRow("COSTUME" + i, i == 0 ? "On" : "Off", "Off"));

		itemDataTableList = new List<Hashtable>();
		for (int i = 0; i < ITEM_SLOT_COUNT; i++)
			itemDataTableList.Add(NewRow("WEAPON" + i, i == 0 ? "On" : "Off", "Off"));

		achievemantTableList = new List<Hashtable>();
		for (int i = 0; i < ACHIEVE_SUCCESS_ROW; i++)
			achievemantTableList.Add(NewRow("PROGRESS" + i, "0", "Off"));
		for (int i = 0; i < ACHIEVE_SLOT_COUNT; i++)
			achievemantTableList.Add(NewRow("ACHIEVE" + i, "Off", "Off"));
	}

	// Puts the saved values over the defaults, row by row under each row's saveKey.
	public static void LoadAllData()
	{
		LoadTable(SAVE_BASIC, saveDataTableList);
		LoadTable(SAVE_COSTUME, costumeDataTableList);
		LoadTable(SAVE_WEAPON, itemDataTableList);
		LoadTable(SAVE_ACHIEVE, achievemantTableList);
	}

	public static void SaveData()
	{
		SaveTable(SAVE_BASIC, saveDataTableList);
	}

	public static void SaveCostumeData()
	{
		SaveTable(SAVE_COSTUME, costumeDataTableList);
	}

	public static void SaveItemData()
	{
		SaveTable(SAVE_WEAPON, itemDataTableList);
	}

	public static void SaveAchieveData()
	{
		SaveTable(SAVE_ACHIEVE, achievemantTableList);
	}

	static Hashtable NewRow(string key, string value, string state)
	{
		Hashtable row = new Hashtable();
		row["saveKey"] = key;
		row["saveValue"] = value;
		row["saveState"] = state;
		return row;
	}

	static void LoadTable(string name, List<Hashtable> table)
	{
		List<Hashtable> savedList;
		if (!LCStringParser.ParseCSVToTableList(DataIOManager.LoadCSVFromStorage(name), out savedList))
			return;

		Dictionary<string, Hashtable> rowByKey = new Dictionary<string, Hashtable>();
		foreach (Hashtable row in table)
			rowByKey[(string)row["saveKey"]] = row;

		foreach (Hashtable saved in savedList)
		{
			Hashtable row;
			if (rowByKey.TryGetValue((string)saved["saveKey"], out row))
			{
				row["saveValue"] = saved["saveValue"];
				row["saveState"] = saved["saveState"];
			}
		}
	}

	static void SaveTable(string name, List<Hashtable> table)
	{
		string csv;
		if (LCStringParser.ParseTableListToCSV(table, out csv, _columns))
			DataIOManager.SaveCSVToStorage(name, csv);
	}
}
