/*
 * Describes one tutorial scenario step read from XML. A step has a group, a trigger scene, a shape
 * type, a dialogue, a target UI, a spawned hero with HP, scene and clip names, auto-play,
 * blind-panel and pause flags, UIs to disable, a request message and the next tutorial ID.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class TutorialScenarioTableData : BaseProperty
{
	[XmlAttribute("ScenarioGroup")]
	public int ScenarioGroup = System.Int32.Parse("0");

	[XmlAttribute("ConditionScene")]
	public int ConditionScene = System.Int32.Parse("0");

	[XmlAttribute("ShapeType")]
	public ScenarioShapeType ShapeType;

	[XmlAttribute("DialogueID")]
	public int DialogueID = System.Int32.Parse("0");

	[XmlAttribute("TargetUIName")]
	public string TargetUIName;

	[XmlAttribute("CreateHeroID")]
	public int CreateHeroID = System.Int32.Parse("0");

	[XmlAttribute("HP")]
	public int HP;

	[XmlAttribute("RegisterEventID")]
	public int RegisterEventID = System.Int32.Parse("0");

	[XmlAttribute("SpawnPositionID")]
	public string SpawnPositionID;

	[XmlAttribute("LoadSceneID")]
	public string LoadSceneID;

	[XmlAttribute("ClipName")]
	public string ClipName;

	[XmlAttribute("ScenePlayName")]
	public string ScenePlayName;

	[XmlAttribute("TitleMessage")]
	public string TitleMessage;

	/// <summary>
	/// XmlSerializer reads boolean attributes as XML booleans, so the XML must write true, false, 1
	/// or 0.
	/// </summary>
	[XmlAttribute("AutoPlayType")]
	public bool AutoPlayType = System.Boolean.Parse("FALSE");

	[XmlAttribute("TargetMark")]
	public string TargetMark;

	[XmlAttribute("BlindPanel")]
	public bool BlindPanel = System.Boolean.Parse("FALSE");

	[XmlAttribute("GamePause")]
	public bool GamePause = System.Boolean.Parse("FALSE");

	/// <summary>
	/// XmlSerializer splits a string-array attribute on whitespace. DisableUI="PanelA PanelB"
	/// yields two names, so a single name cannot contain a space.
	/// </summary>
	[XmlAttribute("DisableUI")]
	public string[] DisableUI;

	[XmlAttribute("RequestMessageID")]
	public int RequestMessageID = System.Int32.Parse("0");

	[XmlAttribute("NextTutorialID")]
	public int NextTutorialID = System.Int32.Parse("0");
}
