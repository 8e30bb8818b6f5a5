/*
 * Keeps one standing-portrait panel per character info ID, creates each panel from the prefab the
 * first time it is needed, and parents it under one of the serialized base slots. For each story
 * step the page calls PlayStoryList. That call finishes every running panel animation, applies
 * each entry in order through PlayStory, and then reorders panel depths. PlayStory and
 * SortPanelsDepth share currentCharacterInfoID, so the ID of the last entry decides which panel is
 * brought to the front. Initialize destroys every panel so that the next step rebuilds them from
 * the prefab.
 */
using UnityEngine;
using Beltelio;
using System.Collections.Generic;
using Niku.Models.Data;

public class StoryCharactersPanel : AbstractStoryPagePart {
    //====================================================================================================
    // 変数
    //------------------------------
    // const
    //------------------------------
    // SerializeField
    //------------------------------
    [SerializeField]
    List<GameObject> characterBaseList;
    [SerializeField]
    StoryCharacterPanel characterPanelPrefab;
    //------------------------------
    // static
    //------------------------------
    //------------------------------
    // public
    //------------------------------
    //------------------------------
    // private
    //------------------------------
    Dictionary<int, StoryCharacterPanel> characterPanelDictionary = new Dictionary<int, StoryCharacterPanel>();
    /// <summary>
    /// Set by each PlayStory call, where 0 means the entry has no speaking character. PlayStory
    /// stores panels only under non-zero IDs, so a 0 here leaves SortPanelsDepth with no panel to
    /// bring forward.
    /// </summary>
    int currentCharacterInfoID = 0;
    //====================================================================================================
    // プロパティ
    //------------------------------
    // const
    //------------------------------
    //------------------------------
    // static
    //------------------------------
    //------------------------------
    // public
    //------------------------------
    public override bool isPlaying {
        // True while any panel reports playing. With no panels created yet it is false, so the
        // page does not wait on this part.
        get {
            bool result = false;
            foreach (StoryCharacterPanel aPanel in characterPanelDictionary.Values) {
                if (aPanel.isPlaying) {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
    public List<GameObject> CharacterBaseList {
        get { return characterBaseList; }
    }
    /// <summary>
    /// Set by the page from the screen aspect ratio, and copied onto a panel each time that panel
    /// plays an entry.
    /// </summary>
    public float effectScale { get; set; }
    //------------------------------
    // private
    //------------------------------
    //====================================================================================================
    // メソッド
    //------------------------------
    // public
    //------------------------------
    public override void PlayStoryList(List<StoryData> storyDataList) {
        // Finishing the previous step's animations first means every panel starts the new entries
        // from its final state.
        SkipAll();
        storyDataList.ForEach(
            (StoryData aData) => { PlayStory(aData); }
        );
        // Depth is sorted once after all entries, so it reflects the final speaker rather than
        // each intermediate one.
        SortPanelsDepth();
    }

    protected override void OnSkip() {
        SkipAll();
    }

    public void SkipAll() {
        characterPanelDictionary.Values.ForEach(
            (StoryCharacterPanel aPanel) => { aPanel.Skip(); }
        );
    }
    //------------------------------
    // override
    //------------------------------
    public override void Initialize() {
        // DestroyImmediate removes the panels within the same frame. The dictionary is cleared
        // only after the loop, because clearing it while enumerating Values would break the
        // enumeration.
        characterPanelDictionary.Values.ForEach(
            (StoryCharacterPanel aPanel) => { Object.DestroyImmediate(aPanel.gameObject); }
        );
        characterPanelDictionary.Clear();
    }
    //------------------------------
    // private
    //------------------------------



    //====================================================================================================
    // 関数
    //------------------------------
    // private
    //------------------------------
    void PlayStory(StoryData storyData) {
        currentCharacterInfoID = storyData.characterInfoId;
        // A non-zero ID marks a speaker: that panel is drawn normally, and every other panel is
        // grayed and loses its effect. A 0 ID grays all panels instead.
        if (currentCharacterInfoID != 0) {
            StoryCharacterPanel currentPanel = GetStoryCharacterPanelByCharacterInfo(currentCharacterInfoID);
            foreach (KeyValuePair<int, StoryCharacterPanel> aPair in characterPanelDictionary) {
                aPair.Value.SetGray(aPair.Value != currentPanel);
                if (aPair.Value != currentPanel) {
                    aPair.Value.ClearCharacterEffect();
                }
            }
            // Positions above 2 fall back to slot 2, so characterBaseList needs at least three
            // entries. For example, position 5 parents the panel under characterBaseList[2].
            int position = Mathf.Min(2, storyData.position);
            currentPanel.transform.parent = characterBaseList[position].transform;
            currentPanel.effectScale = this.effectScale;
            currentPanel.transform.Identify();
            currentPanel.PlayStory(storyData);
        }
        else {
            foreach (KeyValuePair<int, StoryCharacterPanel> aPair in characterPanelDictionary) {
                aPair.Value.SetGray(true);
                aPair.Value.ClearCharacterEffect();
            }
        }
    }

    // infoIDのキャラの立ち絵を取得(なければ作る)
    StoryCharacterPanel GetStoryCharacterPanelByCharacterInfo(int characterInfo) {
        StoryCharacterPanel result = null;
        if (characterPanelDictionary.ContainsKey(characterInfo)) {
            result = characterPanelDictionary[characterInfo];
        }
        else {
            result = Instantiate(characterPanelPrefab);
            characterPanelDictionary[characterInfo] = result;
        }
        return result;
    }

    /// 他キャラと被らないようにdepthを変更する
    void SortPanelsDepth() {
        // 立ち絵の高さを基準にdepth決定
        List<StoryCharacterPanel> currentPanels = new List<StoryCharacterPanel>(characterPanelDictionary.Values);
        // Sorts by descending height, so the tallest panel gets the lowest depth. For example,
        // heights 400, 300 and 250 end up with depths 2, 3 and 4. The difference is cast to int,
        // so for fractional heights a gap under 1 compares as equal.
        currentPanels.Sort(
            (StoryCharacterPanel charaA, StoryCharacterPanel charaB) => { return (int)(charaB.height - charaA.height); }
        );

        // 実行対象がいた場合は最手前に置く
        if (characterPanelDictionary.ContainsKey(currentCharacterInfoID)) {
            // The current speaker is swapped with the last element so it receives the highest
            // depth. If it is already last, both assignments leave the list unchanged. For
            // example, order A, B, C with B speaking becomes A, C, B.
            StoryCharacterPanel currentPanel = characterPanelDictionary[currentCharacterInfoID];
            StoryCharacterPanel lastPanel = currentPanels[currentPanels.Count - 1];

            // 実行対象と最後の要素を入れ替える
            currentPanels[currentPanels.IndexOf(currentPanel)] = lastPanel;
            currentPanels[currentPanels.Count - 1] = currentPanel;
        }

        for (int panelIndex = 0; panelIndex < currentPanels.Count; panelIndex++) {
            // Depths start at 2 and rise by one per panel, so three panels use 2, 3 and 4.
            currentPanels[panelIndex].SetDepth(panelIndex + 2);
        }
    }
    // デバッグ用ボタン
    // デバッグ用ボタン
    // デバッグ用ボタン
    public void OnClickDebugButton() {
        // Debug path that always uses character ID 1 and base slot 1, bypassing PlayStory and the
        // depth sort.
        StoryCharacterPanel currentPanel = GetStoryCharacterPanelByCharacterInfo(1);
        currentPanel.transform.parent = characterBaseList[1].transform;
        currentPanel.transform.Identify();
        currentPanel.OnClickPanel();
    }
}
