/// <summary>
/// ショップ商品タイプ
/// </summary>
public enum ShopProductType
{
	HERO,
	GEM,
	KEY,
	GOLD,
};

/// <summary>
/// プレイエリア
/// </summary>
public enum TGLFORMATIONENUM
{
	kAdv,	// 冒険
	kTeam,	// チーム
	kPlunderAttack,	// 攻
	kPlunderDefence,	// 守
	/// <summary>
	/// kMax is 4, the count of the areas above it.
	/// </summary>
	kMax,
};
