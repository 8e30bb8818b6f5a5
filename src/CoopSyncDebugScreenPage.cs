/*
 * A debug page that records seed entries turn by turn and lets the user page through the turns.
 * Each turn is a list of seed entries, each an int key with a value, and a shared map holds stack
 * text for each key. The static AppendSeedStackHistory and Reset reach the singleton instance and
 * do nothing until Init has run. Each entry of the shown turn fills one pre-placed child button of
 * seedGridContainer, labeled with its key. Clicking a button shows that entry's value and the
 * stack text for its key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
///! For coop quest
/// </summary>

public class CoopSyncDebugScreenPage : Beltelio.Singleton<CoopSyncDebugScreenPage>
{
    
    /// <summary>
    /// Static so that the static entry points can skip their work before the singleton's Init has
    /// built the lists.
    /// </summary>
    static bool isInitialized = false;

    public Transform seedGridContainer;
    public UILabel stackTraceLabel;
    public UILabel turnPageLabel;
    Dictionary<int, string> seedStackHistory;
    /// <summary>
    /// Holds one list per appended turn. Each list is a new copy, so later changes to the caller's
    /// list don't alter a recorded turn.
    /// </summary>
    List<List<KeyValuePair<int, object>>> turnSeedValues;
    List<GameObject> seedButtons;
    int currentTurnIndex = 0;
    public override void Init()
    {
        base.Init();
        isInitialized = true;
        seedStackHistory = new Dictionary<int, string>();
        turnSeedValues = new List<List<KeyValuePair<int, object>>>();
        seedButtons = new List<GameObject>();
        // The buttons are the container's existing children, in order. Their count caps how many
        // entries one turn can show.
        for (int i = 0; i < seedGridContainer.childCount; ++i)
        {
            seedButtons.Add(seedGridContainer.GetChild(i).gameObject);
        }
        stackTraceLabel.text = "Stack:";
        turnPageLabel.text = "0/0";
        foreach (GameObject seedButton in seedButtons)
        {
            seedButton.SetActive(false);
        }
    }

    public void OnSeedButtonClicked(GameObject button)
    {
        int buttonIndex = seedButtons.IndexOf(button);
        // The button's position in seedButtons selects the same entry of the current turn, and
        // that entry's key looks up the stack text.
        stackTraceLabel.text = "Value:" + turnSeedValues[currentTurnIndex][buttonIndex].Value.ToString() + "\n" + "Stack:" + seedStackHistory[turnSeedValues[currentTurnIndex][buttonIndex].Key];
    }

    internal static void AppendSeedStackHistory(List<KeyValuePair<int, object>> seedValues, Dictionary<int, string> seedStackHistory)
    {
        if(!isInitialized)
        {
            return;
        }
        Beltelio.Singleton<CoopSyncDebugScreenPage>.Instance.turnSeedValues.Add(new List<KeyValuePair<int, object>>(seedValues));
        // Stack text is merged by key, so later text replaces earlier text for the same key.
        foreach (KeyValuePair<int, string> stackEntry in seedStackHistory)
        {
            Beltelio.Singleton<CoopSyncDebugScreenPage>.Instance.seedStackHistory[stackEntry.Key] = stackEntry.Value;
        }
        // UpdatePage leaves currentTurnIndex alone, so the view stays on its turn while the turn
        // count grows.
        Beltelio.Singleton<CoopSyncDebugScreenPage>.Instance.UpdatePage();
    }
    internal static void Reset()
    {
        if (!isInitialized)
        {
            return;
        }
        // Only the turns are cleared; seedStackHistory keeps its entries. With no turns,
        // UpdatePage writes 1/0 and hides every button.
        if (Beltelio.Singleton<CoopSyncDebugScreenPage>.Instance.turnSeedValues != null) {
            Beltelio.Singleton<CoopSyncDebugScreenPage>.Instance.turnSeedValues.Clear();
            Beltelio.Singleton<CoopSyncDebugScreenPage>.Instance.currentTurnIndex = 0;
            Beltelio.Singleton<CoopSyncDebugScreenPage>.Instance.UpdatePage();
        }
    }
    public void ShowPrevTurn()
    {
        if(turnSeedValues.Count > 0)
        {
            // Decrements and then clamps, so index 0 stays at 0.
            if((--currentTurnIndex) < 0)
            {
                currentTurnIndex = 0;
            }
        }
        UpdatePage();
    }
    public void ShowNextTurn()
    {
        if (turnSeedValues.Count > 0)
        {
            // Clamps at the last turn; with 3 turns, index 2 stays at 2.
            if ((++currentTurnIndex) >= turnSeedValues.Count)
            {
                currentTurnIndex = turnSeedValues.Count - 1;
            }
        }
        UpdatePage();
    }
    void UpdatePage()
    {
        // Shown one-based, so index 0 of 3 turns reads 1/3.
        turnPageLabel.text = string.Format("{0}/{1}", currentTurnIndex + 1, turnSeedValues.Count);
        if(turnSeedValues.Count > 0)
        {
            List<KeyValuePair<int, object>> currentTurnSeedValueList = turnSeedValues[currentTurnIndex];
            for(int i = 0; i < currentTurnSeedValueList.Count && i < seedButtons.Count; ++i)
            {
                seedButtons[i].SetActive(true);
                UILabel buttonLabel = seedButtons[i].GetComponentInChildren<UILabel>();
                if (buttonLabel != null)
                {
                    buttonLabel.text = currentTurnSeedValueList[i].Key.ToString();
                }
            }
            // Hides the buttons past this turn's entry count. Entries past the button count are
            // never shown.
            for (int i = currentTurnSeedValueList.Count; i < seedButtons.Count; ++i)
            {
                seedButtons[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < seedButtons.Count; ++i)
            {
                seedButtons[i].SetActive(false);
            }
        }
    }
}
