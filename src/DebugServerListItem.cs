/*
 * A list row that shows its item value, a server URL string, as the label text.
 */
using UnityEngine;

/// <summary>
/// デバッグ用サーバーリストの項目
/// </summary>
public class DebugServerListItem : ListItemBase {
  [SerializeField]
  private UILabel textLabel = null;

  public override void SetUp(ListItemParam listItemParam) {
    base.SetUp(listItemParam);
    textLabel.text = (string)listItemParam.itemValue;
  }
}
