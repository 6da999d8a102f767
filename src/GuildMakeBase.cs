using UnityEngine;

/// <summary>
/// 길드 관리 베이스 클래스.
/// </summary>
public class GuildMakeBase : MonoBehaviour
{
    /// <summary>
    /// 길드 관리 창을 보여준다.
    /// </summary>
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 길드 관리 창을 숨긴다.
    /// </summary>
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
