using UnityEngine;

/// <summary>
/// 種類
/// </summary>
public enum SkillInfoType
{
	kNormalAttack,		// 通常攻撃
	kActiveSkill,		// アクティブスキル
	kPassiveSkill,		// パッシブスキル
	kLeaderSkill,		// リーダースキル
	kSelfPassiveSkill,	// 自分だけに作用するパッシブスキル
};

/// <summary>
/// 効果 区分
/// </summary>
public enum SkillOptionKind
{
	/// <summary>
	/// Values are explicit, so reordering lines keeps the numbers, and kNone at -1 lies below every
	/// real kind.
	/// </summary>
	kNone			= -1,
	kDamaged		= 0,	// ダメージ系
	kBuff			= 1,	// 味方強化系
	kDeBuff			= 2,	// 敵弱体化系
	kCrowdControl	= 3,	// 行動制限系
	kHeal			= 4,	// 回復系
	kBuffClear		= 5,	// バフ強制解除系
};

/// <summary>
/// スキルの影響を受けるタグ
/// </summary>
public enum SkillApplyTarget
{
	kEnemy	= 0,	// 敵
	kSelf	= 1,	// 自分
	kAlly	= 2,	// 味方
};

/// <summary>
/// 移動のタイプ
/// </summary>
public enum SkillMovingType
{
	kNone		= -1,	// なし
	kRush		= 0,	// 突進
	kRushPeirce	= 1,	// 突進(すり抜け)
	kWarp		= 2,	// ワープ
	kAssure		= 3,	// 必中
	kMoveEnd	= 4,	// 移動終了
	kWarpReturn	= 5,	// ワープ戻る
}

//! 発生箇所
public enum SkillShapeType
{
	/// <summary>
	/// kNone is -1, so a zero-initialized field means kRange, not no shape.
	/// </summary>
	kNone			= -1,	// 発生なし
	kRange			= 0,	// 自分の範囲
	kTargetRange	= 1,	// ターゲットの範囲
	kDirection		= 2,	// 敵の方向に
	kGuidance		= 3,	// 誘導
	kChain			= 4,	// 連鎖
	kCorn			= 5,	// 扇
	kLine			= 6,	// 直線
	kMultiShot		= 7,	// 弾
}

public enum SkillUseTarget
{
    Self,       //自分
    Enemy,      //敵
}
