/*
 * Loads dialogue rows from XML. Besides image names, sizes and display conditions, each row
 * carries up to five lines of text, which the Text_1 through Text_5 attributes route into a single
 * Text array.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("DialogueTable")]
public class DialogueTable : Table<DialogueTableData>
{
	[XmlArray("Dialogues"), XmlArrayItem("Dialogue")]
	public DialogueTableData[] DialogueList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class DialogueTableData : BaseProperty
{
    [XmlAttribute("LeftImage")]
    public string LeftImage;

    [XmlAttribute("RightImage")]
    public string RightImage;

    [XmlAttribute("LeftWidth")]
    public int LeftWidth;

    [XmlAttribute("LeftHeight")]
    public int LeftHeight;

    [XmlAttribute("RightWidth")]
    public int RightWidth;

    [XmlAttribute("RightHeight")]
    public int RightHeight;

    /// <summary>
    /// XmlSerializer parses this from the enum member name written in the attribute.
    /// </summary>
    [XmlAttribute("LeftCondition")]
    public DialogueImageConditionType LeftCondition;

    [XmlAttribute("RightCondition")]
    public DialogueImageConditionType RightCondition;

    [XmlAttribute("Step")]
    public int Step;

    /// <summary>
    /// The initializer creates this array before the serializer calls the Text_N setters, and an
    /// absent attribute leaves its slot null. The index is the attribute number minus one, so
    /// Text_3 lands in Text[2].
    /// </summary>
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
