/*
 * Shows a deck-restore button only when the quest data allows it, and gives all four button states
 * the same sprite, chosen by DeckRestorePageScene. MoveRestoreDeckPage selects the given deck on
 * the server and only then slides to the restore page.
 */
using Niku.Models.Data;
using Beltelio;
using UnityEngine;
using Niku.Service;
using Niku.Models.Data.Response;

public class DeckRestoreButton : MonoBehaviour 
{	
	[SerializeField]
	private UIButton button;
	
	//==============================================================================================
	
	public void UpdateRestoreDeckButton(BattleSectionData battleSectionData)
	{
		// Hidden first, so the early return below leaves the button hidden.
		gameObject.SetActive(false);

		PlayerQuestData playerQuestData = battleSectionData.playerQuestData;
		PlayerStageData playerStage = battleSectionData.playerStageData;

		if( ! playerQuestData.IsShowRestoreButton(battleSectionData)){
			return;
		}

		gameObject.SetActive(true);

		// false selects the sprite names used on the battle deck screen rather than on the restore
		// page.
		string spriteName = DeckRestorePageScene.GetRestoreSpriteName (false);

		SetButton(spriteName);
	}

	//==============================================================================================

	public void MoveRestoreDeckPage(int deckId)
	{
		// The page change happens only inside the DeckSelect callback, after the server has
		// answered.
		DeckServiceGenerated.New().DeckSelect(deckId, (Niku.Models.Data.Response.DeckSelectResponse response) => {
			Beltelio.Singleton<SceneManager>.Instance.currentPageScene.ChangePageSceneWithSlideFade<DeckRestorePageScene>();
		});
	}

	private void SetButton(string spriteName)
	{
		button.normalSprite = spriteName;
		button.hoverSprite = spriteName;
		button.pressedSprite = spriteName;
		button.disabledSprite = spriteName;
	}
}
