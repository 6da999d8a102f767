//ギルド作成の結果
public enum guild_create_result {
	/// <summary>
	/// Members with no explicit value count up from here, so kGuildIn is 1 and kDailyErr is 6;
	/// inserting or reordering a member shifts every later value.
	/// </summary>
	kSuccess=0, //成功
	kGuildIn, //所属しているギルドがあります
	kGoldLack, //ゴールドが足りない
	kLevelLack, //レベルが足りない
	kNameErr, //名前が規約にふれる
	kDataErr, //送られてきたデータが変
	kDailyErr, //一日　一回まで
};

//ギルド情報取得時の結果
public enum guild_info_result {
	kSuccess=0,
	kFail
};

//ギルド参加の時の返還値
public enum guild_join_result{
	kSuccess=0, 
	kLevelLack,
	kAreaLack,
	kFail, 
	kMemberOver,
	kPlunderLack, //略奪スコアが低い
	kTimeLimit, //時間制限をこえている
	kJoinPass,
	kJoinOver
};

//ギルド脱退の時の返還値
public enum guild_member_out_result{
	kSuccess=0,
	kGuildMasterNotOut, 
	kNotGuildMember,
	kGuildBattleIngFail,
	/// <summary>
	/// Pinned at 99, apart from the 0 to 3 run before it.
	/// </summary>
	kFail=99
};

//ギルド追放時の返還値
public enum guild_deportation_result{
	kSuccess=0,
	kFail,
	/// <summary>
	/// Set to 3, so 2 is skipped and kGuildDeporationOver becomes 4.
	/// </summary>
	kGuildBattleIngFail = 3,
	kGuildDeporationOver
};

//ギルド招待時の返還値
public enum invite_result{
	kSuccess=0,
	kFail
};

//ギルド検索のバック
public enum guild_search_result{
	kSuccess=0,
	kFail,
	kUnknownGuild //見つからない場合はFailの代わりにこっち
};

//ギルドで自分の権限  kMaster->ギルマス　kSubMaster->サブマス
public enum guild_myGrade{ 
	kNormal,
	kSubMaster,
	kMaster
};

//ギルド権限に移譲の結果
public enum guild_appoint_result{ 
	kSuccess,
	kFail,
	kNoMember
};

//ギルド加入受付リクエストの結果
public enum my_request_result_state{ 
	kSuccess,
	kFail
};
//ギルド加入受付確認の結果
public enum invite_confirm_result_state{ 
	kSuccess,
	kFail,
	kJoinGuild
};

//ギルド加入受付確認の返還値
public enum my_confirm_result_state{
	kSuccess,
	/// <summary>
	/// kJoinGuild is 1 here but 2 in invite_confirm_result_state, so the two enums' numbers differ.
	/// </summary>
	kJoinGuild,
	kFail
};

//ギルド管理情報(加入申請リスト)取得の結果
public enum guild_manage_info_result{
	kSuccess=0,
	kNoGuild,
	kNoGuildMember,
	kNoGuildPermit
};

//ギルド解散の結果
public enum guild_dismiss_result{
	kSuccess=0,
	kNoGuild,
	kNoGuildMember,
	kNoGuildPermit,
	/// <summary>
	/// The first four values match guild_manage_info_result's 0 to 3; these three follow as 4, 5
	/// and 6.
	/// </summary>
	kExistMember, //ギルドメンバーが残っている
	kExistInviteUser, //招待中のユーザーが残っている
	kExistRequestMember //加入申請者が残っている
};
