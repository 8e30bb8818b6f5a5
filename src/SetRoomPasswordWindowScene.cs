/*
 * Dialog for entering a room password of five ASCII digits, or nothing at all. The OK and Cancel
 * buttons and their handlers are static and reach the window through _instance, which is set on
 * every InitWithParam. The pressed button is recorded in clickedButton and checked in OnClose. A
 * valid OK stores the value in the battle section data. An invalid one shows an error whose close
 * reopens this dialog with the same text and callback, and the completion callback runs on every
 * close.
 */
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;
using System;

/// <summary>
/// パスワード設定画面
/// </summary>
public class SetRoomPasswordWindowScene : WindowSceneRoot {
  private static readonly Button.Params okButton = new Button.Params(
    "OK",
    OnOKClick);
  private static readonly Button.Params cancelButton = new Button.Params(
    "キャンセル",
    OnCancelClick);
  /// <summary>
  /// Compared by reference against okButton in OnClose, so only the shared static instance counts;
  /// reset to null on each init.
  /// </summary>
  private static Button.Params clickedButton = null;  // クリックされたボタン

  private static string initialTag = null;

  [SerializeField]
  private Dialog dialog;       // ダイアログ

  [SerializeField]
  private UIInput input;       // 入力フィールド

  private static SetRoomPasswordWindowScene _instance;  // インスタンス

  private Action _onComplete; // 完了時に呼ぶ処理


  /// <summary> 戻るキー処理 </summary>
  protected override void BackKeyAction() {
    // キャンセルボタン処理
    OnCancelClick();
  }

  /// <summary> シーンパラメータを初期化 </summary>
  public override void InitWithParam(object param) {
    _instance = this;
    clickedButton = null;

    var desc = @"友達と一緒にバトルをするには
パスワードが必要です。

５桁の数字を設定して
友達に教えてください。";
    var buttons = new List<Button.Params> {
      cancelButton, okButton
    };
    dialog.SetUp(
      "パスワードの設定",
      desc,
      buttons,
      null,
      480);
    input.value = initialTag ?? string.Empty;
    // The scene parameter is the completion callback passed in by Open.
    _onComplete = (Action)param;

    // 必ず最後に呼ぶ
    base.InitWithParam(param);
  }

  /// <summary> キャンセルボタン押下時のコールバック </summary>
  private static void OnCancelClick() {
    clickedButton = cancelButton;
    _instance.Close();
  }

  /// <summary> OKボタン押下時のコールバック </summary>
  private static void OnOKClick() {
    clickedButton = okButton;
    _instance.Close();
  }

  /// <summary> 開く </summary>
  /// <param name="OnComplete"> 完了時に呼ぶ処理 </param>
  public static void Open(String initialTag, Action OnComplete) {
    SetRoomPasswordWindowScene.initialTag = initialTag;
    SceneRoot.sceneManager.AddScene<SetRoomPasswordWindowScene>(null, OnComplete);
  }

  /// <summary> 閉じられた時のコールバック </summary>
  protected override void OnClose() {
    base.OnClose();
    var data = SectionDataManager.instance.battleSectionData;
    if (clickedButton == okButton) {
      // OKボタンが押された場合、入力チェックを行う
      if (IsValidPassword() == false) {
        // 入力が不正の場合はメッセージを表示
        Action onClicked = () => {
          Open(input.value, _onComplete);
        };
        MessageWindowScene.Open(
          "パスワード設定失敗",
          "パスワードを修正してください。",
          new Button.Params("OK"),
          null,
          null,
          onClicked,
          false,
          false
          );
      } else {
        // useRoomTagID is true only for a five-character value; an empty input turns it off and
        // stores an empty ID.
        data.useRoomTagID = (input.value.Length == 5);
        data.roomTagID = input.value;
      }
    }

    // Runs after every close, including Cancel and a rejected password.
    if (_onComplete != null) _onComplete();
  }

  /// <summary> 入力したパスワードが正しいか確認 </summary>
  /// <returns> true:正しい、false:正しくない </returns>
  private bool IsValidPassword() {
    string tag = input.value.Trim();
    if (tag.Length != 5 && tag.Length != 0) {
      // 5桁ではなく未入力でもないならNG
      return false;
    }
    for (int i = 0; i < tag.Length; i++) {
      // Only ASCII 0 to 9 pass. For example, 12a45 fails at index 2, and full-width digits fail
      // too.
      if (tag[i] < '0' || tag[i] > '9') {
        // 数字以外はNG
        return false;
      }
    }
    return true;
  }
}
