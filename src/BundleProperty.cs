using System.Xml.Serialization;

/// <summary>
/// One row of the bundle table: a pack's file name on the CDN, its version and the resource
/// path whose assets it holds. Row 0 is the header row (see ResourceManager).
/// </summary>
public class BundleProperty : BaseProperty
{
	[XmlAttribute("BundleFileName")]
	public string BundleFileName = string.Empty;

	[XmlAttribute("Version")]
	public int _version;

	[XmlAttribute("ResourcePath")]
	public string _resourcePath = string.Empty;

	public int Version
	{
		get { return _version; }
	}

	public string ResourcePath
	{
		get { return _resourcePath; }
	}
}
