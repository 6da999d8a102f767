using System.Xml.Serialization;

/// <summary>
/// Effect rows come from EffectInfos/EffectInfo elements; a row's ID is the EffectID value.
/// </summary>
[XmlRoot("EffectInfoTable")]
public class EffectInfoTable : Table<EffectInfo>
{
	[XmlArray("EffectInfos")]
	[XmlArrayItem("EffectInfo")]
	public EffectInfo[] EffectInfoList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	/// <summary>
	/// Returns null when the effect has no row.
	/// </summary>
	public static EffectInfo GetPropertyFromEffectID(EffectID effectID)
	{
		return GetProperty((int)effectID);
	}
}

/// <summary>
/// The prefab of one effect, the sound played with it, and the bone it is placed on; attach
/// parents it under that bone instead of only placing it there.
/// </summary>
public class EffectInfo : BaseProperty
{
	[XmlAttribute("PrefabPath")]
	public string PrefabPath = string.Empty;

	[XmlAttribute("EffectSound")]
	public string EffectSound = string.Empty;

	[XmlAttribute("Bone")]
	public string Bone = string.Empty;

	[XmlAttribute("Attach")]
	public bool attach;
}
