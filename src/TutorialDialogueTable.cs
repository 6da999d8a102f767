/*
 * Maps TutorialDialogue XML rows to a step, an NPC image and name, a notice, and up to five text
 * lines gathered into the Text array.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[XmlRoot("TutorialDialogueTable")]
public class TutorialDialogueTable : Table<TutorialDialogueTableData>
{
    [XmlArray("TutorialDialogues")]
    [XmlArrayItem("TutorialDialogue")]
    public TutorialDialogueTableData[] TutorialDialogueList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class TutorialDialogueTableData : BaseProperty
{
    [XmlAttribute("Step")]
    public Int32 Step = 0;

    [XmlAttribute("Notice")]
    public string Notice = string.Empty;

    [XmlAttribute("NpcImage")]
    public string NpcImage = string.Empty;

    [XmlAttribute("NpcName")]
    public string NpcName = string.Empty;

    /// <summary>
    /// Text_1 to Text_5 fill indices 0 to 4 as the serializer runs the setters. Unlike the other
    /// string fields, which start empty, a missing text attribute leaves its entry null, so callers
    /// must check each entry before use.
    /// </summary>
    [XmlIgnore]
    public string[] Text = new string[5];
    [XmlAttribute("Text_1")]
    public string Text_1
    {
        get { return Text[0]; }
        set { Text[0] = value; }
    }

    [XmlAttribute("Text_2")]
    public string Text_2
    {
        get { return Text[1]; }
        set { Text[1] = value; }
    }

    [XmlAttribute("Text_3")]
    public string Text_3
    {
        get { return Text[2]; }
        set { Text[2] = value; }
    }

    [XmlAttribute("Text_4")]
    public string Text_4
    {
        get { return Text[3]; }
        set { Text[3] = value; }
    }

    [XmlAttribute("Text_5")]
    public string Text_5
    {
        get { return Text[4]; }
        set { Text[4] = value; }
    }
}
