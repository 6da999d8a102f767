/*
 * Helper methods that turn on and off and update shared UI singletons: they play effect prefabs
 * and sounds, fill in shop and account-level result visuals, start tutorials, and run area-open
 * animations. Each public method acts on its own. They share only the serialized references below
 * and the _isGoTownLobby flag, which MoveToTownLobby sets and OnEnable clears.
 */
using UnityEngine;
using System.Collections;

public class AnimationEvent2 : MonoBehaviour {
	
	public UISprite _productItemImage;
	public UIAtlas _shopAtlas1;
	public UIAtlas _shopAtlas2;
	public UILabel _label_Account_Level_Before;
	public UILabel _label_Account_Level_After;
	public UISprite _sprite_Bg;

	public Animation _achieveUnlockAnimation;
	/// <summary>
	/// Set to true only by MoveToTownLobby. It is cleared on each enable, but only when an unlock
	/// animation is assigned.
	/// </summary>
	public bool		 _isGoTownLobby;


	[Header("CommonUI Stage3")]
	public UISprite		sprite_btnAgain;
	public UISprite		sprite_btnLeftOK;
	public UISprite		sprite_btnCenterOK;

	void OnEnable()
	{
		if( _achieveUnlockAnimation != null)
		{
			_isGoTownLobby = false;
		}
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void PlaySound(string clipName)
	{
		SoundManager.Instance.PlaySound(clipName);
	}

	/// <summary>
	/// Places the effect prefab in one of four ways. With a bone and attach set, it is parented
	/// under the bone with no later move. With a bone and no attach, it goes at the bone's world
	/// position and rotation. With no bone and attach set, it becomes a sibling at this object's
	/// local position. With no bone and no attach, it goes at this object's world position.
	/// </summary>
	public void AddAttachEffect(EffectID id)
	{
		EffectInfo effectInfo = EffectInfoTable.GetPropertyFromEffectID (id);
		if (effectInfo != null) {
			if(!string.IsNullOrEmpty(effectInfo.EffectSound))
				SoundManager.Instance.PlaySound(effectInfo.EffectSound);

			// A missing table entry or prefab skips placement. The sound has already played by
			// then if one is set.
			GameObject objEffect = ResourceManager.Instance.RetrieveObject<GameObject> (effectInfo.PrefabPath);
			if (objEffect != null) {
				GameObject obj = null;
				GameObject objBone = SystemUtil.FindChild (transform, effectInfo.Bone);
				Vector3 pos = new Vector3(0, 0, 0);
				if (objBone != null) {
					if (effectInfo.attach) {
						obj = NGUITools.AddChild (objBone, objEffect);
					}
					else {
						obj = Instantiate(objEffect) as GameObject;
						pos = objBone.transform.position;
					}
				}
				else {
					obj = Instantiate(objEffect) as GameObject;
					if (effectInfo.attach) {
						obj.transform.parent = transform.parent;
						pos = gameObject.transform.localPosition;
						obj.transform.localPosition = pos;
					}
					else {
						pos = gameObject.transform.position;
					}	
				}
				// Only non-attached effects get this final step: they are parented to this
				// object's parent, then moved to the world position chosen above.
				if (obj != null && effectInfo.attach == false) {
					obj.transform.parent = transform.parent;
					obj.transform.position = pos;
					if (objBone != null)
						obj.transform.eulerAngles = objBone.transform.eulerAngles;
				}
			}
		}
	}
	
	/// <summary>
	/// Hides the background as well as this object, so SetAccountLevelImage must turn the
	/// background on again the next time.
	/// </summary>
	public void EndEffect()
	{
		if (_sprite_Bg != null)
		   _sprite_Bg.gameObject.SetActive(false);
		this.gameObject.SetActive (false);
	}

	public void SetProductItemImage(){
		if(_productItemImage != null)
		{
			// The atlas is set before the sprite name so the icon name is looked up in the shop
			// atlas.
			_productItemImage.atlas    = _shopAtlas2;
			_productItemImage.spriteName = ShopUI.Instance._activeProductData.BuyResultItemIcon;
		}
	}

	/// <summary>
	/// Changes only the sprite name and keeps whatever atlas _productItemImage already has, which
	/// may be _shopAtlas2 if SetProductItemImage ran first.
	/// </summary>
	public void SetAccountLevelImage(){

		if (_sprite_Bg != null) {
			_sprite_Bg.gameObject.SetActive(true);
		}
		if(_productItemImage != null)
			_productItemImage.spriteName = UserInfo.Instance.getAccountLevelIconName();
		
		if (_label_Account_Level_Before != null) {
			_label_Account_Level_Before.text = AccountUI.Instance._advBeforeLevel.ToString();
		}
		if (_label_Account_Level_After != null)
			_label_Account_Level_After.text = AccountUI.Instance._advAfterLevel.ToString();
	}

	public void PrcLockOpen(){

		if (MessageBoxUI.Instance != null)
		{
			MessageBoxUI.Instance._isLockAniPlayPvp = false;
			MessageBoxUI.Instance._isLockAniPlayTown = false;
		}

		// PvP mode is checked before the castle lobby, so if both are active the PvP tutorial
		// starts. If neither is active, no tutorial starts.
		if (TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial() && TutorialUI.Instance.IsPlaying == false)
		{
			if (PvpModeUI.Instance.gameObject.activeInHierarchy)
			{
				TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kPvpModeUI, gameObject);
			}
			else
			if (CastleLobbyUI.Instance.gameObject.activeInHierarchy)
			{
				TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kCastleLobbyUI, gameObject);
			}
		}
	}

	public void HideAchiveUnlock(){
		this.gameObject.SetActive(false);
	}

	public void CloseAchieveUnlock(){
		if(_achieveUnlockAnimation != null)
		{
			// Plays only the first clip in the Animation's enumeration and then stops. An
			// Animation with no states plays nothing.
			foreach (AnimationState state in _achieveUnlockAnimation) {
				_achieveUnlockAnimation.Play (state.clip.name);
				break;
			}
		}
	}

	public void MoveToTownLobby()
	{
		// The flag is set before the close clip starts.
		_isGoTownLobby = true;
		CloseAchieveUnlock();
	}

	public void HideAreaOpenAni(){
		this.gameObject.SetActive (false);
		AreaOpenUI.Instance.Hide ();
		// AdvQuestUI stays open only when the top info bar is in the kHeroUIAdv state.
		if (TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kHeroUIAdv)
		{
			AdvQuestUI.Instance.Hide();
		}
	}

	public void PrcAreaOpenAni()
	{
		// Stopping by name before starting means repeated calls restart the coroutine instead of
		// running copies side by side.
		StopCoroutine("PlayAniAreaOpen");
		StartCoroutine ("PlayAniAreaOpen");
	}
	
	IEnumerator PlayAniAreaOpen() {
		if( QuestManager.Instance.AdvStageData != null && QuestManager.Instance.AdvStageData.NextOpenType != 0) //사냥터 오픈 타입은 스테이지종료시 오픈하는 타입중 0은 없으며 1:위로, 2:아래로 온다
		{
			// A nonzero type other than 1 or 2 shows nothing, but the coroutine still waits below.
			switch( QuestManager.Instance.AdvStageData.NextOpenType)
			{
				case 1 : 
						AreaOpenUI.Instance.Show(QuestManager.Instance.AdvStageData.NextStage, 1);
					break;
				case 2 : 
						AreaOpenUI.Instance.Show(QuestManager.Instance.AdvStageData.NextStage, 2);
					break;
			}
			// Polls every 0.1 s until the area-open animation stops playing.
			while (AdvQuestUI.Instance._areaOpenUIAnimation.isPlaying)
			{
				yield return new WaitForSeconds( 0.1f );
			}
		}
	}

	public void PrcSpecialAreaOpenAni()
	{
		StopCoroutine("PlaySpecialAreaOpenAni");
		StartCoroutine("PlaySpecialAreaOpenAni");
	}
	
	IEnumerator PlaySpecialAreaOpenAni() 
	{
		// Runs only when the account level equals the Note of the ChallengeOpenLevel table entry.
		// Otherwise the coroutine ends at once.
		if (UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note)
		{
			// The popups are faded with alpha 0 rather than turned off, so their objects stay
			// active during the area-open animation.
			AccountLevelUpPopup.Instance.gameObject.GetComponent<UIPanel>().alpha = 0f;

			if (AdvReadyUI.Instance.gameObject.activeSelf)
			{
				AdvCleanUpResultPopup.Instance.gameObject.GetComponent<UIPanel>().alpha = 0f;
				AdvReadyUI.Instance.reward_item_list_draggable_camera.gameObject.SetActive(false);
			}
			else 
			if (TownBattleResultUI.Instance.gameObject.activeSelf)
			{
				TownBattleResultUI.Instance.gameObject.GetComponent<UIPanel>().alpha = 0f;
			}

			AreaOpenUI.Instance.Show(0, 6);
			
			while (AdvQuestUI.Instance._areaOpenUIAnimation.isPlaying)
			{
				yield return new WaitForSeconds( 0.1f );
			}

			AccountLevelUpPopup.Instance.gameObject.GetComponent<UIPanel>().alpha = 1f;

			// activeSelf is checked again after the wait, so the restore follows whichever screen
			// is active now, which may differ from the one faded above.
			if (AdvReadyUI.Instance.gameObject.activeSelf)
			{
				AdvCleanUpResultPopup.Instance.gameObject.GetComponent<UIPanel>().alpha = 1f;
				AdvReadyUI.Instance.reward_item_list_draggable_camera.gameObject.SetActive(true);
			}
			else 
			if (TownBattleResultUI.Instance.gameObject.activeSelf)
			{
				TownBattleResultUI.Instance.gameObject.GetComponent<UIPanel>().alpha = 1f;
			}
		}
	}

	public void CostumeUICameraOn()
	{
		// 코스튬 UI 켜진 상태이며 코스튬리스트 UI 켜져있을때
		if (CostumeUI.Instance != null && CostumeUI.Instance.gameObject.activeSelf)
		{
			if (CostumeListUI.Instance != null && CostumeListUI.Instance.draggableCamera != null)
			{
				CostumeListUI.Instance.draggableCamera.gameObject.SetActive(true);
			}
		}
		else
		//도감UI 켜진 상태일때
		if (PictureBookUI.Instance != null && PictureBookUI.Instance.gameObject.activeSelf && PictureBookUI.Instance._draggableCamera != null)
		{
			PictureBookUI.Instance._draggableCamera.gameObject.SetActive(true);
		}
	}

	public void CostumeUICameraOff()
	{
		// 코스튬 UI 켜진 상태이며 코스튬리스트 UI 켜져있을때
		if (CostumeUI.Instance != null && CostumeUI.Instance.gameObject.activeSelf)
		{
			if (CostumeListUI.Instance != null && CostumeListUI.Instance.draggableCamera != null)
			{
				CostumeListUI.Instance.draggableCamera.gameObject.SetActive(false);
			}
		}
		else
		//도감UI 켜진 상태일때
		if (PictureBookUI.Instance != null && PictureBookUI.Instance.gameObject.activeSelf && PictureBookUI.Instance._draggableCamera != null)
		{
			PictureBookUI.Instance._draggableCamera.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sets each assigned button sprite fully opaque. Unassigned buttons are skipped, and nothing
	/// here fades them out again.
	/// </summary>
	public void AppearGetItem()
	{
		if(sprite_btnAgain != null)
		{
			sprite_btnAgain.alpha = 1f;
		}
		if(sprite_btnCenterOK != null)
		{
			sprite_btnCenterOK.alpha = 1f;
		}
		if(sprite_btnLeftOK != null)
		{
			sprite_btnLeftOK.alpha = 1f;
		}
	}
}
