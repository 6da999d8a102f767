/*
 * Base for the hero UI states: Show and Hide only set a private active flag, which subclasses
 * extend by overriding and read through IsActive.
 */
using UnityEngine;

// 모든 UI 공통 판넬에 상속.
public abstract class HeroUIStateBase : MonoBehaviour
{
    private bool _active;

    private bool _locale;

    private short _inGameMsgID = 1;

    private void SetActive(bool val)
    {
        _active = val;
    }

    protected bool IsActive()
    {
        return _active;
    }

    protected virtual void Start()
    {
    }

    public virtual void Show()
    {
        SetActive(true);
    }

    public virtual void Hide()
    {
        SetActive(false);
    }
}
