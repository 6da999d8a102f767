/// <summary>
/// 街オブジェクトのタイプ
/// </summary>
public enum TownObjectTypeEnum
{
	kNone,
	kTree,	// 木
	kMine,	// 採掘場
	kSkin,	// 毛皮屋
	kMagic,	// 魔術屋
	kForge,	// 鍛冶屋
	kCastle,// 城
	/// <summary>
	/// kMax is 7, the gates follow as 8 to 11 and kGateMax is 12, so adding a building shifts every
	/// gate.
	/// </summary>
	kMax,
	kGate1,
	kGate2,
	kGate3,
	kGate4,
	kGateMax
}

/// <summary>
/// 上昇させられる城オブジェクトの結果値
/// </summary>
public enum UpgradeTownObjectResult
{
	kSuccess, //成功
	kNotEnoughGold, //ゴールドが足りない
	kMaxLevel, //最大レベルに達している
	kAreadyUpgrade, //レベルアップ中
	kNotEnoughCastleLevel, //城のレベルが足りない
	kNotEnoughMaterial, //素材が足りない
}

/// <summary>
/// 強制上昇させられる城オブジェクトの結果値
/// </summary>
public enum UpgradeCashTownObjectResult
{
	kSuccess, //成功
	kNotEnoughGem, //ジェムが足りない
	kMaxLevel, //最大レベルに達している
	kAreadyUpgrade, //レベルアップ中
	kNotEnoughCastleLevel, //城のレベルが足りない
}

/// <summary>
/// 城オブジェクトのアップグレードキャンセルの結果値
/// </summary>
public enum TownObjectUpgradeCancelResult
{
	kSuccess, //成功
	kAlreadyCompleate, //アップグレードが既に終わっている
}
