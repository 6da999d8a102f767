/*
 * Builds one area of the picture-book slot screen from a pool of slot components. CreateSlotObject
 * must run first to put instances under the table; Setup then reuses them, filling as many as the
 * area's MaxCount allows and hiding the rest, while setting the title, drag camera and a zero
 * collected count. ShowGetHistory afterwards rewrites the count and lifts the veil on slots whose
 * hero matches a history ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// スロット画面
/// </summary>
public class PictureBookUISlotArea : MonoBehaviour
{
	public UILabel _areaNameLabel;			// エリア名
	public UILabel _areaCollectLabel;		// 回収済み個数
	public UIDragCamera _dragCamera;		// UIDragCamera
	public UITable _slotTable;				// テーブル
	public GameObject _slotPrefab;			// プレハブ
	/// <summary>
	/// Set true only at the end of Setup; Awake clears it so a fresh instance reads as not yet
	/// built.
	/// </summary>
	public bool _isMaked = false;			// 生成フラグ
	public int _areaID;						// エリアID
	/// <summary>
	/// Taken from MaxCount in Setup; slots at or beyond this index are hidden, and it is the
	/// denominator of the count label.
	/// </summary>
	public int _slotDataCount = 0;				// 持ってるべきスロット数

	/// <summary>
	/// Filled by CreateSlotObject and reused across Setup calls; nothing here removes entries.
	/// </summary>
	private List<PictureBookUISlotCharacter> _slotObjects = new List<PictureBookUISlotCharacter>();		// 生成したもの

	/// <summary>
	/// 起動時に生成フラグを折る
	/// </summary>
	void Awake()
	{
		_isMaked = false;
	}

	/// <summary>
	/// 各種セットアップ
	/// </summary>
	public void Setup( HeroCollectionBookTableData heroCollectionData, UIDraggableCamera scrollCamera )
	{
		//このエリアのスロット数をとる
		int SlotAreaCount = _slotObjects.Count;

		//スロットのデータを入れる
		_slotDataCount = heroCollectionData.MaxCount;
		
		// コレクションカウントを初期化
		SetCollectionCount( string.Format( InGameMessageTable.GetPropertyFromLanguage( "SlotArea_CollectCount_Label" ), 0, _slotDataCount ) );

		// 「カメラ」を設定
		_dragCamera.draggableCamera = scrollCamera;

		// 「IDを設定」
		_areaID = heroCollectionData.ID;

		//タイトル名を入れる
		SetTitleName( heroCollectionData.Name );

		{
			int i = 0;
			// Only pooled slots are visited, so if MaxCount exceeds the pool size the extra
			// character IDs get no slot.
			for (i = 0; i < SlotAreaCount; ++i)
			{
				GameObject slot = _slotObjects[i].gameObject;	// スロットオブジェクト
				// Cleared first so a hidden slot, or one whose Setup rejects the ID, keeps no hero
				// from an earlier area; ShowGetHistory's search relies on that.
				_slotObjects[i].ClearCharacterData();			// スロットのデータ消しとく

				if ( i < _slotDataCount )
				{
					if (!slot.activeSelf)
					{
						slot.SetActive(true);
					}

					_slotObjects[i].Setup( heroCollectionData, heroCollectionData._CharacterID[i], scrollCamera );
				}
				else
				{
					slot.SetActive(false);
				}
			}
		}

		_isMaked = true;
	}

	/// <summary>
	/// タイトル名を入れる
	/// </summary>
	private void SetTitleName( string name )
	{
		_areaNameLabel.text = name;
	}

	/// <summary>
	/// コレクション個数を表示する
	/// </summary>
	private void SetCollectionCount( string count )
	{
		_areaCollectLabel.text = count;
	}

	/// <summary>
	/// スロットの数を増やす
	/// </summary>
	public void CreateSlotObject( int requireSlotCount )
	{
		// Compares against the table's child count, then adds a full requireSlotCount instances
		// rather than the shortfall, e.g. 3 children and 5 required adds 5.
		if ( _slotTable.GetChildList().Count < requireSlotCount )
		{
			for (int i = 0; i < requireSlotCount; ++i)
			{
				GameObject slot = NGUITools.AddChild ( _slotTable.gameObject, _slotPrefab ) as GameObject;
				_slotObjects.Add( slot.GetComponent<PictureBookUISlotCharacter>() );
			}
		}
	}

	/// <summary>
	/// ヒストリーを作成する
	/// </summary>
	public void ShowGetHistory( PictureBookUI.PictureBookTabState state, int[] ids )
	{
		int _historySlotCount = ids.Length;

		if ( 0 < _historySlotCount )
		{
			// Index 0 of ids is left out of both the count and the search: four ids show 3
			// collected and look up ids[1] to ids[3].
			SetCollectionCount( string.Format( InGameMessageTable.GetPropertyFromLanguage( "SlotArea_CollectCount_Label" ), ( _historySlotCount - 1 ), _slotDataCount ) );
		
			for (int idx = 1; idx < _historySlotCount; ++idx )
			{
				// Slots with null hero data never match, and only the first slot carrying the ID
				// is unveiled.
				PictureBookUISlotCharacter _findChar = _slotObjects.Find( ( aChar ) => { return ( aChar._heroData != null && aChar._heroData.ID == ids[idx] ); } );
				if ( _findChar != null )
				{
					_findChar._veil.enabled = false;
				}
			}
		}
	}

}
