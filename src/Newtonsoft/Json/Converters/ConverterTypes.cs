/*
 * Internal XML declaration and element shapes built on IXmlNode for the converters, plus the
 * date-time serialization modes.
 */
namespace Newtonsoft.Json.Converters
{
	internal interface IXmlDeclaration : IXmlNode
	{
		string Version { get; }
		string Encoding { get; set; }
		string Standalone { get; set; }
	}

	internal interface IXmlElement : IXmlNode
	{
		void SetAttributeNode(IXmlNode attribute);
		string GetPrefixOfNamespace(string namespaceURI);
	}

	public enum JsonDateTimeSerializationMode
	{
		Local = 0,
		Utc = 1,
		Unspecified = 2,
		RoundtripKind = 3,
	}
}
