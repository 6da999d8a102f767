using UnityEngine;

public enum ShopUI_Present_Result
{
    kSuccess,           //成功
    kNotFoundFriend,    //フレンドが見つからない
    /// <summary>
    /// Pinned to 99, so new codes added above it never shift its value.
    /// </summary>
    kUnkownErr = 99     //不明なエラー
}
