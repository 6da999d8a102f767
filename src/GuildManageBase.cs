using UnityEngine;

/// <summary>
/// Base for guild panels. Each panel starts hidden and is shown or hidden by turning its GameObject
/// on or off.
/// </summary>
public class GuildManageBase : MonoBehaviour
{
    public bool IsShow { get { return gameObject.activeSelf; } }
    public virtual bool IsPreventToggle { get { return false; } set { } }    

    private bool showRequested;

    public void Awake()
    {
        // Hidden at Awake unless being shown, so panels start hidden whatever their scene state.
        if (!showRequested)
            Hide();
    }

    public virtual void Show()
    {
        showRequested = true;
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }    

    public virtual void PreventToggle()
    {

    }

    public virtual void PreventToggleNotSave()
    {
        
    }    
}
