/*
 * Guest login panel that hides itself in Awake. Its button sends the typed ID as a guest login, or
 * shows the InputID message when the field is empty.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class LoginUI : MonoBehaviour
{
    public static LoginUI Instance;

    public UIInput _idInput;

	// Use this for initialization
	void Awake ()
	{
	    // Only the first instance registers and hides itself; later instances are left untouched.
	    if (Instance == null)
	    {
            Instance = this;
	        Hide();
	    }
	}

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void OnLoginButtonClick()
    {
        if (_idInput.value != null && _idInput.value.Length > 0)
        {
            // The social type is set before sending, so the login reply is handled as a guest
            // login.
            SocialManager.Instance._loginSocialType = LoginSocialType.Guest;
            ClientSocket.Instance.SendLogin(_idInput.value);
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("InputID"));
        }
    }

    public void OnGooglePlusLoginClick()
    {
    }

    public void OnFacebookLoginClick()
    {
    }
}
