/*
 * Sends deck, hero and material requests to the server and, on success, writes the response into
 * local player caches before handing it to the caller. Each method follows one shape: build a
 * request object, fill its parameters dictionary under snake_case keys, pass it to
 * ApplicationLogic.instance.Execute with a callback, and branch on metadata.isSuccess. On success
 * the response is read through GetResponseContents, caches are updated, and only then is onSuccess
 * called. On failure only onFailure runs, with metadata.error, and no local state is touched.
 * Calls that spend or transform heroes also clear the my-page mark as their last step before
 * onSuccess.
 */
using UnityEngine;


using Niku.Models.Data;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;

namespace Niku.Service {
    public class DeckService : DeckServiceGenerated {

        public DeckService() {

        }

	    /// <summary>
	    /// Sends the deck string as is under "deck_data"; nothing is parsed or checked here. On
	    /// success the server's playerDeck replaces the cached regular deck.
	    /// </summary>
	    public override void DeckUpdate(string deckData, OnSuccessDeckUpdate onSuccess, OnFailureDeckUpdate onFailure) {
            var request = new DeckUpdateRequest();
		    request.parameters["deck_data"] = deckData;

		    ApplicationLogic.instance.Execute<DeckUpdateResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<DeckUpdateResponse>(response => {
                            // The cache is written before onSuccess, so a success handler reading
                            // PlayerRegularDeckData already sees the server's version, not the one
                            // that was sent.
                            PlayerRegularDeckData.PutPlayerDeckData(response.playerDeck);
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// The selection is stored locally only after the server accepts it, and the stored value is
	/// the deckId argument, not anything read from the response. A failed call leaves currentDeckID
	/// at its old value.
	/// </summary>
	public override void DeckSelect(int deckId, OnSuccessDeckSelect onSuccess, OnFailureDeckSelect onFailure) {
            var request = new DeckSelectRequest();
		    request.parameters["deck_id"] = deckId;

		    ApplicationLogic.instance.Execute<DeckSelectResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<DeckSelectResponse>(response => {
							playerDataManager.playerData.currentDeckID = deckId;
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Same flow as DeckUpdate, but the string goes under "coliseum_deck_data" and the result is
	/// written into PlayerColiseumTagDeckData.
	/// </summary>
	public override void ColiseumDeckUpdate(string coliseumDeckData, OnSuccessColiseumDeckUpdate onSuccess, OnFailureColiseumDeckUpdate onFailure) {
            var request = new ColiseumDeckUpdateRequest();
		    request.parameters["coliseum_deck_data"] = coliseumDeckData;

		    ApplicationLogic.instance.Execute<ColiseumDeckUpdateResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<ColiseumDeckUpdateResponse>(response => {
                            PlayerColiseumTagDeckData.PutPlayerDeckData(response.playerColiseumDeck);
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Mirrors DeckSelect: on success currentColiseumDeckID takes the argument value; on failure it
	/// is left unchanged.
	/// </summary>
	public override void ColiseumDeckSelect(int coliseumDeckId, OnSuccessColiseumDeckSelect onSuccess, OnFailureColiseumDeckSelect onFailure) {
            var request = new ColiseumDeckSelectRequest();
		    request.parameters["coliseum_deck_id"] = coliseumDeckId;

		    ApplicationLogic.instance.Execute<ColiseumDeckSelectResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<ColiseumDeckSelectResponse>(response => {
							playerDataManager.playerData.currentColiseumDeckID = coliseumDeckId;
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Same flow as DeckUpdate for the solo coliseum deck, with the result stored in
	/// PlayerColiseumSingleDeckData.
	/// </summary>
	public override void SoloColiseumDeckUpdate(string soloColiseumDeckData, OnSuccessSoloColiseumDeckUpdate onSuccess, OnFailureSoloColiseumDeckUpdate onFailure) {
            var request = new SoloColiseumDeckUpdateRequest();
		    request.parameters["solo_coliseum_deck_data"] = soloColiseumDeckData;

		    ApplicationLogic.instance.Execute<SoloColiseumDeckUpdateResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<SoloColiseumDeckUpdateResponse>(response => {
                            PlayerColiseumSingleDeckData.PutPlayerDeckData(response.playerSoloColiseumDeck);
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Mirrors DeckSelect for currentSoloColiseumDeckID, which is set from the argument only after
	/// the server reports success.
	/// </summary>
	public override void SoloColiseumDeckSelect(int soloColiseumDeckId, OnSuccessSoloColiseumDeckSelect onSuccess, OnFailureSoloColiseumDeckSelect onFailure) {
            var request = new SoloColiseumDeckSelectRequest();
		    request.parameters["solo_coliseum_deck_id"] = soloColiseumDeckId;

		    ApplicationLogic.instance.Execute<SoloColiseumDeckSelectResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<SoloColiseumDeckSelectResponse>(response => {
							playerDataManager.playerData.currentSoloColiseumDeckID = soloColiseumDeckId;
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Sends the target hero id and the resources string. On success it refreshes player data,
	/// drops the heroes the server reports as spent, and swaps the target hero's cached record for
	/// the trained one.
	/// </summary>
	public override void Train(long playerHeroId, string resources, OnSuccessTrain onSuccess, OnFailureTrain onFailure) {
            var request = new TrainRequest();
		    request.parameters["player_hero_id"] = playerHeroId;
		    request.parameters["resources"] = resources;

		    ApplicationLogic.instance.Execute<TrainResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<TrainResponse>(response => {
							playerDataManager.SetPlayerNormalData(response.player);
                            // Removal uses the ids in the response (spentHeros), not anything
                            // parsed from the resources argument, so the cache follows what the
                            // server says was consumed.
                            PlayerHeroData.RemoveDataByIds(response.spentHeros);
							
							// The target is removed before the new record is put. If response.hero
							// carried a different id from targetPlayerHeroId, the old entry still
							// goes away. For example, target 42 is removed, then the returned hero
							// is inserted under whatever id it has.
							PlayerHeroData.RemoveDataById(response.targetPlayerHeroId);
                            PlayerHeroData.PutData(response.hero);

                            // This runs after every cache write and before onSuccess, so a success
                            // handler that checks the mark sees it already cleared.
                            myPageApiManager.UnmarkMypageApiCalled();

                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Awakening spends no other heroes here, only materials. So the flow is player data, a swap of
	/// the target hero's record, and a merge of the returned materials list.
	/// </summary>
	public override void Awake(long playerHeroId, OnSuccessAwake onSuccess, OnFailureAwake onFailure) {
            var request = new AwakeRequest();
		    request.parameters["player_hero_id"] = playerHeroId;

		    ApplicationLogic.instance.Execute<AwakeResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<AwakeResponse>(response => {
							playerDataManager.SetPlayerNormalData(response.player);
							PlayerHeroData.RemoveDataById(response.targetPlayerHeroId);
                            PlayerHeroData.PutData(response.hero);
                            PlayerMaterialData.PutDataList(response.materials);
							
							// update the awaked time, so the player can tell that it is new/special hero
                            NewPlayerHeroManager.instance.SetAwakedTime(response.hero.id);

							// This is cleared on every successful awaken. The QuestClearDeck
							// method below writes nothing to this manager itself.
							QuestClearDeckApiManager.instance.Clear();
							
							myPageApiManager.UnmarkMypageApiCalled();
							
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Combines the Train and Awake flows. It removes spent heroes, swaps the target hero's record,
	/// merges materials, marks the awaked time and clears QuestClearDeckApiManager. The
	/// kizunaEvolutionId and resources arguments are only forwarded as request parameters.
	/// </summary>
	public override void KizunaAwake(long playerHeroId, int kizunaEvolutionId, string resources, OnSuccessKizunaAwake onSuccess, OnFailureKizunaAwake onFailure) {
            var request = new KizunaAwakeRequest();
		    request.parameters["player_hero_id"] = playerHeroId;
		    request.parameters["kizuna_evolution_id"] = kizunaEvolutionId;
		    request.parameters["resources"] = resources;

		    ApplicationLogic.instance.Execute<KizunaAwakeResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<KizunaAwakeResponse>(response => {
							playerDataManager.SetPlayerNormalData(response.player);
                            PlayerHeroData.RemoveDataByIds(response.spentHeros);
							PlayerHeroData.RemoveDataById(response.targetPlayerHeroId);
                            PlayerHeroData.PutData(response.hero);
                            PlayerMaterialData.PutDataList(response.materials);
							
							// update the awaked time, so the player can tell that it is new/special hero
                            NewPlayerHeroManager.instance.SetAwakedTime(response.hero.id);

							QuestClearDeckApiManager.instance.Clear();
							// This uses the playerHeroId argument, wrapped in a one-element array,
							// rather than response.hero.id. Bookings tied to the id that was sent
							// are the ones removed.
							LocalNotificationHelper.RemoveKizunaBookingByPlayerHeroIds(new long[] { playerHeroId });
							
							myPageApiManager.UnmarkMypageApiCalled();
							
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// heroIds is one string sent unchanged. On success the cache drops the ids listed in
	/// response.spentHeros, so local removal depends on the server's list, not on this argument.
	/// </summary>
	public override void Sell(string heroIds, OnSuccessSell onSuccess, OnFailureSell onFailure) {
            var request = new SellRequest();
		    request.parameters["hero_ids"] = heroIds;

		    ApplicationLogic.instance.Execute<SellResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<SellResponse>(response => {
							playerDataManager.SetPlayerNormalData(response.player);
                            PlayerHeroData.RemoveDataByIds(response.spentHeros);
							
							myPageApiManager.UnmarkMypageApiCalled();
							
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// The status integer is forwarded without any range check. On success only the returned hero
	/// record is replaced; player data and the my-page mark are not touched.
	/// </summary>
	public override void Favorite(long playerHeroId, int status, OnSuccessFavorite onSuccess, OnFailureFavorite onFailure) {
            var request = new FavoriteRequest();
		    request.parameters["player_hero_id"] = playerHeroId;
		    request.parameters["status"] = status;

		    ApplicationLogic.instance.Execute<FavoriteResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<FavoriteResponse>(response => {
                            PlayerHeroData.PutData(response.hero);
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Sends the material id and how many to exchange. On success it refreshes player data and
	/// merges the returned material list; hero caches and the my-page mark are left as they are.
	/// </summary>
	public override void MaterialUpgrade(int materialId, int exchangeAmount, OnSuccessMaterialUpgrade onSuccess, OnFailureMaterialUpgrade onFailure) {
            var request = new MaterialUpgradeRequest();
		    request.parameters["material_id"] = materialId;
		    request.parameters["exchange_amount"] = exchangeAmount;

		    ApplicationLogic.instance.Execute<MaterialUpgradeResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<MaterialUpgradeResponse>(response => {
							playerDataManager.SetPlayerNormalData(response.player);
                            PlayerMaterialData.PutDataList(response.materials);
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Uses the same "deck_data" key as DeckUpdate but a separate request type. The result goes
	/// through PutPlayerHelperDeckData into the helper deck cache instead of the regular deck
	/// cache.
	/// </summary>
	public override void DeckHelperUpdate(string deckData, OnSuccessDeckHelperUpdate onSuccess, OnFailureDeckHelperUpdate onFailure) {
            var request = new DeckHelperUpdateRequest();
		    request.parameters["deck_data"] = deckData;

		    ApplicationLogic.instance.Execute<DeckHelperUpdateResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<DeckHelperUpdateResponse>(response => {
                            PlayerHelperDeckData.PutPlayerHelperDeckData(response.playerHelperDeck);
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
	/// <summary>
	/// Sends a DeckRestoreRequest with "stage_id" and passes the response straight to onSuccess. No
	/// local cache is written here, so the caller must store anything it needs.
	/// </summary>
	public override void QuestClearDeck(int stageId, OnSuccessQuestClearDeck onSuccess, OnFailureQuestClearDeck onFailure) {
            var request = new DeckRestoreRequest();
		    request.parameters["stage_id"] = stageId;

		    ApplicationLogic.instance.Execute<DeckRestoreResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<DeckRestoreResponse>(response => {
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
    }
}
