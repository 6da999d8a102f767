/*
 * Requests the login notice from the server and shows its images one at a time, picking the image
 * and link for the current country. Awake hides the popup and routes LoginNotice replies to
 * Recv_LoginNotice. A reply with no notice, an inactive one or no link array shows an empty-notice
 * message instead. Each close advances loginNoticeCount and calls PrcNoticeNumber again, which
 * skips entries with no image for the country and hides the popup past the last one.
 */
using UnityEngine;

public class ImageNoticeUI : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake sets this, and later ones leave it alone.
    /// </summary>
    public static	ImageNoticeUI	_instance;

    private S2C_LoginNotice loginNotice;
    /// <summary>
    /// Index into img_url of the image being shown. Each reply resets it to 0, and closing or
    /// skipping an entry advances it.
    /// </summary>
    private int loginNoticeCount;

    /// <summary>
    /// Link for the image on screen; null when that index has no link for the country, and then a
    /// click does nothing.
    /// </summary>
    private string loginNoticeLinkUrl;
    
    //login notice
    public DownloadSprite _loginNoticeSprite;
    
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        // The popup starts hidden and is shown only once an image is found for the country.
        gameObject.SetActive(false);
        // An existing handler for the packet type is replaced, so replies go to the most recently
        // awakened instance.
        if (!PacketManager.Instance._packetEvent.ContainsKey(PacketType.LoginNotice))
        {
            PacketManager.Instance._packetEvent.Add(PacketType.LoginNotice, new EventHandler(Recv_LoginNotice));
        }
        else
        {
            PacketManager.Instance._packetEvent[PacketType.LoginNotice] = new EventHandler(Recv_LoginNotice);
        }
    }
    // Use this for initialization
    void Start()
    {
        // When no camera has this name, the stretch keeps whatever camera it already had.
        Camera uiCamera3 = System.Array.Find(Camera.allCameras, (val) => { return val.name.Equals("UI Camera3"); });
        if (uiCamera3 != null)
        {
            UIStretch stretch = GetComponent<UIStretch>();
            if (stretch != null)
            {
                stretch.uiCamera = uiCamera3;
            }
        }

    }

    public void Send_ShowNotice()
    {
        CPacket packet = new CPacket();
        C2S_LoginNotice C2S = new C2S_LoginNotice();
        packet.AddBsonPacket(C2S, PacketType.LoginNotice);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    private void Recv_LoginNotice(CPacket packet)
    {
        loginNotice = packet.GetBsonPacket<S2C_LoginNotice>();
        // The index is reset so every reply starts again from the first image.
        loginNoticeCount = 0;
        if (loginNotice == null)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_EmptyNoticePopup"));
        }
        else if (loginNotice.isActive == false)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_EmptyNoticePopup"));
        }
        else if (loginNotice.link_url == null || loginNotice.link_url.Length <= 0)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_EmptyNoticePopup"));
        }
        else
        {
            ShowNotice();
        }
    }

    public void ShowNotice()
    {
        PrcNoticeNumber();
    }

    public void PrcNoticeNumber()
    {
        
        // Past the last image the popup is hidden: with three images, the third close brings the
        // count to 3 and lands in the else branch.
        if (loginNotice != null && loginNotice.img_url.Length > 0 && loginNoticeCount < loginNotice.img_url.Length)
        {
            //show loginNotice notice UI
            if (loginNoticeCount < loginNotice.img_url.Length)
            {
                if (loginNoticeCount >= 0)
                {
                    // link_url may be shorter than img_url, so both the index and the country key
                    // are checked before reading.
                    if (loginNotice.link_url.Length > loginNoticeCount && loginNotice.link_url[loginNoticeCount].ContainsKey((int)CountryManager.GetCountry()))
                    {
                        loginNoticeLinkUrl = loginNotice.link_url[loginNoticeCount][(int)CountryManager.GetCountry()];
                    }
                    else
                    {
                        loginNoticeLinkUrl = null;
                    }
                    
                    // A notice with no image for the current country is skipped.
                    if (!loginNotice.img_url[loginNoticeCount].ContainsKey((int)CountryManager.GetCountry()))
                    {
                        // With images for indexes 0 and 2 only, closing index 0 advances to 1,
                        // finds no image, and recurses straight to 2.
                        loginNoticeCount++;
                        PrcNoticeNumber();
                        return;
                    }
                    // The popup is activated before the texture is requested at 1280x720.
                    gameObject.SetActive(true);
                    // The image for the current country is shown at 1280x720.
                    _loginNoticeSprite.SetTexture(loginNotice.img_url[loginNoticeCount][(int)CountryManager.GetCountry()],new Vector2(1280,720));
                }          
            }
            else
            {
                loginNoticeCount++;
                HideNoticePopup();

                return;
            }
        }
        else
        {
            loginNoticeCount++;
            HideNoticePopup();

            return;
        }
    }

    public void OnLoginNoticeClick()
    {
        if (!string.IsNullOrEmpty(loginNoticeLinkUrl))
        {
            Application.OpenURL(loginNoticeLinkUrl);
        }
    }

    public void OnCloseNoticePopup()
    {
        // Advancing before ShowNotice moves on to the next image, or hides the popup when none
        // remain.
        loginNoticeCount++;
        ShowNotice();
    }

    public void HideNoticePopup()
    {
        gameObject.SetActive(false);
    }

}
