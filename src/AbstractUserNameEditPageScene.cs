/*
 * Base for user-name edit pages. Starting the scene clears the name input. The OK button and its
 * label color follow whether the trimmed input is non-empty, and that is rechecked each time
 * OnChangeValue is called.
 */
using UnityEngine;
using System;
using Niku.Models.Data;
using Beltelio.Scene;


/// <summary>
/// ユーザー名編集ページシーンの抽象クラス
/// </summary>
public abstract class AbstractUserNameEditPageScene : PageSceneRoot
{
  #region フィールド
  [SerializeField]
  protected UIInput nameInput;

  [SerializeField]
  protected UIButton okButton;

  [SerializeField]
  protected UILabel okLabel;

  #endregion フィールド
  #region プロパティ
  #endregion プロパティ

  #region 公開メソッド
  public override void StartScene()
  {
    base.StartScene();
    UpdateDisplay();
  }
  #endregion 公開メソッド

  #region privateメソッド
  //----------------------------------------------
  // 表示更新
  //----------------------------------------------
  protected virtual void UpdateDisplay()
  {
    nameInput.value = string.Empty;
    UpdataOkButton();
  }
  
  
	/// <summary>
	/// Input of spaces only counts as empty. For example, "  " disables the button and grays its
	/// label, while " a" enables it.
	/// </summary>
	private void UpdataOkButton () {
		bool enable = nameInput.value.Trim().Length > 0;
    //ボタン押下可否
		okButton.isEnabled = enable;
		//ボタンラベルの色変更
		okLabel.color = enable ? Color.white : Color.gray;
	}

	public void OnChangeValue () {
		UpdataOkButton();
	}

	/// <summary>
	/// Does nothing here. A subclass overrides it to act on the entered name.
	/// </summary>
	public virtual void OnClickOkButton () {
	}

  #endregion privateメソッド
  #region イベント
  #endregion イベント
}
