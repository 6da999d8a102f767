/*
 * Fills a lobby hero slot from the hero table: SetHeroSlot writes a colored level-and-name label,
 * shows one star per grade centered on zero, stores the hero ID and shows the slot, or hides it
 * when the ID has no table entry.
 */
using UnityEngine;

/// <summary>
/// Lobby hero slot
/// </summary>

public class LobbyHeroSlot : MonoBehaviour {

	public UILabel _heroInfoLabel;
	public UISprite[] _starIcons;
	
	public GameObject _heroModelDummy;
	
	private GameObject _heroObj;
	
	// 0~9 슬롯의 영웅 ID
	private int _heroID = -1;

	public void SetHeroSlot(int heroID, int level, int idx) {
		HeroTableData heroTableData = Table<HeroTableData>.GetProperty(heroID);
		if(heroTableData != null) {
			_heroInfoLabel.text = string.Format("[eeee00]Lv.{0}[-] [ffffff]{1}[-]", level, heroTableData.name);
			
			// Half the row width minus one star, so the stars center on x=0; grade 3 with width 20
			// gives offset 20 and stars at -20, 0, 20.
			float offset = (heroTableData.Grade-1) * _starIcons[0].width / 2.0f;
			for(int i = 0; i < _starIcons.Length; ++i) {
				if(i < heroTableData.Grade) {
					_starIcons[i].gameObject.SetActive(true);
					_starIcons[i].gameObject.transform.localPosition = new Vector3(-offset + i * _starIcons[0].width, _starIcons[i].gameObject.transform.localPosition.y, _starIcons[i].gameObject.transform.localPosition.z);
				}
				else {
					_starIcons[i].gameObject.SetActive(false);
				}
			}
			
			_heroID = heroID;
			
			Show();
		}
		else {
			Hide();
		}
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
	
	public void Show() {
		gameObject.SetActive(true);
	}
	
	private void LoadHeroModel(string dataCode, int idx) {
		LobbyBG.Instance.LoadHeroCharacter(dataCode, idx);
	}
}
