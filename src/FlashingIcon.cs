/*
 * Pulses the alpha of the listed icons. Enabling sets them to 30/255 and starts an endless linear
 * 0.6-second yoyo tween toward 80/255 through the alpha property, and disabling kills this
 * object's tweens.
 */
using UnityEngine;

public class FlashingIcon : MonoBehaviour
{
	public float alpha
	{
		get
		{
			if (this.iconList != null && this.iconList.Length > 0)
			{
				return this.iconList[0].alpha;
			}
			return 0f;
		}
		set
		{
			IEnumerableExtensions.ForEach<UIWidget>(this.iconList, delegate(UIWidget aIcon)
			{
				aIcon.alpha = value;
			});
		}
	}

	public void OnEnable()
	{
		this.alpha = 30f / 255f;
		Holoville.HOTween.HOTween.To(this, 0.6f, new Holoville.HOTween.TweenParms().Prop("alpha", 80f / 255f).Loops(-1, Holoville.HOTween.LoopType.Yoyo).Ease(Holoville.HOTween.EaseType.Linear));
	}

	public void OnDisable()
	{
		Holoville.HOTween.HOTween.Kill(this);
	}

	[SerializeField]
	private UIWidget[] iconList;
}
