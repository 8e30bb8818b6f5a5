// Stand-in for NGUI's UIButton: a clickable widget. OnClick (sent by UICamera or by a test) runs its
// onClick delegates while it is enabled; isEnabled switches its collider and shows the disabled state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public static UIButton current;

	public GameObject tweenTarget;
	public bool dragHighlight;
	public float duration = 0.2f;
	public Color defaultColor = Color.white;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public bool pixelSnap;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	State mState = State.Normal;

	public State state { get { return mState; } set { SetState(value, false); } }

	public virtual bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			var col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			var col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	/// <summary>
	/// Only the sprite name changes here; the colour fields and duration drive no tween, where NGUI
	/// also tweens the target's colour to the colour of the new state.
	/// </summary>
	public virtual void SetState(State state, bool immediate)
	{
		mState = state;
		var target = tweenTarget != null ? tweenTarget : gameObject;
		var sprite = target.GetComponent<UISprite>();
		if (sprite == null) return;
		string name = state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : normalSprite;
		if (!string.IsNullOrEmpty(name)) sprite.spriteName = name;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}

	protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }
}
