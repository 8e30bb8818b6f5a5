/*
 * Holds a hero and three labels for subclasses to fill. SetPlayerHeroData stores the hero and then
 * calls the subclass's UpdateDisplay to redraw.
 */
using UnityEngine;
using Niku.Models.Data;

public abstract class AbstractSkillPanel : Beltelio.Scene.BaseScript
{
	[SerializeField]
	protected UILabel nameLabel;
	[SerializeField]
	protected UILabel parameterLabel;
	[SerializeField]
	protected UILabel descriptionLabel;
	protected PlayerHeroData playerHeroData;
	protected UIWidget contentWidget;
	public abstract void UpdateDisplay();


	public float alpha {
		get
		{
			return contentWidget.alpha;
		}
		set 
		{
			contentWidget.alpha = value;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The alpha property reads this widget, so using alpha before Awake throws.
		contentWidget = gameObject.AddComponent<UIWidget>();
	}

	public void SetPlayerHeroData(PlayerHeroData playerHeroData)
	{
		this.playerHeroData = playerHeroData;
		UpdateDisplay();
	}
}
