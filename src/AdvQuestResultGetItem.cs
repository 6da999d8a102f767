/*
 * Fills one reward slot. It picks the icon's atlas and sprite from the hero, pet, equipment or
 * item table according to itemType, then shows either a row of stars for the grade or a count
 * label.
 */
using UnityEngine;

public class AdvQuestResultGetItem : MonoBehaviour 
{
    public UILabel _label_Grade;
    public UITable _starTable;
    public UISprite[] _starSprite;
    public UISprite _icon;
    public UIAtlas _petAtlas;

    public Animation _highlight_anim;
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 영웅, 펫, 아이템 일경우 STAR, 줄일경우 갯수 이미지로 표시됨
    /// itemID, itemCount 이미 이안에서 스터브 데이타를 참조함
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="itemCount"></param>
    public void Show(string itemType, int itemID, int itemCount)
    {
        gameObject.SetActive(true);
        // Any itemType other than "hero", "pet" or "equip" falls through to the item table. grade
        // stays 0 when the lookup misses or the row has grade 0, which sends the slot to the count
        // display; a missed lookup also leaves the icon unchanged.
        int grade=0;

        //아이템 복사데이터 스타일은 STAR hero , pet, item 그 이하는 Grade로 표시함.

        if (itemType.Equals("hero"))
        {
            var tableData = Table<HeroTableData>.GetProperty(itemID);
            if (tableData != null)
            {
                _icon.atlas = LinkObjects.Instance.HeroAtlas;
                _icon.spriteName = tableData.IconID;
                grade = tableData.Grade;
            }
        }
        else if (itemType.Equals("pet"))
        {
            var tableData = Table<PetTableData>.GetProperty(itemID);
            if (tableData != null)
            {
                _icon.atlas = _petAtlas;
                _icon.spriteName = tableData.IconID;
                grade = tableData.Grade;
            }
        }
        else if (itemType.Equals("equip"))
        {
            var tableData = Table<EquipItemTableData>.GetProperty(itemID);
            if (tableData != null)
            {
                _icon.atlas = LinkObjects.Instance.ItemAtlas;
                _icon.spriteName = tableData.Icon_Name;
                grade = tableData.Star;
            }
        }
        else
        {
            var tableData = Table<ItemTableData>.GetProperty(itemID);
            if (tableData != null)
            {
                _icon.atlas = LinkObjects.Instance.ItemAtlas;
                _icon.spriteName = tableData.IconID;
                grade = tableData.Grade;
            }
        }

        if (grade == 0)
        {
            if (_starSprite != null)
            {
                for (int i = 0; i < _starSprite.Length; i++)
                {
                    _starSprite[i].gameObject.SetActive(false);
                }
            }
            
            // The count branch always looks itemID up in the item table, whatever itemType was.
            // Gold shows the plain count, such as 12345 as "12,345", and other items show
            // "x12,345". With no item row, the label keeps its previous text.
            var tableData = Table<ItemTableData>.GetProperty(itemID);
            if (tableData != null)
            {
                if (tableData.ItemType == ItemTypeEnum.kGold)
                {
                    _label_Grade.text = string.Format("{0}", itemCount.ToString("#,##0"));   // 소수점 제거

                    _label_Grade.gameObject.SetActive(true);
                }
                else
                {
                    _label_Grade.text = string.Format("x{0}", itemCount.ToString("#,##0"));   // 소수점 제거
                }
            }
        }
        else
        {
            if (_starSprite != null)
            {
                for (int index = 0; index < _starSprite.Length; ++index)
                {
                    // The star index starts at 0, so grade 3 lights the first three stars;
                    // Reposition then re-lays out the table.
                    _starSprite[index].gameObject.SetActive(grade > index);
                }

                _starTable.Reposition();
            }

            _label_Grade.text = string.Empty;
        }
    }

    public void SetShardData(int stageNum)
    {
        // Builds the sprite name from stageNum + 1; for example, stageNum 2 gives "boss_stone03".
        _icon.spriteName = "boss_stone0"+(stageNum + 1);
    }
}
