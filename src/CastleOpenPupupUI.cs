/*
 * Shows a popup giving the account level at which the castle opens. Awake registers the static
 * Instance and hides the object. The texts are localized only on the first show, and _isEnable
 * tracks visibility for the Escape handler. The lobby button closes the popup and, depending on
 * which result screen is active, either jumps to the town castle or hides the adventure screens
 * and resets the top bar to the main lobby.
 */
using UnityEngine;


/// <summary>
/// 성 열림 여부를 팝업으로 알려주는 스크립트
/// </summary>
public class CastleOpenPupupUI : MonoBehaviour {

	public static CastleOpenPupupUI Instance;
	public GameObject _uiObj;

	public UILabel _label_OpenLevel;
	
	//여는 메세지
	public UILabel _staticLabel_OpenText;
	//메인으로가기 버튼
	public UILabel _staticLabel_LobbyButton;
	//창 닫기 버튼(esc를 활용 시킬것)
	public UILabel _staticLabel_CloseButton;

	bool _isFirstShow = true;
	//팝업이 열려있다는 플래그.
	public bool _isEnable = false;


	/// <summary>
	/// Because Awake deactivates the object, Start runs only once the object is first activated.
	/// </summary>
	private void Awake() {
		Instance = this;
		Hide();
	}

	private void Start() {
		_uiObj.SetActive(true);
	}
	
	//글 교체.
	void Localization(){
		
		_staticLabel_OpenText.text = InGameMessageTable.GetPropertyFromLanguage("txt_castle_open_popup");
		_staticLabel_LobbyButton.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Lobby");
		_staticLabel_CloseButton.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");
	}

	void Update() {
		
		if (Input.GetKeyDown(KeyCode.Escape) == true)
		{
			// 이 팝업이 떠 있다.(닫기)
			if( _isEnable == true )
			{
				// Escape closes this popup only while QuestClearRewardUI is also active in the
				// hierarchy.
				if(QuestClearRewardUI.Instance != null && QuestClearRewardUI.Instance.gameObject.activeInHierarchy )
				{
					Hide();
				}
			}

		}
	}
	
	public void show(){
		if(_isFirstShow) {
			Localization();
			_isFirstShow = false;
		}
		_isEnable = true;
		gameObject.SetActive(true);
		//레벨 마크
		_label_OpenLevel.text = AccountLevelTable.GetCatleOpenNeedLevel().ToString();
	}

	public void Hide() {	
		_isEnable = false;
		gameObject.SetActive(false);
	}
	
	public void OnClickLobby(){

		// The quest result screen is checked first; if neither it nor the clean-up popup is
		// active, the click does nothing, not even close this popup.
		if(AdvQuestResultUI.Instance!= null && AdvQuestResultUI.Instance.gameObject != null && AdvQuestResultUI.Instance.gameObject.activeInHierarchy == true ) {
			Hide();
			AdvQuestResultUI.Instance.OnClickShotCutTownCastle();
		}				
		else
		{
			if(AdvCleanUpResultPopup.Instance != null && AdvCleanUpResultPopup.Instance.gameObject != null && AdvCleanUpResultPopup.Instance.gameObject.activeInHierarchy == true ) {


				Hide();
				if(AdvCleanUpResultPopup.Instance != null)
				{
					AdvCleanUpResultPopup.Instance.Hide();
				}
				
				
				if(AdvReadyUI.Instance != null)
				{
					AdvReadyUI.Instance.Hide();
				}
				
				if(QuestLobbyUI.Instance != null)
				{
					QuestLobbyUI.Instance.Hide();
				}
				
				if(MainLobbyUI.Instance != null)
				{
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
				}
			}
		}
	}

	public void OnClickClose(){
		Hide();

	}
}
