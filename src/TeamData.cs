/// <summary>
/// チーム一覧表示タイプ
/// </summary>
public enum TeamFormationShowType
{
	Normal, //編成
	HeroManage, //ヒーロー管理からの遷移
}

/// <summary>
/// 城攻めの結果値
/// </summary>
public enum TownBattleStartResult
{
	kSuccess, //成功
	kNotEnoughPP, //所持ＰＰが足らない
	/// <summary>
	/// Set to 3, so value 2 has no member in this enum.
	/// </summary>
	kNotFoundEnemy = 3, //見つからない
}

/// <summary>
/// プレイ開始時の結果値
/// </summary>
public enum TownBattlePlayStartResult
{
	kSuccess, //成功
	kNotEnoughPP, //所持ＰＰが足らない
	kNotEnoughBuff, //ブースト移山ム
	kNotEnoughGold, //コインが足らない
}

/// <summary>
/// 復讐の結果値
/// </summary>
public enum TownBattleRevengeStartResult
{
	kSuccess, //成功
	kRevenged, //すでに復讐成功している
	kTargetUserConnecting, //相手がログイン中
	kActiveProtection, //相手が保護中
}

/// <summary>
/// 助太刀依頼の結果地
/// </summary>
public enum TownBattleSomeoneHeroResult
{
	kSuccess, //成功
	kNotFoundUserUID, //ユーザーがみつからない
}

/// <summary>
/// 城攻め時間切れの結果地
/// </summary>
public enum TownBattleEndResult
{
	kSuccess, //成功
	kFail, //失敗
	kInvalidSession, //不正セッション
	kHack, //不正した
	/// <summary>
	/// Pinned to 101 and 102, apart from the 0 to 3 codes above.
	/// </summary>
	kNotAuthKey = 101, //認証キーエラー（発行前のもの）
	kDifferentAuthKey = 102, //認証キーエラー（違うキー）
}

/// <summary>
/// 城攻めの敵変更の結果値
/// </summary>
public enum TownBattleEnemmyChangeResult
{
	kSuccess, //成功
	kNotEnoughGold, //ゴールドが足りなかった
}

/// <summary>
/// 戦闘状態
/// </summary>
public enum TownBattleState
{
	/// <summary>
	/// kIdle is 0, so a default-initialized state is kIdle.
	/// </summary>
	kIdle,
	kWaitLoading, //ローディング待ち
	kWaitStart, //開始待ち
	kPlaying, //試合中
	kPause, //ポーズ
	kEnd, //試合終了
}

/// <summary>
/// 城攻めヒーローの配置の結果値
/// </summary>
public enum TownBattleUsePlacementHero
{
	kSuccess, //成功
	kNotEnoughGem, //ジェムが足りない
	kMaxUse, //使用最大数を越えている
}

/// <summary>
/// デイリー戦闘開始
/// </summary>
public enum TownDailyBattleStartResult
{
	kSuccess, //成功
	kNotEnoughPP, //所持ＰＰが足らない
	/// <summary>
	/// Set to 3, the same value as kNotFoundEnemy in TownBattleStartResult, and 2 is unassigned.
	/// </summary>
	kAreayTownBattlePlaying = 3, //誰かとすでに戦っている
}

/// <summary>
/// デイリー戦闘プレイ開始の結果
/// </summary>
public enum TownDailyBattlePlayStartResult
{
	kSuccess, //成功
	kNotEnoughPP, //所持ＰＰが足らない
}

/// <summary>
/// デイリー戦闘報酬受け取りの結果
/// </summary>
public enum TownDailyBattleGetRewardResult
{
	/// <summary>
	/// There is no plain kSuccess here, and 0 is kSuccess_Harf_Reward.
	/// </summary>
	kSuccess_Harf_Reward,
	kSuccess_AllClear_Reward,
	kAlreadyGetReward,
}

/// <summary>
/// デイリー戦闘リストリフレッシュの結果地
/// </summary>
public enum TownDailyBattleListReflesh
{
	kSuccess, //成功
	kNotEnoughGem, //ジェムが足りない
	kAllClear, //全クリア
	kNotReflesh, //リフレッシュしていない
}
