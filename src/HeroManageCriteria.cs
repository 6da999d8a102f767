/*
 * Holds the filter, tab and ordering settings of a hero management list and turns them into an
 * ordered list of hero uids. GetList reads HeroInven.Instance.InfoLists and drops heroes that fail
 * the enabled filters. It tallies the survivors by hero type into _heroTypeCounts and keeps those
 * matching SortType as [uid, grade, level, table id] rows. It then sorts the rows with
 * HeroOrderGrade or HeroOrderLevel, or arranges them in team order. It also replaces SelectCardUID
 * when the current choice is absent, and GetSelectHeroInfo resolves that uid later, so GetList
 * should run before the type counts or the selection are read.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomExtensions;

public class HeroManageCriteria
{
    /// <summary>
    /// Codes matched against tableData.HeroType; _heroTypeCounts uses slots 0 to 3 for the first
    /// four codes but slot 5 for HERO_TYPE_MATERIAL, because slot 4 holds the total.
    /// </summary>
    private const int HERO_TYPE_ATTACK = 0;                                                                             // Type 전사
    private const int HERO_TYPE_DEFENSE = 1;                                                                            // Type 방패
    private const int HERO_TYPE_SUPPORT = 2;                                                                            // Type 사제
    private const int HERO_TYPE_ALLROUND = 3;                                                                           // Type 영웅
    private const int HERO_TYPE_MATERIAL = 4;                                                                           // Type 재료

    private HeroSortTypeEnum _sortType;
    private HeroOrderTypeEnum _orderType;
    private HeroEnum.Position _formationType;


    private bool _isDescend;
    /// <summary>
    /// Uid of the selected hero card; 0 means no card is selected, and GetList then picks one from
    /// its result.
    /// </summary>
    private int _selectCardUID;


    private bool _isRemoveLock;
    private bool _isRemoveTeam;

    private bool _isOnlySkillEnchant;
    private bool _isHeroMix;
    private bool _isHeroEvolution;
    private bool _isHeroTranscendence;

    private int _heroID;
    private int _heroKind;
    private int _restrictGrade;
    private int _restrictLevel;
    private int _restrictEnchant;
    /// <summary>
    /// Per-type tallies from the last GetList: 0 attack, 1 defense, 2 support, 3 allround, 4 every
    /// hero that passed the filters, 5 material.
    /// </summary>
    private int[] _heroTypeCounts = new int[6];

    private HeroDisplayTypeEnum _displayType;

    public HeroManageCriteria()
    {
    }

    public HeroSortTypeEnum SortType
    {
        get { return _sortType; }
        set
        {
            // Clearing the selection makes the next GetList pick the head of the new ordering;
            // OrderType, FormationType and IsDescend do the same, while the filter setters below
            // leave the selection alone.
            _selectCardUID = 0;
            _sortType = value;
        }
    }

    public HeroOrderTypeEnum OrderType
    {
        get { return _orderType; }
        set
        {
            _selectCardUID = 0;
            _orderType = value;
        }
    }

    public HeroEnum.Position FormationType
    {
        get { return _formationType; }
        set
        {
            _selectCardUID = 0;
            _formationType = value;
        }
    }

    public bool IsDescend
    {
        get { return _isDescend; }
        set
        {
            _selectCardUID = 0;

            _isDescend = value;
        }
    }

    /// <summary>
    /// Besides skipping heroes with is_lock == 1, this flag also makes GetList skip the user's
    /// leader hero (leader_uid).
    /// </summary>
    public bool IsRemoveLock
    {
        get { return _isRemoveLock; }
        set { _isRemoveLock = value; }
    }

    /// <summary>
    /// When set, GetList skips every hero whose IsTeamFormation() returns true.
    /// </summary>
    public bool IsRemoveTeam
    {
        get { return _isRemoveTeam; }
        set { _isRemoveTeam = value; }
    }

    /// <summary>
    /// When set, GetList keeps only heroes whose table HeroKind equals HeroKind.
    /// </summary>
    public bool IsOnlySkillEnchant
    {
        get { return _isOnlySkillEnchant; }
        set { _isOnlySkillEnchant = value; }
    }

    /// <summary>
    /// When set, heroes whose table ComposeCheck is 1 are left out; IsHeroEvolution and
    /// IsHeroTranscendence do the same with EvolutionCheck and TranscendCheck.
    /// </summary>
    public bool IsHeroMix
    {
        get { return _isHeroMix; }
        set { _isHeroMix = value; }
    }

    public bool IsHeroEvolution
    {
        get { return _isHeroEvolution; }
        set { _isHeroEvolution = value; }
    }

    public bool IsHeroTranscendence
    {
        get { return _isHeroTranscendence; }
        set { _isHeroTranscendence = value; }
    }

    /// <summary>
    /// Read only while IsHeroTranscendence is set: then a hero is kept only if its table ID equals
    /// this value.
    /// </summary>
    public int HeroID
    {
        get { return _heroID; }
        set { _heroID = value; }
    }

    //SkillEnchant
    public int HeroKind
    {
        get { return _heroKind; }
        set { _heroKind = value; }
    }

    /// <summary>
    /// A value of 0 or below disables the grade filter; a positive value keeps only heroes of
    /// exactly that grade, e.g. 5 keeps grade 5 and drops grades 4 and 6. RestrictLevel and
    /// RestrictEnchant work the same way on level and enchant.
    /// </summary>
    public int RestrictGrade
    {
        get { return _restrictGrade; }
        set { _restrictGrade = value; }
    }

    public int RestrictLevel
    {
        get { return _restrictLevel; }
        set { _restrictLevel = value; }
    }

    public int RestrictEnchant
    {
        get { return _restrictEnchant; }
        set { _restrictEnchant = value; }
    }

    /// <summary>
    /// Set without checks; the next GetList replaces any uid that is 0 or not in its result.
    /// </summary>
    public int SelectCardUID
    {
        get { return _selectCardUID; }
        set { _selectCardUID = value; }
    }

    public HeroDisplayTypeEnum DisplayType
    {
        get { return _displayType; }
        set { _displayType = value; }
    }

    /// <summary>
    /// Returns the internal array itself, so callers see the values rewritten by each later GetList
    /// call.
    /// </summary>
    public int[] GetHeroTypeCounts
    {
        get
        {
            return _heroTypeCounts;
        }
    }

    /// <summary>
    /// Returns the visible hero uids in display order; an empty or missing inventory yields an
    /// empty list with all counts zero and leaves the selection unchanged.
    /// </summary>
    public List<int> GetList()
    {
        List<int> uid_donghi_list = new List<int>();

        // Counts restart at zero on every call so they describe only this pass.
        System.Array.Clear(_heroTypeCounts, 0, _heroTypeCounts.Length);

        if (HeroInven.Instance != null && HeroInven.Instance.InfoLists != null && HeroInven.Instance.InfoLists.Count > 0)
        {
            int[] uid_order;

            List<int[]> sort_hero_list = new List<int[]>();

            int[] teamMembers = null;

            // teamMembers is filled only for the formation tab; it later both limits which heroes
            // are listed and decides their order in place of OrderType.
            if (SortType == HeroSortTypeEnum.kFormation && HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
            {
                if (_formationType == HeroEnum.Position.kTeam1 || _formationType == HeroEnum.Position.kTeam2 || _formationType == HeroEnum.Position.kTeam3)
                {
                    // Each normal team uses one row of party, picked by ToIndex(); kPvpTeam leaves
                    // teamMembers null, so the formation tab lists nothing for it.
                    teamMembers = HeroInven.Instance.HeroInvenData.party[_formationType.ToIndex()];
                }
                else if (_formationType == HeroEnum.Position.kPvpTeam)
                {
                }
                else if (_formationType == HeroEnum.Position.kRush && HeroInven.Instance && HeroInven.Instance.HeroInvenData != null && HeroInven.Instance.HeroInvenData.plunder_party != null)
                {
                    // The set removes uids that appear in both rush rows.
                    HashSet<int> plunderMembers = new HashSet<int>();

                    int[][] plunder_party = HeroInven.Instance.HeroInvenData.plunder_party;

                    // Only rows 0 and 1 of plunder_party are read, and a uid of 0 or below marks
                    // an empty slot.
                    for (int i = 0; i < plunder_party[0].Length; i++)
                    {
                        if (plunder_party[0][i] > 0)
                            plunderMembers.Add(plunder_party[0][i]);
                    }

                    for (int i = 0; i < plunder_party[1].Length; i++)
                    {
                        if (plunder_party[1][i] > 0)
                            plunderMembers.Add(plunder_party[1][i]);
                    }

                    // With no positive uid, teamMembers stays null, which again gives an empty
                    // formation tab.
                    if (plunderMembers.Count > 0)
                    {
                        teamMembers = new int[plunderMembers.Count];
                        plunderMembers.CopyTo(teamMembers);
                        plunderMembers.Clear();
                    }
                    plunderMembers = null;
                }
            }

            int[] uidInFormation = null;

            if (_isRemoveTeam == true)
            {
                List<int> heroUids = new List<int>();

                //전투대형에 등록된 uid
                int[][] formationUids = HeroInven.Instance.HeroInvenData.party;
                for (int i = 0; i < formationUids.Length; ++i)
                {
                    for (int j = 0; j < formationUids[i].Length; ++j)
                    {
                        if (formationUids[i][j] > 0)
                            heroUids.Add(formationUids[i][j]);
                    }
                }
                uidInFormation = heroUids.ToArray();
            }
            HeroInfo heroInfo;

            foreach (HeroInfo hero in HeroInven.Instance.InfoLists.Values)
            {
                heroInfo = hero as HeroInfo;
                // The filters run in sequence, and any failure skips the hero before it is counted
                // or listed.
                if (_isRemoveLock == true && heroInfo.is_lock == 1)
                    continue;
                else
                {
                    if (_isRemoveTeam == true)
                    {
                        //전투대형에서 제외
                        if (heroInfo.IsTeamFormation())
                            continue;
                    }

                    //전용기술인챈트에서 대표 영웅 제거
                    if (_isOnlySkillEnchant == true)
                    {
                        if (heroInfo.tableData.HeroKind != _heroKind)
                            continue;
                    }

                    if (_isRemoveLock == true)
                    {
                        if (heroInfo.uid == UserInfo.Instance.UserInfoData.leader_uid)
                            continue;
                    }

                    //조합가능 여부
                    if (_isHeroMix == true)
                    {
                        if (heroInfo.tableData.ComposeCheck == 1)
                            continue;
                    }

                    //진화가능 여부
                    if (_isHeroEvolution == true)
                    {
                        if (heroInfo.tableData.EvolutionCheck == 1)
                            continue;
                    }

                    //초월가능 여부
                    if (_isHeroTranscendence == true)
                    {
                        if (heroInfo.tableData.TranscendCheck == 1)
                            continue;
                        if (heroInfo.tableData.ID != _heroID)
                            continue;
                    }

                    //등급
                    if (_restrictGrade > 0 && heroInfo.tableData.Grade != _restrictGrade)
                    {
                        continue;
                    }

                    //레벨
                    if (_restrictLevel > 0 && heroInfo.level != _restrictLevel)
                    {
                        continue;
                    }

                    //강화
                    if (_restrictEnchant > 0 && heroInfo.enchant != _restrictEnchant)
                    {
                        continue;
                    }

                    //Count
                    if (heroInfo.tableData.HeroType == HERO_TYPE_ATTACK)
                        _heroTypeCounts[0]++;
                    else if (heroInfo.tableData.HeroType == HERO_TYPE_DEFENSE)
                        _heroTypeCounts[1]++;
                    else if (heroInfo.tableData.HeroType == HERO_TYPE_SUPPORT)
                        _heroTypeCounts[2]++;
                    else if (heroInfo.tableData.HeroType == HERO_TYPE_ALLROUND)
                        _heroTypeCounts[3]++;
                    else if (heroInfo.tableData.HeroType == HERO_TYPE_MATERIAL)
                        _heroTypeCounts[5]++;

                    // Tallies are taken after the filters but before the SortType check, so they
                    // cover every surviving hero whatever tab is shown; slot 4 grows for each one,
                    // even a hero whose HeroType matches none of the five codes.
                    _heroTypeCounts[4]++;

                    //타입별 분류.
                    if (SortType == HeroSortTypeEnum.kFormation)
                    {
                        if (teamMembers != null)
                        {
                            // Only members of teamMembers are listed, and a team whose first slot
                            // is 0 or less lists none, even if later slots are filled.
                            if (teamMembers[0] > 0 && System.Array.Exists(teamMembers, member => member == heroInfo.uid))
                            {
                                // Row layout shared by every tab and by the comparators: [0] uid,
                                // [1] grade, [2] level, [3] hero_table_id.
                                uid_order = new int[4];
                                uid_order[0] = heroInfo.uid;
                                uid_order[1] = heroInfo.tableData.Grade;
                                uid_order[2] = heroInfo.level;
                                uid_order[3] = heroInfo.hero_table_id;
                                sort_hero_list.Add(uid_order);
                            }
                        }
                    }
                    else if (SortType == HeroSortTypeEnum.kAttack)
                    {
                        if (heroInfo.tableData.HeroType == HERO_TYPE_ATTACK)
                        {
                            uid_order = new int[4];
                            uid_order[0] = heroInfo.uid;
                            uid_order[1] = heroInfo.tableData.Grade;
                            uid_order[2] = heroInfo.level;
                            uid_order[3] = heroInfo.hero_table_id;
                            sort_hero_list.Add(uid_order);
                        }
                    }
                    else if (SortType == HeroSortTypeEnum.kDefense)
                    {
                        if (heroInfo.tableData.HeroType == HERO_TYPE_DEFENSE)
                        {
                            uid_order = new int[4];
                            uid_order[0] = heroInfo.uid;
                            uid_order[1] = heroInfo.tableData.Grade;
                            uid_order[2] = heroInfo.level;
                            uid_order[3] = heroInfo.hero_table_id;
                            sort_hero_list.Add(uid_order);
                        }
                    }
                    else if (SortType == HeroSortTypeEnum.kSupport)
                    {
                        if (heroInfo.tableData.HeroType == HERO_TYPE_SUPPORT)
                        {
                            uid_order = new int[4];
                            uid_order[0] = heroInfo.uid;
                            uid_order[1] = heroInfo.tableData.Grade;
                            uid_order[2] = heroInfo.level;
                            uid_order[3] = heroInfo.hero_table_id;
                            sort_hero_list.Add(uid_order);
                        }
                    }
                    else if (SortType == HeroSortTypeEnum.kAllround)
                    {
                        if (heroInfo.tableData.HeroType == HERO_TYPE_ALLROUND)
                        {
                            uid_order = new int[4];
                            uid_order[0] = heroInfo.uid;
                            uid_order[1] = heroInfo.tableData.Grade;
                            uid_order[2] = heroInfo.level;
                            uid_order[3] = heroInfo.hero_table_id;
                            sort_hero_list.Add(uid_order);
                        }
                    }
                    else if (SortType == HeroSortTypeEnum.kAll)
                    {
                        // The all tab takes every filtered hero without a type check.
                        uid_order = new int[4];
                        uid_order[0] = heroInfo.uid;
                        uid_order[1] = heroInfo.tableData.Grade;
                        uid_order[2] = heroInfo.level;
                        uid_order[3] = heroInfo.hero_table_id;
                        sort_hero_list.Add(uid_order);
                    }
                    //재료영웅.
                    else if (SortType == HeroSortTypeEnum.kMaterial)
                    {
                        if (heroInfo.tableData.HeroType == HERO_TYPE_MATERIAL)
                        {
                            uid_order = new int[4];
                            uid_order[0] = heroInfo.uid;
                            uid_order[1] = heroInfo.tableData.Grade;
                            uid_order[2] = heroInfo.level;
                            uid_order[3] = heroInfo.hero_table_id;
                            sort_hero_list.Add(uid_order);
                        }
                    }
                }
            }

            //정렬
            if (sort_hero_list.Count > 0)
            {
                // teamMembers is non-null only on the formation tab, so OrderType and IsDescend
                // are ignored there.
                if (teamMembers == null)
                {
                    // The comparators return -1 when their first row ranks higher, so passing (x,
                    // y) sorts highest first and swapping the arguments sorts lowest first; an
                    // OrderType other than kGrade or kLevel leaves the rows in inventory
                    // enumeration order.
                    if (_orderType == HeroOrderTypeEnum.kGrade)
                    {
                        if (IsDescend == true)
                            sort_hero_list.Sort((x, y) => HeroOrderGrade(x, y));
                        else
                            sort_hero_list.Sort((x, y) => HeroOrderGrade(y, x));
                    }
                    else if (_orderType == HeroOrderTypeEnum.kLevel)
                    {
                        if (IsDescend == true)
                            sort_hero_list.Sort((x, y) => HeroOrderLevel(x, y));
                        else
                            sort_hero_list.Sort((x, y) => HeroOrderLevel(y, x));
                    }
                }
                else
                {
                    // Moving each member to the end, in teamMembers order, leaves the list in team
                    // order: rows [C, A, B] with team [A, B, C] become [C, B, A], then [C, A, B],
                    // then [A, B, C].
                    for (int idx = 0; idx < teamMembers.Length; idx++)
                    {
                        if (teamMembers[idx] > 0)
                        {
                            int index = sort_hero_list.FindIndex(hero => hero[0] == teamMembers[idx]);
                            if (index >= 0)
                            {
                                int[] teamMember = sort_hero_list[index];
                                sort_hero_list.RemoveAt(index);
                                sort_hero_list.Add(teamMember);
                            }
                        }
                    }
                }

                // slotIndex marks where the next formation hero is inserted, which keeps formation
                // heroes at the front in their sorted order.
                int slotIndex = 0;
                for (int i = 0; i < sort_hero_list.Count; ++i)
                {
                    HeroInfo hi = HeroInven.Instance.GetHeroInfo(sort_hero_list[i][0]);

                    // While one of the team-management screens is active, heroes keep the sorted
                    // order and no formation heroes are pulled forward.
                    if ((PvpTeamManageUI.Instance != null && PvpTeamUI.Instance._state == PvpTeamUI.PvpTeamUIState.kPvPTeamManage && PvpTeamUI.Instance.gameObject.activeSelf) ||
                        (TeamManageUI.Instance != null && TeamManageUI.Instance.gameObject.activeSelf) ||
                        (CastleTeamManageUI.Instance != null && CastleTeamManageUI.Instance.gameObject.activeSelf) ||
                        (CastleDefenceTeamManageUI.Instance != null && CastleDefenceTeamManageUI.Instance.gameObject.activeSelf))
                    {
                        uid_donghi_list.Add(sort_hero_list[i][0]);
                    }
                    else if (hi.IsTeamFormation())
                    {
                        // Example: sorted [A, B, C] where A and C are in a formation gives A at 0,
                        // then B appended, then C inserted at 1, so the result is [A, C, B].
                        uid_donghi_list.Insert(slotIndex, sort_hero_list[i][0]);
                        slotIndex = slotIndex + 1;
                    }
                    else
                    {
                        uid_donghi_list.Add(sort_hero_list[i][0]);
                    }
                }
            }

            //현재 선택된 카드가 없다면, 정렬된 리스트의 맨 앞에 있는것을 선택해준다.
            if (SelectCardUID == 0 || uid_donghi_list.Contains(SelectCardUID) == false)
            {
                // The new choice is the first row of sort_hero_list, which can differ from the
                // first uid returned when formation heroes were moved ahead of it.
                if (uid_donghi_list.Count > 0)
                {
                    //자동 선택을 강제하면 초월, 조합 Max 개체가 재료 리스트에서 표시 되지 않음.
                    _selectCardUID = sort_hero_list[0][0];
                }
                else
                {
                    // With nothing listed, the selection falls back to the first slot of the first
                    // party row, which may itself be 0.
                    _selectCardUID = HeroInven.Instance.HeroInvenData.party[0][0];
                }
            }
        }

        return uid_donghi_list;
    }


    /// <summary>
    /// Resolves the current selection to a HeroInfo, using the leader hero while no card is
    /// selected, and returns null when HeroInven has no instance.
    /// </summary>
    public HeroInfo GetSelectHeroInfo()
    {
        if (HeroInven.Instance != null)
        {
            if (_selectCardUID > 0)
            {
                return HeroInven.Instance.GetHeroInfo(_selectCardUID);
            }
            else
            {
                //초기값
                return HeroInven.Instance.GetHeroInfo(UserInfo.Instance.UserInfoData.leader_uid);
            }
        }
        return null;
    }

    /// <summary>
    /// Orders by grade, then level, then hero table id, larger first in each. Rows with grades 5
    /// and 4 return -1 for (5-row, 4-row), and equal grade 5 with levels 30 and 20 also returns -1.
    /// Only identical grade, level and table id return 0; every other case returns 1.
    /// </summary>
    private int HeroOrderGrade(int[] src, int[] dest)
    {
        int iGrade = 1;
        int iLevel = 2;
        int iTid = 3;

        if (src[iGrade] > dest[iGrade])
            return -1;
        else if (src[iGrade] == dest[iGrade])
        {
            if (src[iLevel] > dest[iLevel])
                return -1;
            else if (src[iLevel] == dest[iLevel])
            {
                if (src[iTid] > dest[iTid])
                    return -1;
                else if (src[iTid] == dest[iTid])
                    return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// Same scheme as HeroOrderGrade, but level is compared first, then grade, then table id; e.g.
    /// level 40 grade 3 ranks before level 30 grade 6.
    /// </summary>
    private int HeroOrderLevel(int[] src, int[] dest)
    {
        int iGrade = 1;
        int iLevel = 2;
        int iTid = 3;

        if (src[iLevel] > dest[iLevel])
            return -1;
        else if (src[iLevel] == dest[iLevel])
        {
            if (src[iGrade] > dest[iGrade])
                return -1;
            else if (src[iGrade] == dest[iGrade])
            {
                if (src[iTid] > dest[iTid])
                    return -1;
                else if (src[iTid] == dest[iTid])
                    return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// 장비 강화 플랭 0 = 없다
    /// </summary>
    public int EquipPopupUID
    {
        // Reads the uid from the equipment popup of ManagementPopupUI and falls back to 0 when
        // that popup or its owner is absent.
        get
        {
            if (ManagementPopupUI.Instance && ManagementPopupUI.Instance._equipPopupUI != null)
            {
                return ManagementPopupUI.Instance._equipPopupUI.uid;
            }
            else
            {
                return 0;
            }
        }
    }

    public int ItemPopupUID
    {
        // Same lookup as EquipPopupUID for the item popup, returning 0 when there is none.
        get
        {
            if (ManagementPopupUI.Instance && ManagementPopupUI.Instance._itemPopupUI != null)
            {
                return ManagementPopupUI.Instance._itemPopupUI.uid;
            }
            else
            {
                return 0;
            }
        }
    }
}
