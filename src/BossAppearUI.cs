/*
 * Shows the boss appearance banner with boss text, name and icon, and hides itself as soon as its
 * appear animation is not playing.
 */
using UnityEngine;

public class BossAppearUI : MonoBehaviour 
{
    public static BossAppearUI Instance = null;
    public GameObject _uiObj = null;
    public Animation _ani;

    public UILabel _label_BossString;
    public UILabel _label_BossName;
    public UISprite _sprite_Icon;
    public GameObject _bossStringObj;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        
            Hide();  
        }
    }   
    /// <summary>
    /// Awake's Hide deactivates the registered instance, so Start runs only once it is first shown,
    /// and then activates _uiObj.
    /// </summary>
    void Start() 
    {
        _uiObj.SetActive(true);
    }
	
	void Update() 
	{
        if (_ani != null)
        {
            if (!_ani.IsPlaying("appear"))
            {
                Hide();
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);

        if (_ani != null)
        {
            _ani.Play("appear");
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetBossString (string str)
    {
        _label_BossString.text = str;
        // The text row is hidden when the string is empty.
        _bossStringObj.SetActive(str.Length > 0);
    }

    public void SetBossName (string str)
    {
        _label_BossName.text = str;
    }

    public void SetBossIcon (string str)
    {
        _sprite_Icon.spriteName = str;
    }
}
