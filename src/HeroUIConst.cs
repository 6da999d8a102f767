/// <summary>
/// States, content types and card states shared by the hero screens.
/// </summary>
public class HeroUIConst
{
	/// <summary>
	/// Hero screen states. HeroUIManager parses "k" plus each state name, so every name in its list
	/// has a member here; Unknown is the default value.
	/// </summary>
	public enum StateType
	{
		Unknown = 0,

		kStateBegin,
		kStateInfo,
		kStateEquip,
		kStateMix,
		kStateUP,
		kStateRandomLv,
		kStateTeam,
		kStateAdv,
		kStatePvpTeam,
		kStatePvpArena,
		kStateTownBattle,
		kShareList,
		kStateEvolution,
		kStateTransLevel,
		kStateGuildBattle,

		kList,
		kTeam,
	}

	/// <summary>
	/// Look of a HeroUISlotHero card.
	/// </summary>
	public enum StateTypeCard
	{
		kNormal = 0,
		kSelect,
		kActive,
		kNoTeamCard,

		kGuildMakeNone,
		kGuildMakeNormal,
		kGuildMakeSelect,
		kGuildMakeDispatch,

		kGuildSupportNormal,
		kGuildSupportDispatch,
	}

	public enum StateTypeTeam
	{
		kNormal = 0,
	}

	/// <summary>
	/// What the hero screen was opened for.
	/// </summary>
	public enum ContentType
	{
		kUnknown = 0,

		kHero,
		kHeroMixSelect,
		kPlaceHeroCastle,
		kPlaceHeroObject,
		kTownEquip,

		kAdv,
		kAdvTeam,
		kPvpTeam,
		kPvpTeamTeam,
		kPvpArena,
		kPvpArenaTeam,
		kTownBattle,
		kTownBattleTeam,
		kTownBattleDaily,
		kTownBattleRevenge,
	}

	/// <summary>
	/// Model slots. Hero and HeroAddition are 1-based slots of HeroUIModelManager; kBase and
	/// kMaterial are the two item model slots of HeroUIEquipModel.
	/// </summary>
	public enum ModelType
	{
		Unknown = 0,

		Hero,
		HeroAddition,

		kBase,
		kMaterial,
	}

	/// <summary>
	/// Equipment panels; slot i of HeroUIEquip's panel array is value i + 1, and kStateNone is
	/// never registered.
	/// </summary>
	public enum EquipStateType
	{
		kStateNone = 0,

		kStateInfo,
		kStateUp,
		kStateMix,
	}

	/// <summary>
	/// Equipment sub panels, slot i of the sub panel array is value i + 1.
	/// </summary>
	public enum EquipStateSubType
	{
		kNone = 0,

		kSubList,
		kSubModel,
		kSubInfoHero,
	}

	/// <summary>
	/// HeroUIEquipList keeps its tab as an int; the select state is its all-items tab.
	/// </summary>
	public static class EquipListState
	{
		public const int kSelect = HeroUIEquipList.AllList;
	}

	/// <summary>
	/// States of the 3D item slots of the upgrade screen.
	/// </summary>
	public enum EquipSlotStateEnum
	{
		kEquipItemUpBegin = 0,
		kEquipItemUpProgress,
		kEquipItemUpSuccess,
	}

	/// <summary>
	/// Stages of HeroUIEquipUp; stage numbers start at 1.
	/// </summary>
	public enum EquipUpEnum
	{
		kSelectItemUp = 1,
		kItemUpBegin,
		kItemUpProgress,
		kItemUpSuccess,
		kItemUpFail,
	}

	/// <summary>
	/// Attack, defense and HP of a hero as the hero screens show them.
	/// </summary>
	public class HeroStatus : global::HeroStatus
	{
	}
}
