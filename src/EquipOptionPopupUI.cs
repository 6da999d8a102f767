/*
 * Shows a result popup that compares two equipment items' options side by side, which the code
 * labels A and B. ShowSuccess is the entry point: it checks the inspector-assigned labels once
 * through Validation, localizes static texts on first Show, then SetupSuccess fills up to six
 * option rows per side from the prefix, main and sub options. Each B row is compared with the
 * matching A option, and either shows a positive difference as "(+x)" or is wrapped in the
 * localized bonus format. A single item card is instantiated lazily, reused across calls, and its
 * uid is handed back to the equipment option screen when the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipOptionPopupUI : MonoBehaviour
{
	// Option 테이블에 정의된 인덱스
	private const int OPTION_TITLE = 0;
	/// <summary>
	/// Value label index; each row in both the A and B groups holds a title and a value label at
	/// these two indices.
	/// </summary>
	private const int OPTION_VALUE = 1;
	/// <summary>
	/// Increase label index, present only in B rows, which is why B rows need three labels.
	/// </summary>
	private const int OPTION_INCRE = 2;
	/// <summary>
	/// Number of option rows per side; both jagged arrays are sized by this and the reset loop
	/// walks this many rows.
	/// </summary>
	private const int OPTION_MAX = 6;
	// 옵션의 라벨갯수
	private const int OPTION_MAX_A = 2;
	private const int OPTION_MAX_B = 3;
	
	public UILabel _txtTitleSuccess;
	public UILabel _txtSubTitleA;
	public UILabel _txtSubTitleB;
	public UILabel _lblItemName;
	public UILabel _txtBtnOkSuccess;
	
	// 장비A의 옵션 (name/value)
	public UILabel[] _lblOptions1A;
	public UILabel[] _lblOptions2A;
	public UILabel[] _lblOptions3A;
	public UILabel[] _lblOptions4A;
	public UILabel[] _lblOptions5A;
	public UILabel[] _lblOptions6A;
	// 장비B의 옵션
	public UILabel[] _lblOptions1B;
	public UILabel[] _lblOptions2B;
	public UILabel[] _lblOptions3B;
	public UILabel[] _lblOptions4B;
	public UILabel[] _lblOptions5B;
	public UILabel[] _lblOptions6B;
	/// <summary>
	/// Built by Validation from the six A row arrays; SetupSuccess indexes it without null checks,
	/// so it must only run after validation has succeeded.
	/// </summary>
	private UILabel[][] _OptionAs;
	private UILabel[][] _OptionBs;
	
	/// <summary>
	/// Once true, Validation is never run again; while false it reruns on every ShowSuccess and
	/// rebuilds both row arrays.
	/// </summary>
	private bool _isValidValue = false;
	
	public GameObject _objEquipCardRoot; 			// 장착카드 삽입될 위치
	public GameObject _objEquipCardPrefab;
	/// <summary>
	/// Created on the first successful setup and kept for later calls, so only one card ever sits
	/// under the root.
	/// </summary>
	private ManageItemCard _equipCard;				// 인스턴스화된 장착템 카드
	
	/// <summary>
	/// Makes Localization run only on the first Show call.
	/// </summary>
	private bool _isFirstShow = true;
	
	/// <summary>
	/// Used as a composite format string with the option text as argument 0, wrapping options on B
	/// that have no counterpart on A.
	/// </summary>
	private string _strBonusOption = string.Empty;
	
	void Start()
	{
	}

	/// <summary>
	/// Fills the static labels from the message table, skipping any label left unassigned, and
	/// caches the bonus format string.
	/// </summary>
	private void Localization()
	{
		if(_txtTitleSuccess != null)
			_txtTitleSuccess.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionPopupUI_txtTitleSuccess");
		if(_txtSubTitleA != null)		
			_txtSubTitleA.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionPopupUI_txtSubTitleA");
		if(_txtSubTitleB != null)
			_txtSubTitleB.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionPopupUI_txtSubTitleB");
		if(_txtBtnOkSuccess != null)		
			_txtBtnOkSuccess.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionPopupUI_txtBtnOkSuccess");	
		_strBonusOption = InGameMessageTable.GetPropertyFromLanguage("EquipOptionPopupUI_lblBonusOption");
	}
	
	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		if(!gameObject.activeSelf)
			gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Nothing is shown unless validation passes and both items are non-null; the popup is
	/// activated before its rows are filled.
	/// </summary>
	public void ShowSuccess(ref EquipInfo EquipA, ref EquipInfo EquipB)
	{
		if(!_isValidValue)
			Validation();
		
		if(_isValidValue && EquipA!=null && EquipB!=null)
		{
			Show();
			SetupSuccess(ref EquipA, ref EquipB);
		}
	}
	
	public void Hide()
	{
		if(gameObject.activeSelf)
			gameObject.SetActive(false);
	}
	
	/// <summary>
	/// UI Object들의 유효성 검사
	/// </summary>
	/// 인스펙터에서 잘 드래그해 넣어줬는지 체크
	private void Validation()
	{
		// Each flag stays true only if every check in its group passes: A rows, B rows, and the
		// card prefab with its root.
		bool bReadyA = true;
		bool bReadyB = true;
		bool bReadyC = true;
		
		// NOTE !
		//  어느 하나라도 NULl이여서는 안된다
		//  해당 오브젝트가 잡히지 않았거나 설정하지 않았다면
		//... 뭐 이런 이유로 에러가 나기 시작한다
		//  추후 다른 컨텐츠 작업할때 이런 라벨 유효성 체크 코드를 참고하도록 할 것!. 
		
		// Option A
		_OptionAs = new UILabel[OPTION_MAX][];
		
		// A row counts as valid only if its array has exactly two labels and both are assigned; a
		// failing row leaves its slot null and clears the group flag.
		if(_lblOptions1A != null && _lblOptions1A.Length == OPTION_MAX_A
			&& _lblOptions1A[OPTION_TITLE]!=null && _lblOptions1A[OPTION_VALUE]!=null)
			_OptionAs[0] = _lblOptions1A;
		else bReadyA = false;
		if(_lblOptions2A != null && _lblOptions2A.Length == OPTION_MAX_A
			&& _lblOptions2A[OPTION_TITLE]!=null && _lblOptions2A[OPTION_VALUE]!=null)
			_OptionAs[1] = _lblOptions2A;
		else bReadyA = false;
		if(_lblOptions3A != null && _lblOptions3A.Length == OPTION_MAX_A
			&& _lblOptions3A[OPTION_TITLE]!=null && _lblOptions3A[OPTION_VALUE]!=null)
			_OptionAs[2] = _lblOptions3A;
		else bReadyA = false;
		if(_lblOptions4A != null && _lblOptions4A.Length == OPTION_MAX_A
			&& _lblOptions4A[OPTION_TITLE]!=null && _lblOptions4A[OPTION_VALUE]!=null)
			_OptionAs[3] = _lblOptions4A;
		else bReadyA = false;	
		if(_lblOptions5A != null && _lblOptions5A.Length == OPTION_MAX_A
			&& _lblOptions5A[OPTION_TITLE]!=null && _lblOptions5A[OPTION_VALUE]!=null)
			_OptionAs[4] = _lblOptions5A;
		else bReadyA = false;	
		if(_lblOptions6A != null && _lblOptions6A.Length == OPTION_MAX_A
			&& _lblOptions6A[OPTION_TITLE]!=null && _lblOptions6A[OPTION_VALUE]!=null)
			_OptionAs[5] = _lblOptions6A;
		else bReadyA = false;
		
		// Option B
		_OptionBs = new UILabel[OPTION_MAX][];
		
		// B rows must have exactly three labels, and the increase label must also be assigned.
		if(_lblOptions1B != null && _lblOptions1B.Length == OPTION_MAX_B
			&& _lblOptions1B[OPTION_TITLE]!=null && _lblOptions1B[OPTION_VALUE]!=null && _lblOptions1B[OPTION_INCRE]!=null)
			_OptionBs[0] = _lblOptions1B;
		else bReadyB = false;
		if(_lblOptions2B != null && _lblOptions2B.Length == OPTION_MAX_B
			&& _lblOptions2B[OPTION_TITLE]!=null && _lblOptions2B[OPTION_VALUE]!=null && _lblOptions2B[OPTION_INCRE]!=null)
			_OptionBs[1] = _lblOptions2B;
		else bReadyB = false;
		if(_lblOptions3B != null && _lblOptions3B.Length == OPTION_MAX_B
			&& _lblOptions3B[OPTION_TITLE]!=null && _lblOptions3B[OPTION_VALUE]!=null && _lblOptions3B[OPTION_INCRE]!=null)
			_OptionBs[2] = _lblOptions3B;
		else bReadyB = false;
		if(_lblOptions4B != null && _lblOptions4B.Length == OPTION_MAX_B
			&& _lblOptions4B[OPTION_TITLE]!=null && _lblOptions4B[OPTION_VALUE]!=null && _lblOptions4B[OPTION_INCRE]!=null)
			_OptionBs[3] = _lblOptions4B;
		else bReadyB = false;
		if(_lblOptions5B != null && _lblOptions5B.Length == OPTION_MAX_B
			&& _lblOptions5B[OPTION_TITLE]!=null && _lblOptions5B[OPTION_VALUE]!=null && _lblOptions5B[OPTION_INCRE]!=null)
			_OptionBs[4] = _lblOptions5B;
		else bReadyB = false;
		if(_lblOptions6B != null && _lblOptions6B.Length == OPTION_MAX_B
			&& _lblOptions6B[OPTION_TITLE]!=null && _lblOptions6B[OPTION_VALUE]!=null && _lblOptions6B[OPTION_INCRE]!=null)
			_OptionBs[5] = _lblOptions6B;
		else bReadyB = false;
		
		// Equip Prefab
		if(_objEquipCardPrefab == null || _objEquipCardRoot == null)
			bReadyC = false;
		
		// All three groups must pass; a single missing label keeps the popup from showing at all.
		_isValidValue = bReadyA && bReadyB && bReadyC;
	}
	
	/// <summary>
	/// 옵션 성공
	/// </summary>
	private void SetupSuccess(ref EquipInfo equipA, ref EquipInfo equipB)
	{
		if(equipA!=null && equipB!=null)
		{
			// Shared write cursor into the rows; prefix, main and sub options fill consecutive
			// rows on each side, so a missing prefix moves the main option up to row 0.
			int nOptionTypeIndex = 0;
			OptionTableData tableData = null;
			
			// 전체 초기화
			for(int i=0; i<OPTION_MAX; ++i)
			{
				// Resets all six rows on both sides so rows not reached by this call stay hidden.
				// Only title objects and B increase labels are toggled here.
				_OptionAs[i][OPTION_TITLE].gameObject.SetActive(false);
				
				_OptionBs[i][OPTION_TITLE].gameObject.SetActive(false);
				_OptionBs[i][OPTION_INCRE].gameObject.SetActive(false);
			}
			
			// 장비A의 옵션정보 셋
			if(equipA.prefix_table_id>0 && equipA.prefixTableData!=null && equipA.prefixTableData.Attribute_Type!=OptionTypeEnum.kNONE_OPTION)
			{
				tableData = OptionTable.GetPropertyFromOptionType(equipA.prefixTableData.Attribute_Type);
				if(tableData != null)
				{
					_OptionAs[nOptionTypeIndex][OPTION_TITLE].gameObject.SetActive(true);
					
					_OptionAs[nOptionTypeIndex][OPTION_TITLE].text = tableData.Name;
					// A divisor of 100 shows the stat as a percentage, for example 1250 becomes
					// "12.5%"; any other divisor shows the raw integer with group separators.
					_OptionAs[nOptionTypeIndex][OPTION_VALUE].text = tableData.Divide_1 == 100 ? (equipA.prefixTableData.Attribute_Stat / 100.0f).ToString("0.##") + "%" : equipA.prefixTableData.Attribute_Stat.ToString("N0");
					
					++nOptionTypeIndex;					
				}
			}
			if(equipA.main_option!=OptionTypeEnum.kNONE_OPTION )
			{
				tableData = OptionTable.GetPropertyFromOptionType(equipA.main_option);
				if(tableData != null)
				{
					_OptionAs[nOptionTypeIndex][OPTION_TITLE].gameObject.SetActive(true);
					
					_OptionAs[nOptionTypeIndex][OPTION_TITLE].text = tableData.Name;
					_OptionAs[nOptionTypeIndex][OPTION_VALUE].text = tableData.Divide_1 == 100 ? (equipA.main_option_value / 100.0f).ToString("0.##") + "%" : equipA.main_option_value.ToString("N0");
					
					++nOptionTypeIndex;
				}
			}
			
			Dictionary<OptionTypeEnum, int> optionMapA = equipA.GetSubOptionMap();
			
			if(optionMapA != null)
			{
				foreach( System.Collections.Generic.KeyValuePair<OptionTypeEnum, int> currentKeyPair in optionMapA)
				{
					tableData = OptionTable.GetPropertyFromOptionType(currentKeyPair.Key);
					if(tableData != null)
					{
						_OptionAs[nOptionTypeIndex][OPTION_TITLE].gameObject.SetActive(true);
						
						_OptionAs[nOptionTypeIndex][OPTION_TITLE].text = tableData.Name;
						// Sub options test the divisor the other way round: 1 shows the raw
						// integer, and any other divisor divides by it, for example 25 with
						// divisor 10 becomes "2.5%".
						_OptionAs[nOptionTypeIndex][OPTION_VALUE].text = tableData.Divide_1 == 1 ? currentKeyPair.Value.ToString("N0") : (currentKeyPair.Value / (float)tableData.Divide_1).ToString("0.##") + "%";
						
						++nOptionTypeIndex;
					}
				}
			}
			
			// 장비B의 옵션정보 셋
			nOptionTypeIndex = 0;
			int nIncreaseValue = 0;
			// Show normally caches this string first; this reloads it if it is still empty.
			if(_strBonusOption==string.Empty)
				_strBonusOption = InGameMessageTable.GetPropertyFromLanguage("EquipOptionPopupUI_lblBonusOption");
			
			// 접두어옵션
			if(equipB.prefix_table_id>0 && equipB.prefixTableData!=null && equipB.prefixTableData.Attribute_Type!=OptionTypeEnum.kNONE_OPTION)
			{
				tableData = OptionTable.GetPropertyFromOptionType(equipB.prefixTableData.Attribute_Type);
				if(tableData != null)
				{
					_OptionBs[nOptionTypeIndex][OPTION_TITLE].gameObject.SetActive(true);					
					_OptionBs[nOptionTypeIndex][OPTION_TITLE].text = tableData.Name;
					_OptionBs[nOptionTypeIndex][OPTION_VALUE].text = tableData.Divide_1 == 100 ? (equipB.prefixTableData.Attribute_Stat / 100.0f).ToString("0.##") + "%" : equipB.prefixTableData.Attribute_Stat.ToString("N0");
					
					// When equipA has no prefix data, equipB's prefix is treated as newly gained.
					if(equipA.prefixTableData != null && equipA.prefixTableData.ID == equipB.prefixTableData.ID)
					{
						nIncreaseValue = equipB.prefixTableData.Attribute_Stat - equipA.prefixTableData.Attribute_Stat;
						if(nIncreaseValue > 0)
						{
							_OptionBs[nOptionTypeIndex][OPTION_INCRE].gameObject.SetActive(true);
							_OptionBs[nOptionTypeIndex][OPTION_INCRE].text = string.Format("(+{0})", tableData.Divide_1 == 100 ? (nIncreaseValue / 100.0f).ToString("0.##") + "%" : nIncreaseValue.ToString("N0"));
						}						
					}
					else
					{
                        // Both branches wrap the title and value in the bonus format.
                        if (equipA.prefix_table_id > 0)
                        {
                            _OptionBs[nOptionTypeIndex][OPTION_TITLE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_TITLE].text);
                            _OptionBs[nOptionTypeIndex][OPTION_VALUE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_VALUE].text);
                        }
                        else
                        {
                            _OptionBs[nOptionTypeIndex][OPTION_TITLE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_TITLE].text);
                            _OptionBs[nOptionTypeIndex][OPTION_VALUE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_VALUE].text);
                        }
					}
					
					++nOptionTypeIndex;
				}
			}
			// 주옵션
			if(equipB.main_option!=OptionTypeEnum.kNONE_OPTION )
			{
				tableData = OptionTable.GetPropertyFromOptionType(equipB.main_option);
				if(tableData != null)
				{
					_OptionBs[nOptionTypeIndex][OPTION_TITLE].gameObject.SetActive(true);
					
					_OptionBs[nOptionTypeIndex][OPTION_TITLE].text = tableData.Name;
					_OptionBs[nOptionTypeIndex][OPTION_VALUE].text = tableData.Divide_1 == 100 ? (equipB.main_option_value / 100.0f).ToString("0.##") + "%" : equipB.main_option_value.ToString("N0");
					
					// Main options are compared by option type, not by position, so a differing
					// type counts as a bonus option.
					if(equipA.main_option == equipB.main_option)
					{
						nIncreaseValue = equipB.main_option_value - equipA.main_option_value;
						if(nIncreaseValue > 0)
						{
							_OptionBs[nOptionTypeIndex][OPTION_INCRE].gameObject.SetActive(true);
							_OptionBs[nOptionTypeIndex][OPTION_INCRE].text = string.Format("(+{0})", tableData.Divide_1 == 100 ? (nIncreaseValue / 100.0f).ToString("0.##") + "%" : nIncreaseValue.ToString("N0"));
						}
					}
					else
					{
                        // Both branches apply the same bonus wrapping.
                        if (equipA.main_option == OptionTypeEnum.kNONE_OPTION)
                        {
                            _OptionBs[nOptionTypeIndex][OPTION_TITLE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_TITLE].text);
                            _OptionBs[nOptionTypeIndex][OPTION_VALUE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_VALUE].text);
                        }
                        else
                        {
                            _OptionBs[nOptionTypeIndex][OPTION_TITLE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_TITLE].text);
                            _OptionBs[nOptionTypeIndex][OPTION_VALUE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_VALUE].text);
                        }
					}
					
					++nOptionTypeIndex;
				}
			}			
			
			// B's sub options are matched to A's by option type key; the row they land in depends
			// only on B's own order.
			Dictionary<OptionTypeEnum, int> optionMapB = equipB.GetSubOptionMap();
			
			if(optionMapB != null)
			{
				foreach( System.Collections.Generic.KeyValuePair<OptionTypeEnum, int> currentKeyPair in optionMapB)
				{
					tableData = OptionTable.GetPropertyFromOptionType(currentKeyPair.Key);
					if(tableData != null)
					{
						_OptionBs[nOptionTypeIndex][OPTION_TITLE].gameObject.SetActive(true);
						
						_OptionBs[nOptionTypeIndex][OPTION_TITLE].text = tableData.Name;
						_OptionBs[nOptionTypeIndex][OPTION_VALUE].text = tableData.Divide_1 == 1 ? currentKeyPair.Value.ToString("N0") : (currentKeyPair.Value / (float)tableData.Divide_1).ToString("0.##") + "%";
						
						// A key present on A gets a positive difference label, computed with the
						// same divisor rule as the value; a key absent from A is shown as a bonus.
						if(optionMapA.ContainsKey(currentKeyPair.Key))
						{
							nIncreaseValue = currentKeyPair.Value - optionMapA[currentKeyPair.Key];
                            if (nIncreaseValue > 0)
                            {
                                _OptionBs[nOptionTypeIndex][OPTION_INCRE].gameObject.SetActive(true);
                                _OptionBs[nOptionTypeIndex][OPTION_INCRE].text = string.Format("(+{0})", tableData.Divide_1 == 1 ? nIncreaseValue.ToString("N0") : (nIncreaseValue / (float)tableData.Divide_1).ToString("0.##") + "%");
                            }
						}
						else
						{
                            _OptionBs[nOptionTypeIndex][OPTION_TITLE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_TITLE].text);
                            _OptionBs[nOptionTypeIndex][OPTION_VALUE].text = string.Format(_strBonusOption, _OptionBs[nOptionTypeIndex][OPTION_VALUE].text);
						}
						
						++nOptionTypeIndex;
					}
				}
			}
						
			// 장비카드 생성 후 셋팅
			if(_equipCard == null)
			{
				// The card becomes a child of the root through NGUI. Its collider is disabled so
				// the card does not take input inside the popup.
				GameObject objCard = NGUITools.AddChild(_objEquipCardRoot, _objEquipCardPrefab);
				_equipCard = objCard.GetComponent<ManageItemCard>();
				
				if(_equipCard != null)
					_equipCard.GetCollider.enabled = false;
			}
			if(_equipCard!=null)
				_equipCard.UpdateCard(equipA.uid);
			
			if(_lblItemName != null)
				_lblItemName.text = equipA.tableData.Name;
			
			// Both maps are emptied after use; this relies on them not being needed again, since
			// both are dropped here.
			optionMapA.Clear();
			optionMapB.Clear();
			
			optionMapA = null;
			optionMapB = null;
		}		
	}
	
	/// <summary>
	/// Returns to the equipment option screen: hides the management popups, then sets that screen
	/// up with the uid of the item on the card.
	/// </summary>
	public void OnClickClose()
	{
		// 장비옵션창으로 돌아가는 코드
		ManagementPopupUI.Instance.HideAll();
		EquipOptionUI.Instance.Setup(_equipCard.Uid);
	}
}
