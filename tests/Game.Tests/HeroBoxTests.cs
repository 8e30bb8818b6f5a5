using System.Linq;
using Niku.Models.Data;
using Xunit;
using static Game.Tests.StartTests;

namespace Game.Tests
{
	/// <summary>The hero menu's jobs from MyPage by the start's taps, as the README's hero runs: the hero list and a
	/// hero's detail with its favourite, selling, and training with the money that selling brings.</summary>
	public class HeroBoxTests
	{
		static PlayerNormalData player { get { return PlayerDataManager.instance.playerData; } }

		/// <summary>A new player on the hero menu (the operation room's first showing closed).</summary>
		static SceneManager HeroMenu()
		{
			var scenes = NewPlayerToMyPage();
			Tap("FooterMenuPanel.OnClickButton:heroButton");
			Tap("OperationTutorialWindowScene.OnClickFukidashi");
			Assert.IsType<HeroMenuPageScene>(scenes.currentPageScene);
			return scenes;
		}

		[Fact]
		public void AFavouriteHeroFromTheListIsLockedAndTheSalePageRefusesIt()
		{
			var scenes = HeroMenu();
			Tap("所持超人");
			Tap("listItemPrefab0002");
			Assert.IsType<HeroDetailPageScene>(scenes.currentPageScene);
			long id = HeroDetailPageScene.heroDetailPageData.playerHeroData.id;
			Tap("HeroDetailPageScene.OnClickFavoriteButton");
			Assert.True(PlayerHeroData.GetDataByLongId(id).isProtected);
			Tap("HeroDetailPageScene.BackPageScene");
			Tap("HeroListPageScene.BackPageScene");

			Tap("売 却");
			Tap("listItemPrefab0002");
			Assert.True(scenes.IsActive<MessageWindowScene>());
			Assert.Equal(0, SaleHeroPageScene.saleHeroPageData.selectedCount);
			Assert.Empty(UnityEngine.EngineLoop.Exceptions);
		}

		[Fact]
		public void SellingTwoHeroesPaysTheirPriceAndTrainingSpendsTwoMaterialsForExp()
		{
			var scenes = HeroMenu();
			int heroes = PlayerHeroData.GetDataList().Count;
			Tap("売 却");
			Tap("listItemPrefab0002");
			Tap("listItemPrefab0003");
			Tap("SaleHeroPageScene.OnClickDecideButton");
			Tap("SaleHeroConfirmWindowScene.OnButtonYesClick");
			// Two heroes of 100 each, the new player's first money.
			Assert.Equal(200, player.money);
			Assert.Equal(heroes - 2, PlayerHeroData.GetDataList().Count);

			Tap("SaleHeroPageScene.BackPageScene");
			Tap("特 訓");
			Tap("listItemPrefab0001");
			long baseId = SectionDataManager.instance.heroTrainSectionData.basePlayerHeroData.id;
			Tap("TrainingHeroPageScene.OnClickMaterialHerosArea");
			Tap("listItemPrefab0002");
			Tap("listItemPrefab0003");
			Tap("TrainingMaterialHeroSelectPageScene.OnClickDecideButton");
			Tap("TrainingHeroPageScene.OnClickStartTrainingButton");
			Tap("wait:TrainingHeroResultPageScene");

			Assert.Equal(heroes - 4, PlayerHeroData.GetDataList().Count);
			Assert.True(player.money < 200);
			Assert.True(PlayerHeroData.GetDataByLongId(baseId).exp > 0);
		}

		[Fact]
		public void WithNoMoneyTrainingTakesNoMaterialAndDoesNotStart()
		{
			var scenes = HeroMenu();
			int heroes = PlayerHeroData.GetDataList().Count;
			Assert.Equal(0, player.money);
			Tap("特 訓");
			Tap("listItemPrefab0001");
			Tap("TrainingHeroPageScene.OnClickMaterialHerosArea");
			Tap("listItemPrefab0002");
			Assert.Empty(SectionDataManager.instance.heroTrainSectionData.allSelectItems);
			Tap("TrainingMaterialHeroSelectPageScene.OnClickDecideButton");
			Tap("TrainingHeroPageScene.OnClickStartTrainingButton");

			Assert.IsType<TrainingHeroPageScene>(scenes.currentPageScene);
			Assert.Equal(heroes, PlayerHeroData.GetDataList().Count);
		}
	}
}
