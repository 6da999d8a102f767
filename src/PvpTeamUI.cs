/*
 * Runs the team-battle screen and switches its panels through a single state value. ChangeState
 * shows or hides the info, rank, reward-list, result, battle, ready and manage panels for each
 * state. The click handlers check whether a battle may start, send requests through PvpTeamManager
 * and raise message boxes. Opening team management first reloads the hero, equipment and item
 * inventories in a coroutine, and it saves the current state so ReturnFromTeamManage can go back
 * to it.
 */
using System.Collections;
using UnityEngine;

public class PvpTeamUI : MonoBehaviour {
	public static PvpTeamUI Instance;

	public enum PvpTeamUIState {
		kPvpTeamLobby,
		kPvpTeamPlay,
		kPvpTeamEnd,
		kPvpTeamResult,
		kpvpFriendPlay,
		kPvpTeamReady,
		kPvPTeamManage,
	}

	public PvpTeamUIState _state;

	private void Awake() {
		// Keeps the first instance, so a later copy does not replace it.
		if (!Instance) Instance = this;
	}

	// Use this for initialization
	void Start () {
		// Stays hidden until Show or a ChangeState call turns it on.
		this.gameObject.SetActive(false);
	}
	public void Show() {
		this.gameObject.SetActive(true);
		if (BigSizeEventPopupUI.Instance != null)
		{
			//팀배틀 입장화면 로드
			BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kTeamBattle); 
		}
	}

	public void Hide() {
		this.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// Each time the screen is enabled during a tutorial, the tutorial step for this screen is
		// played on this object.
		if (TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial()) {
			TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kPvpTeamUI,
									this.gameObject);
		}
	}
	public void OnPvpTeamStartClick() {
		//{{팀배틀 출전 가능여부 판단하기
		if(!HeroUIValidation.Instance.CheckTeamMemeberPvp(HeroUIValidation.Type.kStartPvpTeam) )
		{
			// The third argument is the name of GoTeamSet below, given with this object, so keep
			// the string and the method name the same; the last text is the button caption.
			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("_valueHeroPvpTeam_CheckMember"), this.gameObject, "GoTeamSet",InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
			return;
		}
		// Zero or fewer entry points stop the start and offer the key purchase through BuyKey,
		// named the same way.
		if(PvpTeamManager.Instance._pvpTeamInfo.pvp_play_point <= 0)
		{
			// "팀배틀 참가권이 부족합니다. 팀배틀 참가권을 충전해주세요.\n 충전페이지로 이동하시겠습니까?";
			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("Msg_TeamBattle_NotEnoughPP"), this.gameObject, "BuyKey",null);
			return;
		}
		OnPvpArenaStart();
	}

	public void BuyKey() {
	  	if (TopInfoUI.Instance != null) {
			TopInfoUI.Instance.OnKeyButtonClick();
		}
	}
	
	public void GoTeamSet()
	{
		OnClickTeamManage();
	}

	public void OnPvpArenaStart()
	{
		// Score and rank are copied from the cached team info right after the start request is
		// sent, so that the result screen can compare old and new values.
		PvpTeamManager.Instance.Send_C2S_PvpTeamStart();
		//결과창에서 보여주기 위해 점수/ 순위 저장
		PvpTeamResultUI.Instance.PreScore = PvpTeamManager.Instance._pvpTeamInfo.cur_season_point;
		PvpTeamResultUI.Instance.PreRank = PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank;
	}

	public void OnPvpTeamRewardClick() {
		// Requests the group reward list, then opens the list panel only if it exists.
		PvpTeamManager.Instance.Send_C2S_Pvp_Team_reward_List(PvpTeamRewardList.RewardState.GROUP);
		if (PvpTeamRewardList.Instance != null) {
			PvpTeamRewardList.Instance.Show();
		}
	}
	
	public void OnPvpTeamShowMyRankClick() {
		int myRank = 1;
		myRank = PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank;
		// Ranks below 3 list from the player's own rank, and other ranks start two places higher,
		// e.g. rank 10 asks for a list starting at 8.
		if(myRank < 3)
			PvpTeamRankUI.Instance.PvpTeamRankList_Send(myRank,PvpTeamRankUI.Instance.kMaxRankSlot);
		else
			PvpTeamRankUI.Instance.PvpTeamRankList_Send(myRank -2,PvpTeamRankUI.Instance.kMaxRankSlot);
	}

	/// <summary>
	/// Only the lobby shows the info and rank panels. kPvpTeamPlay and kpvpFriendPlay only hide
	/// panels without showing this screen, kPvpTeamEnd only shows it, and showType is used only by
	/// the manage state.
	/// </summary>
	public void ChangeState(PvpTeamUIState state, TeamFormationShowType showType = TeamFormationShowType.Normal) {
		_state = state;

		switch (_state) {
		case PvpTeamUIState.kPvpTeamLobby:
			PvpTeamResultUI.Instance.Hide();
			this.Show();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpTeam);
			PvpTeamInfoUI.Instance.Show();
			PvpTeamRankUI.Instance.Show();
			PvpTeamBattleUI.Instance.Hide();
			PvpTeamReadyUI.Instance.Hide();
			PvpTeamManageUI.Instance.Hide();			
			break;
		case PvpTeamUIState.kPvpTeamPlay:
			PvpTeamRankUI.Instance.Hide();
 			
			PvpTeamInfoUI.Instance.Hide();
			PvpTeamResultUI.Instance.Hide();			
			PvpTeamReadyUI.Instance.Hide();
			PvpTeamManageUI.Instance.Hide();
			break;
		case PvpTeamUIState.kPvpTeamEnd:
			this.Show();
			break;
		case PvpTeamUIState.kPvpTeamResult:
			this.Show();
			PvpTeamInfoUI.Instance.Hide();
			PvpTeamReadyUI.Instance.Hide();
			PvpTeamManageUI.Instance.Hide();
			PvpTeamResultUI.Instance.Show();
			break;
		case PvpTeamUIState.kpvpFriendPlay:
			
			PvpTeamInfoUI.Instance.Hide();
			PvpTeamRankUI.Instance.Hide();
			PvpTeamRewardList.Instance.Hide();
			PvpTeamResultUI.Instance.Hide();
			PvpTeamBattleUI.Instance.Hide();
			PvpTeamReadyUI.Instance.Hide();
			PvpTeamManageUI.Instance.Hide();
			break;
		case PvpTeamUIState.kPvpTeamReady:
			this.Show();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpTeamReadyUI);
			PvpTeamReadyUI.Instance.Show ();
			
			PvpTeamInfoUI.Instance.Hide();
			PvpTeamRankUI.Instance.Hide();
			PvpTeamRewardList.Instance.Hide();
			PvpTeamResultUI.Instance.Hide();
			PvpTeamBattleUI.Instance.Hide();
			PvpTeamManageUI.Instance.Hide();
			break;
		case PvpTeamUIState.kPvPTeamManage:
			this.Show();
			PvpTeamReadyUI.Instance.Hide();
			PvpTeamInfoUI.Instance.Hide();
			PvpTeamRankUI.Instance.Hide();
			PvpTeamRewardList.Instance.Hide();
			PvpTeamResultUI.Instance.Hide();
			PvpTeamBattleUI.Instance.Hide();			
			PvpTeamManageUI.Instance.Show(showType);
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// Saved on entering team management; it holds the first enum value, the lobby, if
	/// ReturnFromTeamManage runs first.
	/// </summary>
	private PvpTeamUIState _beforeState;
	public bool _returnFromTeamManage = false;
	public void OnClickTeamManage()
	{
		_beforeState = _state;
		// Stopping by name before starting leaves only one reload running after repeated clicks; a
		// coroutine started by string can be stopped only by the same string.
		this.StopCoroutine("CoWaitClickFormationTab");
		this.StartCoroutine("CoWaitClickFormationTab");
	}	
	
	public void OnClickPvpTeamReady()
	{
		ChangeState(PvpTeamUIState.kPvpTeamReady);
	}	
	public void ReturnFromTeamManage()
	{
		ChangeState(_beforeState);
	}

	IEnumerator CoWaitClickFormationTab()
	{	
		// Does nothing when any of the three inventories is missing. Each request is awaited by
		// checking IsUpdate every 0.1 s with no time limit, in the order hero, equipment, item,
		// and the manage state is entered only after all three.
		if(HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
		{
			// 인벤 정보 요청
			HeroInven.Instance.Send_C2S_Hero_Inven();
			
			while(HeroInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}

			EquipInven.Instance.Send_C2S_Equip_Inven();
			while(EquipInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}

			ItemInven.Instance.Send_C2S_Item_Inven();
			while(ItemInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
			
			ChangeState(PvpTeamUIState.kPvPTeamManage, TeamFormationShowType.Normal);			
		}
	}	
}
