/*
 * Holds the result of a gacha draw and decides which presentation effects to play for it. After
 * the heroes are set, a caller runs DecideEffect, which fills decisionEffect and the two rank-up
 * collections from the drawn heroes, the current gacha section data and the lottery results. Until
 * that call, decisionEffect stays None and both collections stay empty.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class GachaDrawResponse : GachaDrawResponseGenerated {
		public enum DecisionEffect {
			None,
			Mantle,
			Cutin,
		}

		public GachaDrawResponse () {
			this.heros = new List<PlayerHeroData> ();
		}

		/// <summary>
		/// The object initializer runs after the constructor, so the heros argument replaces the
		/// default empty list; when bonuses is omitted, gachaBonuses is set to null.
		/// </summary>
		public static GachaDrawResponse Create( PlayerNormalData player , List<PlayerHeroData> heros , int isDrawAgain , GotKajibaPointData gotKajibaPoint , List<RewardData> bonuses = null ) {
			return new GachaDrawResponse {
				player = player ,
				heros = heros ,
				isDrawAgain = isDrawAgain ,
				gotKajibaPoint = gotKajibaPoint ,
				gachaBonuses = bonuses ,
			};
		}


		/// <summary>
		/// Duplicates collapse: drawing heroId 7 twice yields a single 7 in the set.
		/// </summary>
		public HashSet<int> GetGotHeroIdSet() {
			var result = new HashSet<int>();
			this.heros.ForEach ( ( aData ) => result.Add(aData.heroId));
			return result;
		}

		/// <summary>
		/// Collects the per-draw ids, so unlike the hero-id set it keeps one entry for each
		/// distinct drawn record.
		/// </summary>
		public HashSet<long> GetGotIdSet() {
			var result = new HashSet<long>();
			this.heros.ForEach ((aData) => result.Add(aData.id));
			return result;
		}

		public bool containsAboveRare5Normal { get { return this.heros.Exists ( aData => aData.isAboveRare5Normal); } }

		public GachaDrawResponse.DecisionEffect decisionEffect { get; private set; }

		public HashSet<long> rankupEffectPlayerHeroIdSet = new HashSet<long>();
		public Dictionary<int,int> rankupEffectHeroIdInRarity = new Dictionary<int,int>();

		/// <summary>
		/// Read from the shared section data manager on every access, so DecideEffect uses whatever
		/// gacha settings are current when it runs.
		/// </summary>
		private GachaSectionData gachaSectionData {
			get {
				return AbstractEntity.sectionDataManager.gachaSectionData;
			}
		}


		/// <summary>
		/// Clears the earlier outcome first, so a repeated call never keeps effects or rank-ups
		/// from a previous decision.
		/// </summary>
		public void DecideEffect() {
			this.decisionEffect = GachaDrawResponse.DecisionEffect.None;
			this.rankupEffectPlayerHeroIdSet.Clear ();
			this.rankupEffectHeroIdInRarity.Clear ();
			if ( containsAboveRare5Normal ) {
				// ときめきガチャ
				if ( this.containsRateUpHeroGacha ) {
					// A definite effect is drawn only when some drawn hero is in rateUpHeroIds; if
					// it returns None, the per-hero rank-up path below still runs.
					this.decisionEffect = GachaAnimationLottery.DrawGachaDefinitely ();
				}
				if ( this.decisionEffect == GachaDrawResponse.DecisionEffect.None ) {
					var findList = this.heros.FindAll ( aHero => aHero.isAboveRare5Normal );
					findList.ForEach ( delegate( PlayerHeroData aData ) {
						var isRankup = GachaAnimationLottery.DrawGachaRankup ();
						var gachaData = this.gachaSectionData.gachaData;
						// Gold gachas never get rank-ups; otherwise rarity is
						// bronzeOrSilverRarity, or silverRarity when isSilverOrGold holds.
						if ( ! gachaData.isGoldGacha && isRankup ) {
							var effectRarity = gachaData.bronzeOrSilverRarity;
							if ( gachaData.isSilverOrGold ) {
								effectRarity = gachaData.silverRarity;
							}
							this.rankupEffectPlayerHeroIdSet.Add ( aData.id );
							// Keeps the first rarity recorded for a heroId, so a second copy of
							// the same hero does not overwrite it.
							if ( !this.rankupEffectHeroIdInRarity.ContainsKey ( aData.heroId ) ) {
								this.rankupEffectHeroIdInRarity.Add ( aData.heroId , effectRarity );
							}
						}

						// アニメーション側でゴールデン確定＞排出された最後間にアンミスの瞬きと上昇演出が重なるので除去
						if ( this.gachaSectionData.getDefineGold ) {
							// Takes the last element of the whole heros list and runs again on
							// every loop pass; if that hero was not rank-up marked, Remove does
							// nothing.
							var lastAboveRare5NormalHero = this.heros[ this.heros.Count - 1 ];
							var lastAboveRare5NormalHeroId = lastAboveRare5NormalHero.id;
							this.rankupEffectPlayerHeroIdSet.Remove ( lastAboveRare5NormalHeroId );
						}
					} );
				}
			}
		}

		public bool containsRateUpHeroGacha {
			get {
				if (null == this.rateUpHeroIds) {
					return false;
				}
				// Null rateUpHeroIds counts as no rate-up, which avoids calling Contains on null.
				return this.heros.Exists (aHero => this.rateUpHeroIds.Contains (aHero.heroId));
			}
		}

		public bool canDrawAgain {
			get {
				// Only the value 1 counts as true; 0, 2 or any other value reads as false.
				return ( 1 == this.isDrawAgain );
			}
		}
	}
}
