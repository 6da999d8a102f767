/*
 * Fills and shows an event banner popup from one EventPlunderScheduleInfoData record: title, open
 * date range, weekdays, daily time window, info text and banner sprite. Awake stores the shared
 * Instance, turns on the inner _uiObj and hides the root, so the popup stays out of view until
 * Show. Dates are parsed from eight-digit year-month-day numbers and times are turned into AM/PM
 * text. The comma-separated weekday list is mapped through WeekString. Hide and OnCloseClick only
 * deactivate the root.
 */
using UnityEngine;
using System;

public class GoblinEventBannerPopup : MonoBehaviour {

	public static GoblinEventBannerPopup Instance;
	
	public GameObject _uiObj;
	
	public UILabel label_title;
	public UILabel label_open_date;
	public UILabel label_open_week;
	public UILabel label_open_time;
	public UILabel label_info;
	public UISprite sprite_bannerImage;

	private bool _isFirstShow = true;
	
	
	void Awake()
	{
		Instance = this;
		_uiObj.SetActive (true);
		gameObject.SetActive (false);
	}
	
	public void Show(EventPlunderScheduleInfoData _data)
	{
		if ( _isFirstShow ){
			_isFirstShow = false;
		}
		
		gameObject.SetActive (true);

		label_title.text = _data.Name;

		//오픈 날짜는 StartDate, EndDate로 처리함. 서버와 얘긴 끝남

		DateTime start_date = DateTime.ParseExact(_data.StartDate.ToString(), "yyyyMMdd", null);
		// StartDate must print as exactly eight digits in yyyyMMdd form, or ParseExact throws a
		// FormatException; the same holds for EndDate below.
		string start = string.Format(InGameMessageTable.GetPropertyFromLanguage("LabelDate"), start_date.Year, start_date.Month, start_date.Day);
		DateTime end_date = DateTime.ParseExact(_data.EndDate.ToString(), "yyyyMMdd", null);
		string end = string.Format(InGameMessageTable.GetPropertyFromLanguage("LabelDate"), end_date.Year, end_date.Month, end_date.Day);

		label_open_date.text = string.Format("{0} {1} ~ {2}", InGameMessageTable.GetPropertyFromLanguage("GoblinEvnetBannerPopup_OpenData"), start, end);
		
		string[] weekType;
		string weekString = string.Empty;
		
		weekType = _data.WeeklyType.Split(',');
		
		// The stored value divided by 100 is read as seconds. For example, 5400000 / 100 = 54000 s
		// = 15:00, which is shown as PM3:0; an hour value of 12 or less keeps the AM prefix.
		TimeSpan time = TimeSpan.FromSeconds(_data.StartTime/100);

		string start_dayTime = string.Empty;

		if (time.Hours > 12)
			start_dayTime = string.Format ("PM{0}:{1}", time.Hours - 12, time.Minutes);
		else
			start_dayTime = string.Format ("AM{0}:{1}", time.Hours, time.Minutes);

		TimeSpan time1 = TimeSpan.FromSeconds(_data.EndTime/100);
		
		string end_dayTime = string.Empty;
		
		if (time1.Hours > 12)
			end_dayTime = string.Format ("PM{0}:{1}", time1.Hours - 12, time1.Minutes);
		else
			end_dayTime = string.Format ("AM{0}:{1}", time1.Hours, time1.Minutes);


		// A first entry of "0" means there is no weekday list, so the week label carries the time
		// window and the time label is cleared.
		if ( !weekType[0].Equals("0") )
		{
			for (int i = 0; i < weekType.Length; i++)
			{
				// Each weekday name is followed by a space, so the string ends with one.
				weekString += WeekString (weekType [i]);
				weekString += " ";
			}
			
			label_open_week.text = string.Format ("{0} {1}", InGameMessageTable.GetPropertyFromLanguage ("GoblinEvnetBannerPopup_OpenWeek"), weekString);
			label_open_time.text =  string.Format ("{0} ~ {1}", start_dayTime, end_dayTime);
		}else{
			label_open_week.text = string.Format ("{0} {1} ~ {2}", InGameMessageTable.GetPropertyFromLanguage ("GoblinEvnetBannerPopup_OpenWeek"), start_dayTime, end_dayTime);
			label_open_time.text =  string.Empty;
		}
		
		label_info.text = string.Format (InGameMessageTable.GetPropertyFromLanguage ("GoblinEvnetBannerPopup_Info"), _data.Name);
		
		sprite_bannerImage.spriteName = _data.EventImage;
	}
	
	/// <summary>
	/// Maps "1" to "7" to the localized Monday to Sunday names; "0" and any other value give an
	/// empty string.
	/// </summary>
	string WeekString(string num)
	{
		string week = string.Empty;
		
		switch (num)
		{
		case "0" : break;
		case "1" : week = InGameMessageTable.GetPropertyFromLanguage ("Monday"); break;
		case "2" : week = InGameMessageTable.GetPropertyFromLanguage ("Tuesday"); break;
		case "3" : week = InGameMessageTable.GetPropertyFromLanguage ("Wednesday"); break;
		case "4" : week = InGameMessageTable.GetPropertyFromLanguage ("Thursday"); break;
		case "5" : week = InGameMessageTable.GetPropertyFromLanguage ("Friday"); break;
		case "6" : week = InGameMessageTable.GetPropertyFromLanguage ("Saturday"); break;
		case "7" : week = InGameMessageTable.GetPropertyFromLanguage ("Sunday"); break;
		}	
		
		return week;
	}
	
	public void Hide()
	{
		this.gameObject.SetActive (false);
	}
	
	public void OnCloseClick()
	{
		Hide ();
	}
}
