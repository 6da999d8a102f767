/*
 * Fills one guardian slot from a GuardianInfo. The slot is blocked when the castle's grade is
 * below the guardian's LevelCheck, the stars follow the grade, and a new mark shows for the
 * guardian group saved in TownInfo. Clicking the slot hides an open TownGateInfoUI and opens
 * GuardianUI on the tab for this guardian's type.
 */
using UnityEngine;

public class GuardianSlotUI : MonoBehaviour {
	
	public GameObject _blockBG;
	public UISprite[] _starGrade;
	public UILabel _label_OpenLevel;
	public UILabel _label_Level;
	public UISprite _guardianIcon;
    public GameObject _newMark;

	GuardianInfo _info;
	bool _bOpen;
	
	public void SetInfo(GuardianInfo info)
	{
		_info = info;
		UpdateUI();
	}
	public void UpdateUI()
	{
		// A null info leaves the slot untouched, including its previous contents and active state.
		if (_info != null)
		{
			gameObject.SetActive (true);

			// is Castle level better than Guardian level?
			CastleTableData CastleData = Table<CastleTableData>.GetProperty (TownInfo.Instance.GetCastleTownObjectInfo().tableData.ID);
            // Inclusive comparison: castle grade 5 opens guardians with a LevelCheck up to 5.
            if(TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade - _info._tableData.LevelCheck >= 0)
            {
                _bOpen = true;
            }
            else
            {
				_bOpen = false;
			}
			
			_blockBG.gameObject.SetActive (!_bOpen);
        	
            for(int i = 0 ; i <  _starGrade.Length; ++i)
            {
            	_starGrade[i].gameObject.SetActive (_info._tableData.Grade > i);
            }
			
			// Blocked slots keep whatever icon and level label they showed before.
			if (_bOpen)
			{
				_guardianIcon.spriteName = _info._tableData.IconID;
            	
				// level string
				_label_Level.text = string.Format ("Lv{0}", _info.level.ToString ());
			}
			
			if (_label_OpenLevel != null)
			{
				_label_OpenLevel.gameObject.SetActive (false);
			}
            
            if(TownInfo.Instance.save_open_guardian_uid > 0)
            {
                // Integer division compares the thousands group of the ids: 3002 and 3001 both
                // give 3, so the mark shows.
                if((TownInfo.Instance.save_open_guardian_uid/1000).Equals(_info._tableData.ID/1000))
                {
                    _newMark.SetActive(true);
                }
                else
                {
                    _newMark.SetActive(false); 
                }
                
            }
            else
            {
               	_newMark.SetActive(false);
            }
		}
	}

	void OnGuardianSlotClick()
	{
        if(TownGateInfoUI.Instance != null && TownGateInfoUI.Instance.gameObject.activeSelf)
        {
            TownGateInfoUI.Instance.Hide();
        }
        
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianInfo);
        
        GuardianUI.Instance.Show();
        // The tab index is GuardianType - 1, so type 2 selects _guardianTab[1].
        GuardianUI.Instance.TabClickSet((GuardianTypeEnum)_info._tableData.GuardianType,GuardianUI.Instance._guardianTab[_info._tableData.GuardianType-1]);
	}
}
