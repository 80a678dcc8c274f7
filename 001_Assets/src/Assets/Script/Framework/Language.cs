/*
 * Looks up localised strings in a lang dictionary built by Init, which must run before Get. A
 * missing key returns the key itself.
 */
using UnityEngine;
using ConfigData;
using UnityCommon;
public static class Language
{
    private static RawDataDictionary<string, lang> mLang;

    public static void Init()
    {
        mLang = lang.CreateRawDataDictionary(null);
    }
	
	public static string Get(string key)
	{
        lang localization = mLang.Get(key, true);
        if (localization != null)
            return localization.cs_string;
		return key;
	}
}
