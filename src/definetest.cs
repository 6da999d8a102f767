/// <summary>
/// Enums of keys grouped as game base, player, stage, system option, quest and multiplay; each
/// one's members number implicitly from zero, so inserting or reordering one shifts the value of
/// every later member.
/// </summary>
public enum eGameBase{
	OpenedMode,
	MarkOpenMode,
	GameMode,
	Heart,
	LatestHeartTime,
}

public enum eSavePlayer{
	JobSelect,
	PlayingHp,
	PlayingMp,
	EquipBody,
	EquipHair,
	EquipWeapon,
	EquipAccessory,
	PlayingPotions,
	OwnManaBall,
	PlayingExp,
	PlayingLevel,
	PlayingStatPoint,
	PlayingMoney,
	PlayingGem,
	Health,
	Battle,
	Luck,
	UpskillPoints,
	Passives,
	InstantPassives,
	OwnMoney,
	OwnGem,
	OwnPotion,
	PlayingRank,
	PlayerName,
	PlayerTitle,

	//Skill
	Skill1Star,
	Skill2Star,
	Skill3Star,
	Skill4Star,
	Skill5Star,

	//Stat
	StatStar,
	EventFlag0000,
	EventFlag0001,
	EventFlag0002,
	EventFlag0003,
	/// <summary>
	/// There is no EventFlag0004, so EventFlag0005 is 36, right after EventFlag0003 at 35.
	/// </summary>
	EventFlag0005,
	EventFlag0006,
	EventFlag0007,
	EventFlag0008,
	EventFlag0009,
	EventFlag0010,
}

public enum eSaveStage
{
	SelectedSceneId,
	SelectedStageId,
	PrevMapName,
	StageTotalExp,
	StageTotalStatPoint,
	NextScene,
	MaxComboCount,
	StageClearTime,
	MonsterKill,
	ReviveCount,
	UseHpPotionCount,
	MonsterHealCount,
	LastClearedScenario,
	PlayingDifficult,
	HiScore,
	SceneSelectOpened,
}

public enum eSystemOption{
	SoundOn,
	TestOptionDisable,
	SelectedControl,
	BgmOn,
	LangCode,
}

public enum eQuestSave{
	QuestStageCleared,
	QuestStageFailed,
	QuestKillCount,
	QuestGemCount,
	QuestMoney,
	QuestComboCount,
	QuestReviveCount,
}

public enum eMultiplay{
	/// <summary>
	/// The only member, so MultiPlayerId is 0.
	/// </summary>
	MultiPlayerId,
}
