/*
 * Shows a request message as a label over a background sprite that is sized from the label and
 * placed vertically by the message's Position, through one static instance.
 */
using UnityEngine;

public class RequestMessageUI : MonoBehaviour
{
	public static RequestMessageUI Instance;
	public UILabel _label_Text;
	public UISprite _sprite_BG;
	
	void Awake()
	{
		Instance = this;
		Hide();
	}
	
	public void Show(RequestMessageTableData reqMsg)
	{
		gameObject.SetActive(true);

		_label_Text.text = reqMsg.Text;

		// The background grows 10 units past the label in each direction, so a 200 by 40 label
		// gives a 210 by 50 background; the label width and height are read just after the text is
		// set.
		_sprite_BG.width = _label_Text.width + 10;
		_sprite_BG.height = _label_Text.height + 10;

		_sprite_BG.gameObject.transform.localPosition = new Vector3(0, (float)reqMsg.Position, 0);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
