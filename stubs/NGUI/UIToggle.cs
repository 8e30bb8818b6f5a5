// Stand-in for NGUI's UIToggle: an on/off value shown by its active sprite; toggles of one group (not 0)
// switch each other off; setting the value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	public bool optionCanBeNone;
	public bool instantTween;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone || !mStarted) Set(value);
		}
	}

	public bool isChecked { get { return value; } set { this.value = value; } }

	public static UIToggle GetActiveToggle(int group)
	{
		foreach (var t in list) if (t != null && t.group == group && t.mIsActive) return t;
		return null;
	}

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	protected virtual void OnClick() { if (enabled) value = !value; }

	public void Set(bool state)
	{
		if (!mStarted) { mIsActive = state; startsActive = state; if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f; return; }
		if (mIsActive == state) return;
		if (group != 0 && state)
			foreach (var t in list.ToArray())
				if (t != this && t.group == group) t.Set(false);
		mIsActive = state;
		// Shows or hides the active sprite at once and never reads instantTween. NGUI's UIToggle
		// fades it with an alpha tween unless instantTween is set.
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		if (current == null)
		{
			var before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}
}
