/*
 * Keeps a single live instance of an NGUI panel and switches it on and off; Awake destroys any
 * later duplicate's game object, and Show replays a child alpha tween from its start.
 */
using UnityEngine;

public class AdvShardPanelUI : MonoBehaviour
{
    public static AdvShardPanelUI Instance;
    public UISprite _shardIcon;
    public UILabel _textUI;
    public UILabel _shardGetCount;

    private TweenAlpha _tween;

    void Awake()
    {
        if (Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
    }

    void Start()
    {
        // The tween is cached only in Start, so a Show call before Start has run toggles the
        // object but skips the tween.
        _tween = GetComponentInChildren<TweenAlpha>();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        if (_tween != null)
        {
            _tween.enabled = true;
            _tween.ResetToBeginning();
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        if (_tween != null)
        {
            _tween.enabled = false;
        }        
    }

    public void SetUiData(int stageNum)
    {
    }
}
