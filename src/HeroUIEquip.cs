/*
 * Runs the hero equipment screen: it registers the main and sub panels in lookup tables keyed by
 * enum value, hides them, and hides other hero screens that are still open. Show refreshes the
 * item inventory from the server before opening the info panel. SwitchState keeps one main panel
 * visible at a time. Sub panels are turned on and off on their own, next to whichever main panel
 * is active. Awake keeps a single instance in Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class HeroUIEquip : MonoBehaviour
{
    public static HeroUIEquip Instance;
    private HeroUIEquipBase _activeState = null;
    private ItemInfo _activeItem = null;
    public HeroUIEquipBase[] heroUIEquipStates;
    public HeroUIEquipBase[] heroUIEquipSubStates;
    private Dictionary<HeroUIConst.EquipStateType, HeroUIEquipBase> _stateDic = new Dictionary<HeroUIConst.EquipStateType, HeroUIEquipBase>();
    private Dictionary<HeroUIConst.EquipStateSubType, HeroUIEquipBase> _stateSubDic = new Dictionary<HeroUIConst.EquipStateSubType, HeroUIEquipBase>();

    public ItemInfo ActiveItem
    {
        set { _activeItem = value; }
        get { return _activeItem; }
    }

    public HeroUIEquipBase activeState
    {
        get { return _activeState; }
    }

    /// <summary>
    /// Reverse lookup from the active panel to its key; before any panel has been switched in, no
    /// entry matches and the enum's default value comes back.
    /// </summary>
    public HeroUIConst.EquipStateType ActiveStateType
    {
        get
        {
            return _stateDic.FirstOrDefault(aValue => aValue.Value == _activeState).Key;
        }
    }

    void Awake()
    {
        // A second copy destroys itself so Instance keeps pointing at the first one.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// Array index i becomes enum value i + 1, so element 0 is registered as value 1. A null
    /// element ends the whole method at once, including the later loop and the hiding of other
    /// screens.
    /// </summary>
    void InitStates()
    {
        for (int i = 0; i < heroUIEquipStates.Length; ++i)
        {
            if (heroUIEquipStates[i] != null)
            {
                // Keys already present are kept, so calling Show again does not throw on Add.
                if (!_stateDic.ContainsKey((HeroUIConst.EquipStateType)(i + 1)))
                {
                    _stateDic.Add((HeroUIConst.EquipStateType)(i + 1), heroUIEquipStates[i]);
                }

                if (heroUIEquipStates[i].gameObject.activeSelf)
                {
                    heroUIEquipStates[i].gameObject.SetActive(false);
                }
            }
            else
            {
                return;
            }
        }

        for (int i = 0; i < heroUIEquipSubStates.Length; ++i)
        {
            if (heroUIEquipSubStates[i] != null)
            {
                if (!_stateSubDic.ContainsKey((HeroUIConst.EquipStateSubType)(i + 1)))
                {
                    _stateSubDic.Add((HeroUIConst.EquipStateSubType)(i + 1), heroUIEquipSubStates[i]);
                }

                if (heroUIEquipSubStates[i].gameObject.activeSelf)
                {
                    heroUIEquipSubStates[i].gameObject.SetActive(false);
                }
            }
            else
            {
                return;
            }
        }

        if(HeroUIStateAdv.Instance != null && HeroUIStateAdv.Instance.gameObject.activeSelf)
        {
            HeroUIStateAdv.Instance.Hide();
        }

        if(HeroUIStatePvpTeam.Instance != null && HeroUIStatePvpTeam.Instance.gameObject.activeSelf)
        {
            HeroUIStatePvpTeam.Instance.Hide();
        }

        if(HeroUIStatePvpArena.Instance != null && HeroUIStatePvpArena.Instance.gameObject.activeSelf)
        {
            HeroUIStatePvpArena.Instance.Hide();
        }

        if(HeroUIStateTownBattle.Instance != null && HeroUIStateTownBattle.Instance.gameObject.activeSelf)
        {
            HeroUIStateTownBattle.Instance.Hide();
        }

        if(HeroUIStateTeam.Instance != null && HeroUIStateTeam.Instance.gameObject.activeSelf)
        {
            HeroUIStateTeam.Instance.Hide();
        }
    }

    public void ClearSubStates()
    {
        // Reads keys 1 through Count, which matches InitStates filling the table from index 0 and
        // stopping at the first null.
        if (_stateSubDic != null && 0 < _stateSubDic.Count)
        {
            for (int i = 0; i < _stateSubDic.Count; ++i)
            {
                _stateSubDic[(HeroUIConst.EquipStateSubType)(i + 1)].gameObject.SetActive(false);
            }
        }
    }
    
    public void Show()
    {
        if (HeroUIManager.Instance != null && ItemInven.Instance != null)
        {
            InitStates();

            // Restarting by name leaves at most one inventory request loop running if Show is
            // called twice.
            StopCoroutine("SendPacket");
            StartCoroutine("SendPacket");
        }
        else
        {
            HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateTeam);
        }
    }

    public void Hide()
    {
        if (HeroUIManager.Instance != null && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// While logged in, it requests the inventory and polls every 0.01 s until the inventory
    /// reports IsUpdate. Otherwise it goes back to the town lobby with a message.
    /// </summary>
    private IEnumerator SendPacket()
    {
        if (ClientSocket.Instance._IsLogin)
        {
            ItemInven itemInven = ItemInven.Instance;
            itemInven.Send_C2S_Item_Inven();

            while (itemInven.IsUpdate == false)
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            Hide();
            TownInfo.Instance.LoadTownLobby();
            string message = InGameSystemMessage.GetPropertyFromLanguage("CantConnect");
            MessageBoxUI.Instance.PushMessageBox(message);
            // This yields only once; the coroutine then goes on to the lines below.
            yield return false;
        }

        HeroUIStateInfo.Instance.Hide();
        SwitchState(HeroUIConst.EquipStateType.kStateInfo);
    }

    public void SwitchState(HeroUIConst.EquipStateType newStateType)
    {
        HeroUIEquipBase newState = _stateDic[newStateType];

        if (newStateType == HeroUIConst.EquipStateType.kStateNone) return;

        // The old panel is hidden only if it is visible and differs from the new one. Re-selecting
        // the current panel just calls Show on it again.
        if (_activeState != null && _activeState.gameObject.activeSelf && _activeState != newState)
        {
            HeroUIEquipBase swapState = _activeState;
            // For the up and mix panels, _activeState already points at the new panel while the
            // old panel's Hide runs.
            if (newStateType == HeroUIConst.EquipStateType.kStateUp || newStateType == HeroUIConst.EquipStateType.kStateMix)
            {
                _activeState = newState;
            }
            swapState.Hide();
        }

        _activeState = newState;
        _activeState.Show();
    }

    public void TurnOnSubState(HeroUIConst.EquipStateSubType subStateType)
    {
        if (HeroUIConst.EquipStateSubType.kNone == subStateType) return;

        var subState = _stateSubDic[subStateType];
        // Show runs only for an inactive sub panel, so repeated calls do not show it twice.
        if (subState != null && !subState.gameObject.activeSelf)
        {
            subState.Show();
        }
    }

    public void TurnOffSubState(HeroUIConst.EquipStateSubType subStateType)
    {
        if (HeroUIConst.EquipStateSubType.kNone == subStateType) return;

        var subState = _stateSubDic[subStateType];
        if (subState != null && subState.gameObject.activeSelf)
        {
            subState.Hide();
        }
    }
}
