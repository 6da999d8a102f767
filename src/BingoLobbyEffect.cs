/*
 * Shows a timed lobby banner listing completed bingo lines. SearchLineComplete copies
 * BingoEventUI's numbers into a 6x6 grid. For each number in BingoGetPopupUI.getNumber, it checks
 * both diagonals, that number's two straight lines and the full board, collecting line IDs in
 * completeLine. Show runs the search, and if any line is complete it activates the banner, turns
 * on the lobby new-sign and hides again after three seconds. Start binds the stretch to the camera
 * named "UI Camera2", sets the text and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class BingoLobbyEffect : MonoBehaviour {

	public static BingoLobbyEffect Instance;

	public UIStretch	_stretch;
	public UILabel	_txt_BingoComplete;

	/// <summary>
	/// Line IDs stored in completeLine: 1 main diagonal, 2 to 7 the lines checked first in
	/// SearchLine, 8 anti-diagonal, 9 to 14 the lines checked second, and 15 the full board.
	/// </summary>
	int[,] _allNumber;
	public UILabel	_label_BingoLine;
	List<int> completeLine;
	StringBuilder sb;

	void Awake() {
		if ( Instance == null ) {
			Instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		Camera[] cams = Camera.allCameras;
		if ( cams != null ) {
			for ( int i = 0; i < cams.Length; i++ ) {
				if ( cams[i].name.Equals( "UI Camera2" ) ) {
					_stretch.uiCamera =  cams[i];
					break;
				}
			}
		}

		_txt_BingoComplete.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_BingoEffectPopupComplete");

		gameObject.SetActive(false);
	}
	public void Show() {
		SearchLineComplete();
		if ( completeLine != null && completeLine.Count > 0 ) {
			gameObject.SetActive(true);
			StartCoroutine(waitAnimation());
			
			MainLobbyUI.Instance.Obj_Bongo_NewSign.SetActive(true);
		}
	}

	IEnumerator waitAnimation() {
		// 해당 시간만큼 보여준다.
		yield return new WaitForSeconds(3f);
		Hide();
	}
	public void Hide() {
		gameObject.SetActive(false);
	}

	
	public void SearchLineComplete() {
		// Both collections are rebuilt on each call, so results reflect the current packet only;
		// if getNumber is null the label keeps its old text.
		sb = new StringBuilder();
		completeLine = new List<int>();

		_allNumber = new int[6,6];
		int idx = 0;
		for ( int _vertical = 0; _vertical < 6; _vertical++ ) {
			for ( int _horizontal = 0; _horizontal < 6; _horizontal++ ) {
				// Cell [h, v] takes flat index v*6+h, so bingoAllNumber needs at least 36 entries;
				// index 8 lands at [2,1].
				_allNumber[_horizontal, _vertical] = BingoEventUI.Instance._s2c_BingoEvent.bingoAllNumber[idx++];
			}
		}
		if ( BingoGetPopupUI.Instance.getNumber != null ) {
			for ( int idxGet = 0; idxGet < BingoGetPopupUI.Instance.getNumber.Count; idxGet++) {
				// 대각선 체크
				SearchDiagonalLine(BingoGetPopupUI.Instance.getNumber[idxGet]);

				// 반대 방향 대각선 체크
				SearchReDiagonalLine(BingoGetPopupUI.Instance.getNumber[idxGet]);

				// 버티컬 / 호리전탈 체크
				SearchLine(BingoGetPopupUI.Instance.getNumber[idxGet]);

				// 위에 3가지 다 체크하고 it's ok
				// 최대 15 줄
				allLineCheck(BingoGetPopupUI.Instance.getNumber[idxGet]);
			}
			if ( completeLine != null && completeLine.Count > 0 ) {
				// IDs are sorted ascending and joined with two spaces, each followed by the
				// localized suffix.
				completeLine.Sort();
				for ( int i = 0; i < completeLine.Count; i++ ) {
					if ( i > 0 ) {
						sb.Append("  ");
					}
					sb.Append(string.Format("{0}{1}",completeLine[i].ToString(),InGameMessageTable.GetPropertyFromLanguage("GuildBattleResultReward")));
				}
			}
			_label_BingoLine.text = sb.ToString();
		}
	}

	public void allLineCheck(int num) {
		bool testtest =false;
		// The full-board entry needs the got list to be as long as the board and to contain num.
		if ( BingoEventUI.Instance._s2c_BingoEvent.bingoAllNumber.Length == BingoEventUI.Instance._s2c_BingoEvent.bingoGetNumber.Length ) {
			testtest = true;
		}
		if ( testtest && System.Array.Exists(BingoEventUI.Instance._s2c_BingoEvent.bingoGetNumber, delegate (int val) {
			return val.Equals(num);
		}) ) {
			if ( completeLine.Exists(delegate (int val){
				return val.Equals(15);
			}) == false ){
				completeLine.Add(15);
			}
		}
	}
	
	public void SearchDiagonalLine(int num) {
		bool isContain = false;
		for ( int i = 0; i < 6; i++ ) {
			// Only lines passing through num are checked, so each pass reports lines the newly got
			// number could have finished.
			if ( _allNumber[i,i].Equals(num) ) {
				isContain = true;
				break;
			}
		}
		
		bool isComplete = true;
		if ( isContain ) {
			for ( int i = 0; i < 6; i++ ) {
				if ( System.Array.Exists(BingoEventUI.Instance._s2c_BingoEvent.bingoGetNumber, delegate (int var) {
					return var.Equals(_allNumber[i,i]);
				}) ) {
				}
				else {
					isComplete = false;
					break;
				}
			}
		}
		else {
			return;
		}

		if ( isComplete ) {
			if ( completeLine.Exists(delegate (int val){
				return val.Equals(1);
			}) == false ){
				completeLine.Add(1);
			}
		}
	}
	
	public void SearchReDiagonalLine(int num) {
		bool isContain = false;
		for ( int i = 0; i < 6; i++ ) {
			// The anti-diagonal runs [5,0], [4,1] through [0,5].
			if ( _allNumber[5-i,i].Equals(num) ) {
				isContain = true;
				break;
			}
		}
		
		bool isComplete = true;
		if ( isContain ) {
			for ( int i = 0; i < 6; i++ ) {
				if ( System.Array.Exists(BingoEventUI.Instance._s2c_BingoEvent.bingoGetNumber, delegate (int var) {
					return var.Equals(_allNumber[5-i,i]);
				}) ) {
				}
				else {
					isComplete = false;
					break;
				}
			}
		}
		else {
			return;
		}

		if ( isComplete ) {
			if ( completeLine.Exists(delegate (int val){
				return val.Equals(8);
			}) == false ){
				completeLine.Add(8);
			}
		}
	}
	
	public void SearchLine(int num) {
		int horizontalIdx	= -1;
		int verticalIdx		= -1;

		for ( int i = 0; i < 6; i++ ) {
			for ( int j = 0; j < 6; j++ ) {
				// If num appears more than once, the last match is kept.
				if ( _allNumber[i,j].Equals(num) ) {
					horizontalIdx	= j;
					verticalIdx		= i;
				}
			}
		}
		if ( horizontalIdx > -1 && verticalIdx > -1 ) {
			bool isComplete_1 = true;
			bool isComplete_2 = true;
			//버티컬 체크 일단 열방향 체크
			for ( int i = 0; i < 6; i++ ) {
				if ( System.Array.Exists(BingoEventUI.Instance._s2c_BingoEvent.bingoGetNumber, delegate (int var) {
					// This fixes the second index and checks six consecutive flat entries. For the
					// number at flat index 8 ([2,1], so horizontalIdx 1, verticalIdx 2), it covers
					// entries 6 to 11 and records ID 3.
					return var.Equals(_allNumber[i,horizontalIdx]);
				}) ) {
				}
				else {
					isComplete_1 = false;
					break;
				}
			}
			// hoelizontal 번째 열이다.
			if ( isComplete_1 ) {
				if ( completeLine.Exists(delegate (int val){
					return val.Equals(horizontalIdx + 2);
				}) == false ){
					completeLine.Add(horizontalIdx + 2);
				}
			}
			for ( int i = 0; i < 6; i++ ) {
				if ( System.Array.Exists(BingoEventUI.Instance._s2c_BingoEvent.bingoGetNumber, delegate (int var) {
					// This fixes the first index, stepping the flat index by 6. For the same
					// number it covers entries 2, 8, 14, 20, 26 and 32 and records ID 11.
					return var.Equals(_allNumber[verticalIdx,i]);
				}) ) {
				}
				else {
					isComplete_2 = false;
					break;
				}
			}
			if ( isComplete_2 ) {
				if ( completeLine.Exists(delegate (int val){
					return val.Equals(verticalIdx + 9);
				}) == false ){
					completeLine.Add(verticalIdx + 9);
				}
			}
		}
	}
}
