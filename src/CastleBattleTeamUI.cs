/*
 * Shows the read-only castle battle team panel, which lists the main team from plunder_party row 0
 * and the support team from row 1 as hero cards. On opening it hides the top info bar, and on exit
 * it shows the bar again and restores whatever view TopInfoUI's state points to. The team-make
 * button refreshes the hero, equipment and item inventories in turn before it hands off to the
 * full team management screen.
 */
using UnityEngine;
using System.Collections;

public class CastleBattleTeamUI : MonoBehaviour 
{
	public static CastleBattleTeamUI Instance;
	
	public UILabel _static_label_title;
	public UILabel _static_label_main_team;
	public UILabel _static_label_support_team;
	public UILabel _static_label_explain;
	public UILabel _static_label_exit;
	public UILabel _static_label_make_team;

	public ManageHeroCard[] _mainTeamHeros;
	public ManageHeroCard[] _supportTeamHeros;

	private bool _isFirstShow = true;
	
	void Awake()
	{
		// Each instance that wakes overwrites the handle, and it deactivates itself so the panel
		// starts hidden until Show.
		Instance = this;
		
		if(this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	public void Localization()
	{
		if(_static_label_exit != null)
		{
			_static_label_exit.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");
		}
		
		if(_static_label_make_team != null)
		{
			_static_label_make_team.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_make_team");
		}
		
		if(_static_label_main_team != null)
		{
			_static_label_main_team.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_main_team");
		}
		
		if(_static_label_support_team != null)
		{
			_static_label_support_team.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_support_team");
		}
		
		if(_static_label_explain != null)
		{
			_static_label_explain.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_explain");
		}
		
		if(_static_label_title != null)
		{
			_static_label_title.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_title");
		}

	}

	public void Show()
	{
		// 다국어 지원.
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		TopInfoUI.Instance.Hide();

		// The cards are filled before the panel is activated, so it never appears with stale
		// heroes.
		SetUpTeamData();
		
		this.gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	
		//튜토리얼 체크
		if (TutorialUI.Instance != null)
		{
			if (TutorialUI.Instance.IsTutorial())
			{
				if (!TutorialUI.Instance.IsPlaying)
				{	
	
					// Once the panel closes during a tutorial that is not already playing, the
					// tutorial resumes at the castle battle step, anchored on the CastleBattleUI
					// object.
					TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kCastleBattleUI, CastleBattleUI.Instance.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Hides every card first, then shows one card for each party slot with index i, so slots
	/// beyond the party length stay hidden. Each team row must be no longer than its card array.
	/// Every slot is passed to UpdateCard, zero entries included.
	/// </summary>
	public void SetUpTeamData()
	{
		//메인 팀.
		for(int i = 0; i < _mainTeamHeros.Length; i++)
		{
			_mainTeamHeros[i].Hide();
		}
		
		for(int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; i++)
		{
			if (_mainTeamHeros[i] != null)
			{
				_mainTeamHeros[i]._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
				_mainTeamHeros[i].Show();
				_mainTeamHeros[i].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[0][i]);
			}	
		}

		//보조 팀.
		for(int i = 0; i < _supportTeamHeros.Length; i++)
		{
			_supportTeamHeros[i].Hide();
		}
		
		for(int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; i++)
		{
			if (_supportTeamHeros[i] != null)
			{
				_supportTeamHeros[i]._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
				_supportTeamHeros[i].Show();
				_supportTeamHeros[i].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[1][i]);
			}	
		}
	}
	
	public void OnClickExit()
	{
		Hide();		
		TopInfoUI.Instance.Show();
		
		// Dragablecam fix.
		if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleBattleReadyUI)
		{
			CastleBattleInfoUI.Instance.OffOnDragCamera();
		}
		
		if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kGoblinCasltleEnemyInfoUI)
		{
			GoblinCastleEnemyInfoUI.Instance.gameObject.SetActive(true) ;
		}
	}
	
	#region //OnClick//
	
	public void OnClickTeamMake()
	{	
		StopCoroutine(WaitTeamManagementData());
		StartCoroutine(WaitTeamManagementData());
	}
	
	IEnumerator WaitTeamManagementData()
	{
		// Does nothing if any of the three inventories is missing. Otherwise it requests each one
		// in turn, polling its IsUpdate flag every 0.1 seconds, and only then opens town-battle
		// team management and hides the lobby.
		if(HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			while (!HeroInven.Instance.IsUpdate)
				yield return new WaitForSeconds(0.1f);
			
			EquipInven.Instance.Send_C2S_Equip_Inven();
			while (!EquipInven.Instance.IsUpdate)
				yield return new WaitForSeconds(0.1f);
			
			ItemInven.Instance.Send_C2S_Item_Inven();
			while (!ItemInven.Instance.IsUpdate)
				yield return new WaitForSeconds(0.1f);
			
			CastleTeamManageUI.Instance.Show(BattleTypeEnum.kTownBattle, TeamFormationShowType.Normal);
			CastleLobbyUI.Instance.gameObject.SetActive(false);
		}
		
		yield break;
	}
	
	
	#endregion
	
}
