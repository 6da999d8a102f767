/*
 * Maps an XML table of guild messages onto rows that each hold one message string, which defaults
 * to empty when the attribute is absent.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("GuildMessageTable")]
public class GuildMessageTable : Table<GuildMessageTableData> 
{
    [XmlArrayAttribute("GuildMessages")]
    [XmlArrayItemAttribute("GuildMessage")]
    public GuildMessageTableData[] GuildMessageList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class GuildMessageTableData : BaseProperty
{
    [XmlAttribute("Message")] public string Message = string.Empty;
}
