/*
 * Maps the EventLinkTable XML into EventLinkTableData rows held in the base table's DataList. Each
 * row pairs an event type and ID with an icon name, an on/off value and a tooltip number. The
 * fields have no initializers, so absent attributes leave null or 0.
 */
using System.Xml.Serialization;
using System.Xml;

using UnityEngine;

//------------------------------------
// EventLink(표 -> 클래스)
//------------------------------------
[XmlRoot("EventLinkTable")]
public class EventLinkTable : Table<EventLinkTableData>
{
    [XmlArray("EventLinks"), XmlArrayItem("EventLink")]
    public EventLinkTableData[] EventLinkList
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

//------------------------------------
// EventLink(표 -> 클래스)
//------------------------------------
public class EventLinkTableData : BaseProperty
{
    [XmlAttribute("Event_Icon")]
    public string Event_Icon;
    [XmlAttribute("Event_Type")]
    public int Event_Type;
    [XmlAttribute("Event_ID")]
    public int Event_ID;
    [XmlAttribute("Event_OnOFF")]
    public int Event_OnOFF;
    [XmlAttribute("Event_Tooltip")]
    public int Event_Tooltip;
}
