/*
 * Remembers which missions the player has already been shown, so new ones can be flagged. It also
 * tracks whether more missions are open now than when the list was last viewed. Normal missions
 * are kept in an int set and term missions in a string set keyed by term info id and mission id.
 * Both sets load lazily from PlayerPrefs on first access and are written back by the Save methods.
 * A termMissionInfoId of 0 marks a normal mission, and ClearReceivedMissionId drops flags once
 * missions are achieved or received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class NewMissionManager
{
	private HashSet<int> _shownMissionIdSet;

	private HashSet<string> _shownTermMissionIdSet;

	public static NewMissionManager instance
	{
		get
		{
			return SingletonContainer.GetInstance<NewMissionManager>();
		}
	}

	private HashSet<int> shownMissionIdSet
	{
		get
		{
			// Loaded once; later reads and edits use this in-memory set until a Save method
			// persists it.
			if (this._shownMissionIdSet == null)
			{
				this._shownMissionIdSet = PlayerPrefsX.GetIntList("niku_new_mission_flag").ToHashSet<int>();
			}
			return this._shownMissionIdSet;
		}
	}

	private HashSet<string> shownTermMissionIdSet
	{
		get
		{
			if (this._shownTermMissionIdSet == null)
			{
				this._shownTermMissionIdSet = PlayerPrefsX.GetStringList("niku_term_mission_ids").ToHashSet<string>();
			}
			return this._shownTermMissionIdSet;
		}
	}

	/// <summary>
	/// Unlike the sets, this count is not cached: every get reads PlayerPrefs and every set saves
	/// at once. It reads 0 when nothing was stored.
	/// </summary>
	private int openMissionCountOnLastListShown
	{
		get
		{
			return PlayerPrefsX.GetInt("niku_open_mission_count_on_last_list_shown", 0);
		}
		set
		{
			PlayerPrefsX.SetIntAndSave("niku_open_mission_count_on_last_list_shown", value);
		}
	}

	public bool IsMissionShown(int termMissionInfoId, int missionId)
	{
		// Normal missions are looked up by mission id alone.
		if (termMissionInfoId == 0)
		{
			return this.shownMissionIdSet.Contains(missionId);
		}
		return this.IsTermMissionShown(termMissionInfoId, missionId);
	}

	public bool IsTermMissionShown(int termInfoId, int missionId)
	{
		string item = this.GetTermKey(termInfoId, missionId);
		return this.shownTermMissionIdSet.Contains(item);
	}

	public void AddShownMissionId(Niku.Models.Data.PlayerMissionData playerMissionData)
	{
		if (playerMissionData.termMissionInfoId == 0)
		{
			this.shownMissionIdSet.Add(playerMissionData.missionId);
			// Each add of a normal mission saves the whole set right away, without the clean step.
			this.SaveShownMissionIdSet(false);
		}
		else
		{
			this.AddShownTermMissionId(playerMissionData);
		}
	}

	public void AddShownTermMissionId(Niku.Models.Data.PlayerMissionData playerMissionData)
	{
		string item = this.GetTermKey(playerMissionData.termMissionInfoId, playerMissionData.missionId);
		this.shownTermMissionIdSet.Add(item);
		this.SaveShownTermMissionIdSet();
	}

	/// <summary>
	/// Each mission is checked once, and the flag for its kind records whether its shown flag was
	/// cleared.
	/// </summary>
	public void ClearReceivedMissionId(bool isReceived)
	{
		bool hasChanged = false;
		bool hasTermMissionChanged = false;
		List<Niku.Models.Data.PlayerMissionData> dataList = Niku.Models.Data.PlayerMissionData.GetDataList(isReceived, Niku.Models.Data.PlayerMissionData.MissionType.Normal);
		dataList.ForEach(delegate(Niku.Models.Data.PlayerMissionData aData)
		{
			// CheckAndClearNewFlag runs before the OR, so flags keep being removed even after an
			// earlier change was already seen.
			bool cleared = this.CheckAndClearNewFlag(aData);
			hasChanged = (hasChanged || (cleared && aData.isNormalMission));
			hasTermMissionChanged = (hasTermMissionChanged || (cleared && !aData.isNormalMission));
		});
		// Each set is written at most once, and only if something was removed from it.
		if (hasChanged)
		{
			this.SaveShownMissionIdSet(false);
		}
		if (hasTermMissionChanged)
		{
			this.SaveShownTermMissionIdSet();
		}
	}

	public void SaveShownMissionIdSet(bool clean = false)
	{
		if (clean)
		{
			// With clean set, ids whose MissionData lookup is null are dropped before saving.
			this.shownMissionIdSet.RemoveWhere((int aMissionId) => Niku.Models.Data.MissionData.GetDataById(aMissionId).isNull);
		}
		PlayerPrefsX.SetIntListAndSave("niku_new_mission_flag", this.shownMissionIdSet.ToList<int>());
	}

	public void SaveShownTermMissionIdSet()
	{
		PlayerPrefsX.SetStringListAndSave("niku_term_mission_ids", this.shownTermMissionIdSet.ToList<string>());
	}

	public bool HasNewMission()
	{
		// True when more missions are open now than at the last list view. With nothing stored the
		// baseline is 0, so any open mission counts as new.
		return this.openMissionCountOnLastListShown < Niku.Models.Data.PlayerMissionData.OpenMissionCount();
	}

	public void OnMissionListShown()
	{
		// Records the current open count, so HasNewMission stays false until that count rises
		// again.
		this.openMissionCountOnLastListShown = Niku.Models.Data.PlayerMissionData.OpenMissionCount();
	}

	private bool CheckAndClearNewFlag(Niku.Models.Data.PlayerMissionData playerMissionData)
	{
		bool result = false;
		bool isNormalMission = playerMissionData.isNormalMission;
		// A normal mission loses its shown flag once it is achieved. A term mission loses it only
		// once isReceived is true.
		if (isNormalMission && playerMissionData.isAchieved && this.shownMissionIdSet.Contains(playerMissionData.missionId))
		{
			this.shownMissionIdSet.Remove(playerMissionData.missionId);
			result = true;
		}
		else if (!isNormalMission && playerMissionData.isReceived)
		{
			string item = this.GetTermKey(playerMissionData.termMissionInfoId, playerMissionData.missionId);
			if (this.shownTermMissionIdSet.Contains(item))
			{
				this.shownTermMissionIdSet.Remove(item);
				result = true;
			}
		}
		return result;
	}

	private string GetTermKey(int termInfoId, int missionId)
	{
		// For example, term info id 3 and mission id 12 give the key "3_12".
		return termInfoId.ToString() + "_" + missionId.ToString();
	}

	public string GetDumpedText()
	{
		// Builds a debug text with the shown normal mission ids, the stored and current open
		// counts, and the HasNewMission result. Term mission keys are not included.
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("[ff0000]未達成かつ表示済みのミッションIDリスト[-]\n");
		stringBuilder.Append("shownMissionIdSet=[" + this.shownMissionIdSet.ToList<int>().ToCSV(',') + "]\n");
		stringBuilder.Append("[ff0000]前回リスト表示時の解放済みミッション数[-]\n");
		stringBuilder.Append("openMissionCountOnLastListShown=" + this.openMissionCountOnLastListShown + "\n");
		stringBuilder.Append("\n");
		stringBuilder.Append("[ff0000]現在の解放済みミッション数[-]\n");
		stringBuilder.Append("PlayerMissionData.OpenMissionCount ()=" + Niku.Models.Data.PlayerMissionData.OpenMissionCount() + "\n");
		stringBuilder.Append("[ff0000]新規ミッションの有無[-]\n");
		stringBuilder.Append("HasNewMission ()=" + this.HasNewMission() + "\n");
		return stringBuilder.ToString();
	}
}
