using UnityEngine;
using Niku.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;

namespace Niku.Service{
/// <summary>
/// Abstract base for deck, hero-upgrade and arena-deck calls. It follows the same overload pattern,
/// with the full callback pair implemented by the concrete subclass.
/// </summary>
public abstract class DeckServiceGenerated : AbstractService
{

    public delegate void OnSuccessDeckUpdate(DeckUpdateResponse response);
    public delegate void OnFailureDeckUpdate(ErrorData error);

    public delegate void OnSuccessDeckHelperUpdate(DeckHelperUpdateResponse response);
    public delegate void OnFailureDeckHelperUpdate(ErrorData error);

    public delegate void OnSuccessDeckSelect(DeckSelectResponse response);
    public delegate void OnFailureDeckSelect(ErrorData error);

    public delegate void OnSuccessTrain(TrainResponse response);
    public delegate void OnFailureTrain(ErrorData error);

    public delegate void OnSuccessAwake(AwakeResponse response);
    public delegate void OnFailureAwake(ErrorData error);

    public delegate void OnSuccessKizunaAwake(KizunaAwakeResponse response);
    public delegate void OnFailureKizunaAwake(ErrorData error);

    public delegate void OnSuccessFavorite(FavoriteResponse response);
    public delegate void OnFailureFavorite(ErrorData error);

    public delegate void OnSuccessSell(SellResponse response);
    public delegate void OnFailureSell(ErrorData error);

    public delegate void OnSuccessMaterialUpgrade(MaterialUpgradeResponse response);
    public delegate void OnFailureMaterialUpgrade(ErrorData error);

    public delegate void OnSuccessColiseumDeckUpdate(ColiseumDeckUpdateResponse response);
    public delegate void OnFailureColiseumDeckUpdate(ErrorData error);

    public delegate void OnSuccessColiseumDeckSelect(ColiseumDeckSelectResponse response);
    public delegate void OnFailureColiseumDeckSelect(ErrorData error);

    public delegate void OnSuccessSoloColiseumDeckUpdate(SoloColiseumDeckUpdateResponse response);
    public delegate void OnFailureSoloColiseumDeckUpdate(ErrorData error);

    public delegate void OnSuccessSoloColiseumDeckSelect(SoloColiseumDeckSelectResponse response);
    public delegate void OnFailureSoloColiseumDeckSelect(ErrorData error);

    /// <summary>
    /// The delegate names say QuestClearDeck but they carry a DeckRestoreResponse. Keep that
    /// pairing if either side is renamed.
    /// </summary>
    public delegate void OnSuccessQuestClearDeck(DeckRestoreResponse response);
    public delegate void OnFailureQuestClearDeck(ErrorData error);

    /// <summary>
    /// Factory for the concrete subclass; it must stay constructible with no arguments.
    /// </summary>
    public static DeckService New()
    {
        return new DeckService();
    }

    /// <summary>
    /// Deck「デッキ編成更新」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void DeckUpdate(string deckData, OnSuccessDeckUpdate onSuccess)
    {
        // deckData is one serialized string whose layout belongs to the subclass. The empty
        // failure handler means a rejected edit gives no callback.
        this.DeckUpdate(deckData, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「デッキ編成更新」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void DeckUpdate(string deckData, OnSuccessDeckUpdate onSuccess, OnFailureDeckUpdate onFailure);

    /// <summary>
    /// Deck「ヘルパー参加も含めたデッキ編成更新」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void DeckHelperUpdate(string deckData, OnSuccessDeckHelperUpdate onSuccess)
    {
        // Same string-payload shape as DeckUpdate but a separate endpoint and response type; the
        // two are not interchangeable.
        this.DeckHelperUpdate(deckData, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「ヘルパー参加も含めたデッキ編成更新」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void DeckHelperUpdate(string deckData, OnSuccessDeckHelperUpdate onSuccess, OnFailureDeckHelperUpdate onFailure);

    /// <summary>
    /// Deck「デッキ選択」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void DeckSelect(int deckId, OnSuccessDeckSelect onSuccess)
    {
        // Selection is by int deck id; failure is swallowed in this overload.
        this.DeckSelect(deckId, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「デッキ選択」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void DeckSelect(int deckId, OnSuccessDeckSelect onSuccess, OnFailureDeckSelect onFailure);

    /// <summary>
    /// Deck「訓練実行。」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void Train(long playerHeroId, string resources, OnSuccessTrain onSuccess)
    {
        // Hero ids here are long while deck ids are int. Keep the widths when adding parameters so
        // large ids are not truncated.
        this.Train(playerHeroId, resources, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「訓練実行。」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void Train(long playerHeroId, string resources, OnSuccessTrain onSuccess, OnFailureTrain onFailure);

    /// <summary>
    /// Deck「覚醒実行。」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void Awake(long playerHeroId, OnSuccessAwake onSuccess)
    {
        // Takes only the hero id. Callers needing to react to a failed awakening must use the
        // four-argument overload.
        this.Awake(playerHeroId, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「覚醒実行。」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void Awake(long playerHeroId, OnSuccessAwake onSuccess, OnFailureAwake onFailure);

    /// <summary>
    /// Deck「絆覚醒実行」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void KizunaAwake(long playerHeroId, int kizunaEvolutionId, string resources, OnSuccessKizunaAwake onSuccess)
    {
        // Both kizunaEvolutionId and the resources string pass through unchanged; validation is
        // left to the implementation.
        this.KizunaAwake(playerHeroId, kizunaEvolutionId, resources, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「絆覚醒実行」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void KizunaAwake(long playerHeroId, int kizunaEvolutionId, string resources, OnSuccessKizunaAwake onSuccess, OnFailureKizunaAwake onFailure);

    /// <summary>
    /// Deck「お気に入り変更。」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void Favorite(long playerHeroId, int status, OnSuccessFavorite onSuccess)
    {
        // status is a raw int, not a bool or enum, so nothing here limits it to a set of values.
        this.Favorite(playerHeroId, status, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「お気に入り変更。」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void Favorite(long playerHeroId, int status, OnSuccessFavorite onSuccess, OnFailureFavorite onFailure);

    /// <summary>
    /// Deck「売却」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void Sell(string heroIds, OnSuccessSell onSuccess)
    {
        // Several heroes are packed into the single heroIds string. Its separator and format are
        // set by the implementation.
        this.Sell(heroIds, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「売却」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void Sell(string heroIds, OnSuccessSell onSuccess, OnFailureSell onFailure);

    /// <summary>
    /// Deck「素材アップグレード」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void MaterialUpgrade(int materialId, int exchangeAmount, OnSuccessMaterialUpgrade onSuccess)
    {
        // exchangeAmount is not checked here for zero or negative values.
        this.MaterialUpgrade(materialId, exchangeAmount, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「素材アップグレード」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void MaterialUpgrade(int materialId, int exchangeAmount, OnSuccessMaterialUpgrade onSuccess, OnFailureMaterialUpgrade onFailure);

    /// <summary>
    /// Deck「BOXコロシアム編成更新」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void ColiseumDeckUpdate(string coliseumDeckData, OnSuccessColiseumDeckUpdate onSuccess)
    {
        // The BOX arena deck uses its own payload string and response type, separate from the
        // normal deck.
        this.ColiseumDeckUpdate(coliseumDeckData, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「BOXコロシアム編成更新」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void ColiseumDeckUpdate(string coliseumDeckData, OnSuccessColiseumDeckUpdate onSuccess, OnFailureColiseumDeckUpdate onFailure);

    /// <summary>
    /// Deck「BOXコロシアムデッキ選択」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void ColiseumDeckSelect(int coliseumDeckId, OnSuccessColiseumDeckSelect onSuccess)
    {
        // The arena deck id is its own int namespace, passed unchanged.
        this.ColiseumDeckSelect(coliseumDeckId, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「BOXコロシアムデッキ選択」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void ColiseumDeckSelect(int coliseumDeckId, OnSuccessColiseumDeckSelect onSuccess, OnFailureColiseumDeckSelect onFailure);

    /// <summary>
    /// Deck「ソロコロシアム編成更新」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void SoloColiseumDeckUpdate(string soloColiseumDeckData, OnSuccessSoloColiseumDeckUpdate onSuccess)
    {
        // Solo arena editing is kept apart from the BOX arena calls above.
        this.SoloColiseumDeckUpdate(soloColiseumDeckData, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「ソロコロシアム編成更新」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void SoloColiseumDeckUpdate(string soloColiseumDeckData, OnSuccessSoloColiseumDeckUpdate onSuccess, OnFailureSoloColiseumDeckUpdate onFailure);

    /// <summary>
    /// Deck「ソロコロシアムデッキ選択」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void SoloColiseumDeckSelect(int soloColiseumDeckId, OnSuccessSoloColiseumDeckSelect onSuccess)
    {
        // Failure is swallowed in this overload, as elsewhere.
        this.SoloColiseumDeckSelect(soloColiseumDeckId, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「ソロコロシアムデッキ選択」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void SoloColiseumDeckSelect(int soloColiseumDeckId, OnSuccessSoloColiseumDeckSelect onSuccess, OnFailureSoloColiseumDeckSelect onFailure);

    /// <summary>
    /// Deck「クリアしているので敵パーティから復活パスのデッキのデータを取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void QuestClearDeck(int stageId, OnSuccessQuestClearDeck onSuccess)
    {
        // Looked up by stageId alone; errors produce no callback in this overload.
        this.QuestClearDeck(stageId, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Deck「クリアしているので敵パーティから復活パスのデッキのデータを取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void QuestClearDeck(int stageId, OnSuccessQuestClearDeck onSuccess, OnFailureQuestClearDeck onFailure);

} //end class DeckServiceGenerated
}
