/*
 * Fills a hero info row with name, title, level and grade stars from the hero table, and hides the
 * row when the hero ID has no entry.
 */
using UnityEngine;

public class HeroBG_Slot : MonoBehaviour
{
    public UILabel _labelHeroName;
    public UISprite[] _starIcons;
    public UILabel _labelHeroLevel;
    public UITable _gradeRoot;
    public UITable _titleRoot;
    public UILabel _labelHeroTitle;

    private GameObject _heroObj;
    private int _heroID = -1;

    void Start()
    {
    }
    void Update()
    {
    }

    public void SetHeroSlot(int heroID, int level)
    {
        HeroTableData heroTable = Table<HeroTableData>.GetProperty(heroID);

        if (heroTable != null)
        {
            _labelHeroName.gameObject.SetActive(true);
            _labelHeroName.text = heroTable.Name;
            _labelHeroTitle.text = heroTable.Title;
            _labelHeroLevel.text = level.ToString();

            // Stars below the grade turn on, so grade 3 with five icons lights icons 0 to 2.
            for (int i = 0; i < _starIcons.Length; i++)
            {
                if (i < heroTable.Grade)
                    _starIcons[i].gameObject.SetActive(true);
                else
                    _starIcons[i].gameObject.SetActive(false);
            }

            _heroID = heroID;
            if (!gameObject.activeSelf)
            {
                Show();
            }

            // Asks both tables to re-lay out, since label widths and the star count may have
            // changed.
            _gradeRoot.repositionNow = true;
            _titleRoot.repositionNow = true;
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Clears the row by hiding it; the labels keep their old text.
    /// </summary>
    public void EmptyHeroSlot()
    {
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
