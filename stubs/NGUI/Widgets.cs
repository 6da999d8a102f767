// A small working stand-in for NGUI's widgets, written for this project (not NGUI's code): widgets,
// sprites, labels, panels and atlases keep the state the game sets (text, colour, sprite name, atlas,
// size, depth, alpha) and nothing is drawn. Only what the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual int width { get { return mWidth; } set { mWidth = Math.Max(value, 2); } }
	public virtual int height { get { return mHeight; } set { mHeight = Math.Max(value, 2); } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
	public virtual Texture mainTexture { get { return null; } set { } }

	/// <summary>Where the pivot lies in the widget: (0,1) top left ... (1,0) bottom right.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;

	public Flip flip { get { return mFlip; } set { mFlip = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	// typed Object so that a new sprite is not given a placeholder atlas; a copy keeps the same atlas
	[SerializeField] Object mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas as UIAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public override Texture mainTexture { get { return atlas != null ? atlas.texture : null; } }
	public UISpriteData GetAtlasSprite() { return atlas != null ? atlas.GetSprite(mSpriteName) : null; }
}

/// <summary>The old name of a sliced sprite: a sprite.</summary>
public class UISlicedSprite : UISprite { }

public class UITexture : UIBasicSprite
{
	[SerializeField] Object mTexture;
	public override Texture mainTexture { get { return mTexture as Texture; } set { mTexture = value; } }
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mSpacingY;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Color effectColor = Color.black;

	/// <summary>Setting the text sizes the label to it, as a label that resizes freely does
	/// (the game relies on that): a wide character is fontSize wide, others half of it.</summary>
	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			string[] lines = NGUIText.StripSymbols(mText).Split('\n');
			width = (int)Math.Ceiling(lines.Max(l => l.Sum(c => c >= 0x1100 ? mFontSize : mFontSize * 0.5f)));
			height = lines.Length * mFontSize + (lines.Length - 1) * mSpacingY;
		}
	}
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }

	/// <summary>Releases the fonts the labels hold; none are loaded here.</summary>
	public static void ClearFont() { }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
}

public class UIRoot : MonoBehaviour { }

public class UISpriteData
{
	public string name = "";
	public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	/// <summary>The atlas's material; the art is blank, so a blank material when none was given.</summary>
	public Material spriteMaterial { get { return material ?? (material = new Material((Shader)null)); } set { material = value; } }
	public Texture texture { get { return spriteMaterial.mainTexture; } }
	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }
	public UISpriteData GetSprite(string name) { return mSprites.FirstOrDefault(s => s.name == name); }
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	static readonly Regex symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|[0-9a-fA-F]{2}|-|/?[bius]|/?su[bp]|/?c|url=[^\]]*|/url)\]");
	/// <summary>The text without NGUI's markup ([ff0000], [-], [b], [url=...] ...).</summary>
	public static string StripSymbols(string text) { return text == null ? null : symbols.Replace(text, ""); }
}

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;
	readonly List<string> paragraphs = new List<string>();

	public void Add(string text)
	{
		paragraphs.Add(text ?? "");
		while (paragraphs.Count > paragraphHistory) paragraphs.RemoveAt(0);
		if (textLabel != null) textLabel.text = string.Join("\n", paragraphs);
	}
	public void Clear()
	{
		paragraphs.Clear();
		if (textLabel != null) textLabel.text = "";
	}
}

/// <summary>Keeps the camera the stretched widget follows (the camera of its layer unless set).</summary>
public class UIStretch : MonoBehaviour
{
	[SerializeField] Object mCamera;
	public Camera uiCamera { get { return mCamera as Camera; } set { mCamera = value; } }
	void Start() { if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer); }
}

/// <summary>Keeps the camera and corners of a scroll view's viewport (the main camera unless set).</summary>
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	[SerializeField] Object mSource, mTopLeft, mBottomRight;
	public Camera sourceCamera { get { return mSource as Camera; } set { mSource = value; } }
	public Transform topLeft { get { return mTopLeft as Transform; } set { mTopLeft = value; } }
	public Transform bottomRight { get { return mBottomRight as Transform; } set { mBottomRight = value; } }
	void Start() { if (sourceCamera == null) sourceCamera = Camera.main; }
}
