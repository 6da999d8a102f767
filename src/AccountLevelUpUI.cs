/*
 * Fills a level-up view for the account's current level each time the object is enabled. Gem and
 * tooltip texts come from the account level table row at index level minus one. Inventory growth
 * is shown only up to level 20, using a count stored in PlayerPrefs and the current count.
 * OnPressButtonAccount switches from the first view group to the second and sets up the shared
 * message box OK button. It also resets AccountUI's level tracking so the level-up is not flagged
 * again.
 */
using System.Collections;
using UnityEngine;

public class AccountLevelUpUI : MonoBehaviour
{
	/// <summary>
	/// Singleton reference; a second instance destroys its own game object in Awake.
	/// </summary>
	public static AccountLevelUpUI		Instance = null;
	
	public UILabel						label_level_before;		///< 이전 레벨
	public UILabel						label_level_after;		///< 이후 레벨
	public UILabel						label_Jewel;			///< 보석 추가되는 텍스트
	public UILabel						label_Inven;			///< 인벤 확장되는 텍스트
	public UILabel						label_Etc;				///< 기타 얻는 텍스트
	
	public UILabel						label_Explean;			///< 설명
	public UILabel						static_Label_Explain_Key;

	public GameObject					obj_First_View;			///< 첫번째 창
	public GameObject					obj_Second_View;		///< 두번째 창
	
	public GameObject					view_Group01;			///< 첫번째 창
	public GameObject					view_Group02;			///< 두번째 창
	
	public GameObject					button;					///< OK 버튼
	
	public GameObject					reward_Item01;			///< 영웅 인벤세트(카드,보석,뽑기·영웅슬롯)
	public GameObject					reward_Item02;			///< 영웅 인벤슬롯
	public UISprite						image_Inven;			///< 영웅 샘플 이미지
	
	private void Awake()
	{
		if( Instance )
		{
			Destroy( this.gameObject );
			return;
		}
		
		Instance = this;
	}
	
	public void OnEnable()
	{
		// Runs on every enable, so the texts are refreshed each time the view is shown.
		StartCoroutine("AccountLevelUpView");
	}
	
	IEnumerator AccountLevelUpView()
	{
		// Waits until the end of the current frame, so values set later in the same frame are
		// read.
		yield return new WaitForEndOfFrame();

		if( UserInfo.Instance != null )
		{
			// Above level 20 only the first reward item is shown; at 20 or below the inventory
			// slot reward is shown too. Skipped entirely when UserInfo.Instance is null.
			if( 20 < UserInfo.Instance.UserInfoData.accountInfo.level )
			{
				if( null != reward_Item01 )
				{
					reward_Item01.gameObject.SetActive(true);
				}
				
				if( null != reward_Item02 )
				{
					reward_Item02.gameObject.SetActive(false);
				}
			}
			else
			{
				if( null != reward_Item01 )
				{
					reward_Item01.gameObject.SetActive(true);
				}

				if( null != reward_Item02 )
				{
					reward_Item02.gameObject.SetActive(true);
				}
			}
		}
		
		if( null != label_Jewel )
		{
			// Row index is level minus one, so level 1 reads row 0. The localized string formats
			// the gem count into {0}.
			label_Jewel.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("Account_Text_Jewel"), Table<AccountLevelTableData>.DataList[UserInfo.Instance.UserInfoData.accountInfo.level - 1].GetJewelCount );
		}
		
		if( null != label_Inven && null != UserInfo.Instance && null != UserInfo.Instance.UserInfoData && null != UserInfo.Instance.UserInfoData.accountInfo )
		{
			if( UserInfo.Instance.UserInfoData.accountInfo.level <= 20 )
			{
				label_Inven.gameObject.SetActive(true);
				image_Inven.gameObject.SetActive(true);

				// The earlier count comes from PlayerPrefs, with 0 as the default. E.g. a stored
				// 30 and a current 35 fill {0} and {1} with 30 and 35.
				label_Inven.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("Account_Text_Inven"), PlayerPrefs.GetInt("BeforeInvenCount", 0), UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount );
			}
			else
			{
				label_Inven.gameObject.SetActive(false);
				image_Inven.gameObject.SetActive(false);
			}
			
			// Called after the label is built, for every level, once the null checks above pass.
			UserInfo.Instance.UserInfoData.accountInfo.UpdateInvenCountBefore();
		}
		
		// At level 1 the tooltip label keeps whatever text it had.
		if( null != label_Etc && 1 < UserInfo.Instance.UserInfoData.accountInfo.level)
		{
			label_Etc.text = Table<AccountLevelTableData>.DataList[UserInfo.Instance.UserInfoData.accountInfo.level - 1].ToolTip;
		}
		
		if( null != label_Explean )
		{
			label_Explean.text = InGameMessageTable.GetPropertyFromLanguage( "Account_Text_Detail2" );;
		}
		
		if( null != static_Label_Explain_Key )
		{
			static_Label_Explain_Key.text = InGameMessageTable.GetPropertyFromLanguage( "static_Label_Explain_Key" );;
		}
	}
	
	/**
	 * @brief 버튼 클릭 이벤트
	 */ 
	public void OnPressButtonAccount()
	{
		if ( this.gameObject.activeSelf )
		{
			// Moves from the first group to the second only once; later presses leave the groups
			// as they are.
			if(view_Group01.gameObject.activeSelf)
			{
				view_Group01.gameObject.SetActive(false);
				view_Group02.gameObject.SetActive(true);
			}

			// Places the shared OK button at a fixed position and points its message target at the
			// message box object.
			MessageBoxUI.Instance._okButton.transform.localPosition = new Vector3( 0f, -132f, MessageBoxUI.Instance._okButton.gameObject.transform.localPosition.z );
			MessageBoxUI.Instance._okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
			MessageBoxUI.Instance._okButtonMessage.target = MessageBoxUI.Instance.gameObject;
			
			NGUITools.SetActive(MessageBoxUI.Instance._okButton.gameObject, true);
			
			if( null != AccountUI.Instance )
			{
				// Before and after are set to the same level, so CheckAccountLevelUp finds no
				// increase until both are recorded again.
				AccountUI.Instance._advBeforeLevel = (UserInfo.Instance.UserInfoData.accountInfo.level);
				AccountUI.Instance._advAfterLevel = (UserInfo.Instance.UserInfoData.accountInfo.level);
				AccountUI.Instance._isAccountLevelUp = false;
			}
		}
	}
}
