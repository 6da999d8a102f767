/*
 * Drives one character slot in the picture book: its icon, grade stars, master mark, new sign,
 * veil and jewelry reward marker. The area calls ClearCharacterData and then Setup, which loads
 * the hero record by ID and leaves the veil on. SetChoiceImage later lifts the veil for heroes
 * found in PictureBookUI's collected lists, adds to its shared collected counter, and hides the
 * jewelry marker for rewards already taken. Clicks pass the loaded hero and collection data to
 * PictureBookUI.OnClickInfo.
 */
using UnityEngine;
using System;

/// <summary>
/// スロットキャラクタ
/// </summary>
public class PictureBookUISlotCharacter : MonoBehaviour
{
	public UIDragCamera _dragCamera;		// UIDragCamera
	public UISprite _image;					// 画像
	public UISprite _veil;					//ベール
	public UISprite sprite_New;
	public UISprite _sp_master;
	public GameObject _gradePosition;					// 星
	public GameObject[] _gradeStars;
	public HeroTableData _heroData;			// ヘロデータ
	public PetTableData _petData;			// ペットデータ
	public HeroCollectionBookTableData _heroCollectionData;		// 図鑑データ
	public UIButtonMessage _button;			// 押せないようにするとき用ボタン
	public UIAtlas _heroAtlas;				// アトラス
	public UIAtlas _petAtlas;				// アトラス
	public UISprite _heroGuideImage;		// ガイドラインのヘロア
	public GameObject _getJewelryUi;

	void OnEnable()
	{
		// Enabling the slot shows the jewelry marker again, so a hide made by PrcGet30LevelBonus
		// lasts only until the next enable.
		if(_getJewelryUi != null )
		{
			_getJewelryUi.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup( HeroCollectionBookTableData heroCollectionData, int tableID, UIDraggableCamera scrollCamera )
	{
		// If any check fails nothing changes, so after ClearCharacterData the slot keeps null hero
		// data and the click handlers ignore it.
		if ( heroCollectionData != null && scrollCamera != null && 0 < tableID )
		{
			_dragCamera.draggableCamera = scrollCamera;
			_heroCollectionData = heroCollectionData;
			_heroData = Table<HeroTableData>.GetProperty( tableID );
			_image.atlas = _heroAtlas;
			_image.spriteName = _heroData.IconID;
			CheckMasterLevel();
			SetEvolutionGradeStar( _heroData.Grade );
			// Every slot set up here starts veiled; ShowGetHistory or SetChoiceImage removes the
			// veil.
			_veil.enabled = true;
		}
	}

	/// <summary>
	/// 進化表示用のデータ差込
	/// </summary>
	public void SetupEvolutionHeroData( int tableID, HeroCollectionBookTableData heroCollectionData )
	{
		// Unlike Setup this touches no visuals; it only stores the records that the click handlers
		// forward.
		if ( 0 < tableID )
		{
			_heroData = Table<HeroTableData>.GetProperty( tableID );
			_heroCollectionData = heroCollectionData;
		}
	}

	/// <summary>
	/// 進化可能グレードに対する星の表示を設定する
	/// </summary>
	public void SetEvolutionGradeStar( int grade )
	{
		if ( _gradeStars != null )
		{
			for ( int i = 0; i < _gradeStars.Length; ++i )
			{
				// Stars whose index is below grade are shown: grade 3 on five stars lights the
				// first three, and grade 0 or less hides all.
				_gradeStars[i].SetActive( grade > i );
			}
		}
	}

	/// <summary>
	/// クリックでゲームメッセージ（ヘロなら情報画面）
	/// </summary>
	public void OnClickInfo()
	{
		if ( PictureBookUI.Instance != null )
		{
			if ( _heroData != null )
			{
				PictureBookUI.Instance.OnClickInfo( _heroData, _heroCollectionData );
			}
		}
	}

	/// <summary>
	/// クリックでヘロ情報画面（進化方法を知る）タブ用
	/// </summary>
	public void OnClickInfoEvolution()
	{
		//データと3Dモデルを削除する
		if (PictureBookUI.Instance._characterModelObject != null )
		{
			// The shadow is looked up before the model is destroyed, because its parent is reached
			// through the model's transform.
			Transform _shadow = PictureBookUI.Instance._characterModelObject.transform.parent.FindChild("shadow");
			NGUITools.DestroyImmediate(PictureBookUI.Instance._characterModelObject );
			if (_shadow != null )
				UnityEngine.Object.Destroy(_shadow.gameObject);
		}

		if ( PictureBookUI.Instance != null && _heroData != null )
		{
			PictureBookUI.Instance.OnClickInfo( _heroData, _heroCollectionData );
		}
	}

	/// <summary>
	/// キャラクタのデータを消す
	/// </summary>
	public void ClearCharacterData()
	{
		_heroData = null;
		_petData = null;
	}

	/// <summary>
	/// 灯りを付ける
	/// </summary>
	public void SetChoiceImage( int selectHeroNum, int collectionHeroNum, int stateNum, HeroCollectionBookTableData heroCollectionData )
	{
		_veil.enabled = true;
		//ガイドラインの表示処理
		if( selectHeroNum != collectionHeroNum )
		{
			// The guide image is shown only when the selected number equals this slot's collection
			// number.
			_heroGuideImage.gameObject.SetActive(false);
		}
		else
		{
			_heroGuideImage.gameObject.SetActive(true);
		}

		if( PictureBookUI.Instance._getHeroData[stateNum].Count > 0)
		{
			//表示します
			for( int i = 0; i < PictureBookUI.Instance._getHeroData[stateNum].Count; i++ )
			{
				// Each matching entry unveils the slot and adds one to the shared count, so a
				// number listed twice is counted twice.
				if(PictureBookUI.Instance._getHeroData[stateNum][i] == collectionHeroNum )
				{	
					_veil.enabled = false;

					//スロットを開きます
					PictureBookUI.Instance._collectionHeroCount++;
				}
			}
		}

		// ジュエリー報酬を受け取り済みのスロットの処理
		int[][] _take_get_jewelry_ids = PictureBookUI.Instance._prPictureBook.take_get_jewelry_hero_ids;

		// Inner arrays whose first element equals this collection's ID are passed on; empty arrays
		// are skipped so index 0 can be read.
		for( int i = 0; i < _take_get_jewelry_ids.Length; i++ )
		{
			if(_take_get_jewelry_ids[i].Length > 0)
			{
				if( _take_get_jewelry_ids[i][0] == heroCollectionData.ID )
				{
					PrcGet30LevelBonus(  _take_get_jewelry_ids[i], collectionHeroNum );
				} 
			}
		}
	}

	/// <summary>
	/// アラートの新規チェック
	/// </summary>
	public void CheckNewSign()
	{
		// Needs _heroData set by Setup or SetupEvolutionHeroData.
		bool is_new = PictureBookUI.Instance.CheckNewSignHeroSlot( _heroData.ID );
		sprite_New.gameObject.SetActive(is_new);
	}

	/// <summary>
	/// マスターレベルのマークを表示する
	/// </summary>
	public void CheckMasterLevel()
	{
		if(_sp_master != null)
		{
			// The master mark follows the hero inventory's answer for this hero's table ID.
			if(HeroInven.Instance.IsMasterHeroToTid(_heroData.ID) )
			{
				_sp_master.gameObject.SetActive(true);
			}
			else
			{
				_sp_master.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides the jewelry marker when any element, including the leading collection ID, equals
	/// collectionHeroNum; otherwise the marker stays as it is.
	/// </summary>
	public void PrcGet30LevelBonus( int[] _get_bonus_hero_ids, int collectionHeroNum )
	{
		for(int i=0; i < _get_bonus_hero_ids.Length;i++)
		{
			if(_get_bonus_hero_ids[i] == collectionHeroNum)
			{
				if(_getJewelryUi!=null)
				{
					_getJewelryUi.gameObject.SetActive(false);
				}

			}
		}
	}

}
