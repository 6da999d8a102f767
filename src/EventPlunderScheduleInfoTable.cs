/*
 * Binds the EventPlunderScheduleInfoTable XML root to the generic table, routing each
 * EventPlunderScheduleInfo element into the base DataList.
 */
using System.Xml.Serialization;
using UnityEngine;

//------------------------------------
// EventPlunderScheduleInfo(표 -> 클래스)
//------------------------------------
[XmlRoot("EventPlunderScheduleInfoTable")]
public class EventPlunderScheduleInfoTable : Table<EventPlunderScheduleInfoData>
{
    /// <summary>
    /// Getter and setter only forward DataList, so the serializer and the base table share one
    /// array.
    /// </summary>
    [XmlArray("EventPlunderScheduleInfos"), XmlArrayItem("EventPlunderScheduleInfo")]
    public EventPlunderScheduleInfoData[] EventPlunderScheduleInfoList
    {
        get
        {
            return DataList;
        }
        set
        {
            DataList = value;
        }
    }
}
