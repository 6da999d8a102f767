/*
 * Maps Tutorial XML rows to the settings of one tutorial step: when it may start, which UI it
 * shows, targets or disables, and which tutorial, dialogue and message IDs it refers to.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[XmlRoot("TutorialTable")]
public class TutorialTable : Table<TutorialTableData>
{
    [XmlArray("Tutorials")]
    [XmlArrayItem("Tutorial")]
    public TutorialTableData[] TutorialList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class TutorialTableData : BaseProperty
{
    [XmlAttribute("Scenario")]
    public Int32 Scenario = 0;

    /// <summary>
    /// The bool attributes must hold xs:boolean text such as true, false, 1 or 0; any other text
    /// makes loading fail.
    /// </summary>
    [XmlAttribute("SkipGroup")]
    public bool SkipGroup = false;

    [XmlAttribute("BackPrevStep")]
    public bool BackPrevStep = false;

    [XmlAttribute("StartConditionLevel")]
    public Int32 StartConditionLevel = 0;

    /// <summary>
    /// Enum attributes are read by member name, so the XML must spell a member of
    /// TutorialUI.StartUIEnum exactly; when the attribute is absent, the step keeps kUnknown.
    /// </summary>
    [XmlAttribute("StartConditionUI")]
    public TutorialUI.StartUIEnum StartConditionUI = TutorialUI.StartUIEnum.kUnknown;

    [XmlAttribute("Notice")]
    public string Notice = string.Empty;

    [XmlAttribute("ActionEvent")]
    public TutorialUI.TutorialActionEventEnum ActionEvent = TutorialUI.TutorialActionEventEnum.kNone;

    [XmlAttribute("NeedClearTutorialID")]
    public Int32 NeedClearTutorialID = 0;

    [XmlAttribute("AdventureID")]
    public Int32 AdventureID = 0;

    [XmlAttribute("AdventureStep")]
    public Int32 AdventureStep = 0;

    [XmlAttribute("AppearUI")]
    public string AppearUI = string.Empty;

    [XmlAttribute("TargetUI")]
    public string TargetUI = string.Empty;

    [XmlAttribute("DisableUI")]
    public string DisableUI = string.Empty;

    /// <summary>
    /// A missing ShapeType leaves Circle and a missing ActionEvent leaves kNone, so rows only need
    /// to name a shape or event that differs from these.
    /// </summary>
    [XmlAttribute("ShapeType")]
    public TutorialUI.ShapeEnum ShapeType = TutorialUI.ShapeEnum.Circle;

    [XmlAttribute("DialogueID")]
    public Int32 DialogueID = 0;

    [XmlAttribute("TargetID")]
    public Int32 TargetID = 0;

    [XmlAttribute("TargetCameraMove")]
    public bool TargetCameraMove = false;

    [XmlAttribute("TargetMark")]
    public string TargetMark = string.Empty;

    [XmlAttribute("BlindPanel")]
    public bool BlindPanel = false;

    [XmlAttribute("GamePause")]
    public bool GamePause = false;

    [XmlAttribute("NextTutorialID")]
    public Int32 NextTutorialID = 0;

    [XmlAttribute("RequestMessageID")]
    public Int32 RequestMessageID = 0;

    [XmlAttribute("RootCamera")]
    public string RootCamera = string.Empty;

    [XmlAttribute("HoldDisableUI")]
    public Int32 HoldDisableUI = 0;
}
