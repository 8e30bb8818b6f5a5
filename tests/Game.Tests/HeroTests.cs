using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Niku.Models.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Heroes, gacha, shop and exchanges: each job from its group's top page, as the footer opens it.</summary>
	public class HeroTests
	{
		static SceneManager scenes;

		/// <summary>A new player signed up, with master data and userinfo loaded, and the group open that the footer button opens.</summary>
		static void OpenGroup<T>() where T : GroupSceneRoot
		{
			scenes = StartTests.StartToTitle();
			GameServerProcess.Start();
			bool done = false;
			var service = Niku.Service.SystemServiceGenerated.New();
			LoginManager.instance.StartSignupSequence(() => ((Niku.Service.SystemService)service).Version(v => service.Master(m => service.Userinfo(u => done = true))), e => Assert.Fail(e.ToString()));
			DataJobTests.RunUntil(() => done);
			scenes.ChangeGroupSceneIfNeeded<T>();
			PageIs<PageSceneRoot>();
		}

		static T PageIs<T>() where T : PageSceneRoot
		{
			for (int i = 0; i < 3000 && !(scenes.currentPageScene is T && !scenes.isLoading); i++) { EngineLoop.RunFrame(); System.Threading.Thread.Sleep(2); }
			Assert.True(scenes.currentPageScene is T, scenes.currentPageScene + " " + scenes.currentWindowScene + " " + string.Join("\n", EngineLoop.Exceptions));
			EngineLoop.RunFrames(30);
			return (T)scenes.currentPageScene;
		}

		static T Page<T>() where T : PageSceneRoot { return (T)scenes.currentPageScene; }

		static int Heroes { get { return PlayerHeroData.GetDataList().Count; } }

		/// <summary>Three heroes of two kinds: fire (attribute 1, rarity 3) and water (2, rarity 4).</summary>
		static List<PlayerHeroData> Box()
		{
			EngineLoop.Reset();
			HeroData.SetDataList(JsonConvert.DeserializeObject<List<HeroData>>(
				"[{\"id\":1,\"attribute\":1,\"rarity\":3,\"base_exp\":30,\"price\":300},{\"id\":2,\"attribute\":2,\"rarity\":4,\"base_exp\":50,\"price\":800}]"));
			return JsonConvert.DeserializeObject<List<PlayerHeroData>>("[{\"id\":1,\"hero_id\":1,\"level\":5},{\"id\":2,\"hero_id\":2,\"level\":3},{\"id\":3,\"hero_id\":1,\"level\":7}]");
		}

		[Fact]
		public void HeroListSortsByTheChosenKeyAndShowsOnlyTheChosenAttributes()
		{
			var box = Box();
			var list = HeroListSortFilteringManager.instance;
			list.sortParameter = SortParameter.Level;
			Assert.Equal(new long[] { 3, 1, 2 }, list.SortFilteringPlayerHeroDataList(box).Select(h => h.id));
			// Rarity first; between two of the same hero the newer (higher id) comes first.
			list.sortParameter = SortParameter.Rarity;
			Assert.Equal(new long[] { 2, 3, 1 }, list.SortFilteringPlayerHeroDataList(box).Select(h => h.id));

			list.SetAttributeSelected(HeroAttribute.Fire, false);
			Assert.Equal(new long[] { 2 }, list.SortFilteringPlayerHeroDataList(box).Select(h => h.id));
			Assert.False(list.isAllAttributeIsSet);
			list.SetAttributeSelected(HeroAttribute.Fire, true);
			Assert.Equal(3, list.SortFilteringPlayerHeroDataList(box).Count);
		}

		[Fact]
		public void TrainingCostsATenthOfTheMaterialsExpAndRefusesAMaterialThePlayerCannotPayFor()
		{
			var box = Box();
			PlayerDataManager.instance.playerData.money = 30;
			var training = new HeroTrainSectionData { basePlayerHeroData = box[0] };
			// Level 7 fire: 30 * 7 = 210 exp, half again to a fire hero, for 21 money.
			training.AddHeroMaterial(box[2]);
			Assert.Equal(21, training.totalRequiredMoney);
			Assert.Equal(315, training.totalEarnExt);
			Assert.True(training.hasEnoughFightMoney);
			Assert.Equal("3", training.materialHeroIdsCsv);
			// Level 3 water costs 15 more: 36 is over the 30 held.
			Assert.True(training.IsNoMoney(box[1]));
			PlayerDataManager.instance.playerData.money = 36;
			Assert.False(training.IsNoMoney(box[1]));

			// Selling pays the prices of all the heroes picked.
			var sale = new SaleHeroPageData();
			sale.selectedHeroDataList.AddRange(box);
			Assert.Equal(1400, sale.totalSale);
		}
	}
}
