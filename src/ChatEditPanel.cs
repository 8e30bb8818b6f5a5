/*
 * Holds the fixed row of speech-line slots on the chat settings page and answers lookups against
 * it by battleSerifId. SetPlayerBattleSerifData fills the slots from the saved setting list, and
 * the owning page then uses GetIcon, IsInList and GetIndex to decide swaps and
 * SetPickedChatGridIcon to mark the current pick. currentList reads the slots back in order so the
 * page can save them.
 */
using System;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;

public class ChatEditPanel : BaseScript
{
    /// <summary>
    /// Slot order matters: position i is shown and reported as slot i + 1, and currentList returns
    /// ids in this order.
    /// </summary>
    [SerializeField]
    private List<ChatGridIcon> chatGridIconList;

    /// <summary>
    /// Builds a fresh list on each read, one id per slot in slot order, so changing the returned
    /// list does not touch the icons.
    /// </summary>
    public System.Collections.Generic.List<int> currentList
    {
        get
        {
            List<int> retval = new List<int>();
            for (int i = 0; i < this.chatGridIconList.Count; i++)
            {
                retval.Add(this.chatGridIconList[i].playerBattleSerifData.battleSerifId);
            }
            return retval;
        }
    }

    /// <summary>
    /// Expects the setting list to have at least as many entries as there are slots, since entry i
    /// is read for each slot i with no bounds check.
    /// </summary>
    public void SetPlayerBattleSerifData()
    {
        List<PlayerBattleSerifData> settingPlayerBattleSerifDataList =
            PlayerBattleSerifData.GetSettingPlayerBattleSerifDataList();
        for (int i = 0; i < this.chatGridIconList.Count; i++)
        {
            ChatGridIcon chatGridIcon = this.chatGridIconList[i];
            // Slot labels are 1-based, so the first icon is numbered 1.
            chatGridIcon.SetIndex(i + 1);
            PlayerBattleSerifData playerBattleSerifData = settingPlayerBattleSerifDataList[i];
            chatGridIcon.SetPlayerBattleSerifData(playerBattleSerifData);
        }
    }

    /// <summary>
    /// Exactly the icons whose id equals the picked id become Picked and every other one is reset
    /// to Default, so an old pick is cleared in the same pass; passing the null record clears all
    /// of them, as long as its id matches no slot.
    /// </summary>
    public void SetPickedChatGridIcon(PlayerBattleSerifData pickedPlayerBattleSerifData)
    {
        using (List<ChatGridIcon>.Enumerator enumerator = this.chatGridIconList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                ChatGridIcon current = enumerator.Current;
                if (current.playerBattleSerifData.battleSerifId == pickedPlayerBattleSerifData.battleSerifId)
                {
                    current.SetState(ChatGridIcon.State.Picked);
                }
                else
                {
                    current.SetState(ChatGridIcon.State.Default);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first slot holding that id, or null when no slot holds it.
    /// </summary>
    public ChatGridIcon GetIcon(PlayerBattleSerifData playerBattleSerifData)
    {
        return this.chatGridIconList.Find((ChatGridIcon aIcon) => aIcon.playerBattleSerifData.battleSerifId == playerBattleSerifData.battleSerifId);
    }

    public bool IsInList(PlayerBattleSerifData playerBattleSerifData)
    {
        return Enumerable.Any<ChatGridIcon>(this.chatGridIconList, (ChatGridIcon aIcon) => aIcon.playerBattleSerifData.battleSerifId == playerBattleSerifData.battleSerifId);
    }

    /// <summary>
    /// FindIndex yields -1 when the id is absent, so the +1 makes this return 0 for "not in a slot"
    /// and a 1-based slot number otherwise; an id in the third slot gives 2 + 1 = 3.
    /// </summary>
    public int GetIndex(PlayerBattleSerifData playerBattleSerifData)
    {
        return this.chatGridIconList.FindIndex((ChatGridIcon aIcon) => aIcon.playerBattleSerifData.battleSerifId == playerBattleSerifData.battleSerifId) + 1;
    }

    /// <summary>
    /// Gives every slot the same click callback, replacing any earlier one.
    /// </summary>
    public void SetOnClickIcon(System.Action<ChatGridIcon> onClickIcon)
    {
        Enumerable.ToList<ChatGridIcon>(this.chatGridIconList).ForEach(delegate(ChatGridIcon aIcon)
        {
            aIcon.onClickIcon = onClickIcon;
        });
    }
}
