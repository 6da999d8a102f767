/*
 * One bingo board cell. Init shows the number's tooltip and marks the cell as got if the server's
 * got list holds the number. Clicking an ungot cell opens a confirm box with the gem cost, passing
 * this object and the method name GetNumber. GetNumber asks BingoEventUI to buy the number.
 */
using UnityEngine;

public class BingoNumber : MonoBehaviour {

	public UILabel	_label_Number;
	public GameObject _getNumberObj;

	public bool	isGet;

	ItemTableData itemData	= null;

	public void Init(int number) {
		itemData				= Table<ItemTableData>.GetProperty(number);
		if( itemData != null ) {
			_label_Number.text	= itemData.ToolTip;
		}

		isGet					= System.Array.Exists(BingoEventUI.Instance._s2c_BingoEvent.bingoGetNumber, idx => idx.Equals(number));
		_getNumberObj.SetActive(isGet);
	}

	public void OnClickGetNumber() {
		if ( isGet == false && itemData != null ) {
			MessageBoxUI.Instance.PushMessageBox( string.Format(InGameMessageTable.GetPropertyFromLanguage("_Msg_BingoNumberGemGet"),itemData.ToolTip,BingoEventUI.Instance._s2c_BingoEvent.getNumberGem),this.gameObject,"GetNumber",InGameMessageTable.GetPropertyFromLanguage("_Txt_GetBingoNumber"));
		}
	}
	
	public void GetNumber() {
		if ( itemData != null ) {
			BingoEventUI.Instance.Send_GetBingoNumber(itemData);
		}
	}
}
