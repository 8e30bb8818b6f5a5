/*
 * Animates this object's scale from a BaseButton found among its children. While the button
 * reports its last press event as pressed, the x/y scale eases down to 0.9. Otherwise a cosine
 * idle loop plays, either a uniform pulse or a squash-and-stretch chosen by effectType. Nothing
 * animates until a child button is found.
 */
using UnityEngine;

public class SeqButtonEffect : UIBase
{
	// インスタンス
	private Transform		_Transform;
	private BaseButton		buttonObj;
	private float			counter;
	private float			press_counter;

	public BUTTONEFFECT_TYPE effectType;

	public enum BUTTONEFFECT_TYPE
	{
		RESIZE,
		WOBBLE
	}

	public const float		speed = 5;
	public const float		size = 0.02f;

	private const bool		ISBUTTON_PRESSED = true;

	protected override void Awake()
	{
		_Transform = this.transform;
	}

	protected override void FixedUpdate ()
	{
		// Uses Unity's null check, so the child lookup repeats each step until a BaseButton
		// exists.
		if ( buttonObj == false )
		{
			buttonObj = transform.GetComponentInChildren<BaseButton>();
		}
		else
		{
			// At 5 per second, the phase passes 360 after 72 seconds and is wrapped back.
			counter += Time.deltaTime * speed;
			
			if ( counter > 360 )
			{
				counter -= 360;
			}
			
			if ( buttonObj.GetLastOnPressEvent() == ISBUTTON_PRESSED )
			{
				// ひょっこりはん
                // cache
                Transform transform = _Transform;

				if ( press_counter < 0.1f )
				{
					// Grows at 2 per second, so the full 0.1 shrink takes 0.05 seconds.
					press_counter += Time.deltaTime * 2.0f;
					
					if ( press_counter > 0.1f )
					{
						press_counter = 0.1f;
					}
				}
				
				transform.localScale = new Vector3(1f - press_counter, 1f - press_counter, 1f);
			}
			else
			{
				// ひょっこりはーんしてから戻す。
				press_counter -= Time.deltaTime * 2.0f;
				// Press depth decays toward 0 while released, so the next press shrinks again from
				// a smaller depth; the idle scale below does not use it.
				if ( press_counter < 0.0f )
				{
					press_counter = 0.0f;
				}

				switch (effectType)
				{
					case BUTTONEFFECT_TYPE.WOBBLE:
						// x moves opposite to y: when y is 1.02, x is 0.97.
						transform.localScale = (Vector3.one + new Vector3(-Mathf.Cos(counter) * 0.03f, Mathf.Cos(counter) * size, 1f));
						break;
					
					case BUTTONEFFECT_TYPE.RESIZE:
						// x and y swing together between 0.98 and 1.02.
						transform.localScale = (Vector3.one + new Vector3(Mathf.Cos(counter) * size, Mathf.Cos(counter) * size, 1f));	
						break;
				}
			}
		}
    }
}
