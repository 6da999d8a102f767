// NGUI skeleton: the class hierarchy only; the NGUI helper replaces this file with the working classes.
using UnityEngine;
public abstract class UIRect : MonoBehaviour { }
public class UIWidget : UIRect { }
public abstract class UIBasicSprite : UIWidget { }
public class UISprite : UIBasicSprite { }
public class UITexture : UIBasicSprite { }
public class UILabel : UIWidget { }
public class UIPanel : UIRect { }
public class UIRoot : MonoBehaviour { }
public class UICamera : MonoBehaviour { }
public class UIWidgetContainer : MonoBehaviour { }
public class UIButtonColor : UIWidgetContainer { }
public class UIButton : UIButtonColor { }
public class UIToggle : UIWidgetContainer { }
public class UIProgressBar : UIWidgetContainer { }
public class UISlider : UIProgressBar { }
public class UIScrollBar : UISlider { }
public class UIGrid : UIWidgetContainer { }
public class UITable : UIWidgetContainer { }
public class UIInput : MonoBehaviour { }
public class UIAtlas : MonoBehaviour { }
public class UIDraggableCamera : MonoBehaviour { }
public class UIDragCamera : MonoBehaviour { }
public class UIDragDropItem : MonoBehaviour { }
public class UIViewport : MonoBehaviour { }
public class UIStretch : MonoBehaviour { }
public class UIButtonMessage : MonoBehaviour { }
public class UIEventListener : MonoBehaviour { }
public class UITextList : MonoBehaviour { }
public abstract class UITweener : MonoBehaviour { }
public class TweenAlpha : UITweener { }
public class TweenPosition : UITweener { }
public class TweenRotation : UITweener { }
public class TweenScale : UITweener { }
public class SpringPosition : MonoBehaviour { }
public class TypewriterEffect : MonoBehaviour { }
public class UIPlaySound : MonoBehaviour { }
public class EventDelegate { }
public static class NGUITools { }
public static class NGUIText { }
public static class RealTime { }
public class UISpriteData { }
