/*
 * Turns drag-and-drop and click-to-place actions on hero cards into team membership changes that
 * are sent through HeroInven. Each instance is one slot, either a team position or the formation
 * list, and its own slot kind is _dragDropType. OnDrop reads the dropped card's slot kind and hero
 * uid from its GameObject name through NameParsing. It then edits the matching party array: it
 * clears a slot when a team card lands on the list, fills a slot from the list, or swaps two
 * slots, and then calls the matching HeroInven send method. UpdateCard keeps the card shown in
 * this slot and _currentUID in step with the hero placed here, so a drop can move the displaced
 * hero to the other slot. The static FormationClickEventCard lets a click stand in for a drag, and
 * OnClickEvent replays the selected card as a drop.
 */
using UnityEngine;
using System;

public class FormationManageEvent : MonoBehaviour {
    #region Member Variable
    
    /* static */
    private const int plunderSupportTeamInterval = 30;
    /// <summary>
    /// Positions within a card name split on '@': the part before the '@' is the numeric
    /// HeroCardType of the card's slot, and the part after it is the hero uid.
    /// </summary>
    private const int NAME_PARSE_CARD_TYPE	= 0;
    private const int NAME_PARSE_HERO_UID		= 1;
    
    /// <summary>
    /// Static, so one selection is shared by every slot instance. It holds the card picked for
    /// click-to-place until some slot's OnClickEvent replays it as a drop and sets it back to null.
    /// </summary>
    public static GameObject FormationClickEventCard;
    // drag & drop 할때 풀려는 카드타입 
    public ManageHeroCard.HeroCardType _dragDropType;
    // drag & drop 할때 상대방의 카드타입
    private ManageHeroCard.HeroCardType _dropCardType;
    /// <summary>
    /// Hero uid waiting to be placed. The public UpdateCard(int) writes it before refreshing the
    /// shown card, and NameParsing overwrites it with the dropped card's uid, so during OnDrop it
    /// always means "the hero being dropped here".
    /// </summary>
    private int _tempUID			= 0;
    /// <summary>
    /// Hero currently shown in this slot. It is set only when UpdateCard finds the uid in
    /// HeroInven.InfoLists and is cleared by UpdateCard(0). OnDrop writes it into the source slot
    /// so that the two heroes trade places.
    /// </summary>
    private int _currentUID		= 0;
    private int _currentTID		= 0;
    /// <summary>
    /// Parent object under which the card prefab is created the first time UpdateCard runs.
    /// </summary>
    public GameObject _heroCardRoot;
    public GameObject _heroCardPrefab;
    /// <summary>
    /// Card instance that UpdateCard creates lazily. It stays null until UpdateCard first runs with
    /// both the prefab and the root set, which is why GetTID checks it.
    /// </summary>
    private ManageHeroCard _heroCard;
    private HeroInven.PlacementEnum placeIdx = HeroInven.PlacementEnum.kNone;
    #endregion Member Variable
    
    #region Public MemberVariable
    #endregion Public Member Variable
    
    #region Get Set    
    /// <summary>
    /// Uid of the hero shown in this slot, or 0 after UpdateCard(0) has cleared it.
    /// </summary>
    public int GetUID {
        get {
            return _currentUID;
        }
    }
    /// <summary>
    /// Falls back to 0 while no card instance has been created yet.
    /// </summary>
    public int GetTID {
        get {
            if (_heroCard != null) {
                return _heroCard.Tid;
            }
            return 0;
        }
    }
    
    public ManageHeroCard HeroCard {
        get {
            return _heroCard;
        }
    }
    #endregion Get Set
    
    #region Public Method
    public void OnClickEvent() {
        if(FormationClickEventCard != null) {
            // OnDrop has to run before TempSelectUID is zeroed, because its swap branches only
            // move a hero that is already in the team when TempSelectUID equals the dropped uid.
            OnDrop(FormationClickEventCard);
            // Clearing the shared selection right after the drop stops a second click on another
            // slot from placing the same card again.
            FormationClickEventCard = null;
            
            // Resets the selection after the drop has used it, so later drags that are not
            // click-selected take the insert-only path again.
            ManageHeroCard.TempSelectUID = 0;
            // Only the first active team UI in this order is reset. The PvP check also needs the
            // PvP screen to be in its team-manage state, so a PvP screen in any other state falls
            // through to the later checks.
            if (PvpTeamUI.Instance._state == PvpTeamUI.PvpTeamUIState.kPvPTeamManage 
			    && PvpTeamUI.Instance.gameObject.activeSelf == true) {
                PvpTeamManageUI.Instance.ResetEventSlot();	
            } else if (TeamManageUI.Instance.gameObject.activeSelf == true) {
                TeamManageUI.Instance.ResetEventSlot();
            } else if (CastleTeamManageUI.Instance.gameObject.activeSelf == true) {
                CastleTeamManageUI.Instance.ResetEventSlot();
            } else if (CastleDefenceTeamManageUI.Instance.gameObject.activeSelf == true) {
                CastleDefenceTeamManageUI.Instance.ResetEventSlot();
            }
        }
    }
    
    /// <summary>
    /// Null-guarded entry to OnDrop. OnDrop reads dropObj.name straight away and would throw on a
    /// null object.
    /// </summary>
    public void SendOnDrop(GameObject dropObj) {
        if (dropObj != null) {
            OnDrop(dropObj);
        }
    }
    
    /// <summary>
    /// Does nothing unless NameParsing accepts the dropped name, which requires an '@' and a slot
    /// kind different from this slot's own. The first branch handles this slot being the formation
    /// list, which means a team card was dragged out of its team. The second branch handles this
    /// slot being a team position, which receives a hero from the list or from another position.
    /// </summary>
    public void OnDrop(GameObject dropObj) {
        // 드랍되는 카드의 name을 받아서 각각의 변수에 저장시킴. 
        // 이 때 _dragDropType과 uid가 사용되기때문에 UpdateCard가 선행되어야 함.
        if (NameParsing(dropObj.name, ManageHeroCard.TempSelectUID) == true) {
            // 현재 잡고 있는 카드가 팀 리스트에 있는 경우 초기화
            if (_dragDropType == ManageHeroCard.HeroCardType.kFormationList) {
                // 드롭되는 타입이 팀
                // #22160
                if(_dropCardType >= ManageHeroCard.HeroCardType.kFormationAdvTeamMember1 
                   && _dropCardType <= ManageHeroCard.HeroCardType.kArenaTeamMember3) {
                    // Offset that turns a card type into an index within its three-member party.
                    // It is taken from the start of the adventure or arena range that holds the
                    // dropped card's type.
                    int baseTypeNum = 0;
                    if(_dropCardType >= ManageHeroCard.HeroCardType.kFormationAdvTeamMember1 && 
                       _dropCardType <= ManageHeroCard.HeroCardType.kFormationAdvTeamMember3) {
                        baseTypeNum = (int)ManageHeroCard.HeroCardType.kFormationAdvTeamMember1;
                    }else if(_dropCardType >= ManageHeroCard.HeroCardType.kArenaTeamMember1 && 
                             _dropCardType <= ManageHeroCard.HeroCardType.kArenaTeamMember3) {
                        baseTypeNum =(int)ManageHeroCard.HeroCardType.kArenaTeamMember1;
                    }
                    // The adventure and arena card types both resolve against the party chosen by
                    // selectPartyNumber: 0 edits SelectPartyMembers and sends kTeam1, 1 edits
                    // pvparena_party and sends kTeam2. Any other value sends nothing.
                    if (HeroInven.Instance.HeroInvenData.selectPartyNumber == 0) {
                        HeroEnum.Position pos = HeroEnum.Position.kTeam1;
                        int[] member = HeroInven.Instance.HeroInvenData.SelectPartyMembers;
                        if (member != null ) {
                            // Empties the position that the dragged card came from. For example, a
                            // card from kArenaTeamMember2 is offset 1 from kArenaTeamMember1, so
                            // member[1] becomes 0.
                            member[(int)_dropCardType - baseTypeNum] = 0;
                            HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(pos, member);
                        }
                    } else if (HeroInven.Instance.HeroInvenData.selectPartyNumber == 1) {
                        HeroEnum.Position pos = HeroEnum.Position.kTeam2;
                        int[] member = HeroInven.Instance.HeroInvenData.pvparena_party;
                        if (member != null ) {
                            member[(int)_dropCardType - baseTypeNum] = 0;
                            HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(pos, member);
                        }
                    }
                }
                // #22161
                else if(_dropCardType >= ManageHeroCard.HeroCardType.kPlunderMainTeamMember1 && 
                        _dropCardType <= ManageHeroCard.HeroCardType.kPlunderMainTeamMember3) {
                    // plunder_party is a jagged array whose row 0 holds the main team and row 1
                    // holds the support team. The worldboss_party branches below use the same
                    // layout.
                    int[][] member = HeroInven.Instance.HeroInvenData.plunder_party;
                    if (member != null) {
                        // Clears the main-team position of the dragged card, found as its offset
                        // from kPlunderMainTeamMember1, and then sends the whole two-row party.
                        member[0][(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kPlunderMainTeamMember1] = 0;
                        HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(member);
                    }
                }
                // #22168
                else if(_dropCardType >= ManageHeroCard.HeroCardType.kPlunderSupportTeam1 && 
                        _dropCardType <= ManageHeroCard.HeroCardType.kPlunderSupportTeam10) {
                    int[][] member = HeroInven.Instance.HeroInvenData.plunder_party;
                    if (member != null) {
                        // Support positions run from kPlunderSupportTeam1 to
                        // kPlunderSupportTeam10, so the offset indexes row 1 in the range 0 to 9.
                        member[1][(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kPlunderSupportTeam1] = 0;
                        HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(member);
                    }
                }
                // #21008
                else if (_dropCardType >= ManageHeroCard.HeroCardType.kBossRaidMember1 && 
                         _dropCardType <= ManageHeroCard.HeroCardType.kBossRaidMember3) 
                {
                    int[][] member = HeroInven.Instance.HeroInvenData.worldboss_party;
                    if (member != null) {
                        // Same clearing step as plunder, but applied to the world boss party and
                        // sent with Send_C2S_WorldbossRaid_Team.
                        member[0][(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kBossRaidMember1] = 0;
                        HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member);
                    }
                }
                else if (_dropCardType >= ManageHeroCard.HeroCardType.kBossRaidSupportTeam1 && 
                         _dropCardType <= ManageHeroCard.HeroCardType.kBossRaidSupportTeam10) 
                {
                    int[][] member = HeroInven.Instance.HeroInvenData.worldboss_party;
                    if (member != null) {
                        // Clears the support-row position for the world boss raid, offset from
                        // kBossRaidSupportTeam1, and then sends both rows.
                        member[1][(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kBossRaidSupportTeam1] = 0;						                   HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member);
                    }
                }
                // #22169
                else if (_dropCardType >= ManageHeroCard.HeroCardType.kDefenceCastleTeam1 && 
                         _dropCardType <= ManageHeroCard.HeroCardType.kDefenceAttributeTeam2)
                {
                    // Defence slots are grouped by building. The building decides both the array
                    // to edit and the offset used to index it.
                    HeroInven.PlacementEnum placeCheck = GetPlaceEnum(_dropCardType);
                    int adjustNum = GetPlaceAdjustNumber(placeCheck);
                    int[] placeMemeber = HeroInven.Instance.GetPlaceHerosFromType(placeCheck);
                    // The index is the card type's integer minus the building's offset from
                    // GetPlaceAdjustNumber. For example, a type whose value is 57 under the smith
                    // offset of 56 clears index 1.
                    placeMemeber[(int)_dropCardType - adjustNum] = 0;
                    HeroInven.Instance.ChangeDefenceTeamMember(placeCheck, placeMemeber);
                }
                else if (_dropCardType >= ManageHeroCard.HeroCardType.kTeamBattleMember1 && 
                         _dropCardType <= ManageHeroCard.HeroCardType.kTeamBattleMember6) {
                    int baseValue = (int)ManageHeroCard.HeroCardType.kTeamBattleMember1;
                    int[] member;
                    // Team battle edits a fresh copy of teamBattle_party rather than writing into
                    // the stored array, so only the copy that is sent carries the change.
                    if(HeroInven.Instance.HeroInvenData.teamBattle_party != null &&
                       HeroInven.Instance.HeroInvenData.teamBattle_party.Length > 0) {
                        member = new int[HeroInven.Instance.HeroInvenData.teamBattle_party.Length];
                        for(int i = 0; i < member.Length; i++) {
                            member[i] = HeroInven.Instance.HeroInvenData.teamBattle_party[i];
                        }
                    } else {
                        // With no stored team battle party, a six-slot array of zeros is used,
                        // which matches the six kTeamBattleMember types.
                        member = new int[6];
                    }
                    if (member != null) {
                        member[(int)_dropCardType - baseValue] = 0;
                        HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(member);
                    }
                }
                else if (_dropCardType >= ManageHeroCard.HeroCardType.kChallengeTowerMember1 && 
                         _dropCardType <= ManageHeroCard.HeroCardType.kChallengeTowerMember3) {
                    // Challenge tower follows the same copy-then-edit pattern as team battle, with
                    // a three-slot default.
                    int baseValue = (int)ManageHeroCard.HeroCardType.kChallengeTowerMember1;
                    int[] member;
                    if(HeroInven.Instance.HeroInvenData.challenge_party != null && 
                       HeroInven.Instance.HeroInvenData.challenge_party.Length > 0) {
                        member = new int[HeroInven.Instance.HeroInvenData.challenge_party.Length];
                        for(int i = 0; i < member.Length; i++) {
                            member[i] = HeroInven.Instance.HeroInvenData.challenge_party[i];
                        }
                    } else {
                        member = new int[3];
                    }
                    if (member != null) {
                        member[(int)_dropCardType - baseValue] = 0;
                        HeroInven.Instance.Send_C2S_ChallengeTeamMemeberChange(member);
                    }
                }
            } else {
                // 현재 잡고 있는 카드가 팀일 경우 팀 정렬
                // #22160
                if(_dragDropType >= ManageHeroCard.HeroCardType.kFormationAdvTeamMember1 
                   && _dragDropType <= ManageHeroCard.HeroCardType.kArenaTeamMember3) {
                    // This slot is a team position, so here _dragDropType is the position that
                    // receives the hero and _dropCardType is where the dropped card came from.
                    int baseTypeNum = 0;
                    if(_dragDropType >= ManageHeroCard.HeroCardType.kFormationAdvTeamMember1 && 
                       _dragDropType <= ManageHeroCard.HeroCardType.kFormationAdvTeamMember3) {
                        baseTypeNum = (int)ManageHeroCard.HeroCardType.kFormationAdvTeamMember1;
                    }else if(_dragDropType >= ManageHeroCard.HeroCardType.kArenaTeamMember1 && 
                             _dragDropType <= ManageHeroCard.HeroCardType.kArenaTeamMember3) {
                        baseTypeNum =(int)ManageHeroCard.HeroCardType.kArenaTeamMember1;
                    }
                    // A hero dropped from the list. If the hero is not yet in the party it is
                    // written into this position. If it is already in the party, it is moved only
                    // when it is the click-selected card, and in that case it trades places with
                    // this slot's current hero.
                    if(_dropCardType == ManageHeroCard.HeroCardType.kFormationList) {
                        if (HeroInven.Instance.HeroInvenData.selectPartyNumber == 0) {
                            HeroEnum.Position pos = HeroEnum.Position.kTeam1;
                            int[] member = HeroInven.Instance.HeroInvenData.SelectPartyMembers;
                            if (member != null ) {							
                                // 중복 방지
                                if (Array.Exists(member, id => id == _tempUID) == false) {
                                    // Plain insert. Whatever hero was in this position is
                                    // overwritten and is not moved elsewhere.
                                    member[(int)_dragDropType - baseTypeNum] = _tempUID;
                                    HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(pos, member);	
                                } else if (ManageHeroCard.TempSelectUID > 0 &&
                                           ManageHeroCard.TempSelectUID == _tempUID) {
                                    // Swap when the hero is already present. For example, with
                                    // [11,22,33], this slot at index 0 holding 11, and hero 33
                                    // selected, the index is 2 and the result is [33,22,11].
                                    int index = Array.FindIndex(member, id => id == _tempUID);
                                    member[(int)_dragDropType - baseTypeNum] = _tempUID;
                                    member[index] = _currentUID;
                                    HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(pos, member);
                                }
                            }
                        } else if (HeroInven.Instance.HeroInvenData.selectPartyNumber == 1) {
                            HeroEnum.Position pos = HeroEnum.Position.kTeam2;
                            int[] member = HeroInven.Instance.HeroInvenData.pvparena_party;
                            if (member != null ) {							
                                // 중복 방지
                                if (Array.Exists(member, id => id == _tempUID) == false) {
                                    member[(int)_dragDropType - baseTypeNum] = _tempUID;
                                    HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(pos, member);	
                                } else if (ManageHeroCard.TempSelectUID > 0 &&
                                           ManageHeroCard.TempSelectUID == _tempUID) {
                                    int index = Array.FindIndex(member, id => id == _tempUID);
                                    member[(int)_dragDropType - baseTypeNum] = _tempUID;
                                    member[index] = _currentUID;
                                    HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(pos, member);
                                }
                            }
                        }
                    } else if(_dropCardType >= ManageHeroCard.HeroCardType.kFormationAdvTeamMember1 && 
                              _dropCardType <= ManageHeroCard.HeroCardType.kArenaTeamMember3) {
                        // A drop from another adventure or arena position. Both indexes use the
                        // same baseTypeNum, which was taken from this slot's range.
                        if (HeroInven.Instance.HeroInvenData.selectPartyNumber == 0) {
                            HeroEnum.Position pos = HeroEnum.Position.kTeam1;
                            int[] member = HeroInven.Instance.HeroInvenData.SelectPartyMembers;
                            if (member != null ) {
                                // Two-way swap. For example, with this slot at index 0 holding 11
                                // and a card from index 2 holding 33, [11,22,33] becomes
                                // [33,22,11].
                                member[(int)_dragDropType - baseTypeNum] = _tempUID;
                                member[(int)_dropCardType - baseTypeNum] = _currentUID;
                                HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(pos, member);	
                            }
                        } else if (HeroInven.Instance.HeroInvenData.selectPartyNumber == 1) {
                            HeroEnum.Position pos = HeroEnum.Position.kTeam2;
                            int[] member = HeroInven.Instance.HeroInvenData.pvparena_party;
                            if (member != null ) {
                                member[(int)_dragDropType - baseTypeNum] = _tempUID;
                                member[(int)_dropCardType - baseTypeNum] = _currentUID;
                                HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(pos, member);
                            }
                        }
                    }
                }
                // #22161
                else if (_dragDropType >= ManageHeroCard.HeroCardType.kPlunderMainTeamMember1 && 
                         _dragDropType <= ManageHeroCard.HeroCardType.kPlunderMainTeamMember3) {
                    // The plunder main team uses the same list rules as above: insert when the
                    // hero is absent from row 0, swap when it is present and click-selected, and
                    // otherwise do nothing.
                    if(_dropCardType == ManageHeroCard.HeroCardType.kFormationList) {
                        int[][] member = HeroInven.Instance.HeroInvenData.plunder_party;
                        if (member != null) {
                            // 중복 방지
                            if (Array.Exists(member[0], id => id == _tempUID) == false) {
                                // Only row 0 is searched for duplicates, so a hero already in the
                                // support row can still be inserted into the main team.
                                member[0][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kPlunderMainTeamMember1] 
                                    = _tempUID;
                                HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(member);
                            } else if (ManageHeroCard.TempSelectUID > 0 &&
                                       ManageHeroCard.TempSelectUID == _tempUID) {
                                int index = Array.FindIndex(member[0], id => id == _tempUID);
                                member[0][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kPlunderMainTeamMember1] 
                                    = _tempUID;
                                member[0][index] = _currentUID;
                                HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(member);
                            }
                        }
                    } else if (_dropCardType >= ManageHeroCard.HeroCardType.kPlunderMainTeamMember1 && 
                               _dropCardType <= ManageHeroCard.HeroCardType.kPlunderMainTeamMember3) {
                        // Main-to-main swap inside row 0. The dropped hero goes here and this
                        // slot's hero goes to the source position.
                        int[][] member = HeroInven.Instance.HeroInvenData.plunder_party;
                        member[0][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kPlunderMainTeamMember1] = _tempUID;
                        member[0][(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kPlunderMainTeamMember1]	= _currentUID;
                        HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(member); 
                    } else if (_dropCardType >= ManageHeroCard.HeroCardType.kPlunderSupportTeam1 && 
                               _dropCardType <= ManageHeroCard.HeroCardType.kPlunderSupportTeam10) {
                        int[][] member = HeroInven.Instance.HeroInvenData.plunder_party;
                        // Cross-row swap. This main position takes the dropped support hero, and
                        // the support position takes this slot's hero.
                        member[0][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kPlunderMainTeamMember1] = _tempUID;
                        member[1]
                            [(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kPlunderSupportTeam1]	= _currentUID;
                        HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(member); 
                    }
                }
                // #22168
                else if (_dragDropType >= ManageHeroCard.HeroCardType.kPlunderSupportTeam1 && 
                         _dragDropType <= ManageHeroCard.HeroCardType.kPlunderSupportTeam10) {
                    // Read once up front because every sub-branch below, including the catch-all,
                    // works on the same plunder_party reference.
                    int[][] member = HeroInven.Instance.HeroInvenData.plunder_party;
                    if(_dropCardType == ManageHeroCard.HeroCardType.kFormationList) {
                        if (member != null) {
                            // 중복 방지
                            if (Array.Exists(member[1], id => id == _tempUID) == false) {
                                // Only row 1 is checked for duplicates here, so a main-team hero
                                // can still be placed in a support position.
                                member[1][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kPlunderSupportTeam1] 
                                    = _tempUID;
                                HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(member);
                            } else if (ManageHeroCard.TempSelectUID > 0 &&
                                       ManageHeroCard.TempSelectUID == _tempUID) {
                                int index = Array.FindIndex(member[1], id => id == _tempUID);
                                member[1][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kPlunderSupportTeam1] 
                                    = _tempUID;
                                member[1][index] = _currentUID;
                                HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(member);
                            }
                        }
                    } else if (_dropCardType >= ManageHeroCard.HeroCardType.kPlunderMainTeamMember1 && 
                               _dropCardType <= ManageHeroCard.HeroCardType.kPlunderMainTeamMember3) {
                        // A support position receiving a main-team hero: the two heroes change
                        // rows.
                        int[][] newMember = HeroInven.Instance.HeroInvenData.plunder_party;
                        newMember[1][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kPlunderSupportTeam1] = _tempUID;
                        newMember[0][(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kPlunderMainTeamMember1]	= _currentUID;
                        HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(newMember); 
                    } else if (member != null) {
                        member[1][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kPlunderSupportTeam1] = _tempUID;
                        member[1]
                            [(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kPlunderSupportTeam1] = _currentUID;
                        HeroInven.Instance.Send_C2S_Hero_Plunder_Team_MemberChange(member);
                    }
                    member = null;
                }
                // #21008
                else if (_dragDropType >= ManageHeroCard.HeroCardType.kBossRaidMember1 && 
                         _dragDropType <= ManageHeroCard.HeroCardType.kBossRaidMember3) {
                    // The world boss main team handles list drops with the same
                    // insert-or-selected-swap rules as the plunder main team.
                    if(_dropCardType == ManageHeroCard.HeroCardType.kFormationList) {
                        int[][] member = HeroInven.Instance.HeroInvenData.worldboss_party;
                        if (member != null) {
                            // 중복 방지
                            if (Array.Exists(member[0], id => id == _tempUID) == false) {
                                member[0][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kBossRaidMember1] 
                                    = _tempUID;
                                HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member);
                            } else if (ManageHeroCard.TempSelectUID > 0 &&
                                       ManageHeroCard.TempSelectUID == _tempUID) {
                                int index = Array.FindIndex(member[0], id => id == _tempUID);
                                member[0][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kBossRaidMember1] 
                                    = _tempUID;
                                member[0][index] = _currentUID;
                                HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member);
                            }
                        }
                    } else if (_dropCardType >= ManageHeroCard.HeroCardType.kBossRaidMember1 && 
                               _dropCardType <= ManageHeroCard.HeroCardType.kBossRaidMember3) {
                        // Main-to-main swap in row 0 of worldboss_party.
                        int[][] member = HeroInven.Instance.HeroInvenData.worldboss_party;
                        member[0][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kBossRaidMember1] = _tempUID;
                        member[0][(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kBossRaidMember1]	= _currentUID;
                        HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member); 
                    } else if (_dropCardType >= ManageHeroCard.HeroCardType.kBossRaidSupportTeam1 && 
                               _dropCardType <= ManageHeroCard.HeroCardType.kBossRaidSupportTeam10) {
                        int[][] member = HeroInven.Instance.HeroInvenData.worldboss_party;
                        // Cross-row swap: the dropped support hero enters this main position, and
                        // this slot's hero moves to the support row.
                        member[0][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kBossRaidMember1] = _tempUID;
                        member[1]
                            [(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kBossRaidSupportTeam1] = _currentUID;
                        HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member);
                    }
                }
                // #21008
                else if (_dragDropType >= ManageHeroCard.HeroCardType.kBossRaidSupportTeam1 && 
                         _dragDropType <= ManageHeroCard.HeroCardType.kBossRaidSupportTeam10) {
                    // The world boss support team mirrors the plunder support branch: handle list
                    // drops first, then a main-team source, then treat anything else as another
                    // support position.
                    int[][] member = HeroInven.Instance.HeroInvenData.worldboss_party;
                    if(_dropCardType == ManageHeroCard.HeroCardType.kFormationList) {
                        if (member != null) {
                            // 중복 방지
                            if (Array.Exists(member[1], id => id == _tempUID) == false) {
                                member[1][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kBossRaidSupportTeam1] 
                                    = _tempUID;
                                HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member);
                            } else if (ManageHeroCard.TempSelectUID > 0 &&
                                       ManageHeroCard.TempSelectUID == _tempUID) {
                                int index = Array.FindIndex(member[1], id => id == _tempUID);
                                member[1][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kBossRaidSupportTeam1] 
                                    = _tempUID;
                                member[1][index] = _currentUID;
                                HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member);
                            }
                        }
                    } else if (_dropCardType >= ManageHeroCard.HeroCardType.kBossRaidMember1 && 
                               _dropCardType <= ManageHeroCard.HeroCardType.kBossRaidMember3) {
                        int[][] member2 = HeroInven.Instance.HeroInvenData.worldboss_party;
                        // A support position receiving a main-team hero: the two heroes change
                        // rows, and the whole party is sent at once.
                        member2[1][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kBossRaidSupportTeam1] = _tempUID;
                        member2[0][(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kBossRaidMember1]	= _currentUID;
                        HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member2); 
                    } else if (member != null) {
                        // A support-to-support swap within row 1.
                        member[1][(int)_dragDropType - (int)ManageHeroCard.HeroCardType.kBossRaidSupportTeam1] = _tempUID;
                        member[1]
                            [(int)_dropCardType - (int)ManageHeroCard.HeroCardType.kBossRaidSupportTeam1] = _currentUID;
                        HeroInven.Instance.Send_C2S_WorldbossRaid_Team(member);
                    }
                    member = null;
                }
                // #22169 place
                else if (_dragDropType >= ManageHeroCard.HeroCardType.kDefenceCastleTeam1 && 
                         _dragDropType <= ManageHeroCard.HeroCardType.kDefenceAttributeTeam2) {							
                    HeroInven.PlacementEnum placeTempState = HeroInven.PlacementEnum.kNone;
                    HeroInven.PlacementEnum placeState = HeroInven.PlacementEnum.kNone;
                    // These map the receiving slot and the source slot to their buildings, and
                    // that choice decides which of the branches below applies.
                    placeTempState = GetPlaceEnum(_dragDropType);
                    placeState = GetPlaceEnum(_dropCardType);
                    // Both slots are in the castle, so this is a swap inside the castle array sent
                    // through ChangeDefenceTeamMember. The next branch would give the same result.
                    if(placeTempState == HeroInven.PlacementEnum.kCastle 
                       && placeState == HeroInven.PlacementEnum.kCastle) {
                        int[] dragPlaceCastleMember;
                        dragPlaceCastleMember = HeroInven.Instance.GetPlaceHerosFromType(
                            HeroInven.PlacementEnum.kCastle);
                        dragPlaceCastleMember[(int)_dragDropType 
                                              - GetPlaceAdjustNumber(placeTempState)] = _tempUID;
                        dragPlaceCastleMember[(int)_dropCardType 
                                              - GetPlaceAdjustNumber(placeState)]	= _currentUID;
                        HeroInven.Instance.ChangeDefenceTeamMember(
                            HeroInven.PlacementEnum.kCastle, dragPlaceCastleMember);
                    } else if(placeTempState == placeState) {
                        int[] dragPlaceCastleMember;
                        dragPlaceCastleMember = HeroInven.Instance.GetPlaceHerosFromType(placeTempState);
                        dragPlaceCastleMember[(int)_dragDropType - GetPlaceAdjustNumber(placeTempState)] 
                            = _tempUID;
                        dragPlaceCastleMember[(int)_dropCardType - GetPlaceAdjustNumber(placeState)]	
                            = _currentUID;
                        HeroInven.Instance.ChangeDefenceTeamMember(placeTempState, dragPlaceCastleMember);
                    } else if(_dropCardType == ManageHeroCard.HeroCardType.kFormationList) {
                        int[] dragPlaceCastleMember;
                        dragPlaceCastleMember = HeroInven.Instance.GetPlaceHerosFromType(placeTempState);
                        dragPlaceCastleMember[(int)_dragDropType - GetPlaceAdjustNumber(placeTempState)] 
                            = _tempUID;
                        HeroInven.Instance.ChangeDefenceTeamMember(placeTempState, dragPlaceCastleMember);
                    } else {
                        // The slots are in different buildings, so both buildings change in one
                        // request: every building's array is gathered, two are replaced, and the
                        // full set is sent through Send_Hero_Place.
                        int[][] placeList = new int[6][];
                        placeList[5] 
                            = HeroInven.Instance.GetPlaceHerosFromType(
                                HeroInven.PlacementEnum.kCastle);
                        placeList[4] 
                            = HeroInven.Instance.GetPlaceHerosFromType(
                                HeroInven.PlacementEnum.kSmith);
                        placeList[3] 
                            = HeroInven.Instance.GetPlaceHerosFromType(
                                HeroInven.PlacementEnum.kElixir);
                        placeList[2] 
                            = HeroInven.Instance.GetPlaceHerosFromType(
                                HeroInven.PlacementEnum.kLeather);
                        placeList[1] 
                            = HeroInven.Instance.GetPlaceHerosFromType(
                                HeroInven.PlacementEnum.kMine);
                        // Fill order by position: 0 is attribute, 1 is mine, 2 is leather, 3 is
                        // elixir, 4 is smith and 5 is castle.
                        placeList[0] 
                            = HeroInven.Instance.GetPlaceHerosFromType(
                                HeroInven.PlacementEnum.kAttribute);
                        
                        // Each building's array is fetched again here, and each receives exactly
                        // one edit. This slot's building takes the dropped hero, and the source
                        // building takes this slot's current hero.
                        int[] tempMember = GetPlaceTeamMember(placeTempState);
                        int[] tempMemberDrop = GetPlaceTeamMember(placeState);
                        tempMember[(int)_dragDropType - GetPlaceAdjustNumber(placeTempState)] = _tempUID;
                            tempMemberDrop[(int)_dropCardType - GetPlaceAdjustNumber(placeState)] = _currentUID;
                        // The position for each edited array is the building's enum integer minus
                        // one. These writes replace the arrays gathered above for the two
                        // buildings involved.
                        placeList[(int)placeTempState - 1] = tempMember;
                                placeList[(int)placeState - 1] = tempMemberDrop;
                        HeroInven.Instance.Send_Hero_Place(placeList);
                    }
                }
                // #22170 team_battle
                else if(_dragDropType >= ManageHeroCard.HeroCardType.kTeamBattleMember1 && 
                        _dragDropType <= ManageHeroCard.HeroCardType.kTeamBattleMember6) {
                    // Team battle rebuilds its member array from a copy in the same way as the
                    // clearing branch, so the stored party array is not written to directly.
                    int baseValue = (int)ManageHeroCard.HeroCardType.kTeamBattleMember1;
                    int[] member;
                    if(HeroInven.Instance.HeroInvenData.teamBattle_party != null &&
                       HeroInven.Instance.HeroInvenData.teamBattle_party.Length > 0) {
                        member = new int[HeroInven.Instance.HeroInvenData.teamBattle_party.Length];
                        for(int i = 0; i < member.Length; i++) {
                            member[i] = HeroInven.Instance.HeroInvenData.teamBattle_party[i];
                        }
                    } else {
                        member = new int[6];
                    }

                    // A list drop uses the insert-or-selected-swap rule against the whole
                    // six-member array.
                    if(_dropCardType == ManageHeroCard.HeroCardType.kFormationList) {
                        if (Array.Exists(member, id => id == _tempUID) == false) {
                            member[(int)_dragDropType - baseValue] 
                                    = _tempUID;
                            HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(member);
                        } else if (ManageHeroCard.TempSelectUID > 0 &&
                                   ManageHeroCard.TempSelectUID == _tempUID) {
                            int index = Array.FindIndex(member, id => id == _tempUID);
                            member[(int)_dragDropType - baseValue] 
                                    = _tempUID;
                            member[index] = _currentUID;
                            HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(member);
                        }
                    } else {
                        // Any other source is treated as a team battle position, and the two
                        // heroes trade places.
                        member[(int)_dragDropType - baseValue]
                                    = _tempUID;
                        member[(int)_dropCardType - baseValue] = _currentUID;
                        HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(member);
                    }
                }
                //22 nShotBattle
                else if(_dragDropType >= ManageHeroCard.HeroCardType.kChallengeTowerMember1 && 
                        _dragDropType <= ManageHeroCard.HeroCardType.kChallengeTowerMember3) {
                    // Challenge tower party. It uses the same copy, list-drop and swap rules as
                    // team battle, but has three positions.
                    int baseValue = (int)ManageHeroCard.HeroCardType.kChallengeTowerMember1;
                    int[] member;
                    if(HeroInven.Instance.HeroInvenData.challenge_party != null &&
                       HeroInven.Instance.HeroInvenData.challenge_party.Length > 0) {
                        member = new int[HeroInven.Instance.HeroInvenData.challenge_party.Length];
                        for(int i = 0; i < member.Length; i++) {
                            member[i] = HeroInven.Instance.HeroInvenData.challenge_party[i];
                        }
                    } else {
                        member = new int[3];
                    }

                    // Insert when the hero is absent. When it is present it is moved only if it is
                    // the click-selected card, and it trades places with this slot's hero.
                    if(_dropCardType == ManageHeroCard.HeroCardType.kFormationList) {
                        if (Array.Exists(member, id => id == _tempUID) == false) {
                            member[(int)_dragDropType - baseValue] 
                                    = _tempUID;
                            HeroInven.Instance.Send_C2S_ChallengeTeamMemeberChange(member);
                        } else if (ManageHeroCard.TempSelectUID > 0 &&
                                   ManageHeroCard.TempSelectUID == _tempUID) {
                            int index = Array.FindIndex(member, id => id == _tempUID);
                            member[(int)_dragDropType - baseValue] 
                                    = _tempUID;
                            member[index] = _currentUID;
                            HeroInven.Instance.Send_C2S_ChallengeTeamMemeberChange(member);
                        }
                    } else {
                        // Swap between two challenge positions, both indexed from
                        // kChallengeTowerMember1.
                        member[(int)_dragDropType - baseValue]
                                    = _tempUID;
                        member[(int)_dropCardType - baseValue] = _currentUID;
                        HeroInven.Instance.Send_C2S_ChallengeTeamMemeberChange(member);
                    }
                }					
            }
        }
    }
    
    /// <summary>
    /// Maps a defence card type to its building by checking fixed type ranges. The castle spans
    /// three types and every other building spans two. Any type outside these ranges gives kNone.
    /// </summary>
    private HeroInven.PlacementEnum GetPlaceEnum(
        ManageHeroCard.HeroCardType cardType) {
        HeroInven.PlacementEnum place = HeroInven.PlacementEnum.kNone;
        if (cardType >= ManageHeroCard.HeroCardType.kDefenceCastleTeam1 
            && cardType <= ManageHeroCard.HeroCardType.kDefenceCastleTeam3) {
            return HeroInven.PlacementEnum.kCastle;
        }
        if (cardType >= ManageHeroCard.HeroCardType.kDefenceSmithTeam1 
                 && cardType <= ManageHeroCard.HeroCardType.kDefenceSmithTeam2) {
            return HeroInven.PlacementEnum.kSmith;
        }
        if (cardType >= ManageHeroCard.HeroCardType.kDefenceElixirTeam1 
                 && cardType <= ManageHeroCard.HeroCardType.kDefenceElixirTeam2) {
            return HeroInven.PlacementEnum.kElixir;
        }
        if (cardType >= ManageHeroCard.HeroCardType.kDefenceLeatherTeam1 
                 && cardType <= ManageHeroCard.HeroCardType.kDefenceLeatherTeam2) {
            return HeroInven.PlacementEnum.kLeather;
        }
        if (cardType >= ManageHeroCard.HeroCardType.kDefenceMineTeam1 
                 && cardType <= ManageHeroCard.HeroCardType.kDefenceMineTeam2) {
            return HeroInven.PlacementEnum.kMine;
        }
        if (cardType >= ManageHeroCard.HeroCardType.kDefenceAttributeTeam1 
                 && cardType <= ManageHeroCard.HeroCardType.kDefenceAttributeTeam2) {
            return HeroInven.PlacementEnum.kAttribute;
        }
        return place;
    }
    
    /// <summary>
    /// Returns the stored member array for a building. For kNone or any unlisted value it returns a
    /// new three-slot array of zeros.
    /// </summary>
    private int[] GetPlaceTeamMember(HeroInven.PlacementEnum placeState) {
        int[] member; 
        switch(placeState) {
        case HeroInven.PlacementEnum.kCastle:
            member = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kCastle);
            break;
        case HeroInven.PlacementEnum.kSmith:
            member = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kSmith);
            break;
        case HeroInven.PlacementEnum.kLeather:
            member = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kLeather);
            break;
        case HeroInven.PlacementEnum.kElixir:
            member = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kElixir);
            break;
        case HeroInven.PlacementEnum.kMine:
            member = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kMine);
            break;
        case HeroInven.PlacementEnum.kAttribute:
            member = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kAttribute);
            break;
        default: 
            member = new int[3];
            break;
        }
        return member;
    }
    
    /// <summary>
    /// Offset subtracted from a defence card type's integer value to give its index in that
    /// building's member array. A type 2 above its building's offset lands on index 2.
    /// </summary>
    private int GetPlaceAdjustNumber(HeroInven.PlacementEnum placeState) {
        int adjustValue;
        switch(placeState) {
        case HeroInven.PlacementEnum.kCastle:
            adjustValue = 53;
            break;
        case HeroInven.PlacementEnum.kSmith:
            adjustValue = 56;
            break;
        case HeroInven.PlacementEnum.kElixir:
            adjustValue = 58;
            break;
        case HeroInven.PlacementEnum.kLeather:
            adjustValue = 60;
            break;
        case HeroInven.PlacementEnum.kMine:
            adjustValue = 62;
            break;
        case HeroInven.PlacementEnum.kAttribute:
            adjustValue = 64;
            break;
        default:
            adjustValue = -1;
            break;
        }
        return adjustValue;
    }
    #endregion Public Method
    
    #region Private Method
    // 드랍되는 카드의 name을 받아서 각각의 변수에 저장
    private bool NameParsing(string name, int uid) {
        // Returns true and records the dropped slot kind and uid only when the name has an '@' and
        // the parsed slot kind differs from this slot's own. A card dropped onto a slot of its own
        // kind is therefore ignored.
        bool type = false;
        if (string.IsNullOrEmpty(name) == false) {
            if(name.Contains("@")) {
                name = name.Replace(" ", string.Empty);
                // Drag items are created with cloneOnDrag, so the dragged copy's name carries
                // Unity's "(Clone)" suffix. Removing it, together with the spaces, leaves only the
                // numeric parts.
                name = name.Replace("(Clone)", string.Empty);
                ManageHeroCard.HeroCardType convertType;
                string[] splitStr = name.Split('@');
                // Convert.ToInt32 throws a FormatException when the part before the '@' is not a
                // plain integer. int.Parse below behaves the same way for the uid part.
                convertType = (ManageHeroCard.HeroCardType)Convert.ToInt32(splitStr[NAME_PARSE_CARD_TYPE]);
                // The check runs before either field is written, so a rejected drop leaves
                // _dropCardType and _tempUID unchanged.
                if(convertType != _dragDropType) {
                    _dropCardType = convertType;
                    _tempUID = int.Parse(splitStr[NAME_PARSE_HERO_UID]);
                    type = true;
                }
            }
        }
        return type;
    }
    
    // 프리팹을 업데이트 시킴.
    private void UpdateCard() {
        // The card is created only once. Later calls skip this block and just refresh the card
        // that already exists.
        if (_heroCard == null && _heroCardPrefab != null) {
            if (_heroCardRoot != null) {
                GameObject go = NGUITools.AddChild(_heroCardRoot, _heroCardPrefab);
                _heroCard = go.GetComponent<ManageHeroCard>();
                // The new card is tagged with this slot's type, and its name is what other slots
                // later split on '@'.
                _heroCard._heroCardType = _dragDropType;
                // Support slots for both raid kinds are drawn at 0.7 scale. Defence slots from
                // smith through attribute are drawn at 0.6, while castle slots fall outside that
                // range and keep their prefab scale.
                if (_dragDropType >= ManageHeroCard.HeroCardType.kBossRaidSupportTeam1 && 
                    _dragDropType <= ManageHeroCard.HeroCardType.kBossRaidSupportTeam10) {
                    _heroCard.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                } else if (_dragDropType >= ManageHeroCard.HeroCardType.kPlunderSupportTeam1 && 
                           _dragDropType <= ManageHeroCard.HeroCardType.kPlunderSupportTeam10) {
                    _heroCard.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                } else if (_dragDropType >= ManageHeroCard.HeroCardType.kDefenceSmithTeam1 && 
                           _dragDropType <= ManageHeroCard.HeroCardType.kDefenceAttributeTeam2) {
                    _heroCard.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }
                // Unrestricted dragging with cloneOnDrag means the user drags a copy, and the card
                // stays in place in this slot.
                UIDragDropItem dragComp = go.AddComponent<UIDragDropItem>();
                dragComp.restriction = UIDragDropItem.Restriction.None;
                dragComp.cloneOnDrag = true;
                // The card starts hidden and is shown only below, once a valid hero uid is
                // confirmed.
                _heroCard.Hide();
            }
        }
        if (_heroCard != null) {
            // Uids of 0 or below mean that no hero is in this slot, so the card stays hidden.
            if (_tempUID > 0) {  // 무조건 1 or 마이너스 값 선행 체크
                // A hero is shown and adopted as _currentUID only if HeroInven.InfoLists knows its
                // uid. Otherwise the card is hidden.
                if(HeroInven.Instance.InfoLists.ContainsKey(_tempUID)){		// hero_inven-> scroll_view -> hero_list에 있음.(drag&drop하는 카드)
					_heroCard._heroCardType = _dragDropType;
                    _currentUID = _tempUID;
                    _heroCard.UpdateCard(_currentUID);
                    _heroCard.Show();
                }
                else {
                    _heroCard.Hide();
                }
            }
            else {
                _heroCard.Hide();
            }
        }
    }
    #endregion Private Method
    
    #region Override Method
    #endregion Override Method
    
    #region Coroutine
    #endregion Coroutine
    
    #region Callback
    #endregion Callback
    
    #region Public API
    /// <summary>
    /// Entry point used to fill or empty this slot. A positive uid goes through the private
    /// UpdateCard, which creates the card if needed. A uid of 0 or below clears _currentUID and
    /// empties and hides the card.
    /// </summary>
    public void UpdateCard(int uid) {
        if (uid > 0) { // 0보다 클 경우 팀 슬롯에 등록
            // Stored in _tempUID first because the private UpdateCard reads the uid from that
            // field rather than taking a parameter.
            _tempUID = uid;
            UpdateCard();
        } else {
            // 미등록시 업데이트
            _currentUID = 0;
            // The card may not exist yet if this slot has never received a positive uid, so it is
            // null-checked before being cleared and hidden.
            if (_heroCard != null) {
                _heroCard.ClearUID();
                _heroCard.Hide();
            }
        }
    }
    #endregion Public API
}
