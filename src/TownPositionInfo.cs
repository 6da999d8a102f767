/*
 * Scene singleton with anchor objects for town spawning, floors and backgrounds; Awake registers
 * Instance and starts with the lobby shown and hero background hidden.
 */
using UnityEngine;
using System;

public class TownPositionInfo : MonoBehaviour {

	public const int kCastlePositionIdx = 3;
	
	public static TownPositionInfo Instance;
	public GameObject StartPositionObj;
	public GameObject[] PetPositionObj;
	public GameObject[] TownObjectPositionObj;
	public GameObject[] ResponsePositionObj;
	public GameObject CameraLookDummyObj;
	public GameObject[] FloorObj;
	
	public GameObject TownLobbyObj;
	public GameObject HeroBGObj;
	public Camera _mainCamera;

	void Awake() { 
		Instance = this;
		ShowTownLobby();
	}

	/// <summary>
	/// One floor per ten grades, clamped to the last: grade 25 shows floor 2; grade 57 with four
	/// floors shows floor 3. Only that floor stays active.
	/// </summary>
	public void ShowFloor(int grade) {
		if (FloorObj != null && FloorObj.Length > 0) {
			int floor = (int)Math.Truncate(grade / 10.0);

			if (floor >= FloorObj.Length) {
				floor = FloorObj.Length - 1;
			}

			for (int i = 0; i < FloorObj.Length; ++i) {
				if (FloorObj[i] != null) {
					FloorObj[i].SetActive(floor == i);	
				}
			}
		}
	}

	public void ShowTownLobby() {
		if (TownLobbyObj != null) {
			TownLobbyObj.gameObject.SetActive(true);
		}

		if (HeroBGObj != null) {
			HeroBGObj.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Unlike ShowTownLobby, both objects must be assigned here.
	/// </summary>
	public void ShowHeroBG() {
		HeroBGObj.gameObject.SetActive(true);
		TownLobbyObj.gameObject.SetActive(false);
	}

	public void HideTownLobby() {
		TownLobbyObj.gameObject.SetActive(false);
	}
}
