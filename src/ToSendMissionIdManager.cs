/*
 * Keeps a PlayerPrefs list of achieved mission ids. Every call reads or saves that list directly,
 * with no in-memory copy.
 */
using System.Collections.Generic;
using System.Linq;

public class ToSendMissionIdManager
{
	public static ToSendMissionIdManager instance
	{
		get
		{
			return SingletonContainer.GetInstance<ToSendMissionIdManager>();
		}
	}

	public void AddMissionId(int missionId)
	{
		// Passing the ids through a hash set drops duplicates, so adding the same id twice stores
		// it once.
		HashSet<int> hashSet = this.GetMissionIdList().ToHashSet<int>();
		hashSet.Add(missionId);
		PlayerPrefsX.SetIntList("niku_achieved_mission_list", hashSet.ToList<int>());
		PlayerPrefsX.Save();
	}

	public List<int> GetMissionIdList()
	{
		return PlayerPrefsX.GetIntList("niku_achieved_mission_list");
	}

	public void RemoveMissionId(int missionId)
	{
		List<int> missionIdList = this.GetMissionIdList();
		missionIdList.Remove(missionId);
		// An emptied list deletes the key instead of storing an empty list. List.Remove drops only
		// the first matching id.
		if (missionIdList.Count > 0)
		{
			PlayerPrefsX.SetIntList("niku_achieved_mission_list", missionIdList);
		}
		else
		{
			PlayerPrefsX.DeleteKey("niku_achieved_mission_list");
		}
		PlayerPrefsX.Save();
	}
}
