/*
 * Controls one placed town building: it holds the building's TownObjectInfo, spawns its floating
 * icon in the castle lobby UI and the heroes or guardian placed there, shows construction and
 * selection effects, and turns taps into placement moves or info windows. SetTownObjectInfo fills
 * _info, and Update then polls the build timer each frame to add or remove the construction
 * effect. The static _isClicked flag is shared by every building, so one pending tap blocks taps
 * on all of them until ClickEvent or OnEnable clears it. OnDestroy removes the icon and characters
 * this object created, since they are not its children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TownObject : MonoBehaviour {
	/// <summary>
	/// Copied from info.uid in SetTownObjectInfo; ClickEvent uses it to look up fresh info from
	/// TownInfo.
	/// </summary>
	public int _townObjectUID = 0;
	public TownObjectInfo _info;
	GameObject _townObject;
	/// <summary>
	/// Instantiated under the castle lobby UI rather than under this object, which is why OnDestroy
	/// destroys it explicitly.
	/// </summary>
	public TownObjectIcon _objectUI;
	/// <summary>
	/// Heroes and guardian spawned by SetTownObjectInfo, matched by hero uid or guardian table_id
	/// so repeated calls skip ones already present.
	/// </summary>
	public List<TownCharacter> _townCharacterList = new List<TownCharacter>();
	
	/// <summary>
	/// Null means no effect is shown; the Add methods check it so each effect exists at most once.
	/// </summary>
	GameObject _buildingEffect;
	GameObject _selectEffect;
	void Awake() {

	}

	/// <summary>
	/// Static, so a tap pending on any building blocks taps on every building.
	/// </summary>
	static bool _isClicked = false;
	void OnEnable() {
		// Clears the shared flag in case a ClickEvent coroutine was stopped by deactivation before
		// it could reset it.
		_isClicked = false;
	}
	
	void OnDestroy() {
		for (int i=0; i<_townCharacterList.Count; i++) {
			if (_townCharacterList[i] != null && _townCharacterList[i].gameObject != null) {
				Destroy(_townCharacterList[i].gameObject);
			}
		}
		_townCharacterList.Clear();

		if (_objectUI != null) {
			Destroy(_objectUI.gameObject);
			_objectUI = null;
		}
	}

	public void PlayAnimation(string aniName) {
		StartCoroutine(PlayAni(aniName));
	}
	/// <summary>
	/// Plays the clip if the Animation has it, polls every 0.01 s until it stops, then returns to
	/// "idle"; a missing clip goes straight to "idle".
	/// </summary>
	IEnumerator PlayAni(string aniName) {
		Animation ani = this.gameObject.GetComponent<Animation>();
		if(ani)	{
			if (ani.GetClip(aniName) != null) {
				ani.Play(aniName);
				while (ani.IsPlaying(aniName)) {
					yield return new WaitForSeconds(0.01f);
				}
			}
		}

		ani.Play("idle");
	}
	public bool IsPlayingAni(string aniName) {
		Animation ani = this.gameObject.GetComponent<Animation>();
		if(ani) {
			return ani.IsPlaying(aniName);
		}
		return false;
	}

	/// <summary>
	/// Gates get only the gate remodel effect; other types also play their "construction" clip.
	/// </summary>
	public void AddBuildingEffect() {
		string resPath = string.Empty;
		if (
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate1 ||
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate2 ||
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate3 ||
			_info.tableData.TownObjectType == TownObjectTypeEnum.kGate4
		) {
			resPath = "Resources/Arts/Effect/fx_Town/fx_town_remodeling_gate";
		} else {
			resPath = "Resources/Arts/Effect/fx_Town/fx_town_remodeling_building";
			this.gameObject.animation.Play("construction");
		}

		// Called from Update while build_end_time_seconds is above zero and no effect exists.
		if (_buildingEffect == null) {
			GameObject eff = null;
			eff = (GameObject)ResourceManager.Instance.RetrieveObject<GameObject>(resPath);
			if (eff != null) {
				_buildingEffect = NGUITools.AddChild(this.gameObject, eff);
			}
		}
	}
	/// <summary>
	/// Called from Update once the build timer reaches zero; after Destroy the reference compares
	/// equal to null through Unity's overloaded ==, so Update calls this only once.
	/// </summary>
	public void RemoveBuildingEffect() {
		if (_buildingEffect != null) {
			Destroy(_buildingEffect);
		}

		StopCoroutine(PlayFinish());
		StartCoroutine(PlayFinish());
	}

	/// <summary>
	/// The castle skips the finish animation; other buildings wait, polling every 0.1 s, until the
	/// lobby state is active, then play "finish" and return to "idle".
	/// </summary>
	IEnumerator PlayFinish() {
		if (_info != null) {
			if (_info.tableData.TownObjectType != TownObjectTypeEnum.kCastle) {
				while (TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kCastleLobby) {
					yield return new WaitForSeconds(0.1f);
				}

				PlayAnimation("finish");
				while (IsPlayingAni("finish")) {
					yield return new WaitForSeconds(0.1f);
				}
				this.gameObject.animation.Play("idle");
			}
		}
	}

	/// <summary>
	/// Creates one selection effect as a child; repeated calls do nothing while it exists.
	/// </summary>
	public void AddSelectEffect() {
		string resPath = "Resources/Arts/Effect/fx_Town/fx_town_select";

		if (_selectEffect == null) {
			GameObject eff = null;
			eff = (GameObject)ResourceManager.Instance.RetrieveObject<GameObject>(resPath);
			if (eff != null) {
				_selectEffect = NGUITools.AddChild(this.gameObject, eff);
			}
		}
	}
	public void RemoveSelectEffect() {
		if (_selectEffect != null) {
			Destroy(_selectEffect);
		}
	}

	/// <summary>
	/// Ignores a tap outside the castle lobby, while any listed window is open, or while "damage"
	/// is playing.
	/// </summary>
	public void ClickTownObject() {
		// Set only after the state checks, so a tap rejected by any of them does not block later
		// taps; ClickEvent clears it.
		if (_isClicked == true)
			return;

		if (TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kCastleLobby) 
			return;

		if (MessageBoxUI.Instance != null && MessageBoxUI.Instance.gameObject.activeSelf) 
			return;

		if (TutorialUI.Instance != null && TutorialUI.Instance.gameObject.activeSelf) 
			return;

		if (ChattingUI.Instance != null && ChattingUI.Instance._chatWindows[0].activeSelf) 
			return;

		if (GameOptionsUI.Instance != null && GameOptionsUI.Instance.gameObject.activeSelf) 
			return;

		if (TownGateInfoUI.Instance != null && TownGateInfoUI.Instance.gameObject.activeSelf)
			return;

		if (TownObjectUpgradeUI.Instance != null && TownObjectUpgradeUI.Instance.gameObject.activeSelf)
			return;

		if (TownObjectInfoUI.Instance != null && TownObjectInfoUI.Instance.gameObject.activeSelf)
			return;

		var targetPlayAni = this.gameObject.GetComponent<Animation>();
        if(targetPlayAni)
		{
			if (targetPlayAni.IsPlaying("damage"))
            	return;

			PlayAnimation("touch");
		}

		_isClicked = true;

		// ConnectUI stays shown for the 0.3 s delay in ClickEvent while the touch animation plays.
		if (ConnectUI.Instance != null) {
			ConnectUI.Instance.Show();
		}
		// The string form lets StopCoroutine cancel a previous ClickEvent by name before
		// restarting it.
		StopCoroutine("ClickEvent");
		StartCoroutine("ClickEvent");
	}

	/// <summary>
	/// After 0.3 s it hides ConnectUI, clears the flag, then either moves this building in
	/// placement mode or opens its info window.
	/// </summary>
	IEnumerator ClickEvent() {
		yield return new WaitForSeconds(0.3f);

		if (ConnectUI.Instance != null) {
			ConnectUI.Instance.Hide();
		}

		_isClicked = false;

		if (TownObjectPlacementUI.Instance.gameObject.activeSelf) {
			// Only types ordered after kNone and before kCastle in the enum can be repositioned;
			// the rest get a message box.
			if (_info.tableData.TownObjectType > TownObjectTypeEnum.kNone && 
				_info.tableData.TownObjectType < TownObjectTypeEnum.kCastle) {
				TownObjectPlacementUI.Instance.ChangePosition(_info.town_place_index);
			} else {
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Not_Placement_TownObject"));
			}
		} else {
			// The window gets the current info from TownInfo by uid, while the gate test reads the
			// cached _info.
			TownObjectInfo info = TownInfo.Instance.GetTownObjectInfo(_townObjectUID);

			// The range test depends on kGate1 to kGate4 being consecutive in the enum.
			if (_info.tableData.TownObjectType >= TownObjectTypeEnum.kGate1 &&
				_info.tableData.TownObjectType <= TownObjectTypeEnum.kGate4
			) {
				TownGateInfoUI.Instance.Show(info);
			}
			else {
				TownObjectInfoUI.Instance.Show(info);
			}

			Animation ani = this.gameObject.GetComponent<Animation>();
			if(ani) {
				ani.Play("idle");
			}
		}
	}

	/// <summary>
	/// Sends a save-point request carrying a one-element uid array for this building, then hides
	/// the save icon.
	/// </summary>
	public void PlaySaveAnimation() {
		Animation ani = this.gameObject.GetComponent<Animation>();
		if(ani)	{
			PlayAnimation("idle");
		}

		CPacket protocol = new CPacket();
		C2S_Town_Object_SavePoint request = new C2S_Town_Object_SavePoint();
		request.uid = new int[1];
		request.uid[0] = _info.uid;
		protocol.AddBsonPacket(request, PacketType.Town_Object_SavePoint);
		ClientSocket.Instance.SendPacketWaitRequest(protocol);
		
		_objectUI.HideSaveIcon();
	}

	/// <summary>
	/// Ignores null; can be called again, since the icon is created only once and characters are
	/// added only when missing.
	/// </summary>
	public void SetTownObjectInfo(TownObjectInfo info) {
		if (info == null) return;

		_info = info;
		_townObjectUID = info.uid;

		if (_objectUI == null) {
			GameObject objectUI = null;
			// Types without a case leave objectUI null, so such buildings get no icon.
			switch (_info.tableData.TownObjectType) {
				case TownObjectTypeEnum.kTree:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Wood);
				break;
				case TownObjectTypeEnum.kSkin:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Leather);
				break;
				case TownObjectTypeEnum.kMine:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Mineral);
				break;
				case TownObjectTypeEnum.kMagic:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Mana);
				break;
				case TownObjectTypeEnum.kForge:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Iron);
				break;
				case TownObjectTypeEnum.kCastle:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Coin);
				break;
				case TownObjectTypeEnum.kGate1:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Gate_0);
				break;
				case TownObjectTypeEnum.kGate2:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Gate_1);
				break;
				case TownObjectTypeEnum.kGate3:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Gate_2);
				break;
				case TownObjectTypeEnum.kGate4:
					objectUI = NGUITools.AddChild(CastleLobbyUI.Instance._castleLobbyUI, LinkObjects.Instance.TownObjectIcon_Gate_3);
				break;
			}

			if (objectUI != null) {
				_objectUI = objectUI.GetComponent<TownObjectIcon>();
			}

			if (_objectUI != null) {
				// Strips the "(Clone)" suffix Unity adds to instantiated objects.
				_objectUI.name = _objectUI.name.Replace("(Clone)", "");
			}
		}

		// add heros
		int[] heroUID = HeroInven.Instance.GetPlaceHerosFromTownObjectType(_info.tableData.TownObjectType);
		// For each hero uid placed on this building type, spawns a character unless one with that
		// uid is already in the list.
		if (heroUID != null) {
			for (int i=0; i<heroUID.Length; i++) {
				if (_townCharacterList.Find(_ => _._heroInfo != null && _._heroInfo.uid == heroUID[i]) == null) {
					HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(heroUID[i]);
					if (heroInfo != null) {
						CreateTownHero(heroInfo, _info.town_place_index);
					}
				}
			}
		}
		
		// add guardian
		if (_info.tableData.TownObjectType == TownObjectTypeEnum.kCastle) {	
			// 수호신 갱신..
			if (TownInfo.Instance.GuardianList != null && TownInfo.Instance.GuardianList.guardian_list != null && TownInfo.Instance.GuardianList.guardian_list.Length > 0) {
				// Castle only: takes the first guardian with Rare 1 and spawns it if its
				// LevelCheck is at most the castle grade, e.g. LevelCheck 5 with grade 4 spawns
				// nothing.
				GuardianInfo guardianInfo = System.Array.Find(TownInfo.Instance.GuardianList.guardian_list, _ => _._tableData.Rare == 1);
				if (guardianInfo != null) {
					if (guardianInfo._tableData.LevelCheck <= TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade) {
						if (_townCharacterList.Find(_ => _._guardianInfo != null && _._guardianInfo.table_id == guardianInfo.table_id) == null) {
							CreateTownGuardian(guardianInfo, _info.town_place_index);
						}
					}
				}
			}
		}
	
		// Done last so the icon sees the finished object.
		if (_objectUI != null) {
			_objectUI.SetTownObject(this);
		}
	}

	/// <summary>
	/// Uses the hero's DataCode prefab unless a costume is equipped, in which case the costume
	/// prefab replaces it.
	/// </summary>
	void CreateTownHero(HeroInfo heroInfo, int placeIdx) {
		string prefabPath = ResourceManager.CharacterPath() + heroInfo.tableData.DataCode;
		// 코스튬 착용중이면.
		CostumeTableData einfo = UserInfo.Instance.GetEquipCostume(heroInfo.hero_table_id);
		if (einfo != null) {
			prefabPath = ResourceManager.CharacterPath() + einfo.CostumePrefab;
		}
		
		GameObject character = (GameObject) ResourceManager.Instance.RetrieveObject<GameObject>(prefabPath);
		// placeIdx is the building's town_place_index and must be a valid index into
		// PetPositionObj.
		GameObject targetObj  = TownPositionInfo.Instance.PetPositionObj[placeIdx];	
		if (character != null) {
			// Random.Range(0,300) on ints excludes 300, so each of x and z is offset by 0 to 2.99
			// from the marker; the character is then scaled 3x.
			character = (GameObject) Instantiate(character, targetObj.transform.localPosition + new Vector3(Random.Range(0,300)/100f, 0f, Random.Range(0,300)/100f), targetObj.transform.rotation);
			TownCharacter tChar = character.AddComponent<TownCharacter>();
			tChar.SetTownHero(heroInfo, placeIdx);
			tChar.SetDefaultState(CharacterStateType.eTown);
			tChar.gameObject.transform.localScale = new Vector3(3f, 3f, 3f);
			_townCharacterList.Add(tChar);
		}
	}
	void CreateTownGuardian(GuardianInfo guardianInfo, int placeIdx) {
		string prefabPath = ResourceManager.CharacterPath() + guardianInfo._tableData.DataCode;
		GameObject character = (GameObject) ResourceManager.Instance.RetrieveObject<GameObject>(prefabPath);
		GameObject targetObj  = TownPositionInfo.Instance.PetPositionObj[placeIdx];
		if (character != null) {
			character = (GameObject) Instantiate(character, targetObj.transform.localPosition + new Vector3(Random.Range(0,300)/100f, 0f, Random.Range(0,300)/100f), targetObj.transform.rotation);
			TownCharacter tChar = character.AddComponent<TownCharacter>();
			tChar.SetTownGuardian(guardianInfo, placeIdx);
			tChar.SetDefaultState(CharacterStateType.eTown);
			tChar.gameObject.transform.localScale = new Vector3(3f, 3f, 3f);
			_townCharacterList.Add(tChar);
		}
	}

	/// <summary>
	/// Polling each frame lets a server-side change of the build timer start or finish the
	/// construction effect.
	/// </summary>
	void Update() {
		if (_info != null) {
			if (_info.build_end_time_seconds > 0) {
				if (_buildingEffect == null) {
					AddBuildingEffect();
				}
			} else {
				if (_buildingEffect != null) {
					RemoveBuildingEffect();
				}
			}
		}
	}
}
