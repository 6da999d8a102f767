using UnityEngine;
/// <summary>
/// 마을전에서 쓰이는 펫 캐릭터
/// </summary>
public class TownPetCharacter : Character {
}
