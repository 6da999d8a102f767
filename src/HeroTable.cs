/*
 * Defines the XML-loaded hero table and the per-hero row type. Plain attributes bind to public
 * fields. Other values pass through properties that reshape them on load: speeds and distances are
 * divided by 100, attack ids are collected into a list, and skill ids go into a fixed four-slot
 * array. Read-only properties derive display data from InGameMessageTable, GlobalTableData rows,
 * HeroGradeColor and the full HeroTableData list, so their results depend on those tables being
 * loaded.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot( "HeroTable" )]
public class HeroTable : Table< HeroTableData >
{
	/// <summary>
	/// Rows come from a Heroes element containing one Hero element each, and are passed straight to
	/// the inherited DataList.
	/// </summary>
	[XmlArray("Heroes")]
	[XmlArrayItem("Hero")]
	public HeroTableData[] HeroList
	{
		get
		{
			return DataList;
		}
		set
		{
			DataList = value;
		}
	}
}

public class HeroTableData : BaseProperty
{
	// Var : Main
	[XmlAttribute("DataCode")]
	public string DataCode;

	// Name : HeroTable.csv - Name
	[XmlIgnore]
	public new string Name
	{
		get
		{
			SystemLanguage language = Application.systemLanguage;

			string _result = name;

			// The prefix comes from HeroGradeColor for this row's Grade, and "[-]" is appended
			// after the name, so callers get display markup rather than the bare name.
			_result = string.Format("{0}{1}[-]", HeroGradeColor.GetHeroGradeColor(Grade), _result);

			return _result;
		}

		set
		{
			name = value;
		}
	}

	// HeroType : HeroTable.csv - HeroType
	[XmlAttribute("HeroType")]
	public int	HeroType;

	// HeroKind : HeroTable.csv - HeroKind
	[XmlAttribute("HeroKind")]
	public int	HeroKind;
	
	// Var : Element
	[XmlAttribute("HeroGroup")]
	public int HeroGroup;
	
	// Var : Rank
	[XmlAttribute("Grade")]
	public int Grade;

	public enum HeroGeadeEnum
	{
		kenumGrade6 = 6,
	}

	[XmlIgnore]
	float fRunSpeed;

	[XmlAttribute("RunSpeed")]
	public float RunSpeed
	{
		get { return fRunSpeed; }
		// The XML value is divided by 100 on load, e.g. RunSpeed="350" is stored as 3.5; the
		// getter returns the divided value.
		set { fRunSpeed = value / 100f; }
	}

	[XmlIgnore]
	float fDashDistance;

	[XmlAttribute("DashDistance")]
	public float DashDistance
	{
		get { return fDashDistance; }
		set { fDashDistance = value / 100f; }
	}

	[XmlIgnore]
	float fDashSpeed;

	[XmlAttribute("DashSpeed")]
	public float DashSpeed
	{
		get { return fDashSpeed; }
		set { fDashSpeed = value / 100f; }  
	}


	[XmlAttribute("Attack")]
	public int	Attack;
	
	[XmlAttribute("Defence")]
	public int	Defence;
	
	[XmlAttribute("HP")]
	public int	HP;
	
	[XmlAttribute("EnchantRate")]
	public int EnchantRate;
	
	[XmlAttribute("BaseAttackRate")]
	public int BaseAttackRate;
	
	/// <summary>
	/// Both BaseAttackID setters append here, so indexes 0 and 1 follow the order in which the
	/// setters run, not which attribute was set; if only BaseAttackID_2 is present, its value lands
	/// at index 0.
	/// </summary>
	public List< int > BaseAttackID = new List< int >();
	[XmlAttribute("BaseAttackID_1")]
	public int BaseAttackID_1
	{
		get
		{
			// Returns 0 instead of throwing when the list holds no entries yet.
			if( BaseAttackID.Count > 0 ) return BaseAttackID[0];
			else return 0;
		}
		set
		{
			BaseAttackID.Add( value );
		}
	}	

	[XmlAttribute("BaseAttackID_2")]
	public int BaseAttackID_2
	{
		get
		{
			// Reads the second entry, or 0 while fewer than two ids have been added.
			if( BaseAttackID.Count > 1 ) return BaseAttackID[1];
			else return 0;
		}
		set
		{
			BaseAttackID.Add( value );
		}
	}
	
	[XmlAttribute("Constellation")] 
	public int Constellation;
	[XmlIgnore]
	public ConstellationType ConstelltationType
	{
		get
		{
			// Plain cast of the stored number; values outside the enum's members still cast
			// without error.
			return( ConstellationType )Constellation;
		}

	}


	public string ConstellationName
	{
		get
		{
			// Builds a key from "Constellation_" and the enum member name, then returns the
			// localized text for that key.
			return InGameMessageTable.GetPropertyFromLanguage( string.Format( "{0}{1}", "Constellation_", ConstelltationType.ToString() ) );
		}
	}

	public string ConstellationImg
	{
		get
		{
			// Maps Constellation 1 to 12 to image names whose numeric prefixes start at Aries, so
			// 1 gives "11_Aquarius" and 3 gives "01_Aries"; any other value returns a single space
			// rather than an empty string.
			switch (Constellation)
			{
			case 1:
				return "11_Aquarius";
			case 2:
				return "12_Pisces";
			case 3:
				return "01_Aries";
			case 4:
				return "02_Taurus";
			case 5:
				return "03_Gemini";
			case 6:
				return "04_Cancer";
			case 7:
				return "05_Leo";
			case 8:
				return "06_Virgo";
			case 9:
				return "07_Libra";
			case 10:
				return "08_Scorpio";
			case 11:
				return "09_Sagittarius";
			case 12:
				return "10_Capricorn";
			default:
				return " ";
			}
		}
	}
	
	public string ConstellationSymbolImg
	{
		get
		{
			// Uses the same numbering as ConstellationImg with "_symbol_" names, e.g. 1 gives
			// "11_symbol_Aquarius"; unknown values return a single space.
			switch (Constellation)
			{
			case 1:
				return "11_symbol_Aquarius";
			case 2:
				return "12_symbol_Pisces";
			case 3:
				return "01_symbol_Aries";
			case 4:
				return "02_symbol_Taurus";
			case 5:
				return "03_symbol_Gemini";
			case 6:
				return "04_symbol_Cancer";
			case 7:
				return "05_symbol_Leo";
			case 8:
				return "06_symbol_Virgo";
			case 9:
				return "07_symbol_Libra";
			case 10:
				return "08_symbol_Scorpio";
			case 11:
				return "09_symbol_Sagittarius";
			case 12:
				return "10_symbol_Capricorn";
			default:
				return " ";
			}
		}
	}
	
	// Heroskill
	public int[] SkillID = new int[ 4 ];
	
	/// <summary>
	/// Each SkillID_n property reads or writes slot n-1 of the four-element SkillID array, so a
	/// missing attribute leaves that slot at 0.
	/// </summary>
	[XmlAttribute("SkillID_1")]
	public int	SkillID_1
	{
		get
		{
			return SkillID[0];
		}
		set
		{
			SkillID[0] = value;
		}
	}	

	[XmlAttribute("SkillID_2")]
	public int SkillID_2
	{
		get
		{
			return SkillID[1];
		}
		set
		{
			SkillID[1] = value;
		}
	}
	
	[XmlAttribute("SkillID_3")]
	public int	SkillID_3
	{
		get
		{
			return SkillID[2];
		}
		set
		{
			SkillID[2] = value;
		}
	}
	
	[XmlAttribute("SkillID_4")]
	public int	SkillID_4
	{
		get
		{
			return SkillID[3];
		}
		set
		{
			SkillID[3] = value;
		}
	}	
	
	[XmlAttribute("PassiveSkillID")] 
	public int PassiveSkillID;
	
	[XmlAttribute( "SkillCount" )]
	public int SkillCount;
	
	[XmlAttribute("LeaderSkillID")] 
	public int LeaderSkillID;
		
	[XmlAttribute( "SkillGCooltime" ) ]
	public int	SkillGCooltime;
	
	[XmlAttribute( "RandomDamageRate" ) ]
	public int	RandomDamageRate;
	
	[XmlAttribute( "CriticalRate" ) ]
	public int CriticalRate;
	
	[XmlAttribute( "CriticalDamage" ) ]
	public int CriticalDamage;
	
	
	
	// Var : HeroBattle

	[XmlAttribute("HPRecover")]
	public int	HPRecover;
	
	[XmlAttribute("RecoverTime")]
	public int	RecoverTime;
	
	[XmlAttribute("ChangeCoolTime")]
	public int	ChangeCoolTime;
	
	// Var : LevelUp
	[XmlAttribute("MaxUpgrade")]
	public int	MaxUpgrade;
	
	[XmlAttribute("EvolutionID")]
	public int	EvolutionID;
	
	// Var : Sell
	[XmlAttribute("SellItem")]
	public int	SellItem;
	
	[XmlAttribute("SellItemCount")]
	public int	SellItemCount;
	
	// Var : Fx
	[XmlAttribute("FxScale")]
	public int	FxScale;
	
	// Var : Collider
	[XmlAttribute("IsCollision")]
	public int	IsCollision;
	
	[XmlAttribute("ColliderSize")]
	public int	ColliderSize;
	
	[XmlAttribute("IconID")]
	public string	IconID;
	
	[XmlAttribute("Tooltip")]
	public string Tooltip;
	
	[XmlAttribute("DamageSound")]
	public string DamageSound;
	
	[XmlAttribute("GetWay")]
	public CommonInfoUI.GetWayEnum GetWay;
	
	[XmlAttribute("Title")]
	public string Title;
	
	[XmlIgnore]
	public float fSightDistance;
	[XmlAttribute("SightDistance")]
	public float SightDistance
	{
		get
		{
			return fSightDistance;
		}
		set
		{
			// Scaled like RunSpeed: the XML value is divided by 100, e.g. 800 becomes 8.0.
			fSightDistance = value / 100f;
		}
	}

	[XmlAttribute("Costume_1")]
	public int	Costume_1;
	
	[XmlAttribute("Costume_2")]
	public int Costume_2;
	
	[XmlAttribute("Costume_3")]
	public int Costume_3;
	
	[XmlAttribute("Costume_4")]
	public int Costume_4;
	
	[XmlAttribute("Costume_5")]
	public int Costume_5;
	
	[XmlAttribute("Costume_6")]
	public int Costume_6;
	
	[XmlAttribute("Costume_7")]
	public int Costume_7;
	
	[XmlAttribute("AttackFactor_1")]
	public int	AttackFactor_1;
	
	[XmlAttribute("AttackFactor_2")]
	public int	AttackFactor_2;
	
	[XmlAttribute("DefenceFactor_1")]
	public int	DefenceFactor_1;
	
	[XmlAttribute("DefenceFactor_2")]
	public int	DefenceFactor_2;
	
	[XmlAttribute("HPFactor_1")]
	public int	HPFactor_1;
	
	[XmlAttribute("HPFactor_2")]
	public int	HPFactor_2;

	[XmlAttribute("UIScale")]
	public int UIScale;

	[XmlIgnore]
	public string HeroTypeToString
	{
		get
		{
			string _result = string.Empty;

			// Each HeroSlot.HeroType value selects a message key for InGameMessageTable;
			// AlmightyType and MaterialType use keys that differ from their enum names.
			switch( HeroType )
			{
			case (int)HeroSlot.HeroType.AttackType: _result = InGameMessageTable.GetPropertyFromLanguage( "AttackType" );	break;
			case (int)HeroSlot.HeroType.DefenseType: _result = InGameMessageTable.GetPropertyFromLanguage( "DefenseType" ); break;
			case (int)HeroSlot.HeroType.SupportType: _result = InGameMessageTable.GetPropertyFromLanguage( "SupportType" ); break;
			case (int)HeroSlot.HeroType.AlmightyType: _result = InGameMessageTable.GetPropertyFromLanguage( "HeroManageUI_msgTypeAllAround" ); break;
			case (int)HeroSlot.HeroType.MaterialType: _result = InGameMessageTable.GetPropertyFromLanguage( "HeroType_Material" ); break;
			// Unknown types return an empty string and write a Debug.Log line instead of throwing.
			default: _result = string.Empty; Debug.Log( string.Format( "There is No Herotype of [{0}]", HeroType ) ); break;
			}

			return _result;
		}
	}

	// Var : Material
	[XmlAttribute("MaterialType")]
	public int	MaterialType;
	
	[XmlAttribute("GrowCheck")]
	public int GrowCheck;
	
	[XmlAttribute("EnchantCheck")]
	public int	EnchantCheck;
	
	[XmlAttribute("ComposeCheck")]
	public int	ComposeCheck;
	
	[XmlAttribute("EvolutionCheck")]
	public int	EvolutionCheck;
	
	[XmlAttribute("TranscendCheck")]
	public int	TranscendCheck;
	
	[XmlAttribute("AwakenCheck")]
	public int	AwakenCheck;
	
	[XmlAttribute("AttributeID")]
	public int	AttributeID;
	
	[XmlIgnore]
	public string  HeroTypeToIconID
	{
		get
		{
			string _result = string.Empty;
			
			switch( HeroType )
			{
			// Each case reads the StringNote of a GlobalTableData row keyed by hero class; if that
			// row is missing, the result stays empty.
			case (int)HeroSlot.HeroType.AttackType: 
				GlobalTableData _iconAttack;
				_iconAttack = Table<GlobalTableData>.GetProperty("HeroClassType_Attack_Icon");
			
				if(_iconAttack != null)
				{
					_result = _iconAttack.StringNote;
				}
				break;
			case (int)HeroSlot.HeroType.DefenseType: 
				GlobalTableData _iconDefense;
				_iconDefense = Table<GlobalTableData>.GetProperty("HeroClassType_Defense_Icon");
				
				if(_iconDefense != null)
				{
					_result = _iconDefense.StringNote;
				}
				break;
			case (int)HeroSlot.HeroType.SupportType:
				GlobalTableData _iconSupport;
				_iconSupport = Table<GlobalTableData>.GetProperty("HeroClassType_Support_Icon");
				
				if(_iconSupport != null)
				{
					_result = _iconSupport.StringNote;
				} break;
			case (int)HeroSlot.HeroType.AlmightyType: 
				GlobalTableData _iconAlmighty;
				_iconAlmighty = Table<GlobalTableData>.GetProperty("HeroClassType_Almighty_Icon");
				
				if(_iconAlmighty != null)
				{
					_result = _iconAlmighty.StringNote;
				}break;
			case (int)HeroSlot.HeroType.MaterialType: 
				GlobalTableData _iconMaterial;
				_iconMaterial = Table<GlobalTableData>.GetProperty("HeroClassType_Material_Icon");
				
				if(_iconMaterial != null)
				{
					_result = _iconMaterial.StringNote;
				} break;
			default: _result = string.Empty; Debug.Log( string.Format( "There is No Herotype of [{0}]", HeroType ) ); break;
			}
			
			return _result;
		}
	}

	[XmlIgnore]
	int _maxGrade = 0;
	public int MaxGrade
	{
		get
		{
			// Zero means not yet computed, so the first read scans the table and caches the
			// result; if every matching grade is 0 or less, the scan repeats on each read.
			if( _maxGrade == 0 )
			{
				// Collects every hero with the same HeroKind, including this row when it is in
				// DataList; e.g. grades 3, 4 and 6 for one kind give MaxGrade 6.
				var data = System.Array.FindAll(Table<HeroTableData>.DataList, val => val.HeroKind.Equals(HeroKind));
				if (data != null && data.Length > 0)
				{
					for (int i = 0; i < data.Length; ++i)
					{
						if (_maxGrade < data[i].Grade)
						{
							_maxGrade = data[i].Grade;
						}
					}
				}
			}

			return _maxGrade;
		}
	}
}
