/*
 * Runs the hero review panel: a five-star score, a text review input, and a scrolling list of
 * other players' reviews with recommend buttons. Each Send_ method builds a BSON packet for the
 * current hero, which it reads from PictureBookUI.Instance._heroData. The matching Recv_ handler,
 * registered in Start, stores the reply and refreshes the widgets. Posting a review and changing
 * the sort order both lead to a new data request, whose reply rebuilds the list. The last data
 * reply, _prAssessment, is read by the star handlers and by SetAssessmentScoreData, so those must
 * not run before the first reply arrives.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class AssessmentUI : MonoBehaviour {

    /// <summary>
    /// Awake sets this. The first instance is kept and any later instance destroys its own
    /// GameObject. AssessmentItem rows read it too.
    /// </summary>
    public static AssessmentUI Instance;     
    public enum SortType { NewSort, Assessment };
    /// <summary>
    /// Vertical spacing between rows. It is also passed to CameraDragScroll as the slot size.
    /// </summary>
    private const float _slot_Grab = 90f;
    /// <summary>
    /// Sent to the server as its integer enum value in every data request.
    /// </summary>
    public SortType _sortType = SortType.NewSort;
        //0 = time 1 = assessment count

    public S2C_Book_Hero_Assess_Data         _prAssessment = null;
    public S2C_Book_Hero_Assess_Text         _prAssessmentText = null;
    public S2C_Book_Hero_Assess_Score        _prAssessmentScore = null;
    /// <summary>
    /// Holds the entries from the latest data reply. SetTextScrollData builds rows from it, and
    /// OnDisable empties it.
    /// </summary>
    public List<AssessmentData>              _textList = new List<AssessmentData>();

    /// <summary>
    /// Cleared by each Send_ method and set again by the replies, so it is false while a request is
    /// outstanding.
    /// </summary>
    public bool _isUpdate = false;
    /// <summary>
    /// Both send buttons check this and show a message instead of sending when it is false.
    /// </summary>
    public bool _isHaveHero = false;
	
    public GameObject[] _heroInfoObjects;
 
    //ui table
    public GameObject _uiTableObj;
    public GameObject _assessmentButton;
    
    //hero assessment
    public UILabel _assessmentBeforeText;
    public UILabel _assessmentAfterText;
    public UILabel _assessmentTotalScore;
    public UISprite[] _gradePointStarImages;

    public UILabel _label_hero_assessment;
    public UILabel _label_assessment_score;
    public UILabel _label_assessment_text_make;
    public UILabel _label_assessemnt_score_input;
    public UIInput _uiInput;

    /// <summary>
    /// Score points per star: n stars store n * 20, so five stars send 100. SetAssessmentScoreData
    /// divides by this to get back to stars.
    /// </summary>
    private int _AssessmentStarUnit = 20;
    private int _myAssessmentScore = 0;
    /// <summary>
    /// Set as soon as a score is sent in this session. Together with the server's is_input_score it
    /// locks the stars and hides the send button. OnDisable resets it.
    /// </summary>
    private bool _isInputScore = false;



    public   UIDraggableCamera  _draggable_camera;
    public SpringPosition _cameraSpring;    
    public GameObject _assessmentItem_Obj;

    
    /// <summary>
    /// Rows currently in the table. uitable_item_delete empties it together with the child objects.
    /// </summary>
    public List<AssessmentItem> _itemList;

    public UIToggle[] _sortToggle;
    /// <summary>
    /// Raised in OnEnable and cleared by the data reply, so toggle callbacks in between do not send
    /// extra requests.
    /// </summary>
    public bool _toggleEventLock = false;
    public UILabel _txt_NewSort;
    public UILabel _txt_AssesmentSort;



    /// <summary>
    /// Index of the last recommend request. The reply is matched to a row through this value, so
    /// only the most recent request's row is updated.
    /// </summary>
    private int assess_ID;
    void Awake()
    {
        if (Instance)
        {
            DestroyObject(gameObject);
            return;
        }
        Instance = this;
    }

    void Start()
    {
	    // Replies are dispatched to this panel only after these registrations run.
	    PacketManager.Instance.AddPacket(PacketType.Book_Hero_Assess_Text, Recv_S2C_Book_Hero_Assess_Text);
		PacketManager.Instance.AddPacket(PacketType.Book_Hero_Assess_Data,  Recv_S2C_Book_Hero_Assess_Data);
		PacketManager.Instance.AddPacket(PacketType.Book_Hero_Assess_Score, Recv_S2C_Book_Hero_Assess_Score);
        PacketManager.Instance.AddPacket(PacketType.Book_Hero_Assess_recommend, Recv_S2C_Book_Hero_Assess_Recommend);
        string text = null;
		text = InGameMessageTable.GetPropertyFromLanguage("AssessmentText01"); //평가요청도 有
		if (_assessmentBeforeText != null) _assessmentBeforeText.text = text;
		
		text = InGameMessageTable.GetPropertyFromLanguage("AssessmentText02"); //평가요청완료
		if (_assessmentAfterText != null) _assessmentAfterText.text = text;

		text = InGameMessageTable.GetPropertyFromLanguage("TextHeroAssessment"); //히어로평가
		if (_label_hero_assessment != null) _label_hero_assessment.text = text;
		
		text = InGameMessageTable.GetPropertyFromLanguage("TextHeroAssessmentScore"); //점수평가
		if (_label_assessment_score != null) _label_assessment_score.text = text;
		
		text = InGameMessageTable.GetPropertyFromLanguage("TextHeroAssessmentMake"); //평가글만들기
		if (_label_assessment_text_make != null) _label_assessment_text_make.text = text;

		text = InGameMessageTable.GetPropertyFromLanguage("TextHeroAssessmentInput"); //평가별점입력
		if (_label_assessemnt_score_input != null) _label_assessemnt_score_input.text = text;

        _txt_NewSort.text = InGameMessageTable.GetPropertyFromLanguage("Txt_AssesmentNewSort");
        _txt_AssesmentSort.text = InGameMessageTable.GetPropertyFromLanguage("Txt_AssesmentSort"); 
        _itemList = new List<AssessmentItem>();
	}

    void  OnEnable()
    {
        // Lock the sort toggles until the first data reply arrives.
        _toggleEventLock = true;
    }

    void OnDisable()
    {
        // Per-session input is reset so the panel opens clean next time. _prAssessment is kept.
        _isInputScore = false;
        _textList.Clear();
        _myAssessmentScore = 0;

        if (_uiInput != null) _uiInput.value = string.Empty;

        uitable_item_delete();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        for (int i = 0; i < PictureBookUI.Instance._heroInfoObjects.Length; ++i)
        {
            // Closing the panel shows the hero info objects of the picture book again.
            PictureBookUI.Instance._heroInfoObjects[i].gameObject.SetActive(true);
        }
    }

	public void Send_C2S_Book_Hero_Assess_Data(int heroId)
	{
		_isUpdate = false;
        CPacket packet = new CPacket();
        C2S_Book_Hero_Assess_Data data = new C2S_Book_Hero_Assess_Data();
        data.hero_id = heroId;
        data.sort_type = (int)_sortType;
        packet.AddBsonPacket(data, PacketType.Book_Hero_Assess_Data);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	private void Recv_S2C_Book_Hero_Assess_Data(CPacket packet)
	{
        // The lock is released even when the packet is null.
        _toggleEventLock = false;
		// 영웅 평가 데이터 전송
		if (packet != null)
		{
			_prAssessment = packet.GetBsonPacket<S2C_Book_Hero_Assess_Data>();
            _isUpdate = true;
			SetRecvAssessmentData();
		}
		else
		{
		}
	}

	public void Send_C2S_Book_Hero_Assess_Text(int heroId, string inputText)
	{
		_isUpdate = false;
        CPacket packet = new CPacket();
        C2S_Book_Hero_Assess_Text data = new C2S_Book_Hero_Assess_Text();
        data.hero_id    = heroId;
        data.input_text = inputText;
        packet.AddBsonPacket(data, PacketType.Book_Hero_Assess_Text);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void Recv_S2C_Book_Hero_Assess_Text(CPacket packet)
	{
        // 영웅 평가 텍스트 전송
		if (packet != null)
		{
			_prAssessmentText = packet.GetBsonPacket<S2C_Book_Hero_Assess_Text>();
            _isUpdate = true;
			// This first redraws the list from the old _textList. The data request below then
			// replaces it with the server's list, which includes the new review.
			SetRecvAssessmentText();
           
            Send_C2S_Book_Hero_Assess_Data(PictureBookUI.Instance._heroData.ID);
		}
		else
		{
		}
	}

	public void Send_C2S_Book_Hero_Assess_Score(int heroId, int myAssessmentScore)
	{
        _isUpdate = false;
        CPacket packet = new CPacket();
        C2S_Book_Hero_Assess_Score data = new C2S_Book_Hero_Assess_Score();
        data.hero_id            = heroId;
        data.assessment_score   = myAssessmentScore;
        packet.AddBsonPacket(data, PacketType.Book_Hero_Assess_Score);
        // This send uses SendPacket, while the other requests use SendPacketWaitRequest.
        ClientSocket.Instance.SendPacket(packet);
	}

	public void Recv_S2C_Book_Hero_Assess_Score(CPacket packet)
	{
		if (packet != null)
		{
			_prAssessmentScore = packet.GetBsonPacket<S2C_Book_Hero_Assess_Score>();
            _isUpdate = true;
			SetRecvAssessementScore();
		}
		else
		{
		}
	}

	public void SetRecvAssessmentData()
	{
        // 영웅 평가 데이터
		if (_prAssessment != null)
		{
			// A player who has already scored sees their own stars. A first-time player gets 0,
			// which SetAssessmentScoreData turns into no lit stars.
			if (_prAssessment.is_input_score) { /* 이전에 점수를 평가한 유저 */ SetAssessmentScoreData(_prAssessment.data.assessment_score, _prAssessment.data.my_assessment_score); }	
			else { /* 첫 평가를 하는 유저 */ SetAssessmentScoreData(_prAssessment.data.assessment_score, 0); }

			_textList.Clear();
			// Entries are copied into the panel's own list, which later refreshes read.
			for (int i = 0; i < _prAssessment.data.assessment_data.Length; ++i) { _textList.Add(_prAssessment.data.assessment_data[i]); }  
			SetTextScrollData();
		}
		else
		{
		}
	}

	public void SetRecvAssessmentText()
	{
        // 영웅 평가 텍스트
		if (_prAssessmentText.result == true) { SetTextScrollData(); _uiInput.value = string.Empty; }
		else { MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FillInOverlap")); /*평가입력은 한번만 가능*/}
	}

	public void SetRecvAssessementScore()
	{
        // 영웅 평가 점수
		if (_prAssessmentScore != null) SetAssessmentScoreData(_prAssessmentScore.assessment_total_score, _prAssessmentScore.assessment_score); 
	}


    public void SetTextScrollData()
	{
        if (_textList == null)      return;
                
        // The scroll position is reset to the top before the rows are rebuilt.
        _draggable_camera.transform.localPosition = new Vector3(_draggable_camera.transform.localPosition.x,0, 0);        
        // This empties _itemList, so nearly every entry below takes the create branch. Only an
        // entry whose index_num was already added in this loop re-sets the existing row.
        uitable_item_delete();

        List<GameObject> temp = new List<GameObject>();
        
        int alp_num = 0;
        for(int i=0; i < _textList.Count; ++i)
        {
            if(_itemList.Exists(val => val._ID == _textList[i].index_num ))
            {
                _itemList.Find(val => val._ID == _textList[i].index_num).Set(_textList[i]);
            }
            else
            {
                GameObject AssessmentItem =  NGUITools.AddChild(_uiTableObj, _assessmentItem_Obj);                
                AssessmentItem.GetComponent<AssessmentItem>().Set(_textList[i]);
                // New rows are stacked downward by count. The third new row sits at y = -2 * 90 =
                // -180.
                AssessmentItem.transform.localPosition = new Vector3(0, -(_slot_Grab * alp_num), 0);

                _itemList.Add(AssessmentItem.GetComponent<AssessmentItem>());
                alp_num++;
                temp.Add(AssessmentItem);
            }
        }

        // The scroller component is created on first use and reused after that.
        CameraDragScroll sc = _draggable_camera.GetComponent<CameraDragScroll>();
        if (sc == null)
        {
            sc = _draggable_camera.gameObject.AddComponent<CameraDragScroll>();
        }

        // Only the rows created in this pass are handed to the scroller.
        sc.Set(temp, AssessmentUI._slot_Grab, 4, false, 1f);


    }

    public void SetAssessmentScoreData(double _totalScore, int _myScore)
    {
        // The total is truncated, not rounded: 4.7 shows as 4.
        int totalScore = (int)_totalScore;
        // Integer division gives whole stars. A score of 60 gives 3 stars, so PrcPointStart(2)
        // lights indices 0 to 2. A score of 0 gives -1, which lights none.
        int myScore = _myScore / _AssessmentStarUnit;
        if (_assessmentTotalScore != null) _assessmentTotalScore.text = totalScore.ToString();
        if (_gradePointStarImages != null)
        {
            PrcPointStart(myScore - 1);
            //점수 미입력, 세션 미입력 
            if (!_prAssessment.is_input_score && !_isInputScore)
            {
                _assessmentButton.gameObject.SetActive(true);
                _assessmentBeforeText.gameObject.SetActive(true);
                _assessmentAfterText.gameObject.SetActive(false);
                 
            }
            else 
            {
                _assessmentButton.gameObject.SetActive(false);
                _assessmentBeforeText.gameObject.SetActive(false);
                _assessmentAfterText.gameObject.SetActive(true);
            }
        }
    }

	public void OnClickSendAssessmentText()
	{
        //평가 글을 만들 수 있는 정보
        if (_isHaveHero)
        {
            if (_uiInput.value.Length != 0)
            {                
                // Each filter string is used as a case-insensitive regex pattern, and every match
                // in the label text is replaced with ***. The filtered label text is what gets
                // sent, not _uiInput.value.
                if (Table<ChatFilterTableData>.DataList != null) 
                {  		
					string szTemp = string.Empty;
					for (int i = 0; i < Table<ChatFilterTableData>.DataList.Length; ++i) 
					{
						szTemp = Table<ChatFilterTableData>.DataList[i].FilterStr.ToLower();
						if (Regex.IsMatch(_uiInput.label.text, szTemp, RegexOptions.IgnoreCase) == true) 
						{ 
                            _uiInput.label.text = Regex.Replace(_uiInput.label.text, szTemp, "***", RegexOptions.IgnoreCase); 
						}
					}
			   }

                Send_C2S_Book_Hero_Assess_Text(PictureBookUI.Instance._heroData.ID, _uiInput.label.text);                
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TextEmpty"));
            }
        }
        else
        {
            //평가 할 영웅 없음
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FillInImpossible"));
        }
	}

	public void OnClickSendAssessmentScore()
	{
        // 점수 평가
        if (_isHaveHero)
        {
            // Zero means no star has been clicked yet.
            if (_myAssessmentScore != 0)
            {
                // This is set before any reply, so the stars and the button lock as soon as the
                // score is sent.
                _isInputScore = true;
                Send_C2S_Book_Hero_Assess_Score(PictureBookUI.Instance._heroData.ID, _myAssessmentScore);
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AssessmentText03"));
            }
        }
        else
        {
            //평가 할 영웅 없음
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AppraisalImpossible"));
        }
	}

	public void OnClickPointStar1()
	{
		// Star n lights indices 0 to n-1 and stores n * 20. Clicks are ignored once a score was
		// sent this session or the server reports one.
		if (_isInputScore == false && _prAssessment.is_input_score == false) { PrcPointStart(0); _myAssessmentScore = (1 * _AssessmentStarUnit); }
	}

	public void OnClickPointStar2()
	{
		if (_isInputScore == false && _prAssessment.is_input_score == false) { PrcPointStart(1); _myAssessmentScore = (2 * _AssessmentStarUnit); }
	}

	public void OnClickPointStar3()
	{
		if (_isInputScore == false && _prAssessment.is_input_score == false) { PrcPointStart(2); _myAssessmentScore = (3 * _AssessmentStarUnit); }
	}

	public void OnClickPointStar4()
	{
		if (_isInputScore == false && _prAssessment.is_input_score == false) { PrcPointStart(3); _myAssessmentScore = (4 * _AssessmentStarUnit); }
	}

	public void OnClickPointStar5()
	{
		if (_isInputScore == false && _prAssessment.is_input_score == false) { PrcPointStart(4); _myAssessmentScore = (5 * _AssessmentStarUnit); }
	}

    public void PrcPointStart(int num)
    {
        // All stars are reset to the empty sprite first, then indices 0 to num are lit. With num =
        // -1 none are lit. A num at or past the array length lights them all.
        for (int i = 0; i < _gradePointStarImages.Length; ++i)
        {
            _gradePointStarImages[i].spriteName = "Icon_Star_back";
        }
        if (num > -1)
        {
            for (int i = 0; i < _gradePointStarImages.Length; ++i)
            {
                if (i <= num)
                {
                    _gradePointStarImages[i].spriteName = "window_icon_star01";
                }
            }
        }
    }

    public void OnToggleChange1()
    {        
        if (_toggleEventLock) return;
        if (_sortToggle[0].value == true)
        {            
            _sortType = SortType.NewSort;            
            // The new list is emptied again inside uitable_item_delete. Old rows are removed
            // before the reply for the new sort arrives.
            _itemList = new List<AssessmentItem>();
            uitable_item_delete();
            Send_C2S_Book_Hero_Assess_Data(PictureBookUI.Instance._heroData.ID);
        }
    }

    public void OnToggleChange2()
    {
        if (_toggleEventLock) return;
        if (_sortToggle[1].value == true)
        {
            _sortType = SortType.Assessment;
            _itemList = new List<AssessmentItem>();
            uitable_item_delete();
            Send_C2S_Book_Hero_Assess_Data(PictureBookUI.Instance._heroData.ID);
        }
    }


    private void uitable_item_delete()
    {
        // Every child of the table object is destroyed, which includes any child that is not an
        // AssessmentItem row.
        for (int i = 0; i < _uiTableObj.transform.childCount; ++i)
        {
            if (_uiTableObj.transform.GetChild(i) != null)
            {
                DestroyObject(_uiTableObj.transform.GetChild(i).gameObject);
            }
        }
        _itemList.Clear();
        // The camera's y is reset to 0 while its x and z are kept.
        _draggable_camera.transform.localPosition = new Vector3(_draggable_camera.transform.localPosition.x,0, _draggable_camera.transform.localPosition.z);
    }

     
    public void Send_C2S_Book_Hero_Text_Assess( int idx )
    {       
        _isUpdate = false;
        CPacket         packet  =  new CPacket();
        C2S_Book_Hero_Assess_recommend data = new C2S_Book_Hero_Assess_recommend();
        // The index is remembered here because the reply is matched to a row through assess_ID.
        data.index_num = assess_ID = idx;
        data.hero_id = PictureBookUI.Instance._heroData.ID;
        packet.AddBsonPacket(data, PacketType.Book_Hero_Assess_recommend);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void  Recv_S2C_Book_Hero_Assess_Recommend( CPacket packet)
    {
        // This is set before the null check, so it is true even when no packet came back.
        _isUpdate = true;
        if (packet != null)
	    {
            S2C_Book_Hero_Assess_recommend data =  packet.GetBsonPacket<S2C_Book_Hero_Assess_recommend>();
               
            // Code 0 updates the row locally. Codes 1 to 3 show localized messages. Any other code
            // is shown raw in the message box.
            if ( data.result == 0)
            {
                // If the list was rebuilt after sending, no row may match and nothing is updated.
                AssessmentItem item =  _itemList.Find( val => val._ID == assess_ID );
                if( item != null)
                {
                    item.Set_Assess_Count();
                }
            }
            else if ( data.result == 1)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Assessment_already_recommend_Error"));
            }
            else if ( data.result == 2)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Assessment_no_data_hero_info_Error"));
            }
            else if ( data.result == 3)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Assessment_no_data_recommend_info_Error"));
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox("Sever Error!! \n result code :: " + data.result.ToString());
            }            
        }
        else
        {
            // A null packet is reported with a fixed message instead of a result code.
            MessageBoxUI.Instance.PushMessageBox("Sever Error!! \n result code :: Not Found.");
        }
    }
}
