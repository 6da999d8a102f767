/*
 * Checks whether the player may start a mode. CheckPayment compares a per-mode price against the
 * matching play-point counter, and the two team checks test whether a party has enough heroes.
 * Prices are filled in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroUIValidation : MonoBehaviour
{
    public enum Type
    {
        kUnknown = 0,

        kStartAdv           ,
        kStartPvpTeam       ,
        kStartPvpArena      ,
        kStartTownBattle    ,
        kStartCleanUp_1     ,
        kStartCleanUp_5     ,
    }

    public static HeroUIValidation Instance;

    /// <summary>
    /// Only the four start types have prices, each 1; the clean-up types have no entry.
    /// </summary>
    private Dictionary<Type,int> Price = new Dictionary<Type, int>();

    private void Awake()
    {
        if(Instance !=null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        UpdatePrice();
    }

    private void Start()
    {
    }

    private void UpdatePrice()
    {
        Price.Add(Type.kStartAdv,1);
        Price.Add(Type.kStartPvpTeam,1);
        Price.Add(Type.kStartPvpArena,1);
        Price.Add(Type.kStartTownBattle,1);
    }

    /// <summary>
    /// Each type is compared only with its own counter, so clean-up types, kUnknown or a missing
    /// UserInfo give false. multiple scales only the adventure price: multiple 5 needs at least 5
    /// adv_play_point.
    /// </summary>
    public bool CheckPayment(Type type, int multiple = 1)
    {
        bool isSuccess = false; 
        
        if(type != Type.kUnknown && UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null)
        {
            if(type == Type.kStartAdv && Price[type] * multiple <= UserInfo.Instance.UserInfoData.adv_play_point)
            {
                isSuccess = true;
            }
            else if(type == Type.kStartPvpTeam && Price[type] <= PvpTeamManager.Instance._pvpTeamInfo.pvp_play_point)
            {
                isSuccess = true;
            }
            else if(type == Type.kStartPvpArena && Price[type] <= PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point)
            {
                isSuccess = true;
            }
            else if(type == Type.kStartTownBattle && Price[type] <= TownInfo.Instance.TownBattleInfoData.town_battle_play_point)
            {
                isSuccess = true;
            }
        }

        return isSuccess;
    }

    /// <summary>
    /// Uses the team number chosen in AdvReadyUI, valid from 0 to 3, and succeeds when any slot of
    /// that party holds an id above zero.
    /// </summary>
    public bool CheckTeamMemeber()
    {
        if(HeroInven.Instance != null && AdvReadyUI.Instance != null)
        {
            int advTeamNum = AdvReadyUI.Instance.SelectAdvTeamNum;

            if(0 <= advTeamNum && advTeamNum <= 3)
            {
                int[] selectHeroParty = HeroInven.Instance.HeroInvenData.party[advTeamNum];
                for(int i = 0; i<selectHeroParty.Length; i++)
                {
                    if(selectHeroParty[i] > 0) return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Counts filled slots in the arena or team-battle party and succeeds once the count reaches
    /// the limit from the global table; with a limit of 3, three filled slots pass and two fail.
    /// </summary>
    public bool CheckTeamMemeberPvp(Type pvpType)
    {
        int memberCount = 0;
        int maxCount = 0;
        int[] heroParty = null;

        if(HeroInven.Instance != null)
        {
            switch(pvpType)
            {
                case Type.kStartPvpArena:
                    maxCount = Table<GlobalTableData>.GetProperty("PvpArenaLimitCount").Note;
                    heroParty = HeroInven.Instance.HeroInvenData.pvparena_party;
                    break;
                case Type.kStartPvpTeam:
                    maxCount = Table<GlobalTableData>.GetProperty("PvpTeamLimitCount").Note;
                    heroParty = HeroInven.Instance.HeroInvenData.teamBattle_party;
                    break;
            }

            for(int i = 0; i<heroParty.Length; i++)
            {
                if(heroParty[i] > 0) memberCount++;
            }

            if(maxCount <= memberCount)
            {
                return true;
            }
        }

        return false;
    }


}
