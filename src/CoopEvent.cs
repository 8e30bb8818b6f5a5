using UnityEngine;

/// <summary>
/// フォースライン独自のイベントコード一覧
/// Photonイベントの定義が 0-199 なのでそれと被らないようにする
/// </summary>
public enum CoopEvent : byte
{
  /// <summary>
  /// クエスト初期化イベント。(コマンド)
  /// これを送ることでクライアントのクエストを初期化する。
  /// </summary>
  QUEST_INIT = 48,

  /// <summary>
  /// 準備完了イベント。
  /// </summary>
  QUEST_READY = 49,

  /// <summary>
  /// 続行イベント。
  /// </summary>
  QUEST_CONTINUE = 50,

  /// <summary>
  /// あきらめる
  /// </summary>
  QUEST_GIVEUP = 51,

  /// <summary>
  /// クエストクリア。クリア済みをUIに表示、次へ進む
  /// </summary>
  QUEST_CLEAR = 52,

  /// <summary>
  /// Event codes 48 to 57 must stay unique in this byte enum, and each side must decode a code to
  /// the same meaning.
  /// </summary>
  KKD_RESULT = 53,

  /// <summary>
  /// フリックアイコンを表示状態にする
  /// </summary>
  FLICK_ICON = 54,

  /// <summary>
	/// 味方の攻撃順序を入れ替える
  /// </summary>
  CHANGE_ORDER = 55,

  /// <summary>
  /// プレイヤーリストの情報を更新する
  /// </summary>
  UPDATE_PLAYER_LIST = 56,

  /// <summary>
  /// プレイヤーリストの更新を依頼するリクエストを送る
  /// </summary>
  UPDATE_PLAYER_LIST_REQUEST = 57,
}
