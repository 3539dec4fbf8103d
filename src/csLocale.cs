using UnityEngine;
using System.Globalization;

/// <summary>
/// The language of the texts: csText.get reads getLocale and csOption's LOC_ buttons set it; the
/// default follows the system's culture.
/// </summary>
public class csLocale
{
	// values of getLocale
	public static class Language
	{
		public const int KO = 0, EN = 1, JA = 2, DE = 3, CN = 4, TW = 5, RU = 6;
	}
	public enum LanguageCode { KOREA, USA, JAPAN, GERMANY, CHINA, TAIWAN, RUSSIA };

	// culture of each language, in Language order
	private static string[]	cultures = { "ko-KR", "en-US", "ja-JP", "de-DE", "zh-CN", "zh-TW", "ru-RU" };
	private static int		nLocale = Language.EN;

	public static int getLocale()
	{
		return nLocale;
	}
	public static void setLocale(int nLang)
	{
		nLocale = nLang;
	}
	// the system culture's language; English when none fits
	public static int getDefaultLocale()
	{
		CultureInfo ci = CultureInfo.CurrentUICulture;
		int n = System.Array.IndexOf(cultures, ci.Name);
		if (n < 0)
			n = System.Array.FindIndex(cultures, s => s.StartsWith(ci.TwoLetterISOLanguageName + "-"));
		return n < 0 ? Language.EN : n;
	}
	public static string getCulture()
	{
		return cultures[nLocale];
	}
	public static string getLanguage()
	{
		return cultures[nLocale].Substring(0, 2);
	}
	// the country's name from its two-letter ISO code, the code itself when unknown
	public static string Convert2ISOToLong(string strISO)
	{
		try
		{
			return new RegionInfo(strISO).EnglishName;
		}
		catch
		{
			return strISO;
		}
	}
}
