/*
 * Shows one shared NGUI confirm box with an OK button and an optional Cancel button. Awake
 * publishes the instance and hides the box. Each PushMessageBox overload hides ConnectUI, places
 * the buttons, fills in the message and labels, and wires the buttons to callbacks. Only then does
 * it activate the box. The two shorter overloads do nothing while the box is already shown, but
 * the seven-argument one overwrites it.
 */
using UnityEngine;

public class ExitMessageBoxUI : MonoBehaviour
{
	public static ExitMessageBoxUI Instance;

	public UILabel _message;
	public UIButton _okButton;
	public UIButton _cancelButton;
	public UIButtonMessage _okButtonMessage;
	public UILabel _okButtonLabel;
	public UIButtonMessage _cancelButtonMessage;
	public UILabel _cancelButtonLabel;

	void Awake()
	{
		Instance = this;
		// Starting inactive lets the first push get past the active-object guard.
		gameObject.SetActive(false);
	}

	public void PushMessageBox(string msg, GameObject target, string fuctionName)
	{
		// A second push while the box is shown is dropped, not queued.
		if (gameObject.active)
			return;

		if (ConnectUI.Instance != null)
			ConnectUI.Instance.Hide();
		

		// In this single-button layout, OK is centered at x 0 and keeps its own z.
		_okButton.transform.localPosition = new Vector3( 0, -146.0f, _okButton.gameObject.transform.localPosition.z);

		_message.text = msg;

		// A label taller than 30 is left-aligned, and a shorter one is centered.
		if(_message.height > 30)
			_message.alignment = NGUIText.Alignment.Left;
		else
			_message.alignment = NGUIText.Alignment.Center;

		_okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
		
		_okButtonMessage.target = target;
		_okButtonMessage.functionName = fuctionName;

		_cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
		// Cancel points back at this object, so clicking it just closes the box through
		// OnCloseButtonClick.
		_cancelButtonMessage.target = gameObject;
		_cancelButtonMessage.functionName = "OnCloseButtonClick";

		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(_okButton.gameObject, true);
		// Cancel stays hidden here, so only OK is clickable.
		NGUITools.SetActive(_cancelButton.gameObject, false);
	}

	public void PushMessageBox(string msg, GameObject target, string fuctionName, string okButtonLabel)
	{
		if (gameObject.active)
			return;
		
		if (ConnectUI.Instance != null)
			ConnectUI.Instance.Hide();



		// OK goes right at x 150 and Cancel left at x -150; both take OK's z.
		_okButton.transform.localPosition = new Vector3( 150.0f, -146.0f, _okButton.gameObject.transform.localPosition.z);
		_cancelButton.transform.localPosition = new Vector3( -150.0f, -146.0f, _okButton.gameObject.transform.localPosition.z);

		_message.text = msg;

		if(_message.height > 30)
			_message.alignment = NGUIText.Alignment.Left;
		else
			_message.alignment = NGUIText.Alignment.Center;

		// Only null falls back to the localized "Ok" text; an empty string is shown as given.
		if(okButtonLabel == null)
		{
			_okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
		}else
		{
			_okButtonLabel.text = okButtonLabel;
		}

		_cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
		_cancelButtonMessage.target = gameObject;
		_cancelButtonMessage.functionName = "OnCloseButtonClick";

		_okButtonMessage.target = target;
		_okButtonMessage.functionName = fuctionName;

		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(_okButton.gameObject, true);
		NGUITools.SetActive(_cancelButton.gameObject, true);
	}

	public void PushMessageBox(string msg, GameObject target, string fuctionName, string okButtonLabel, GameObject cancelTarget, string cancelFunctionName, string cancelButtonLabel)
	{
		if (ConnectUI.Instance != null)
			ConnectUI.Instance.Hide();

		// This layout uses offsets 114 and -144 rather than the symmetric ±150.
		_okButton.transform.localPosition = new Vector3( 114.0f, -146.0f, _okButton.gameObject.transform.localPosition.z);
		_cancelButton.transform.localPosition = new Vector3( -144.0f, -146.0f, _okButton.gameObject.transform.localPosition.z);

		_message.text = msg;
		
		if(_message.height > 30)
			_message.alignment = NGUIText.Alignment.Left;
		else
			_message.alignment = NGUIText.Alignment.Center;
		
		if(okButtonLabel == null)
		{
			_okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
		}else
		{
			_okButtonLabel.text = okButtonLabel;
		}

		if(cancelButtonLabel == null)
		{
			_cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
		} else
		{
			_cancelButtonLabel.text = cancelButtonLabel;
		}

        _okButtonMessage.target = target;
		_okButtonMessage.functionName = fuctionName;

		// Cancel calls the caller's target here, so the box closes on Cancel only if that callback
		// closes it.
		_cancelButtonMessage.target = cancelTarget;
		_cancelButtonMessage.functionName = cancelFunctionName;

		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(_okButton.gameObject, true);
		NGUITools.SetActive(_cancelButton.gameObject, true);
	}

	public void OnCloseButtonClick()
	{
		NGUITools.SetActive(gameObject, false);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
