/*
 * Caches one DeckRestoreResponse per stage id. A stage with no entry needs the quest clear deck
 * API, and a stored entry can be reused on retry. Clear removes every entry, so every stage needs
 * the API again.
 */
using Niku.Models.Data.Response;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// QuestClearDeckApiに使うデータ
/// </summary>
public class QuestClearDeckApiManager {	

	/// <summary>
	/// Keyed by stage id. Saving again for the same stage overwrites the earlier response.
	/// </summary>
	private Dictionary<int,DeckRestoreResponse> stageIdInDeckRestoreResponse = new Dictionary<int, DeckRestoreResponse>();

	public static QuestClearDeckApiManager instance{
		get
		{
			return SingletonContainer.GetInstance<QuestClearDeckApiManager>();
		}
	}

	public bool CanUpdateDeck (List<long> playerHeroIds)
	{
		// A zero id counts as an empty slot. For example, [12, 0, 7] returns false.
		return !playerHeroIds.Any (p => p == 0);
	}
	//------------------------------------------------------------------------------------------------------------------------------------------
	/// <summary>
	/// 前回呼び出し時の状態を記憶しておかないとeqパラム差分チェックできないので必要(´；ω；`)
	/// </summary>
	public bool IsNeedCallQuestClearDeckApi (int stageId)
	{
		// Only key presence counts, so a stored null response still means no call is needed.
		return !stageIdInDeckRestoreResponse.ContainsKey (stageId);
	}

	/// <summary>
	/// PlayerHeroIdがsame = 前回の装備とパラメータが同じならApiを発行する意味はない
	/// </summary>
	public bool IsEqual (List<long> firstIds, List<long> secondIds)
	{
		// Order matters: [1, 2] and [2, 1] are not equal. A null list throws.
		return firstIds.SequenceEqual (secondIds);
	}

	/// <summary>
	/// Batchのクエストリトライの時に記憶しているResponseを取得する用
	/// </summary>
	public DeckRestoreResponse GetResponseData (int stageId)
	{
		DeckRestoreResponse response = null;
		if (IsNeedCallQuestClearDeckApi (stageId) == false) {
			// Returns null when the stage has no stored entry.
			response = stageIdInDeckRestoreResponse [stageId];
		}
		return response;
	}

	/// <summary>
	/// 次回の装備（PlayerHeroIds）と比較する用にQuestClearDeckApiの呼び出し情報を保存する
	/// </summary>
	public void SaveApiCallInfomation (int stageId, DeckRestoreResponse response)
	{
		stageIdInDeckRestoreResponse [stageId] = response;
	}
	//------------------------------------------------------------------------------------------------------------------------------------------

	/// <summary>
	/// リトライ・強化にいったときにはClear
	/// </summary>
	public void Clear ()
	{
		stageIdInDeckRestoreResponse.Clear ();
	}
}
