/*
 * Login-method picker that LoginMain.Login opens. Show sets its texts, resets the login type to
 * None, shows the Google button and hides Game Center. Each button forwards to SocialManager.
 */
using UnityEngine;

public class SocialLoginPanel : MonoBehaviour{
	
	public static SocialLoginPanel Instance;

    public UILabel _txt_LoginSelect;
    public UILabel _txt_Guest;

    public GameObject _obj_Google;
    public GameObject _obj_GameCenter;

	void Awake () 
	{
        // Hide runs for every instance, including ones not registered as Instance.
        if (Instance == null)
		{
            Instance = this;
        }

        Hide();
	}

    public void Show()
    {
        _txt_LoginSelect.text = InGameSystemMessage.GetPropertyFromLanguage("SelectLoginHow");
        _txt_Guest.text = InGameMessageTable.GetPropertyFromLanguage("_txt_Guest_GameOption");
        this.gameObject.SetActive(true);
        // Cleared each time the panel opens, so a button press sets the type afresh.
        SocialManager.Instance._loginSocialType = LoginSocialType.None;

        _obj_Google.SetActive(true);
        _obj_GameCenter.SetActive(false);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void GoogleLogin()
    {
        SocialManager.Instance.StartGoogleLogin();
	}

	public void FaceBookLogin()
	{
		SocialManager.Instance.StartFBLogin ();
	}

	public void GuestLogin()
	{
		SocialManager.Instance.GuestLogin ();
	}

    /// <summary>
    /// Starts the same Google login as GoogleLogin.
    /// </summary>
    public void GameCenterLogin()
    {
        SocialManager.Instance.StartGoogleLogin();
    }
}
