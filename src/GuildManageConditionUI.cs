/*
 * Edits a guild's join conditions: whether the guild is public, and the minimum account level,
 * adventure stage and plunder grade a joiner needs. Show asks the server for the current settings.
 * The reply is checked and loaded into the nested GuildCondition struct, and Setup then copies it
 * into labels, toggles and arrow buttons. Arrow, toggle and reset handlers step the struct's
 * values through their table-backed ranges, and each accepted change sets IsModify, which turns
 * the save button on. Saving sends the struct's values back, and a success reply re-initializes
 * the struct so the unsaved-change flag is cleared.
 */
using UnityEngine;

public class GuildManageConditionUI : GuildManageBase
{
	/// <summary>
	/// Values allowed for the public-join setting; SetIsPublic rejects anything other than these
	/// two. MINIMUM_ACCOUNT_LEVEL is the lowest restriction level that can be selected.
	/// </summary>
	private const int GUILD_NOT_PUBLIC = 0;
	private const int GUILD_PUBLIC = 1;
	private const int MINIMUM_ACCOUNT_LEVEL = 1;

	/// <summary>
	/// Ids that the adventure-stage and plunder-grade resets jump to; each must exist in its table,
	/// or the reset does nothing.
	/// </summary>
	private const int FIRST_ADV_STAGE = 10001;
	private const int FIRST_PLUNDER_GRADE = 1001;

	/// <summary>
	/// Index 0 is the not-public option and index 1 the public option; the code touches the array
	/// only when it has at least two entries.
	/// </summary>
	public UIToggle[] _btnIsPublics;

	public UILabel _lblAccountLevel;
	public UIButton _btnAccountLvArrowLeft;
	public UIButton _btnAccountLvArrowRight;

	public UILabel _lblAdvMode;
	public UIButton _btnAdvModeArrowLeft;
	public UIButton _btnAdvModeArrowRight;

	public UILabel _lblPlunderGrade;
	public UIButton _btnPlunderGradeArrowLeft;
	public UIButton _btnPlunderGradeArrowRight;

	public UIButton _btnSave;

	public UILabel _txtPublic;
	public UILabel _txtBtnPublicYes;
	public UILabel _txtBtnPublicNo;
	public UILabel _txtAccountLevel;
	public UILabel _txtPlunderGrade;
	public UILabel _txtAdvMode;
	public UILabel _txtBtnSave;

	/// <summary>
	/// Last condition reply from the server; Setup does nothing until a reply has been stored here.
	/// </summary>
	S2C_Guild_Manage_Condition_Get _prGuildManageCondition = null;

	/// <summary>
	/// A mutable struct held by value in this field, so all edits go through the field itself;
	/// copying it into a local would change only the copy.
	/// </summary>
	GuildCondition _guildCondition;

	int _guidPublicState = -1;

	/// <summary>
	/// Exposes the unsaved-change flag to the base class; setting it goes through IsModify, so the
	/// save button's enabled state follows it.
	/// </summary>
	public override bool IsPreventToggle
	{
		get
		{
			return _guildCondition.IsModify;
		}
		set
		{
			_guildCondition.IsModify = value;
		}
	}

	/// <summary>
	/// Creating the struct in Awake means it exists before Start, Show or any handler reads it, and
	/// it gives the struct a back-reference for driving the save button.
	/// </summary>
	void Awake()
	{
		_guildCondition = new GuildCondition(this);
	}

	/// <summary>
	/// Registers the reply handler for the condition-get packet before any request can be sent from
	/// Show.
	/// </summary>
	void Start()
	{
		PacketManager.Instance.AddPacket(PacketType.Guild_Manage_Condition_Get, Recv_S2C_Guild_Manage_Condition_Get);

		Localization();
	}

	/// <summary>
	/// Each label is overwritten only when it is assigned and its table lookup returns text, so a
	/// missing entry leaves the label's existing text in place.
	/// </summary>
	void Localization()
	{
		string txtProperty = string.Empty;

		txtProperty = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageCondition_IsPublic");
		if (_txtPublic != null && !string.IsNullOrEmpty(txtProperty))
		{
			_txtPublic.text = txtProperty;
		}

		txtProperty = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageCondition_IsPublic_Yes");
		if (_txtBtnPublicYes != null && !string.IsNullOrEmpty(txtProperty))
		{
			_txtBtnPublicYes.text = txtProperty;
		}

		txtProperty = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageCondition_IsPublic_No");
		if (_txtBtnPublicNo != null && !string.IsNullOrEmpty(txtProperty))
		{
			_txtBtnPublicNo.text = txtProperty;
		}

		txtProperty = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageCondition_AccountLevel");
		if (_txtAccountLevel != null && !string.IsNullOrEmpty(txtProperty))
		{
			_txtAccountLevel.text = txtProperty;
		}

		txtProperty = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageCondition_PlunderGrade");
		if (_txtPlunderGrade != null && !string.IsNullOrEmpty(txtProperty))
		{
			_txtPlunderGrade.text = txtProperty;
		}

		txtProperty = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageCondition_AdvMode");
		if (_txtAdvMode != null && !string.IsNullOrEmpty(txtProperty))
		{
			_txtAdvMode.text = txtProperty;
		}

		txtProperty = InGameMessageTable.GetPropertyFromLanguage("Btn_GuildManageCondition_Save");
		if (_txtBtnSave != null && !string.IsNullOrEmpty(txtProperty))
		{
			_txtBtnSave.text = txtProperty;
		}
	}

	/// <summary>
	/// Every time the panel is shown, the settings are fetched again, so the controls are refreshed
	/// from the server and not from earlier edits.
	/// </summary>
	public override void Show()
	{
		base.Show();

		Send_C2S_Guild_Manage_Condition_Get();
	}

	/// <summary>
	/// Sends a request only when the guild info and socket both exist; otherwise it reports a UI
	/// state error through GuildManageUI and no request goes out.
	/// </summary>
	public void Send_C2S_Guild_Manage_Condition_Get()
	{
		if (GuildUI.Instance != null && GuildUI.Instance.GuildInfo != null && ClientSocket.Instance != null)
		{
			CPacket send = new CPacket();

			C2S_Guild_Manage_Condition_Get sendData = new C2S_Guild_Manage_Condition_Get();

			sendData.guild_id = GuildUI.Instance.GuildInfo.guild_id;

			send.AddBsonPacket(sendData, PacketType.Guild_Manage_Condition_Get);

			ClientSocket.Instance.SendPacketWaitRequest(send);
		}
		else
		{
			if (GuildManageUI.Instance != null)
			{
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorCode.UI_State_Error);
			}
		}
	}

	/// <summary>
	/// Handles the get reply. A null packet and a reply that will not deserialize are reported as
	/// distinct client errors. A success result loads the values; each listed server error shows
	/// its localized message and closes the popup, and an unlisted result is formatted into a
	/// generic server-error message.
	/// </summary>
	public void Recv_S2C_Guild_Manage_Condition_Get(CPacket packet)
	{
		if (packet != null)
		{
			_prGuildManageCondition = packet.GetBsonPacket<S2C_Guild_Manage_Condition_Get>();

			if (_prGuildManageCondition != null)
			{
				switch (_prGuildManageCondition.result)
				{
					case (int)GuildManageServerErrorCode.None:
					// Init validates all four values against the rules and tables; if any one
					// fails, Setup is skipped and the controls keep whatever they showed before.
					if (_guildCondition.Init(_prGuildManageCondition.public_join, _prGuildManageCondition.restrict_account_level, _prGuildManageCondition.restrict_adv_mode, _prGuildManageCondition.restrict_plunder_grade))
					{
						// A negative member count is not forwarded, so the member display is
						// updated only for counts of zero or more.
						if (0 <= _prGuildManageCondition.guild_member_cnt)
						{
							if (GuildManageUI.Instance != null)
							{
								GuildManageUI.Instance.DisplayMember(_prGuildManageCondition.guild_member_cnt);
							}
						}

						Setup();
					}
					break;

					case (int)GuildManageServerErrorCode.NoGuild:
					{
						string errorMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");

						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(errorMessage))
						{
							MessageBoxUI.Instance.PushMessageBox(errorMessage);
						}

						if (GuildManageUI.Instance != null)
						{
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;

					case (int)GuildManageServerErrorCode.NoGuildMember:
					{
						string errorMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");

						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(errorMessage))
						{
							MessageBoxUI.Instance.PushMessageBox(errorMessage);
						}

						if (GuildManageUI.Instance != null)
						{
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;

					case (int)GuildManageServerErrorCode.NoGuildPermit:
					{
						string errorMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");

						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(errorMessage))
						{
							MessageBoxUI.Instance.PushMessageBox(errorMessage);
						}

						if (GuildManageUI.Instance != null)
						{
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;

					// The numeric result code fills the format placeholder of the generic error
					// text, so unknown codes can still be identified on screen.
					default:
					{
						string errorMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");

						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(errorMessage))
						{
							MessageBoxUI.Instance.PushMessageBox(string.Format(errorMessage, _prGuildManageCondition.result));
						}

						if (GuildManageUI.Instance != null)
						{
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				}
			}
			else
			{
				// Reached when the packet exists but its body deserializes to null, which is
				// reported separately from a null packet.
				if (GuildManageUI.Instance != null)
				{
					GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorCode.Transmission_null_Error);
				}
			}
		}
		else
		{
			if (GuildManageUI.Instance != null)
			{
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorCode.PacketParsing_null_Error);
			}
		}
	}

	/// <summary>
	/// Sends the struct's current four values, which have already been range- and table-checked by
	/// the setters, together with the guild id taken from GuildUI.
	/// </summary>
	public void Send_C2S_Guild_Manage_Condition_Set()
	{
		if (GuildUI.Instance != null && GuildUI.Instance.GuildInfo != null && ClientSocket.Instance != null)
		{
			CPacket send = new CPacket();

			C2S_Guild_Manage_Condition_Set sendData = new C2S_Guild_Manage_Condition_Set();

			sendData.guild_id = GuildUI.Instance.GuildInfo.guild_id;

			sendData.public_join = _guildCondition.PublicJoin;
			sendData.restrict_account_level = _guildCondition.AccountLevel;
			sendData.restrict_adv_mode = _guildCondition.AdvMode;
			sendData.restrict_plunder_grade = _guildCondition.PlunderGrade;

			send.AddBsonPacket(sendData, PacketType.Guild_Manage_Condition_Set);

			ClientSocket.Instance.SendPacketWaitRequest(send);
		}
		else
		{
			if (GuildManageUI.Instance != null)
			{
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorCode.UI_State_Error_Set);
			}
		}
	}

	/// <summary>
	/// Handles the save reply with the same error branches as the get reply; on success the stored
	/// values are re-validated and the modified flag is cleared.
	/// </summary>
	public void Recv_S2C_Guild_Manage_Condition_Set(CPacket packet)
	{
		if (packet != null)
		{
			S2C_Guild_Manage_Condition_Set recvPacket = packet.GetBsonPacket<S2C_Guild_Manage_Condition_Set>();

			if (recvPacket != null)
			{
				switch (recvPacket.result)
				{
					case (int)GuildManageServerErrorCode.None:
					{
						if (recvPacket.result == (int)GuildManageServerErrorCode.None)
						{
							// The parameterless Init re-validates the values already held; success
							// clears IsModify, which disables the save button, and is followed by
							// the saved message.
							if (_guildCondition.Init())
							{
								string saveMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConditionSet_Save");

								if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(saveMessage))
								{
									MessageBoxUI.Instance.PushMessageBox(saveMessage);
								}
							}
							else
							{
								// Re-validation failed, so a save-fail message is shown and the
								// popup is closed.
								string failMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConditionSet_SaveFail");

								if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(failMessage))
								{
									MessageBoxUI.Instance.PushMessageBox(failMessage);
								}

								if (GuildManageUI.Instance != null)
								{
									GuildManageUI.Instance.ErrorToClosePopup();
								}
							}
						}
					}
					break;

					case (int)GuildManageServerErrorCode.NoGuild:
					{
						string errorMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");

						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(errorMessage))
						{
							MessageBoxUI.Instance.PushMessageBox(errorMessage);
						}

						if (GuildManageUI.Instance != null)
						{
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;

					case (int)GuildManageServerErrorCode.NoGuildMember:
					{
						string errorMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");

						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(errorMessage))
						{
							MessageBoxUI.Instance.PushMessageBox(errorMessage);
						}

						if (GuildManageUI.Instance != null)
						{
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;

					case (int)GuildManageServerErrorCode.NoGuildPermit:
					{
						string errorMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");

						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(errorMessage))
						{
							MessageBoxUI.Instance.PushMessageBox(errorMessage);
						}

						if (GuildManageUI.Instance != null)
						{
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;

					default:
					{
						string errorMessage = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");

						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(errorMessage))
						{
							MessageBoxUI.Instance.PushMessageBox(string.Format(errorMessage, recvPacket.result));
						}

						if (GuildManageUI.Instance != null)
						{
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				}
			}
			else
			{
				if (GuildManageUI.Instance != null)
				{
					GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorCode.Transmission_null_Error_Set);
				}
			}
		}
		else
		{
			if (GuildManageUI.Instance != null)
			{
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorCode.PacketParsing_null_Error_Set);
			}
		}
	}

	/// <summary>
	/// Copies the struct's values into the controls. The toggle for the current public state is
	/// switched on only if it is off, and labels show the level number and the table names. Each
	/// arrow is visible only when a neighbouring value exists, so with level 1 and a cap of 70 the
	/// left arrow is hidden and the right one shown.
	/// </summary>
	public void Setup()
	{
		if (_prGuildManageCondition != null)
		{
			// Only the toggle that matches the stored value is turned on; the other toggle is not
			// turned off here.
			if (_btnIsPublics != null && 1 < _btnIsPublics.Length)
			{
				if (_guildCondition.PublicJoin == GUILD_NOT_PUBLIC || _guildCondition.PublicJoin == GUILD_PUBLIC)
				{
					if (_guildCondition.PublicJoin == GUILD_NOT_PUBLIC)
					{
						if (_btnIsPublics[0] != null)
						{
							if (!_btnIsPublics[0].value)
							{
								_btnIsPublics[0].value = true;
							}
						}
					}
					else if (_guildCondition.PublicJoin == GUILD_PUBLIC)
					{
						if (_btnIsPublics[1] != null)
						{
							if (!_btnIsPublics[1].value)
							{
								_btnIsPublics[1].value = true;
							}
						}
					}
				}
			}

			if (_lblAccountLevel != null)
			{
				_lblAccountLevel.text = _guildCondition.AccountLevel.ToString();
			}

			if (_lblAdvMode != null)
			{
				_lblAdvMode.text = _guildCondition.AdvModeName;
			}

			// Arrow visibility depends on whether level minus one or plus one is still within the
			// minimum and the cached maximum.
			if (_btnAccountLvArrowLeft != null)
			{
				_btnAccountLvArrowLeft.gameObject.SetActive(_guildCondition.IsBeforeAccountLevel());

				if (_guildCondition.IsBeforeAccountLevel())
				{
					_btnAccountLvArrowLeft.gameObject.SetActive(true);
				}
				else
				{
					_btnAccountLvArrowLeft.gameObject.SetActive(false);
				}
			}

			if (_btnAccountLvArrowRight != null)
			{
				_btnAccountLvArrowRight.gameObject.SetActive(_guildCondition.IsAfterAccountLevel());
			}

			if (_btnAdvModeArrowLeft != null)
			{
				if (_guildCondition.IsBeforeAdvMode())
				{
					_btnAdvModeArrowLeft.gameObject.SetActive(true);
				}
				else
				{
					_btnAdvModeArrowLeft.gameObject.SetActive(false);
				}
			}

			if (_btnAdvModeArrowRight != null)
			{
				_btnAdvModeArrowRight.gameObject.SetActive(_guildCondition.IsAfterAdvMode());
			}

			if (_lblPlunderGrade != null)
			{
				_lblPlunderGrade.text = _guildCondition.PlunderGradeName;
			}

			if (_btnPlunderGradeArrowLeft != null)
			{
				if (_guildCondition.IsBeforePlunderGrade())
				{
					_btnPlunderGradeArrowLeft.gameObject.SetActive(true);
				}
				else
				{
					_btnPlunderGradeArrowLeft.gameObject.SetActive(false);
				}
			}

			if (_btnPlunderGradeArrowRight != null)
			{
				_btnPlunderGradeArrowRight.gameObject.SetActive(_guildCondition.IsAfterPlunderGrade());
			}
		}
	}

	/// <summary>
	/// Reads which toggle is on and writes the matching value; the inequality checks mean that
	/// choosing the state already held does not mark the settings as modified.
	/// </summary>
	public void OnClickGuildPublicBtns()
	{
		if (_btnIsPublics != null && 1 < _btnIsPublics.Length)
		{
			if (_btnIsPublics[0] != null && _btnIsPublics[0].value)
			{
				if (_guildCondition.PublicJoin != GUILD_NOT_PUBLIC)
				{
					_guildCondition.PublicJoin = GUILD_NOT_PUBLIC;
				}
			}

			if (_btnIsPublics[1] != null && _btnIsPublics[1].value)
			{
				if (_guildCondition.PublicJoin != GUILD_PUBLIC)
				{
					_guildCondition.PublicJoin = GUILD_PUBLIC;
				}
			}
		}
	}

	/// <summary>
	/// When stepping down succeeds, the label and left arrow are refreshed, and the right arrow is
	/// always shown because the level just left is a valid higher value; for example 2 to 1 hides
	/// left and shows right.
	/// </summary>
	public void OnClickAccountLvLeft()
	{
		if (_guildCondition.SetBeforeAccountLevel())
		{
			if (_lblAccountLevel != null)
			{
				_lblAccountLevel.text = _guildCondition.AccountLevel.ToString();
			}

			if (_btnAccountLvArrowLeft != null && _btnAccountLvArrowRight != null)
			{
				if (_guildCondition.IsBeforeAccountLevel())
				{
					_btnAccountLvArrowLeft.gameObject.SetActive(true);
				}
				else
				{
					_btnAccountLvArrowLeft.gameObject.SetActive(false);
				}
			}

			if (_btnAccountLvArrowRight != null)
			{
				_btnAccountLvArrowRight.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Mirror of the left handler: after a step up, the left arrow is always shown, and the right
	/// arrow stays only while level plus one is within the cap.
	/// </summary>
	public void OnClickAccountLvRight()
	{
		if (_guildCondition.SetAfterAccountLevel())
		{
			if (_lblAccountLevel != null)
			{
				_lblAccountLevel.text = _guildCondition.AccountLevel.ToString();
			}

			if (_btnAccountLvArrowLeft != null)
			{
				_btnAccountLvArrowLeft.gameObject.SetActive(true);
			}

			if (_btnAccountLvArrowRight != null)
			{
				_btnAccountLvArrowRight.gameObject.SetActive(_guildCondition.IsAfterAccountLevel());
			}
		}
	}

	/// <summary>
	/// Resets the level to the minimum; the label is written from the constant, the left arrow is
	/// hidden and the right one shown, because the minimum has no lower neighbour.
	/// </summary>
	void OnAccountLvReset()
	{
		if (_guildCondition.ResetAccountLevel())
		{
			if (_lblAccountLevel != null)
			{
				_lblAccountLevel.text = MINIMUM_ACCOUNT_LEVEL.ToString();
			}

			_btnAccountLvArrowLeft.gameObject.SetActive(false);
			_btnAccountLvArrowRight.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Steps to the previous stage id; the name label changes only when the struct holds a
	/// non-empty name, and the right arrow is shown again because the id just left exists.
	/// </summary>
	public void OnClickAdvModeLeft()
	{
		if (_guildCondition.SetBeforeAdvMode())
		{
			if (_lblAdvMode != null && !string.IsNullOrEmpty(_guildCondition.AdvModeName))
			{
				_lblAdvMode.text = _guildCondition.AdvModeName;
			}

			if (_btnAdvModeArrowLeft != null)
			{
				if (_guildCondition.IsBeforeAdvMode())
				{
					_btnAdvModeArrowLeft.gameObject.SetActive(true);
				}
				else
				{
					_btnAdvModeArrowLeft.gameObject.SetActive(false);
				}
			}

			if (_btnAdvModeArrowRight != null)
			{
				_btnAdvModeArrowRight.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Steps to the next stage id; the right arrow stays only if id plus one exists in the stage
	/// table, and the left arrow is shown again.
	/// </summary>
	public void OnClickAdvModeRight()
	{
		if (_guildCondition.SetAfterAdvMode())
		{
			if (_lblAdvMode != null && !string.IsNullOrEmpty(_guildCondition.AdvModeName))
			{
				_lblAdvMode.text = _guildCondition.AdvModeName;
			}

			_btnAdvModeArrowRight.gameObject.SetActive(_guildCondition.IsAfterAdvMode());

			if (_btnAdvModeArrowLeft != null)
			{
				_btnAdvModeArrowLeft.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Jumps to the first stage id, hides the left arrow and shows the right one; if the id is
	/// missing from the table, nothing changes.
	/// </summary>
	void OnAdvModeReset()
	{
		if (_guildCondition.ResetAdvMode())
		{
			if (_lblAdvMode != null && !string.IsNullOrEmpty(_guildCondition.AdvModeName))
			{
				_lblAdvMode.text = _guildCondition.AdvModeName;
			}

			_btnAdvModeArrowLeft.gameObject.SetActive(false);
			_btnAdvModeArrowRight.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Same stepping pattern as the stage handlers, applied to plunder grades and their name label.
	/// </summary>
	public void OnClickPlunderGradeLeft()
	{
		if (_guildCondition.SetBeforePlunderGrade())
		{
			if (_lblPlunderGrade != null && !string.IsNullOrEmpty(_guildCondition.PlunderGradeName))
			{
				_lblPlunderGrade.text = _guildCondition.PlunderGradeName;
			}

			if (_btnPlunderGradeArrowLeft != null)
			{
				if (_guildCondition.IsBeforePlunderGrade())
				{
					_btnPlunderGradeArrowLeft.gameObject.SetActive(true);
				}
				else
				{
					_btnPlunderGradeArrowLeft.gameObject.SetActive(false);
				}
			}

			if (_btnPlunderGradeArrowRight != null)
			{
				_btnPlunderGradeArrowRight.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Steps to the next grade; the right arrow stays only if the following id exists in the
	/// plunder table.
	/// </summary>
	public void OnClickPlunderGradeRight()
	{
		if (_guildCondition.SetAfterPlunderGrade())
		{
			if (_lblPlunderGrade != null && !string.IsNullOrEmpty(_guildCondition.PlunderGradeName))
			{
				_lblPlunderGrade.text = _guildCondition.PlunderGradeName;
			}

			_btnPlunderGradeArrowRight.gameObject.SetActive(_guildCondition.IsAfterPlunderGrade());

			if (_btnPlunderGradeArrowLeft != null)
			{
				_btnPlunderGradeArrowLeft.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Jumps to the first grade and sets the arrows as at the start of the range, but only if that
	/// grade exists in the table.
	/// </summary>
	void OnPlunderGradeReset()
	{
		if (_guildCondition.ResetPlunderGrade())
		{
			if (_lblPlunderGrade != null && !string.IsNullOrEmpty(_guildCondition.PlunderGradeName))
			{
				_lblPlunderGrade.text = _guildCondition.PlunderGradeName;
			}

			_btnPlunderGradeArrowLeft.gameObject.SetActive(false);
			_btnPlunderGradeArrowRight.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Called by IsModify, so the save button is enabled exactly while there are unsaved changes;
	/// the value is written only when it differs.
	/// </summary>
	public void ChangeSaveBtnSate(bool state)
	{
		if (_btnSave != null)
		{
			if (_btnSave.isEnabled != state)
			{
				_btnSave.isEnabled = state;
			}
		}
	}

	/// <summary>
	/// Sends the values currently held, whether or not any were changed.
	/// </summary>
	public void OnClickSave()
	{
		Send_C2S_Guild_Manage_Condition_Set();
	}

	/// <summary>
	/// Override used by the base class when unsaved changes are pending; it saves them by sending
	/// the set request.
	/// </summary>
	public override void PreventToggle()
	{
		Send_C2S_Guild_Manage_Condition_Set();
	}

	/// <summary>
	/// Drops the pending-change state without sending; the edited values stay in the struct until
	/// the next get reply overwrites them.
	/// </summary>
	public override void PreventToggleNotSave()
	{
		_guildCondition.IsModify = false;
	}

	/// <summary>
	/// Returns level, stage and grade to their first values and selects the public toggle. Each
	/// reset sets IsModify, so the save button turns on even if the values were already at their
	/// start.
	/// </summary>
	public void OnClickResetAll()
	{
		OnAccountLvReset();

		OnAdvModeReset();

		OnPlunderGradeReset();

		// Only the toggle is changed here; PublicJoin itself is written by OnClickGuildPublicBtns.
		if (_btnIsPublics != null && 1 < _btnIsPublics.Length)
		{
			if (_btnIsPublics[1] != null)
			{
				if (!_btnIsPublics[1].value)
				{
					_btnIsPublics[1].value = true;
				}
			}
		}
	}

	/// <summary>
	/// Holds the edited join conditions with validation. Every write goes through a Set method that
	/// checks a range or a table row, and a rejected value leaves the old one unchanged. The public
	/// step, reset and property-setter paths set IsModify only after a change is accepted.
	/// </summary>
	public struct GuildCondition
	{
		int _public_join;

		int _restrict_account_level;
		int _restrict_plunder_grade;
		int _restrict_adv_mode;

		/// <summary>
		/// Zero until the first SetAccountLevel call, which loads it from the global table; zero
		/// means it has not been loaded yet.
		/// </summary>
		int _maxAccountLevel;

		bool _isModify;

		string _advModeName;
		string _plunderGradeName;

		/// <summary>
		/// The call to this() zero-fills every field before the back-reference is stored, so names
		/// start as null and the cached maximum starts at zero.
		/// </summary>
		public GuildCondition(GuildManageConditionUI ui) : this()
		{
			_conditionUI = ui;
		}

		GuildManageConditionUI _conditionUI { get; set; }

		public string AdvModeName
		{
			get
			{
				return _advModeName;
			}
		}

		public string PlunderGradeName
		{
			get
			{
				return _plunderGradeName;
			}
		}

		/// <summary>
		/// Setting the flag also updates the save button through the owning UI, so the flag and the
		/// button stay in step.
		/// </summary>
		public bool IsModify
		{
			get
			{
				return _isModify;
			}
			set
			{
				_isModify = value;

				if (_conditionUI != null)
				{
					_conditionUI.ChangeSaveBtnSate(_isModify);
				}
			}
		}

		/// <summary>
		/// Like the other three property setters, this marks the settings modified only when
		/// validation accepts the value; an invalid value is silently ignored.
		/// </summary>
		public int PublicJoin
		{
			get
			{
				return _public_join;
			}
			set
			{
				if (SetIsPublic(value))
				{
					IsModify = true;
				}
			}
		}

		public int AccountLevel
		{
			get
			{
				return _restrict_account_level;
			}
			set
			{
				if (SetAccountLevel(value))
				{
					IsModify = true;
				}
			}
		}

		public int AdvMode
		{
			get
			{
				return _restrict_adv_mode;
			}
			set
			{
				if (SetAdvMode(value))
				{
					IsModify = true;
				}
			}
		}

		public int PlunderGrade
		{
			get
			{
				return _restrict_plunder_grade;
			}
			set
			{
				if (SetPlunderGrade(value))
				{
					IsModify = true;
				}
			}
		}

		/// <summary>
		/// Runs the current values back through validation; used after a save to confirm them and
		/// clear the modified flag.
		/// </summary>
		public bool Init()
		{
			return Init(_public_join, _restrict_account_level, _restrict_adv_mode, _restrict_plunder_grade);
		}

		/// <summary>
		/// The checks are joined with &amp;&amp;, so they stop at the first failure. Values
		/// validated before that point have already been stored, and IsModify is left as it was.
		/// Only full success clears IsModify and returns true.
		/// </summary>
		public bool Init(int isPublic, int level, int adv, int plunder)
		{
			if (SetIsPublic(isPublic) && SetAccountLevel(level) && SetAdvMode(adv) && SetPlunderGrade(plunder))
			{
				IsModify = false;

				return true;
			}
			else
			{
				DataError();
			}

			return false;
		}

		bool SetIsPublic(int isPublic)
		{
			bool checkResult = false;

			if (isPublic == GUILD_NOT_PUBLIC || isPublic == GUILD_PUBLIC)
			{
				_public_join = isPublic;

				checkResult = true;
			}

			return checkResult;
		}

		/// <summary>
		/// Loads the cap lazily on first use, accepting the table value only when it is above the
		/// minimum. A level is then stored only if it lies in the inclusive range from the minimum
		/// to the cap.
		/// </summary>
		bool SetAccountLevel(int accountLv)
		{
			bool checkResult = false;

			if (_maxAccountLevel < MINIMUM_ACCOUNT_LEVEL)
			{
				GlobalTableData data = Table<GlobalTableData>.GetProperty("MaxAccountLevel");

				if (data != null && MINIMUM_ACCOUNT_LEVEL < data.Note)
				{
					_maxAccountLevel = data.Note;
				}

				// If the table row is missing or too small, a cap of 70 is used, so level checks
				// always have an upper bound.
				if (_maxAccountLevel < MINIMUM_ACCOUNT_LEVEL)
				{
					_maxAccountLevel = 70;
				}
			}

			if (MINIMUM_ACCOUNT_LEVEL <= accountLv && accountLv <= _maxAccountLevel)
			{
				_restrict_account_level = accountLv;

				checkResult = true;
			}

			return checkResult;
		}

		/// <summary>
		/// Accepts a positive id only if it has a row in the stage table. A row with an empty name
		/// keeps the previous display name, so the label may show the name of an earlier id.
		/// </summary>
		bool SetAdvMode(int adv)
		{
			bool checkResult = false;

			if (0 < adv)
			{
				AdvStageTableData data = Table<AdvStageTableData>.GetProperty(adv);

				if (data != null)
				{
					_restrict_adv_mode = adv;

					if (!string.IsNullOrEmpty(data.Name))
					{
						_advModeName = data.Name;
					}

					checkResult = true;
				}
			}

			return checkResult;
		}

		/// <summary>
		/// Same rule as SetAdvMode, applied to the plunder table.
		/// </summary>
		bool SetPlunderGrade(int grade)
		{
			bool checkResult = false;

			if (0 < grade)
			{
				PlunderListTableData data = Table<PlunderListTableData>.GetProperty(grade);

				if (data != null)
				{
					_restrict_plunder_grade = grade;

					if (!string.IsNullOrEmpty(data.Name))
					{
						_plunderGradeName = data.Name;
					}

					checkResult = true;
				}
			}

			return checkResult;
		}

		/// <summary>
		/// Only checks whether a neighbour exists; it does not change the level.
		/// </summary>
		public bool IsAfterAccountLevel()
		{
			return IsExistAccountLevel(_restrict_account_level + 1);
		}

		public bool IsBeforeAccountLevel()
		{
			return IsExistAccountLevel(_restrict_account_level - 1);
		}

		/// <summary>
		/// Uses the cached cap, so before the first SetAccountLevel call the cap is zero and every
		/// level reports as absent.
		/// </summary>
		bool IsExistAccountLevel(int level)
		{
			bool checkResult = false;

			if (MINIMUM_ACCOUNT_LEVEL <= level && level <= _maxAccountLevel)
			{
				checkResult = true;
			}

			return checkResult;
		}

		/// <summary>
		/// Moves one level down through the validating setter; at the minimum the call fails and
		/// nothing is marked modified.
		/// </summary>
		public bool SetBeforeAccountLevel()
		{
			if (SetAccountLevel(_restrict_account_level - 1))
			{
				IsModify = true;

				return true;
			}

			return false;
		}

		public bool SetAfterAccountLevel()
		{
			if (SetAccountLevel(_restrict_account_level + 1))
			{
				IsModify = true;

				return true;
			}

			return false;
		}

		public bool ResetAccountLevel()
		{
			if (SetAccountLevel(MINIMUM_ACCOUNT_LEVEL))
			{
				IsModify = true;

				return true;
			}

			return false;
		}

		public bool IsAfterAdvMode()
		{
			return IsExistAdvMode(_restrict_adv_mode + 1);
		}

		public bool IsBeforeAdvMode()
		{
			return IsExistAdvMode(_restrict_adv_mode - 1);
		}

		/// <summary>
		/// Neighbouring stages are found by plus or minus one on the id, so a gap in the stage
		/// table ends stepping in that direction.
		/// </summary>
		bool IsExistAdvMode(int level)
		{
			bool checkResult = false;

			if (0 < level)
			{
				AdvStageTableData data = Table<AdvStageTableData>.GetProperty(level);

				if (data != null)
				{
					checkResult = true;
				}
			}

			return checkResult;
		}

		public bool SetBeforeAdvMode()
		{
			if (SetAdvMode(_restrict_adv_mode - 1))
			{
				IsModify = true;

				return true;
			}

			return false;
		}

		public bool SetAfterAdvMode()
		{
			if (SetAdvMode(_restrict_adv_mode + 1))
			{
				IsModify = true;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the stage to FIRST_ADV_STAGE and marks the settings modified even when that stage
		/// was already selected.
		/// </summary>
		public bool ResetAdvMode()
		{
			if (SetAdvMode(FIRST_ADV_STAGE))
			{
				IsModify = true;

				return true;
			}

			return false;
		}

		public bool IsAfterPlunderGrade()
		{
			return IsExistPlunderGrade(_restrict_plunder_grade + 1);
		}

		public bool IsBeforePlunderGrade()
		{
			return IsExistPlunderGrade(_restrict_plunder_grade - 1);
		}

		/// <summary>
		/// Same existence test as for stages, using the plunder table.
		/// </summary>
		bool IsExistPlunderGrade(int grade)
		{
			bool checkResult = false;

			if (0 < grade)
			{
				PlunderListTableData data = Table<PlunderListTableData>.GetProperty(grade);

				if (data != null)
				{
					checkResult = true;
				}
			}

			return checkResult;
		}

		public bool SetBeforePlunderGrade()
		{
			if (SetPlunderGrade(_restrict_plunder_grade - 1))
			{
				IsModify = true;

				return true;
			}

			return false;
		}

		public bool SetAfterPlunderGrade()
		{
			if (SetPlunderGrade(_restrict_plunder_grade + 1))
			{
				IsModify = true;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the grade to FIRST_PLUNDER_GRADE and marks the settings modified when that grade
		/// exists.
		/// </summary>
		public bool ResetPlunderGrade()
		{
			if (SetPlunderGrade(FIRST_PLUNDER_GRADE))
			{
				IsModify = true;

				return true;
			}

			return false;
		}

		void DataError()
		{
		}
	}
}
