/*
 * Enables tag-skill paging only for heroes with tag special potential. Without it, page 2 and both
 * arrow buttons are hidden and page 1's collider is off. After each update, the container returns
 * to page 0 after 0.1 s.
 */
using UnityEngine;
using Niku.Models.Data;
using Beltelio.Scene;

public class ShowTagController : BaseScript
{
	[SerializeField]
	PageContainer pageContainer;
	[SerializeField]
	GameObject page1;
	[SerializeField]
	GameObject page2;
	[SerializeField]
	GameObject leftButton;
	[SerializeField]
	GameObject rightButton;

	PlayerHeroData playerHeroData = new PlayerHeroData();
	
	public void SetPlayerHeroData(PlayerHeroData playerHeroData)
	{
		this.playerHeroData = playerHeroData;
		UpdateDisplay();
	}
	
	void UpdateDisplay()
	{
		bool hasTagSkill = playerHeroData.hasTagSpecialPotential;
		page1.GetComponent<Collider>().enabled = hasTagSkill;
		page2.SetActive(hasTagSkill);
		leftButton.SetActive(hasTagSkill);
		rightButton.SetActive(hasTagSkill);
		StartCoroutine(WaitAndCall(0.1f, () => {
			pageContainer.SetCurrentPage(0,false);
		}));
	}
}
