// The local text table: one row per text key, one column per language key (ko_KR, en_US).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class LocalTextData
{
	// Filled by LocalTextDataIOManager.LoadBaseLocalTextFromTable.
	public static Dictionary<string, Hashtable> _textTable = new Dictionary<string, Hashtable>();

	// Korean devices read Korean; every other system language reads English.
	public static LC_LANGUAGE CheckLanguage()
	{
		if (Application.systemLanguage == SystemLanguage.Korean)
			return LC_LANGUAGE.KOREAN;

		return LC_LANGUAGE.ENGLISH;
	}

	// A key the sheet lacks reads as the key itself.
	public static string GetLocalText(string key, string languageKey)
	{
		Hashtable row;
		if (_textTable.TryGetValue(key, out row))
			return (string)row[languageKey];

		return key;
	}
}
