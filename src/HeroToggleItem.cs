/*
 * Tab toggle carrying a selection badge; the enum values 1 to 4 double as the number the manager
 * reports as the selected index.
 */
using UnityEngine;

public class HeroToggleItem : Toggle
{
	public UILabel badgeCountLabel;
	public GameObject badgeBackground;

	public enum tabSelectedType
	{
		Hero = 1,
		EnhancementMaterial  = 2,
		Sale = 3,
		AwakeMaterial = 4,
	}
	public tabSelectedType myType;

	public override void Awake()
	{
		base.Awake();
		UpdateLabel();
		// The badge starts hidden until SetBadgeCount is called.
		badgeBackground.SetActive(false);
		badgeCountLabel.gameObject.SetActive(false);
	}

	public void SetBadgeCount(int selectItemCount)
	{
		badgeCountLabel.text = selectItemCount.ToString();
		// Only 0 hides the badge; any other count, negatives included, shows it.
		var activeFlag = !(selectItemCount==0);
		badgeBackground.SetActive(activeFlag);
		badgeCountLabel.gameObject.SetActive(activeFlag);
	}
}
