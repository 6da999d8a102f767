/*
 * Shows one town facility or gate in the town info list: its name, its level with a MAX suffix at
 * the last rank, an upgrade timer with a progress bar, and a can- or cannot-upgrade marker.
 * SetInfo fills everything and starts a once-per-second coroutine while building.
 * OnApplicationPause restarts that coroutine on resume. Clicking the slot hides the list in depth
 * and opens the gate or facility panel for its type.
 */
using UnityEngine;
using System.Collections;

// 마을 시설 슬롯
// 시설 별 테이블 데이터를 가지고 있음

    public class TownInfoObjectSlotUI : MonoBehaviour
    {
        public UILabel _label_Name;
        public UILabel _staticLabel_Upgrade;
        public UILabel _label_Upgrade_Time;
        public UILabel _label_Level;

        public UIProgressBar _buildProgress;

        public GameObject _label_Can_Upgrade;
        public GameObject _label_CanNot_Upgrade;
        private TownObjectInfo _info;

		void Start()
		{
			_staticLabel_Upgrade.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrading");
			_label_Can_Upgrade.GetComponent<UILabel>().text = InGameMessageTable.GetPropertyFromLanguage("static_label_townInfo_can_upgrade");
			_label_CanNot_Upgrade.GetComponent<UILabel>().text = InGameMessageTable.GetPropertyFromLanguage("static_label_townInfo_cannot_upgrade");
		}

        public void SetInfo(TownObjectInfo info)
        {
            // Null info hides the slot, and _info keeps its previous value.
            if (info == null)
            {
                gameObject.SetActive(false);
                return;
            }
            _info = info;
            gameObject.SetActive(true);
            // The object is renamed to its placement index.
            gameObject.name = info.town_place_index.ToString();
            _label_Name.text = _info.tableData.Name;
            _staticLabel_Upgrade.gameObject.SetActive(_info.is_building);
            _label_Upgrade_Time.gameObject.SetActive(_info.is_building);
            _buildProgress.gameObject.SetActive(_info.is_building);

            // The castle only ever shows the can-upgrade marker and is not compared against any
            // other grade.
            if (info.tableData.TownObjectType == TownObjectTypeEnum.kCastle)
            {
                if (!_info.is_building && info.tableData.HighRankID > 0)
                {
					_label_Can_Upgrade.gameObject.SetActive(true);

					_label_Can_Upgrade.SetActive(true);
                    _label_CanNot_Upgrade.SetActive(false);
                }
                else
                {
					_label_Can_Upgrade.SetActive(false);
                    _label_CanNot_Upgrade.SetActive(false);
                }
            }
            else
            {
                if (_info.is_building || info.tableData.HighRankID <= 0)
                {
					_label_Can_Upgrade.SetActive(false);
                    _label_CanNot_Upgrade.SetActive(false);
                }
                else
                {
                    // Other objects may upgrade only while their grade is below the castle's. An
                    // equal or higher grade shows the cannot marker.
                    TownObjectInfo castle = TownInfo.Instance.GetCastleTownObjectInfo();
                    if (castle.tableData.Grade <= info.tableData.Grade)
                    {
						_label_Can_Upgrade.SetActive(false);
                        _label_CanNot_Upgrade.SetActive(true);
                    }
                    else
                    {
                        _label_Can_Upgrade.SetActive(true);
                        _label_CanNot_Upgrade.SetActive(false);
                    }
                }
            }

            if (_info.is_building)
            {
                // Stopping by name first keeps a single timer coroutine running when SetInfo is
                // called again.
                StopCoroutine("UpdateUpgradeTime");
                StartCoroutine("UpdateUpgradeTime");
            }

            _label_Level.text = string.Format("Lv{0}", _info.tableData.Grade);
            if (_info.tableData.HighRankID <= 0)
            {
                // Example: grade 7 with no next rank reads "Lv7 MAX".
                _label_Level.text = string.Format("{0} MAX", _label_Level.text);
            }
        }

        IEnumerator UpdateUpgradeTime()
        {
            // Reads _info on each tick, so the countdown moves only as build_end_time_seconds
            // changes on that object.
            while (_info.build_end_time_seconds > 0)
            {
                _label_Upgrade_Time.text = GameUtil.GetTimeString(_info.build_end_time_seconds);
                // Example: UpTime 60000 gives 600, and with 150 remaining the bar shows 1 - 0.25 =
                // 0.75.
                _buildProgress.value = 1f - (_info.build_end_time_seconds / (_info.tableData.UpTime / 100f));

                yield return new WaitForSeconds(1f);
            }

            // Only the labels are hidden after the loop; the progress bar keeps its state.
            _staticLabel_Upgrade.gameObject.SetActive(false);
            _label_Upgrade_Time.gameObject.SetActive(false);
        }

        public void OnClickButton()
        {
            // InDepthHide marks that a deeper panel was opened from the list.
            TownInfoUI.Instance.InDepthHide();

            // 해당 타입을 가진 마을 시설을 보여준다.
            TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType(_info.tableData.TownObjectType);
			if (info != null)
			{
				// Types kGate1 through kGate4 open the gate panel and all others open the facility
				// panel. The panel receives the object TownInfo returns for the type, not this
				// slot's _info.
				if((int)_info.tableData.TownObjectType >= (int)TownObjectTypeEnum.kGate1 && (int)_info.tableData.TownObjectType <= (int)TownObjectTypeEnum.kGate4)
				{
                    // 관문
                    TownGateInfoUI.Instance.Show(info);
				}
				else
				{
                    // 마을 시설
                    TownObjectInfoUI.Instance.Show(info);
				}
			}
        }
        
        void OnApplicationPause(bool pauseStatus)
        {
            // On resume, the timer restarts and redraws from the current remaining time.
            if (pauseStatus == false)
            {
                StopCoroutine("UpdateUpgradeTime");
                StartCoroutine("UpdateUpgradeTime");
            }
        }
    }
