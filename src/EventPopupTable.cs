/*
 * Maps an XML table of event and notice popups onto rows that say who sees each popup, where it
 * sits, how long the event runs, which banner image it shows and in what order it appears. Each
 * row also carries up to six store buttons.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("EventPopupTable")]
public class EventPopupTable : Table<EventPopupTableData> 
{
    [XmlArrayAttribute("EventPopups")]
    [XmlArrayItemAttribute("EventPopup")]
    public EventPopupTableData[] EventPopupList
    {
        // Both accessors use the DataList storage inherited from Table, so the rows read from XML
        // become the table's data.
        get { return DataList; }
        set { DataList = value; }
    }
}

public class EventPopupTableData : BaseProperty
{
	[XmlAttribute("EventPopupCheck")] public int EventPopupCheck;   // 이벤트 팝업 인가?
	[XmlAttribute("PopupOpenType")]	  public int PopupOpenType;		// 회원 or 비회원
	[XmlAttribute("PopupOpenNote")]	  public int PopupOpenNote;		// 재접속 팝업 노출
	[XmlAttribute("EventPopupType")]  public int EventPopupType;	// 공지팝업 or 이벤트 팝업
	[XmlAttribute("Position")]		  public int Position;			// 포지션
	[XmlAttribute("EventMunth")]	  public int EventMunth;		// 업데이트 시점에 몇개월 이벤트인가
	/// <summary>
	/// Store ids and button types pair up by suffix, slots 1 to 6; TotalButtonCount tells how many
	/// of these slots the popup uses.
	/// </summary>
	[XmlAttribute("EventStoreID_1")]  public int EventStoreID_1;	// 이벤트 상점 id
	[XmlAttribute("ButtonType_1")]	  public int ButtonType_1;		// 버튼 타입 1
	[XmlAttribute("EventStoreID_2")]  public int EventStoreID_2;
	[XmlAttribute("ButtonType_2")]	  public int ButtonType_2;
	[XmlAttribute("EventStoreID_3")]  public int EventStoreID_3;
	[XmlAttribute("ButtonType_3")]	  public int ButtonType_3;
	[XmlAttribute("EventStoreID_4")]  public int EventStoreID_4;
	[XmlAttribute("ButtonType_4")]	  public int ButtonType_4;
	[XmlAttribute("EventStoreID_5")]  public int EventStoreID_5;
	[XmlAttribute("ButtonType_5")]	  public int ButtonType_5;
	[XmlAttribute("EventStoreID_6")]  public int EventStoreID_6;
	[XmlAttribute("ButtonType_6")]	  public int ButtonType_6;
	[XmlAttribute("EventImage")]	  public string EventImage;		// 배너 이미지
	[XmlAttribute("TotalButtonCount")]public int TotalButtonCount;	// 이벤트 상점 버튼 총갯수
	[XmlAttribute("AppearOrder")]	  public int AppearOrder;		// 출력 순서
}
