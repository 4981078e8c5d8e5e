// Names the local text sheet (Resources/DataStorage/LocalText.csv, stored as PZLocalText.pzd) and turns its rows into LocalTextData.
using System.Collections;
using System.Collections.Generic;

public static class LocalTextDataIOManager
{
	// The header cell of the key column; the line holding it is the sheet's header.
	public static string baseLocalTextFirstKey = "key";

	// One sheet carries a column for every language, so every language reads the same sheet.
	public static string GetSheetNameByLanguage()
	{
		return "LocalText";
	}

	public static bool LoadBaseLocalTextFromTable(List<Hashtable> tableList)
	{
		Dictionary<string, Hashtable> table = new Dictionary<string, Hashtable>();
		foreach (Hashtable row in tableList)
			table[(string)row[baseLocalTextFirstKey]] = row;

		LocalTextData._textTable = table;
		return true;
	}
}
