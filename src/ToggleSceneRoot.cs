/*
 * Keeps a vertical scroll position for each toggle, keyed by the page title followed by the
 * toggle's text. Saving stores the scrollbar value under the active toggle's key. Loading switches
 * the key to the newly selected toggle, restores that toggle's value and makes it the current
 * toggle.
 */
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// トグルで部屋一覧情報をフィルタリングする処理が含まれるExpandables系のページを制御します
/// リストの一覧サイズは固定なので、毎フレーム呼び出しを行う可能性のある
/// GetSectionCount,GetSectionRowCountをオーバーライドして固定値を返せるように
/// </summary>
public class ToggleSceneRoot : PageSceneRoot
{
    protected Toggle currentToggle;
    protected virtual void SaveLastToggleScroll()
    {
        // Nothing is saved until a toggle has been loaded.
        if (currentToggle != null)
        {
            ScrollBarHelper.GlobalKey = this.pageTitle + currentToggle.text;
            ScrollBarHelper.Instance.SaveScrollToDict(ScrollBarHelper.GlobalKey, this.SceneScrollView.verticalScrollBar.value);
        }
    }

    protected virtual void LoadNewToggleScroll(Toggle selectedToggle)
    {
        ScrollBarHelper.GlobalKey = this.pageTitle + selectedToggle.text;
        this.SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
        currentToggle = selectedToggle;
    }
}
