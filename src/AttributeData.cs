/*
 * Holds five integer attribute values loaded from XML. Each public field carries its XML attribute
 * name. A same-named property reads and writes that field, so code and the serializer share one
 * value.
 */
using System.Xml.Serialization;

public class AttributeData : BaseProperty
{
	public int AttackAttribute
	{
		get { return _attackAttribute; }
		set { _attackAttribute = value; }
	}
	public int Nothing
	{
		get { return _nothing; }
		set { _nothing = value; }
	}
	public int Hero
	{
		get { return _hero; }
		set { _hero = value; }
	}
	public int Pet
	{
		get { return _pet; }
		set { _pet = value; }
	}
	public int Tower
	{
		get { return _tower; }
		set { _tower = value; }
	}

	[XmlAttributeAttribute("AttackAttribute")]
	public int _attackAttribute;
	[XmlAttributeAttribute("Nothing")]
	public int _nothing;
	[XmlAttributeAttribute("Hero")]
	public int _hero;
	[XmlAttributeAttribute("Pet")]
	public int _pet;
	[XmlAttributeAttribute("Tower")]
	public int _tower;
}
