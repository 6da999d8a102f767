/// <summary>
/// 報酬テーブルのタイプ
/// </summary>
internal enum rewardTableType
{
	/// <summary>
	/// Internal, so visible only within this assembly, and the values run 0 to 2.
	/// </summary>
	kHero,		// ヒーロー
	kEquipItem,	// 装備アイテム
	kItem,		// アイテム
}
