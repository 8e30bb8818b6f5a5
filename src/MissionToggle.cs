/*
 * Controls a mission tab's time label and badge count, showing or hiding each one through its
 * label's parent object. The badge count can be derived from term mission data by counting the
 * missions NewMissionManager has not marked as shown. The count is stored so BadgeCountMinus can
 * lower it by one.
 */
using UnityEngine;

public class MissionToggle : Toggle
{
	[SerializeField]
	private UILabel timeLabel;

	[SerializeField]
	private UILabel badgeLabel;

	private int labelCount;

	public void Setting(bool isActive)
	{
		((Component)((Component)this.timeLabel).transform.parent).gameObject.SetActive(isActive);
		((Component)((Component)this.badgeLabel).transform.parent).gameObject.SetActive(isActive);
	}

	public void SetTimeLabel(string timeLabelText = "")
	{
		this.timeLabel.text = timeLabelText;
		((Component)((Component)this.timeLabel).transform.parent).gameObject.SetActive(true);
	}

	public void ResetLabel()
	{
		this.timeLabel.text = string.Empty;
		((Component)((Component)this.timeLabel).transform.parent).gameObject.SetActive(false);
	}

	public void SetBadge(Niku.Models.Data.PlayerNotClearTermMissionData data = null)
	{
		if (data == null)
		{
			this.SetBadge(0);
			return;
		}
		// Each term mission not yet shown adds one. If every mission has been shown, the count
		// stays 0 and the badge is hidden.
		int unshownCount = 0;
		foreach (Niku.Models.Data.PlayerNotClearTermMissionTypeData current in data.missions)
		{
			if (!NewMissionManager.instance.IsTermMissionShown(current.termMissionInfoId, current.missionId))
			{
				unshownCount++;
			}
		}
		this.SetBadge(unshownCount);
	}

	public void SetBadge(int labelCount)
	{
		// Zero or negative counts hide the badge and clear its text. For example, BadgeCountMinus
		// from a stored 1 passes 0 here and hides it.
		if (labelCount <= 0)
		{
			this.badgeLabel.text = string.Empty;
			((Component)((Component)this.badgeLabel).transform.parent).gameObject.SetActive(false);
		}
		else
		{
			this.labelCount = labelCount;
			((Component)((Component)this.badgeLabel).transform.parent).gameObject.SetActive(true);
			this.badgeLabel.text = labelCount.ToString();
		}
	}

	public void BadgeCountMinus()
	{
		this.labelCount--;
		this.SetBadge(this.labelCount);
	}
}
