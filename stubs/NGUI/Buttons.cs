// A small working stand-in for NGUI's controls and delegates, written for this project (not NGUI's
// code): buttons, toggles, bars and inputs keep their state and call their EventDelegates, which
// call the target's method by name. No input device: a click is the call of OnClick (or OnSubmit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public Object obj;
		public string field;
		public object value;
		public Type expectedType = typeof(void);
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	public bool oneShot;
	[NonSerialized] Callback mCallback;
	[NonSerialized] MethodInfo mMethod;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mMethod = null; mParameters = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mMethod = null; mParameters = null; } }

	/// <summary>One slot per parameter of the target method, filled before Execute.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = Method();
				ParameterInfo[] ps = m == null ? new ParameterInfo[0] : m.GetParameters();
				mParameters = new Parameter[ps.Length];
				for (int i = 0; i < ps.Length; i++) mParameters[i] = new Parameter { expectedType = ps[i].ParameterType };
			}
			return mParameters;
		}
	}
	public bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	MethodInfo Method()
	{
		if (mMethod != null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return mMethod;
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(all))
				if (m.Name == mMethodName && !m.IsGenericMethodDefinition && (mParameters == null || m.GetParameters().Length == mParameters.Length)) { mMethod = m; break; }
		return mMethod;
	}

	public void Set(Callback call)
	{
		Clear();
		if (call != null && call.Target is MonoBehaviour mb) { mTarget = mb; mMethodName = call.Method.Name; }
		mCallback = call;
	}
	public void Set(MonoBehaviour target, string methodName) { Clear(); mTarget = target; mMethodName = methodName; }
	public void Clear() { mTarget = null; mMethodName = null; mParameters = null; mCallback = null; mMethod = null; }

	/// <summary>Calls the callback, or the target's method by name with the parameters' values.</summary>
	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo m = Method();
		if (m == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType()); return false; }
		ParameterInfo[] ps = m.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			object v = parameters.Length > i ? parameters[i].value : null;
			Type pt = ps[i].ParameterType;
			if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
			else if (v != null && !pt.IsInstanceOfType(v) && v is IConvertible) v = Convert.ChangeType(v, pt);
			args[i] = v;
		}
		object r;
		try { r = m.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
		if (r is IEnumerator routine) mTarget.StartCoroutine(routine);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count;)
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.mCallback == callback) return d;
		var del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}
	public static void Add(List<EventDelegate> list, EventDelegate ev) { if (list != null && ev != null && !list.Contains(ev)) list.Add(ev); }
}

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch { public Vector2 pos, delta; }
	/// <summary>The touch being handled; no input device, so it stays where it is (0,0).</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>
	/// Nothing in this stub ever applies disabledColor, while NGUI's button tints its target widget
	/// to it when the button is disabled.
	/// </summary>
	public Color disabledColor = Color.grey;
	[SerializeField] bool mEnabled = true;
	[SerializeField] string mNormalSprite = "";
	public string hoverSprite = "", pressedSprite = "", disabledSprite = "";

	/// <summary>Whether the button answers clicks; a disabled button shows its disabled sprite.</summary>
	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			ShowSprite(value ? mNormalSprite : disabledSprite);
		}
	}
	public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value ?? ""; if (isEnabled) ShowSprite(mNormalSprite); } }
	void ShowSprite(string name)
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(name)) sprite.spriteName = name;
	}

	public void OnClick()
	{
		if (!isEnabled) return;
		UIButton prev = current;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = prev; }
	}
}

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;

	/// <summary>Checked or not; a change calls onChange, and checking one of a group unchecks the others.</summary>
	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			mIsActive = value;
			if (value && group != 0)
				foreach (UIToggle t in FindObjectsOfType<UIToggle>())
					if (t != this && t.group == group) t.value = false;
			UIToggle prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
	public void OnClick() { if (enabled && !(group != 0 && mIsActive)) value = !value; }
}

public class UIProgressBar : UIWidgetContainer
{
	[SerializeField] float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}
public class UISlider : UIProgressBar { }
public class UIScrollBar : UISlider { }

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";
	[NonSerialized] public bool isSelected;

	/// <summary>The typed text; the label shows it, or the default text when it is empty.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			ShowText();
			UIInput prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
	public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; ShowText(); } }
	void ShowText() { if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText; }

	/// <summary>What pressing Return does: calls onSubmit.</summary>
	public void Submit()
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(onSubmit); }
		finally { current = prev; }
	}
}

/// <summary>Sends functionName to the target (this object unless set) on the chosen trigger.</summary>
public class UIButtonMessage : MonoBehaviour
{
	/// <summary>
	/// Only OnClick, OnPress and OnRelease can send here. OnMouseOver, OnMouseOut and OnDoubleClick
	/// never do, because this stub has no OnHover or OnDoubleClick handler, unlike NGUI's
	/// UIButtonMessage, which sends on those too.
	/// </summary>
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }
	[SerializeField] Object mTarget;
	public string functionName = "";
	public Trigger trigger = Trigger.OnClick;

	public GameObject target { get { return mTarget as GameObject; } set { mTarget = value; } }
	public void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	public void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }
	void Send()
	{
		if (string.IsNullOrEmpty(functionName) || !enabled) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;
	public void OnClick() { onClick?.Invoke(gameObject); }
	public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>(); }
}

/// <summary>Plays its clip through an AudioSource on this object (no sound device here).</summary>
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	public void Play()
	{
		if (audioClip == null || !enabled) return;
		(GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>()).PlayOneShot(audioClip, volume);
	}
}
