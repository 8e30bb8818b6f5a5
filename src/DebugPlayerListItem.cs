/*
 * A list row that shows one player code and forwards its two buttons to the row's callbacks. The
 * row whose code equals the stored current player code is drawn at half opacity and ignores both
 * buttons, so the active player can be neither selected nor deleted.
 */
using UnityEngine;

/// <summary>
/// デバッグ用プレイヤーリストの項目
/// </summary>
public class DebugPlayerListItem : ListItemBase {
  [SerializeField]
  private UILabel textLabel = null;

  /// <summary>
  /// Computed in SetUp; both click handlers check it.
  /// </summary>
  private bool isCurrentPlayer = false;

  public override void SetUp(ListItemParam listItemParam) {
    base.SetUp(listItemParam);
    var playerCode = (string)listItemParam.itemValue;
    textLabel.text = playerCode;
    isCurrentPlayer = playerCode == PlayerPrefsX.GetString("niku_player_code", string.Empty);
    GetComponent<UIWidget>().alpha = isCurrentPlayer ? 0.5f : 1f;
  }

  public void OnPlayerIDButtonClick() {
    if (!isCurrentPlayer) {
      listItemParam.onClickButton1.Call(listItemParam);
    }
  }

  public void OnDeleteButtonClick() {
    if (!isCurrentPlayer) {
      listItemParam.onClickButton2.Call(listItemParam);
    }
  }
}
