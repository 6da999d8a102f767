/*
 * Shows one area's stage list for the current difficulty, filled from static tables, and lets the
 * player step to neighbouring areas. Show calls SetData, which rebuilds the slot list through
 * SetStageList and fills the header. Show then may auto-click a slot by its 1-based position, or
 * the slot matching a stored stage ID. Update hides the prev and next buttons at the first and
 * last area every frame. ResetDragCameraPosition scrolls to the stage after the last cleared one,
 * and uses two flags to treat its first two calls differently from later ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageDataPanel : MonoBehaviour
{
    private const int _firstUserAreaIndex = 101000;

    public static StageDataPanel Instance;

    public GameObject _uiObj;
    // AreaInfo UI
    public UILabel label_level;                     // 레벨정보
    public UILabel label_area_name;                 // 지역 이름
    public UILabel label_level_star_count;          // 별 갯수
    public UISprite sprite_boss_image;
    public UISprite sprite_area_attribute;          // 지역 속성

    // StageList UI
    public GameObject obj_stage_list_root;          // Area 하위 슬롯 목록 루트
    public GameObject obj_stage_list_slot;          // 슬롯 오브젝트

    public GameObject stage_move_next_button;
    public GameObject stage_move_prev_button;

    public UIDraggableCamera draggable_stage_camera;

    private int _areaIndex;
    private bool _bFirstadv; // 가장 처음 진입시의 위치지정 판단
    private bool _bSecondadv; // 스테이지 표시 버그 위치조정용

    private GameObject tempObj;
    private AdvStageSllot _advStageSlot;
    private AdvStageSllot[] tempAdvStageSllotArray;
    private List<AdvStageSllot> _advStageSlotList;
    private int difficultyMax = 3;
    private List<AdvStageTableData> tempAdvStageTableDataList = new List<AdvStageTableData>();

    private int _nextStageNum = -1;

    public int AreaIndex { get { return _areaIndex; } }
    void Awake()
    {
        // Instance is overwritten by each Awake, so the last panel to wake is the one reached
        // through it.
        Instance = this;
        _uiObj.SetActive(true);
        gameObject.SetActive(false);
        // Both flags start true; ResetDragCameraPosition clears them over its first calls, and
        // they are never set true again.
        _bFirstadv = true;
        _bSecondadv = true;
    }

    void Update()
    {
        // _areaIndex is zero-based, so index 0 is the first table row and Length - 1 is the last.
        if (_areaIndex == 0)
        {
            stage_move_prev_button.gameObject.SetActive(false);
        }
        else
        {
            stage_move_prev_button.gameObject.SetActive(true);
        }

        if (_areaIndex == Table<AdvAreaInfoTableData>.DataList.Length - 1)
        {
            stage_move_next_button.gameObject.SetActive(false);
        }
        else
        {
            stage_move_next_button.gameObject.SetActive(true);
        }
    }

    public void Show(int areaIdx, int selectStage = 0)
    {
        gameObject.SetActive(true);

        QuestLobbyUI.Instance._accumulate_effect.gameObject.SetActive(false);

        SetData(areaIdx);

        // selectStage is 1-based and 0 means no selection. For example, selectStage 3 needs at
        // least three slots and clicks the slot at index 2.
        if (selectStage > 0 && _advStageSlotList != null && _advStageSlotList.Count >= selectStage)
        {
            if (_advStageSlotList[selectStage - 1] != null)
                _advStageSlotList[selectStage - 1].OnCliCkQuestButton();
        }

        // 배틀실패후 파티병경을 했으면 해당 스테이지로
        if (QuestLobbyUI.Instance._returnTeamManageIdx > 0)
        {
            for (int i = 0; i < _advStageSlotList.Count; i++)
            {
                if (_advStageSlotList[i].Stage_Data != null && _advStageSlotList[i].Stage_Data.ID == QuestLobbyUI.Instance._returnTeamManageIdx)
                {
                    _advStageSlotList[i].OnCliCkQuestButton();
                    break;
                }
            }
            // The stored ID is cleared so the jump back to that stage happens only once, even if
            // the stage was not found in this area.
            QuestLobbyUI.Instance._returnTeamManageIdx = 0;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickExit()
    {
        Hide();
    }

    public void SetData(int areaIdx)
    {
        _areaIndex = areaIdx;

        // Stage rows are keyed by a 1-based area number, hence _areaIndex + 1. The difficulty enum
        // is cast to int to compare with DifficultyGrade.
        SetStageList(_areaIndex + 1, (int)QuestLobbyUI.Instance.CurLevelState);

        if (label_level != null)
        {
            switch (QuestLobbyUI.Instance.CurLevelState)
            {
                case AdvStageLevel.kNormal:
                    label_level.text = "Normal";
                    if (label_level_star_count != null)
                        label_level_star_count.text = string.Format("{0}/{1}", AdvStageTable.GetStarMyCountByLevel(areaIdx, 0), AdvStageTable.GetStarTotalCountByLevel(areaIdx + 1, 0));
                    break;
                case AdvStageLevel.kHard:
                    label_level.text = "Hard";
                    if (label_level_star_count != null)
                        label_level_star_count.text = string.Format("{0}/{1}", AdvStageTable.GetStarMyCountByLevel(areaIdx, 1), AdvStageTable.GetStarTotalCountByLevel(areaIdx + 1, 1));
                    break;
                case AdvStageLevel.kHell:
                    label_level.text = "Hell";
                    if (label_level_star_count != null)
                        label_level_star_count.text = string.Format("{0}/{1}", AdvStageTable.GetStarMyCountByLevel(areaIdx, 2), AdvStageTable.GetStarTotalCountByLevel(areaIdx + 1, 2));
                    break;
            }
        }

        // Field Table
        AdvAreaInfoTableData _areaTableData = Table<AdvAreaInfoTableData>.GetProperty(areaIdx + 1);

        if (_areaTableData != null)
        {
            label_area_name.text = string.Format("{0}. {1}", areaIdx + 1, _areaTableData.Name);
            sprite_boss_image.spriteName = _areaTableData.BossImage;
            // The attribute icon is hidden whenever the area's attribute has no row in the
            // attribute table.
            AttributeTableData _attributeTableData = Table<AttributeTableData>.GetProperty(_areaTableData.Attribute);
            if (_attributeTableData != null)
            {
                sprite_area_attribute.enabled = true;
                sprite_area_attribute.spriteName = _attributeTableData.IconID;
            }
            else
            {
                sprite_area_attribute.enabled = false;
            }
        }
    }

    public void SetStageList(int areaIdx, int stageLevel)
    {
        // The filtered list is a shared field reused each call. Rows keep table order, and that
        // order decides the slots' vertical order.
        tempAdvStageTableDataList.Clear();
        for (int i = 0; i < Table<AdvStageTableData>.DataList.Length; i++)
        {
            if (Table<AdvStageTableData>.DataList[i].AreaType == areaIdx && Table<AdvStageTableData>.DataList[i].DifficultyGrade == stageLevel)
            {
                tempAdvStageTableDataList.Add(Table<AdvStageTableData>.DataList[i]);
            }
        }
        // Old slots are destroyed before new ones are added. Unity defers Destroy to the end of
        // the frame, so the old objects stay children for the rest of this frame.
        if (obj_stage_list_root.transform.childCount > 0)
        {
            tempAdvStageSllotArray = obj_stage_list_root.GetComponentsInChildren<AdvStageSllot>();
            for (int i = 0; i < tempAdvStageSllotArray.Length; i++)
            {
                GameObject.Destroy(tempAdvStageSllotArray[i].gameObject);
            }
        }

        // A fresh list replaces the old one so that list indices match only the slots built for
        // this area.
        _advStageSlotList = new List<AdvStageSllot>();
        for (int i = 0; i < tempAdvStageTableDataList.Count; i++)
        {
            tempObj = NGUITools.AddChild(obj_stage_list_root, obj_stage_list_slot);
            if (tempObj)
            {
                _advStageSlot = tempObj.GetComponent<AdvStageSllot>();
                if (_advStageSlot)
                {
                    _advStageSlot.SetDragCamera(draggable_stage_camera);
                    _advStageSlot.SetData(tempAdvStageTableDataList[i], areaIdx);
                    // Slots are stacked 110 units apart going down. Index 0 sits at y 0 and index
                    // 3 at y -330.
                    _advStageSlot.transform.localPosition = new Vector3(0, -110 * i, 0);
                    _advStageSlotList.Add(_advStageSlot);
                }
            }
            
        }
    }

    public void OnClickPrevButton()
    {
        // Moving back needs no unlock check; at index 0 nothing happens.
        if (_areaIndex <= Table<AdvAreaInfoTableData>.DataList.Length && _areaIndex > 0)
        {
            SetData(_areaIndex - 1);
        }
    }

    public void OnClickNextButton()
    {
        if (_areaIndex < Table<AdvAreaInfoTableData>.DataList.Length - 1 && _areaIndex >= 0)
        {
            // Open Check
            if (QuestLobbyUI.Instance.CurLevelState == AdvStageLevel.kNormal)
            {
                // On Normal, the next area must be flagged open. adv_area_info is indexed the same
                // zero-based way as _areaIndex.
                if (QuestLobbyUI.Instance.AdvInfoData.adv_area_info[_areaIndex + 1].isOpen == false)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_stage_open_fail"));
                    return;
                }
            }
            else
            {
                // On other difficulties, the next area's areaLevel must reach the difficulty's int
                // value, or the move is refused with a message.
                if (QuestLobbyUI.Instance.AdvInfoData.adv_area_info[_areaIndex + 1].areaLevel < (int)QuestLobbyUI.Instance.CurLevelState)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_stage_open_fail"));
                    return;
                }
            }

            SetData(_areaIndex + 1);
        }
    }

    public void ResetDragCameraPosition()
    {
        // This local array shadows the field of the same name and reads the slots currently under
        // the list root.
        AdvStageSllot[] _advStageSlotList = obj_stage_list_root.GetComponentsInChildren<AdvStageSllot>();
        _nextStageNum = -1;
        if (_advStageSlotList.Length > 0)
        {
            // The user's last cleared stage gives the target NextStage. The target slot is
            // searched only when that stage belongs to the area being shown, so otherwise
            // _nextStageNum stays -1.
            AdvStageTableData _tableData = Table<AdvStageTableData>.GetProperty(UserInfo.Instance.UserInfoData.adv_clear_index);
            if (_tableData != null)
            {
                if (_areaIndex + 1 == _tableData.AreaType)
                {
                    for (int i = 0; i < _advStageSlotList.Length; i++)
                    {
                        if (_tableData.NextStage == _advStageSlotList[i].Stage_Data.ID)
                        {
                            _nextStageNum = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                _nextStageNum = -1;
            }

            if (draggable_stage_camera != null)
            {
                // Each call first resets the camera to y -200 before any adjustment.
                draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x, -200, draggable_stage_camera.transform.localPosition.z);

                if (_nextStageNum > -1)
                {
                    // 바로 다음 스테이지가 화면 밖에 있을 때
                    if (_advStageSlotList[_nextStageNum].transform.localPosition.y < -300)
                    {
                        // Once both flags are cleared, the camera goes to the slot's y + 160. For
                        // example, index 4 at y -440 gives -280.
                        if (_bFirstadv == false && _bSecondadv == false)
                        {
                            draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x,
                                _advStageSlotList[_nextStageNum].transform.localPosition.y + 160, draggable_stage_camera.transform.localPosition.z);
                        }
                        else
                        {
                            // On the first call the offset also grows with the index. For index 4:
                            // -440 + 112 + 16 = -312.
                            draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x,
                                _advStageSlotList[_nextStageNum].transform.localPosition.y + 112 + _nextStageNum * 4, draggable_stage_camera.transform.localPosition.z);

                            // On the second call the first flag is already false, so the position
                            // is overwritten with y + 172 (-268 for index 4) and the second flag
                            // is cleared.
                            if (_bFirstadv == false)
                            {
                                draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x,
                                    _advStageSlotList[_nextStageNum].transform.localPosition.y + 172, draggable_stage_camera.transform.localPosition.z);

                                _bSecondadv = false;
                            }

                            _bFirstadv = false;
                        }
                    }
                    else
                    {
                        // When the target slot is on screen or no target was found, the first call
                        // moves the camera to -255. The second call leaves it at -200 and only
                        // clears the second flag.
                        if (_bFirstadv == true || _bSecondadv == true)
                        {
                            if (_bFirstadv == false)
                                _bSecondadv = false;
                            else
                                draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x, -255, draggable_stage_camera.transform.localPosition.z);
                            
                            _bFirstadv = false;
                        }
                    }
                }
                else
                {
                    if (_bFirstadv == true || _bSecondadv == true)
                    {
                        if (_bFirstadv == false)
                            _bSecondadv = false;
                        else
                            draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x, -255, draggable_stage_camera.transform.localPosition.z);
                        
                        _bFirstadv = false;
                    }
                }
            }
        }
    }
}
