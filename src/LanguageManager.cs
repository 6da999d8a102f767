/*
 * Keeps the player's language choice in PlayerPrefs under the HKLanguage key and turns it into
 * folder paths and a CDN folder name. Every path getter calls GetLanguage, so the first call may
 * also detect and save a language. A stored value of 0 means detect from the device's system
 * language. ChangeLanguage stores a new value and asks the platform helper to restart the game.
 */
using UnityEngine;

public class LanguageManager
{
	public static LanguageEnum GetLanguage()
	{
		// When no value is stored, 3 is used as is and no detection runs.
		int curLanguage = PlayerPrefs.GetInt("HKLanguage", 3);

		// The detection result is saved below, so later calls skip this branch. All three Chinese
		// variants map to kChinese, and unlisted languages fall back to kEnglish.
		if (curLanguage == 0)
		{
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Korean:
					curLanguage = (int)LanguageEnum.kKorean;
					break;
				case SystemLanguage.English:
					curLanguage = (int)LanguageEnum.kEnglish;
					break;
				case SystemLanguage.Chinese:
				case SystemLanguage.ChineseSimplified:
				case SystemLanguage.ChineseTraditional:
					curLanguage = (int)LanguageEnum.kChinese;
					break;
				case SystemLanguage.Japanese:
					curLanguage = (int)LanguageEnum.kJapanese;
					break;
				default:
					curLanguage = (int)LanguageEnum.kEnglish;
					break;
			}
			PlayerPrefs.SetInt("HKLanguage", curLanguage);
			PlayerPrefs.Save();
		}
		return (LanguageEnum)curLanguage;
	}

	/// <summary>
	/// The int is stored without range checks; passing 0 sends the next GetLanguage call back
	/// through system detection.
	/// </summary>
	public static void ChangeLanguage(int lang)
	{
		PlayerPrefs.SetInt("HKLanguage", lang);
		PlayerPrefs.Save();

		// Without a helper instance no restart happens, though later GetLanguage calls still read
		// the new value.
		if (PlatformHelper.Instance != null)
			PlatformHelper.Instance.ReStartGame();
	}

	public static string GetXmlPath()
	{
		LanguageEnum nowLanguage = GetLanguage();

		switch (nowLanguage)
		{
			case LanguageEnum.kKorean:
				return "Resources/XML/Korean/";
			case LanguageEnum.kEnglish:
				return "Resources/XML/English/";
			case LanguageEnum.kChinese:
				return "Resources/XML/Chinese/";
			case LanguageEnum.kJapanese:
				return "Resources/XML/Japanese/";
			default:
				// A stored value outside the four handled languages yields an empty string here
				// and in the other getters below, so callers must handle an empty result.
				return string.Empty;
		}
	}

	public static string GetXmlInPackagePath()
	{
		LanguageEnum nowLanguage = GetLanguage();

		switch (nowLanguage)
		{
			case LanguageEnum.kKorean:
				return "Resources/XMLInPackage/Korean/";
			case LanguageEnum.kEnglish:
				return "Resources/XMLInPackage/English/";
			case LanguageEnum.kChinese:
				return "Resources/XMLInPackage/Chinese/";
			case LanguageEnum.kJapanese:
				return "Resources/XMLInPackage/Japanese/";
			default:
				return string.Empty;
		}
	}

	public static string GetTextTablePath()
	{
		LanguageEnum nowLanguage = GetLanguage();

		switch (nowLanguage)
		{
			case LanguageEnum.kKorean:
				return "Resources/DataTable/Game/Korean/";
			case LanguageEnum.kEnglish:
				return "Resources/DataTable/Game/English/";
			case LanguageEnum.kChinese:
				return "Resources/DataTable/Game/Chinese/";
			case LanguageEnum.kJapanese:
				return "Resources/DataTable/Game/Japanese/";
			default:
				return string.Empty;
		}
	}

	public static string GetCdnFolder()
	{
		LanguageEnum nowLanguage = GetLanguage();

		switch (nowLanguage)
		{
			case LanguageEnum.kKorean:
				return "korean";
			case LanguageEnum.kEnglish:
				return "english";
			case LanguageEnum.kChinese:
				return "chinese";
			case LanguageEnum.kJapanese:
				return "japanese";
			default:
				return string.Empty;
		}
	}
}
