/*
 * Displays one town gate's details panel: level and name, tooltip, defence and HP scaled by guild
 * buffs, guardian slots, resource totals, a 3D model preview and the upgrade controls. Show or
 * UpdateInfo stores a TownObjectInfo and calls UpdateUI, which fills the labels and then calls
 * UpdateUpgradeTime and UpdateTownCostInfo. UpdateUpgradeTime can also be called alone to refresh
 * the timer. The upgrade-finish and cancel clicks confirm through a message box before a packet is
 * sent. The panel works with TopInfoUI, CastleLobbyUI and the other town panels through their
 * static Instance fields, so those objects must exist before these methods run.
 */
using UnityEngine;


    public class TownGateInfoUI : MonoBehaviour
    {
        // 마을 시설 정보 구성
        // 시설 슬롯 구성
        public static TownGateInfoUI Instance;
        public GameObject _uiObj;
        public TownObjectInfo _info;
        /// <summary>
        /// Instantiated preview model for the current table entry, parented under
        /// _townObjectModelDummy and replaced whenever the table ID changes.
        /// </summary>
        GameObject _townObjectModel;          //view mode

        public UILabel _label_TownObjectName;
        public UILabel _label_Defence;
        public UILabel _label_HP;

        /// <summary>
        /// Parent of the preview model; FixedUpdate hides and shows it depending on the shop.
        /// </summary>
        public GameObject _townObjectModelDummy;

        /// <summary>
        /// Active when the gate has no next rank. UpdateUI reads its activeSelf to decide whether
        /// the castle-level check applies.
        /// </summary>
        public GameObject _obj_upgradeBtn_block;

        public UIButton _immediateButton;
        public UIButton _upgradeButton;
        public UILabel _staticLabel_Upgrading;
        public UILabel _label_UpgradingTime;


        public UILabel _label_GateName;
        public UILabel _label_tooltip;

        public UILabel _txtDefense;
        public UILabel _txtHP;
        public UILabel _txtUpgrading;
        public UILabel _label_upgrade_conition;
        public UILabel _txt_upgrade_btn;
        public UILabel _txtBtnUpgradeImmediate;


        public UILabel _txt_guardian_info;
        public UILabel _txt_guardian_btn;
        public UILabel _txt_have_resource;

        public UISprite _sprite_titleIcon;
        public UISlider _slider_remain_upgradeTime;

        /// <summary>
        /// These three arrays are indexed by town object type value minus one, as filled in
        /// UpdateTownCostInfo.
        /// </summary>
        public UISprite[] _costInfoIcon;
        public UILabel[] _label_CostInfo;
        public UILabel[] _label_CostMaxInfo;
        public UIButton _button_UpGrade;

        public  GuardianSlotUI[] _guardianSlots;


        /// <summary>
        /// Table ID of the model now shown. UpdateUI compares against it so the model is rebuilt
        /// only when the table entry changes; it starts at 0.
        /// </summary>
        int _lastUpdateTableID;

        /// <summary>
        /// Localization runs on the first Show only; after that this flag stays false.
        /// </summary>
        bool _isFirstShow = true;

        void Awake()
        {
            // Only the first instance registers. The panel is hidden right away, so Start is
            // deferred until the panel is first activated.
            if (Instance == null) Instance = this;
            gameObject.SetActive(false);
        }

        // Use this for initialization
        void Start()
        {

            // Runs on the first activation, after Awake has already hidden the panel.
            _uiObj.SetActive(true);
        }

        void Localization()
        {

            // Static captions come from the message table by key.
            _txtDefense.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_Defence");
            _txtHP.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_HP");
            _txtUpgrading.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrading");
            _txt_upgrade_btn.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrade");
            _txtBtnUpgradeImmediate.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgradeImmediate");
            _txt_guardian_btn.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo.GuardianInfoTitle");
            _txt_guardian_info.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo.GuardianInfoTitle");
            _txt_have_resource.text = InGameMessageTable.GetPropertyFromLanguage("TownobjectInfo_haveResource");
        }

        public void Hide()
        {
			// Returns the top bar to the lobby state and shows the lobby's town objects. It then
			// hides this panel and notifies the lobby that the town scene is ready.
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
                CastleLobbyUI.Instance.TownLobbyUIObjectShow();
            gameObject.SetActive(false);
            CastleLobbyUI.Instance.TownSceneLoadComplete();

        }


        public void Show(TownObjectInfo info)
        {
            if (_isFirstShow)
            {
                Localization();
                _isFirstShow = false;
            }
            // Only one info panel is open at a time: the facility panel is hidden before this one
            // is shown.
            TownObjectInfoUI.Instance.gameObject.SetActive(false);
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
            gameObject.SetActive(true);// true;
            // _info must be set before UpdateUI, which reads it for every label.
            _info = info;

            UpdateUI();
        }

        /// <summary>
        /// Refreshes with new data without changing the top bar state or the panel's visibility,
        /// unlike Show.
        /// </summary>
        public void UpdateInfo(TownObjectInfo info)
        {
            _info = info;
            UpdateUI();
        }
        public void UpdateUpgradeTime()
        {
            // Remaining time above zero means an upgrade is running. At zero, the timer label and
            // slider are hidden.
            if (_info.build_end_time_seconds > 0)
            {
                _label_UpgradingTime.text = GameUtil.GetTimeString(_info.build_end_time_seconds);
                // Progress is the elapsed share of the full time, with UpTime divided by 100 used
                // as the total. Example: UpTime 60000 gives 600, and with 150 remaining the value
                // is (600 - 150) / 600 = 0.75.
                _slider_remain_upgradeTime.value = (float)(_info.tableData.UpTime / 100 - (_info.build_end_time_seconds)) / (float)(_info.tableData.UpTime / 100);
            }
            _label_UpgradingTime.gameObject.SetActive(_info.build_end_time_seconds > 0);
            _slider_remain_upgradeTime.gameObject.SetActive(_info.build_end_time_seconds > 0);
        }

        public void UpdateUI()
        {
            // Without info or table data nothing is refreshed, and the panel keeps its previous
            // content.
            if (_info != null && _info.tableData != null)
            {
                TopInfoUI.Instance.SetTitleLabel(_info.tableData.name);

                // Each slot takes the guardian at the same index from TownInfo's list. Where the
                // list is shorter or the entry is null, a placeholder GuardianInfo is built
                // instead.
                GuardianInfo[] guardianInfo = new GuardianInfo[_guardianSlots.Length];
                for (int i = 0; i < guardianInfo.Length; i++)
                {
                    if(TownInfo.Instance.GuardianList.guardian_list.Length > i && TownInfo.Instance.GuardianList.guardian_list[i] != null)
                    {
                        _guardianSlots[i].SetInfo(TownInfo.Instance.GuardianList.guardian_list[i]);
                    }
                    else
                    {
                        // 가디언 데이터 임시처리
                        GuardianInfo info = new GuardianInfo();
                        // Placeholder table ID from the slot index: i = 0 gives 1001, and i = 1
                        // gives 2001.
                        info.table_id = 1000 * (i + 1) + 1;
                        guardianInfo[i] = info;
                        _guardianSlots[i].SetInfo(guardianInfo[i]);
                    }
                }

                //update Time
                if (_info.build_end_time_seconds > 0)
                {
                    // While an upgrade runs, the immediate-finish button replaces the upgrade
                    // button.
                    _staticLabel_Upgrading.gameObject.SetActive(true);
                    _label_UpgradingTime.gameObject.SetActive(true);
                    _immediateButton.gameObject.SetActive(true);
                    _upgradeButton.gameObject.SetActive(false);

                }
                else
                {
                    // When idle, the upgrade button is shown, and the code below chooses between
                    // the final-level block and the castle-level check.
                    _staticLabel_Upgrading.gameObject.SetActive(false);
                    _label_UpgradingTime.gameObject.SetActive(false);
                    _immediateButton.gameObject.SetActive(false);
                    _upgradeButton.gameObject.SetActive(true);
                    _label_upgrade_conition.gameObject.SetActive(false);
                    // A HighRankID of 0 means there is no next rank, so the block covers the
                    // button and the final-level message is shown.
                    if (_info.tableData.HighRankID != 0)
                    {
                        _obj_upgradeBtn_block.SetActive(false);
                    }
                    else
                    {
                        _obj_upgradeBtn_block.SetActive(true);
                        _label_upgrade_conition.gameObject.SetActive(true);
                        _label_upgrade_conition.text = InGameMessageTable.GetPropertyFromLanguage("TownObjectInfoUI_FinalLevel");
                    }


                    // The castle-level rule applies only when a next rank exists.
                    if(!_obj_upgradeBtn_block.gameObject.activeSelf)
                    {
                        // The castle level must be strictly above the gate's grade. Example:
                        // castle level 5 with grade 5 grays the button, disables its collider and
                        // asks for level 6.
                        if (CastleLobbyUI.Instance.SaveCastleLeve > _info.tableData.Grade)
                        {
                            _upgradeButton.GetComponent<UISprite>().color = Color.white;
                            _upgradeButton.GetComponent<BoxCollider>().enabled = true;
                        }
                        else
                        {
                            _upgradeButton.GetComponent<UISprite>().color = Color.gray;
                            _upgradeButton.GetComponent<BoxCollider>().enabled = false;
                            _label_upgrade_conition.gameObject.SetActive(true);
                            _label_upgrade_conition.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("txt_town_object_need_upgrade"), CastleLobbyUI.Instance.SaveCastleLeve + 1);
                        }
                        
                    }
                }

                _label_tooltip.text = _info.tableData.Tooltip;
                _sprite_titleIcon.spriteName = _info.tableData.TitleIcon;

                _label_GateName.text = string.Format("LV.{0} {1}", _info.tableData.Grade, _info.tableData.Name);

                // Multipliers start at 1, and each matching guild buff adds its persent divided by
                // 10000. Example: persent 2500 gives 1.25, so a Defense of 101 shows
                // CeilToInt(126.25) = 127.
                float defence = 1;
                float hp = 1;
                // Add guild skill info
                if (!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) && UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
                {
                    for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; i++)
                    {
                        if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_DEFENCE_RATE)
                            defence += (UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f);
                        if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_MAXHP_RATE)
                            hp += (UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f);
                    }
                }
                _label_Defence.text = string.Format("{0}", Mathf.CeilToInt(_info.tableData.Defense * defence));
                _label_HP.text = string.Format("{0}", Mathf.CeilToInt(_info.tableData.HP * hp));
                _label_TownObjectName.text = string.Format("LV.{0} {1}", _info.tableData.Grade, _info.tableData.Name);



                // View Mode

                if (_lastUpdateTableID != _info.tableData.ID)
                {
                    // The model path is a fixed folder plus the table's SubDataCode.
                    string path = string.Format("{0}{1}", "Resources/Arts/Town/Objects/", _info.tableData.SubDataCode);
                    // The old instance is destroyed before the new one is created, so only one
                    // model sits under the dummy.
                    if (_townObjectModel != null) Destroy(_townObjectModel);
                    _townObjectModel = ResourceManager.Instance.RetrieveObject<GameObject>(path);
                    // RetrieveObject returns the prefab; AddChild instantiates it under the dummy,
                    // and the field then holds that instance.
                    _townObjectModel = NGUITools.AddChild(_townObjectModelDummy, _townObjectModel);
                    // Uniform scale from the table. The same value is passed on for particles so
                    // effects match the model size.
                    _townObjectModel.transform.localScale = new Vector3(_info.tableData.UIScale, _info.tableData.UIScale, _info.tableData.UIScale);
                    UICharacter character = _townObjectModel.AddComponent<UICharacter>();
                    character.SetParticleScale((float)_info.tableData.UIScale);
                    character.PlayAnimation("idle");
                    _lastUpdateTableID = _info.tableData.ID;
                }
                // The timer and the cost rows are refreshed on every UpdateUI, even when the model
                // is kept.
                UpdateUpgradeTime();
                UpdateTownCostInfo();
            }

        }

        public void Upgrade()
        {

            // Same rule as the button state in UpdateUI: the castle level must exceed the grade,
            // otherwise the click does nothing.
            if (CastleLobbyUI.Instance.SaveCastleLeve <= _info.tableData.Grade)
            {
                return;
            }
            TownObjectUpgradeUI.Instance.Show(_info);
        }

        public void UpgradeImmediateClick()
        {
            int jewelCount = 0;
            // The cost is the remaining share of the full time multiplied by UpJewelCount, rounded
            // up. Example: 300 remaining with UpTime 60000 (600 after dividing by 100) and
            // UpJewelCount 10 gives ceil(0.5 * 10) = 5.
            jewelCount = (int)System.Math.Ceiling((_info.build_end_time_seconds / (_info.tableData.UpTime / 100f)) * (_info.tableData.UpJewelCount));

            // The confirm action is named by string, so renaming SendUpgradeImmediate requires
            // changing this argument too.
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectImmediateInfo"), jewelCount), gameObject,
                "SendUpgradeImmediate", InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Immediate"));
        }
        void SendUpgradeImmediate()
        {
			CPacket sendPacket = new CPacket();
			C2S_ImmediateUpgradeTownObject data = new C2S_ImmediateUpgradeTownObject();
			// The request identifies the object by uid only.
			data.uid = _info.uid;
			sendPacket.AddBsonPacket<C2S_ImmediateUpgradeTownObject>(data, PacketType.Town_Object_Upgrade_Cash);

			// The connecting overlay is shown right after the packet is sent.
			ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
			ConnectUI.Instance.Show();
        }

        public void UpgradeCancelClick()
        {
            // Uses the same string-named callback pattern as the immediate upgrade, here targeting
            // SendUpgradeCancel.
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectUpgradeCancelInfo")), gameObject,
                "SendUpgradeCancel", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
        }
        void SendUpgradeCancel()
        {
            CPacket sendPacket = new CPacket();
            C2S_TownObjectUpgradeCancel data = new C2S_TownObjectUpgradeCancel();
            data.uid = _info.uid;
            sendPacket.AddBsonPacket<C2S_TownObjectUpgradeCancel>(data, PacketType.Town_Object_Upgrade_Cancel);

            ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
            ConnectUI.Instance.Show();
        }

        /// <summary>
        /// Maps a make type to its localized name; any value without a case returns an empty
        /// string.
        /// </summary>
        public static string GetMakeTypeString(MakeItemTypeEnum makeType)
        {
            string name = string.Empty;
            switch (makeType)
            {

				case MakeItemTypeEnum.kAccessory:
					name = InGameMessageTable.GetPropertyFromLanguage("MakeType_kAccessory");
                    break;
                case MakeItemTypeEnum.kArmor:
					name = InGameMessageTable.GetPropertyFromLanguage("MakeType_kArmor");
                    break;
                case MakeItemTypeEnum.kAttribute:
					name = InGameMessageTable.GetPropertyFromLanguage("MakeType_kAttribute");
                    break;
                case MakeItemTypeEnum.kBuff:
					name = InGameMessageTable.GetPropertyFromLanguage("MakeType_kBuff");
                    break;
                case MakeItemTypeEnum.kWeapon:
					name = InGameMessageTable.GetPropertyFromLanguage("MakeType_kWeapon");
                    break;
            }
            return name;
        }
        /// <summary>
        /// Same mapping for the five resource facility types; any other type, such as a gate,
        /// returns an empty string.
        /// </summary>
        public static string GetTownObjectTypeString(TownObjectTypeEnum objType)
        {
            string name = string.Empty;
            switch (objType)
            {
                case TownObjectTypeEnum.kTree:
					name = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kTree");
                    break;
                case TownObjectTypeEnum.kSkin:
					name = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kSkin");
                    break;
                case TownObjectTypeEnum.kMine:
					name = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kMine");
                    break;
                case TownObjectTypeEnum.kMagic:
					name = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kMagic");
                    break;
                case TownObjectTypeEnum.kForge:
					name = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kForge");
                    break;
            }
            return name;
            
        }
        void FixedUpdate()
        {
            // Checked every physics step: the preview parent is hidden while the shop is active in
            // the hierarchy and shown otherwise. The activeSelf guards skip redundant SetActive
            // calls.
            if (ShopUI.Instance && ShopUI.Instance.gameObject.activeInHierarchy)
            {
                if (_townObjectModelDummy.activeSelf)
                    _townObjectModelDummy.SetActive(false);
            }
            else
            {
                if (!_townObjectModelDummy.activeSelf)
                    _townObjectModelDummy.SetActive(true);
            }
        }

        public void OnCloseButtonClick()
        {
			// Closing is delegated to the top bar's back handling.
			if (TopInfoUI.Instance != null)
            TopInfoUI.Instance.OnBackButtonClick();
        }

        public void OnClickGuardianInfoClick()
        {
            // Switches to the guardian panel and hides this one.
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianInfo);
            GuardianUI.Instance.Show();
            this.gameObject.SetActive(false);

        }

        public void UpdateTownCostInfo()
        {
            if (TownInfo.Instance != null)
            {
                // Visits each type from kTree through kForge; a missing object leaves its row
                // unchanged.
                for (int i = (int)TownObjectTypeEnum.kTree; i <= (int)TownObjectTypeEnum.kForge; ++i)
                {
                    TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType((TownObjectTypeEnum)i);
                    if (info != null)
                    {
                        // The row index is the type value minus one, the same layout TownInfoUI
                        // uses for its material counters.
                        int index = (int)info.tableData.TownObjectType - 1;
                        if (_costInfoIcon != null && _label_CostInfo != null && _label_CostMaxInfo != null)
                        {
						     // The icon comes from the item table entry for what the object makes.
						     ItemTableData data = Table<ItemTableData>.GetProperty(info.tableData.MakeItem);
                             _costInfoIcon[index].spriteName = data.IconID;
                             // N0 adds group separators with no decimals, so 12345 becomes 12,345
                             // under a culture that uses commas.
                             _label_CostInfo[index].text = info.save_point.ToString("N0");
                             _label_CostMaxInfo[index].text = string.Format("/{0}", info.tableData.MaxKeep.ToString("N0"));
                        }
                    }
                }
            }

        }
    }
