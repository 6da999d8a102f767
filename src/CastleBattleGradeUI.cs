/*
 * Shows the town battle grade table: ten grade names with the minimum score for each, the player's
 * current grade icon and name, their score, and a bouncing marker over their grade's position.
 * Grade ids run from 1001 to 1010 and map to indexes 0 to 9. When the grade id has no table row,
 * the icon name and text are built from the id alone. Back hides the panel and shows the top info
 * bar again.
 */
using UnityEngine;

public class CastleBattleGradeUI : MonoBehaviour {
	#region Variable

	/// <summary>
	/// Singleton; a second instance destroys its own GameObject in Awake, so the first one always
	/// stays.
	/// </summary>
	public static CastleBattleGradeUI	Instance;

	public UILabel						_staticLabel_GradeTitle;						// 성채 플레이어 등급 테이블
	public UILabel						_staticLabel_MyGradeInfo;						// 성채 내 등급 정보

	public GameObject					_viewGradeGraph;								// 등급보상 표
	public GameObject					_myGradePosition;								// 내 등급 위치
	public UISprite						_myGradeIcon;									// 내 등급 아이콘
	public UILabel						_myGradeText;									// 내 등급 이름
	public UILabel						_label_myPlunderScore;							// 내 성채 공략 점수

	/// <summary>
	/// Ten marker anchors, one per grade from 1001 to 1010, read by PrcMyGradePosition.
	/// </summary>
	public Transform[]					_gradeIconTransforms;							// 보상별 위치

	public Transform[]					_IconPositionBefore;							// 위치 설정 전
	public Transform[]					_IconPositionAfter;								// 위치 설정 후

	public UILabel[]					_label_grade_name;								// 계급 이름
	public UILabel[]					_label_grade_score;								// 계급별 필요 점수

	#endregion

	#region Function

	void Awake() {
        if ((bool)Instance)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        else
        {
            Instance = this;
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
	}

	// Use this for initialization
	void Start () {
        // Label i gets grade name i+1, shown as two digits (01 to 10), so this array needs at
        // least ten entries.
        if (_label_grade_name[0] != null)
            _label_grade_name[0].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade01");
        if (_label_grade_name[1] != null)
            _label_grade_name[1].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade02");
        if (_label_grade_name[2] != null)
            _label_grade_name[2].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade03");
        if (_label_grade_name[3] != null)
            _label_grade_name[3].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade04");
        if (_label_grade_name[4] != null)
            _label_grade_name[4].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade05");
        if (_label_grade_name[5] != null)
            _label_grade_name[5].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade06");
        if (_label_grade_name[6] != null)
            _label_grade_name[6].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade07");
        if (_label_grade_name[7] != null)
            _label_grade_name[7].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade08");
        if (_label_grade_name[8] != null)
            _label_grade_name[8].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade09");
        if (_label_grade_name[9] != null)
            _label_grade_name[9].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade10");

        for (int i = 0; i < _label_grade_score.Length; i++)
        {
            if (_label_grade_score[i] != null)
            {
                // Score labels are paired with table rows by position, so row i of the grade table
                // must describe grade i.
                _label_grade_score[i].text = Table<PvPGradeTableData>.DataList[i].PlunderMinPoint.ToString();
            }
        }

		_staticLabel_GradeTitle.text	= InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Battle_GradeTitle");
		_staticLabel_MyGradeInfo.text	= InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Battle_MyGradeInfo");
	}

	public void Show() {
		gameObject.SetActive(true);
        TopInfoUI.Instance.Hide ();

		_viewGradeGraph.gameObject.SetActive(true);
		// When the grade id from the town battle info has no table row, the icon and name are
		// built from the id itself.
		PvPGradeTableData pvpTableData = Table<PvPGradeTableData>.GetProperty (TownInfo.Instance.TownBattleInfoData.grade_table_id);
		// Without a table row, the id itself drives the marker, icon and text, and the method
		// returns before the table-based lines run.
		if (pvpTableData == null)
		{
			int gradeId = TownInfo.Instance.TownBattleInfoData.grade_table_id;
			PrcMyGradePosition(gradeId);
			SetMyPlunderScore();
			_myGradeIcon.spriteName = PrcMyGradeIconName(gradeId);
			_myGradeText.text		= PrcMyGradeText(gradeId);
			return;
		}
		PrcMyGradePosition(pvpTableData.ID);

        SetMyPlunderScore();
		_myGradeIcon.spriteName = pvpTableData.PlunderIcon;
		_myGradeText.text		= pvpTableData.Name;
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	#region Button

	public void OnClickBack() {
		gameObject.SetActive (false);
        TopInfoUI.Instance.Show ();
		CastleBattleInfoUI.Instance.OffOnDragCamera ();
	}

	#endregion

	#region CallFunction

	public void SetMyPlunderScore()
	{
		if (_label_myPlunderScore != null)
			_label_myPlunderScore.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_TownBattleScore"), TownInfo.Instance.TownBattleInfoData.score.ToString("#,##0"));
	}

	/// <summary>
	/// Example: grade 1003 gives "trophy_03".
	/// </summary>
	public static string PrcMyGradeIconName(int myGrade)
	{
		return "trophy_0" + (myGrade - 1000);
	}

	public string PrcMyGradeText(int myGrade)
	{
		// Formats the offset as two digits; grade 1003 looks up "PvpTeamRankGrade03".
		return InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade" + (myGrade - 1000).ToString("00"));
	}

	public void PrcMyGradePosition(int myGrade) {
		// Turns ids 1001 to 1010 into indexes 0 to 9; any other id leaves the marker where it was.
		myGrade -= 1001;

		if (myGrade >= 0 && myGrade <= 9) {
			// The marker is placed 0.3 world units above the grade's anchor, then tweens 20 local
			// units down and back over 0.6 seconds, repeating.
			_myGradePosition.transform.position = _gradeIconTransforms[myGrade].position + new Vector3(0.0f, 0.3f, 0.0f);
			TweenPosition pos = TweenPosition.Begin(_myGradePosition, 0.6f, new Vector3(_myGradePosition.transform.localPosition.x, _myGradePosition.transform.localPosition.y - 20.0f, 0.0f)); 
			pos.style = UITweener.Style.PingPong;
		}
	}

	public int PrcCardItemGrade10(int gradeNum) {
		// Returns the last digit; 37 gives 7.
		return gradeNum % 10;
	}

	public int PrcCardItemGrade1(int gradeNum) {
		// Returns the value without its last digit; 37 gives 3.
		return gradeNum / 10;
	}

	#endregion

	#endregion
}
