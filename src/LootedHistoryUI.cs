/*
 * Lists the town battles flagged as recent-logout history. Show rebuilds the slot objects from
 * TownInfo's battle history on every call and picks a background from the first entry's
 * destroyed-object count. It closes the window when no entry qualifies; when slots exist, it
 * appends event popup rows of open type 12 to BigSizeEventPopupUI's list. Hide clears PvpModeUI's
 * flag and restores TopInfoUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LootedHistoryUI : MonoBehaviour 
{
    public static LootedHistoryUI Instance;
    public GameObject _uiObj;
    public UIDraggableCamera _draggableCamera;
    public GameObject _slotRes;
    
    public UILabel _staticLabel_Title;
    public UITable _table_List;
    public UILabel _staticLabel_Close;
	
	public GameObject[] _bg_Object;
    
    bool _isFirstShow = true;
    
    /// <summary>
    /// Slots created by the last Show; they are destroyed and cleared at the start of the next one.
    /// </summary>
    List<TownBattleDefenceSlotUI> _slots = new List<TownBattleDefenceSlotUI >();
    
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }
    
    void Start()
    {
        // Start runs after the first Show has already localized, so this reset makes the second
        // Show localize again.
        _isFirstShow=true;
        _uiObj.SetActive(true);
    }
	 
    void Localization()
    {
		_staticLabel_Close.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
		_staticLabel_Title.text = InGameMessageTable.GetPropertyFromLanguage("RecentLogutLootedMsg");
    }
    
    public void Show() 
    {
        if(_isFirstShow)
        {
            Localization();
            _isFirstShow=false;
        }
        gameObject.SetActive(true);
        
        TopInfoUI.Instance.Hide();
        
        // Destroy is deferred to the end of the frame, but the list is cleared now so the new
        // slots are tracked on their own.
        for(int i = 0 ; i <  _slots.Count; ++i)
        {
            GameObject.Destroy(_slots[i].gameObject);
        }
        _slots.Clear();
        
        S2C_Town_Battle_History history = TownInfo.Instance.TownBattleHistory;
		
		// All backgrounds start hidden; at most one is turned on below.
		for (int i = 0 ; i <  _bg_Object.Length; ++i)
		{
			_bg_Object[i].SetActive(false);
		}
		
        if(history != null)
        {
            if(history.history_list != null && history.history_list.Length > 0)
            {
                for(int i =0 ; i < history.history_list.Length; ++i)
                {
                    if(history.history_list[i].recent_logout_history == true)                    
                    {   
                        GameObject obj = NGUITools.AddChild(_table_List.gameObject, _slotRes);
                        TownBattleDefenceSlotUI slot = obj.GetComponent<TownBattleDefenceSlotUI>();
                        slot.SetSlot(history.history_list[i], false);
                        _slots.Add(slot);
						// Only entry 0 picks the background, and only when that entry is itself
						// flagged: 10 destroyed objects choose background 2, 8 or 9 choose
						// background 1, and anything else chooses 0.
						if(i == 0)
						{
							if(history.history_list[i].destroy_object_count == 10)
							{
								_bg_Object[2].SetActive(true);
							}
							else if(history.history_list[i].destroy_object_count >= 8)
							{
								_bg_Object[1].SetActive(true);
							}
							else
							{
								_bg_Object[0].SetActive(true);
							}
						}
                    }
                }
                
                _table_List.Reposition();
            }
            else
            {
                Hide();
            }
        }
		
		// Any case with no flagged entries, including a null history, leaves _slots empty and
		// closes the window.
		if(_slots.Count == 0)
		{
			Hide();
		}
		else if(BigSizeEventPopupUI.Instance != null)
		{
			if(BigSizeEventPopupUI.Instance._listEventPopupData  == null)
			{   
				BigSizeEventPopupUI.Instance._listEventPopupData = new List<PopStoreBaseTableData>();
			}

			PopStoreBaseTableData[] list = null;
			
			// The matching rows are added after any entries the popup list already holds.
			list = Array.FindAll(Table<PopStoreAOSTableData>.DataList, delegate(PopStoreAOSTableData val){
				return (val != null && val.Open_Type==12);});
			
			if(list != null && list.Length >0)
			{
				for(int i = 0; i < list.Length;++i)
				{
					BigSizeEventPopupUI.Instance._listEventPopupData.Add(list[i]);
				}
			}
		}
        
    }
    
    void OnEnable()
    {
        // Re-clamps the scroll view to its bounds whenever the window is enabled.
        _draggableCamera.ConstrainToBounds(true);
    }
    
    public void Hide()
    {
        PvpModeUI.Instance.IsPvpModeUI = false;
        
        gameObject.SetActive(false);
        TopInfoUI.Instance.Show();
        
    }
    
    public void OnCloseButtonClick()
    {
        Hide();
    }
}
