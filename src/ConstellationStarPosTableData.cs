/*
 * Holds star positions for one constellation row. XmlSerializer hands each Pos_N attribute to its
 * setter, which splits the text on commas and parses the first two parts into the x and y of
 * Posistion[N-1]. The getters always return an empty string, so the parsed values live only in the
 * Posistion array.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ConstellationStarPosTableData : BaseProperty
{
	/// <summary>
	/// The initializer runs before deserialization sets any attribute, so the setters can write
	/// into existing slots. The ten setters fill indexes 0 through 9, and z is never set, so it
	/// stays 0.
	/// </summary>
	public Vector3[] Posistion = new Vector3[12];
	 
	[XmlAttribute("Pos_1")]
	public string Pos_1 
	{
		get {return string.Empty;}
		set 
		{ 
			// The text needs at least two comma-separated parts because val[1] is read. For
			// example, "12.5,-40" gives Posistion[0] = (12.5, -40, 0).
			string [] val = value.ToString().Split(',');
			// TryParse writes 0 into the component when a part is not a number, and it follows the
			// current culture's number format.
			float.TryParse(val[0], out Posistion[0].x);
			float.TryParse(val[1], out Posistion[0].y);						
		}
	}
		
	[XmlAttribute("Pos_2")]
	public string Pos_2 
	{
		get {return string.Empty;}
		set 
		{ 
			string [] val = value.ToString().Split(',');
			float.TryParse(val[0], out Posistion[1].x);
			float.TryParse(val[1], out Posistion[1].y);						
		}
	}
		
	[XmlAttribute("Pos_3")]
	public string Pos_3 
	{
		get {return string.Empty;}
		set 
		{ 
			string [] val = value.ToString().Split(',');
			float.TryParse(val[0], out Posistion[2].x);
			float.TryParse(val[1], out Posistion[2].y);						
		}
	}
		
	[XmlAttribute("Pos_4")]
	public string Pos_4 
	{
		get {return string.Empty;}
		set 
		{ 
			string [] val = value.ToString().Split(',');
			float.TryParse(val[0], out Posistion[3].x);
			float.TryParse(val[1], out Posistion[3].y);						
		}
	}
		
	[XmlAttribute("Pos_5")]
	public string Pos_5 
	{
		get {return string.Empty;}
		set 
		{ 
			string [] val = value.ToString().Split(',');
			float.TryParse(val[0], out Posistion[4].x);
			float.TryParse(val[1], out Posistion[4].y);						
		}
	}
		
	[XmlAttribute("Pos_6")]
	public string Pos_6 
	{
		get {return string.Empty;}
		set 
		{ 
			string [] val = value.ToString().Split(',');
			float.TryParse(val[0], out Posistion[5].x);
			float.TryParse(val[1], out Posistion[5].y);						
		}
	}
		
	[XmlAttribute("Pos_7")]
	public string Pos_7 
	{
		get {return string.Empty;}
		set 
		{ 
			string [] val = value.ToString().Split(',');
			float.TryParse(val[0], out Posistion[6].x);
			float.TryParse(val[1], out Posistion[6].y);						
		}
	}
		
	[XmlAttribute("Pos_8")]
	public string Pos_8 
	{
		get {return string.Empty;}
		set 
		{ 
			string [] val = value.ToString().Split(',');
			float.TryParse(val[0], out Posistion[7].x);
			float.TryParse(val[1], out Posistion[7].y);						
		}
	}
		
	[XmlAttribute("Pos_9")]
	public string Pos_9 
	{
		get {return string.Empty;}
		set 
		{ 
			string [] val = value.ToString().Split(',');
			float.TryParse(val[0], out Posistion[8].x);
			float.TryParse(val[1], out Posistion[8].y);						
		}
	}
		
	[XmlAttribute("Pos_10")]
	public string Pos_10 
	{
		get {return string.Empty;}
		set 
		{ 
			string [] val = value.ToString().Split(',');
			float.TryParse(val[0], out Posistion[9].x);
			float.TryParse(val[1], out Posistion[9].y);						
		}
	}
}
