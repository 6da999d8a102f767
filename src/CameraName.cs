using UnityEngine;

/// <summary>
/// 사용하는 카메라 이름들
/// </summary>

public class CameraName {
    // 이미 사용중인 것과 겹치지 않도록 카메라 이름 결정
    public const string UI_Layer1 = "UI Camera1";               // 다른 Layer 와는 다르게 카메라가 전혀 없는 모드에서도 Layer1 UI는 나타나야 하기 때문에 Menu에서만 사용하는 카메라.
    public const string UI_Layer2 = "UI Camera2";               // Game , Menu, CommonInfo에서 사용하는 카메라.
    public const string UI_Layer3 = "UI Camera3";               // Game , Menu, CommonInfo에서 사용하는 카메라.
    /// <summary>
    /// Camera lookups use this exact name, so it must not collide with the name of any other
    /// camera.
    /// </summary>
    public const string UI_Someone = "SomeoneCamera";
    public const string UI_CommonInfo_Char = "Stage2(CharInfo)";// 각 영웅들을 비추는 카메라.
}
