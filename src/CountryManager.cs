using UnityEngine;

/// <summary>
/// The player's country, stored in PlayerPrefs under "HKCountry" beside the language choice.
/// </summary>
public class CountryManager
{
	/// <summary>
	/// With nothing stored, the country is picked from the device language and saved, so the pick
	/// happens once; other languages map to the USA.
	/// </summary>
	public static CountryTypeEnum GetCountry()
	{
		int country = PlayerPrefs.GetInt("HKCountry", 0);

		if (country == (int)CountryTypeEnum.kNone)
		{
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Korean:
					country = (int)CountryTypeEnum.kKorea;
					break;
				case SystemLanguage.Chinese:
				case SystemLanguage.ChineseSimplified:
				case SystemLanguage.ChineseTraditional:
					country = (int)CountryTypeEnum.kChina;
					break;
				case SystemLanguage.Japanese:
					country = (int)CountryTypeEnum.kJapan;
					break;
				default:
					country = (int)CountryTypeEnum.kUSA;
					break;
			}
			ChangeCountry(country);
		}
		return (CountryTypeEnum)country;
	}

	public static void ChangeCountry(int country)
	{
		PlayerPrefs.SetInt("HKCountry", country);
		PlayerPrefs.Save();
	}
}
