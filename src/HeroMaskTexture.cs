/*
 * Shows a hero icon from an NGUI atlas through a UITexture by copying the atlas texture and
 * cropping it to the sprite's rectangle.
 */
using UnityEngine;

public class HeroMaskTexture : MonoBehaviour
{
    public UISprite _heroIconSprite;
    public UITexture _uiTexture;


    void Start()
    {

    }
    /// <summary>
    /// Editor context-menu entry that applies a fixed icon name.
    /// </summary>
    [ContextMenu("Execute")]void Execute()
    {
        SetHeroIcon("I_H01_02");
    }

    private void SetHeroIcon(string iconName)
    {
        _heroIconSprite.spriteName = iconName;
        _uiTexture.mainTexture = _heroIconSprite.mainTexture;
        UISpriteData sd = _heroIconSprite.GetAtlasSprite();
        Texture tex = _heroIconSprite.mainTexture;
        // Converts the sprite's pixel rectangle to normalized UV coordinates so only that area of
        // the atlas is drawn; without atlas data, the previous UV rect stays.
        if (sd != null && tex != null)
            _uiTexture.uvRect = NGUIMath.ConvertToTexCoords(new Rect(sd.x, sd.y, sd.width, sd.height), tex.width, tex.height);
        _heroIconSprite.gameObject.SetActive(false);

    }

    private void MakePixelPerfect()
    {
        UISpriteData sd = _heroIconSprite.GetAtlasSprite();
        if (sd == null)
            return;

        Texture tex = _heroIconSprite.mainTexture;

        float atlasSizeX = 2048;
        float atlasSizeY = 2048;

        float left = sd.x / atlasSizeX;
        float top = sd.y / atlasSizeY;
        float right = left + sd.width / atlasSizeX;
        float bottom = top + sd.height / atlasSizeY;

        _uiTexture.mainTexture.width = 94;
        _uiTexture.mainTexture.height = 94;
    }
}
