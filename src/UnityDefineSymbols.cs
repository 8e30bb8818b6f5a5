/// <summary>
/// ユニティのシンボル
/// </summary>
public static class UnityDefineSymbols
{
  /// <summary>
  /// ユニティエディタ
  /// </summary>
  public static bool isUnityEditor { get {
#if (UNITY_EDITOR)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// ユニティエディタ on windows
  /// </summary>
  public static bool isUnityEditorWin { get {
#if (UNITY_EDITOR_WIN)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// ユニティエディタ on osx
  /// </summary>
  public static bool isUnityEditorOSX { get {
#if (UNITY_EDITOR_OSX)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Desktop版 on OSX
  /// </summary>
  public static bool isUnityStandaloneOSX { get {
#if (UNITY_STANDALONE_OSX)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Desktop版 on Win
  /// </summary>
  public static bool isUnityStandaloneWin { get {
#if (UNITY_STANDALONE_WIN)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Desktop版 on Linux
  /// </summary>
  public static bool isUnityStandaloneLinux { get {
#if (UNITY_STANDALONE_LINUX)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Desktop版
  /// Set for any standalone platform (Mac OS X, Windows or Linux)
  /// </summary>
  public static bool isUnityStandalone { get {
#if (UNITY_STANDALONE)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Web Player版
  /// （ブラウザプラグイン）
  /// </summary>
  public static bool isUnityWebPlayer { get {
#if (UNITY_WEBPLAYER)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// wii版
  /// </summary>
  public static bool isUnityWii { get {
#if (UNITY_WII)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Android版
  /// </summary>
  public static bool isUnityAndroid { get {
      var isUnityAndroid = false;
#if (UNITY_ANDROID)
      isUnityAndroid = true;
#endif
      return isUnityAndroid;
    } }

  /// <summary>
  /// PS3版
  /// </summary>
  public static bool isUnityPS3 { get {
#if (UNITY_PS3)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// PS4版
  /// </summary>
  public static bool isUnityPS4 { get {
#if (UNITY_PS4)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Xbox 360版
  /// </summary>
  public static bool isUnityXBox360 { get {
#if (UNITY_XBOX360)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Xbox One版
  /// </summary>
  public static bool isUnityXBoxOne { get {
#if (UNITY_XBOXONE)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// BlackBlerry版
  /// </summary>
  public static bool isUnityBlackBerry { get {
#if (UNITY_BLACKBERRY)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Windows Phone 8版
  /// </summary>
  public static bool isUnityWP8 { get {
#if (UNITY_WP8)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Windows store版
  /// </summary>
  public static bool isUnityMetro { get {
#if (UNITY_METRO)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// WinRT版
  /// </summary>
  public static bool isUnityWinRT { get {
#if (UNITY_WINRT)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// WebGL版
  /// </summary>
  public static bool isUnityWebGL { get {
#if (UNITY_WEBGL)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 2.6対応版である
  /// This identifier is removed in Unity 5. It was last defined in Unity 4.
  /// </summary>
  public static bool isUnity2_6 { get {
#if (UNITY_2_6)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 2.6.1対応版である
  /// This identifier is removed in Unity 5. It was last defined in Unity 4.
  /// </summary>
  public static bool isUnity2_6_1 { get {
#if (UNITY_2_6_1)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 3.0対応版である
  /// This identifier is removed in Unity 5. It was last defined in Unity 4.
  /// </summary>
  public static bool isUnity3_0 { get {
#if (UNITY_3_0)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 3.0又は、それ以上に対応しているバージョンである(後方互換あり)
  /// </summary>
  public static bool isUnity3_0_0 { get {
#if (UNITY_3_0_0)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 3.1対応版である
  /// This identifier is removed in Unity 5. It was last defined in Unity 4.
  /// </summary>
  public static bool isUnity3_1 { get {
#if (UNITY_3_1)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 3.2対応版である
  /// This identifier is removed in Unity 5. It was last defined in Unity 4.
  /// </summary>
  public static bool isUnity3_2 { get {
#if (UNITY_3_2)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 3.3対応版である
  /// This identifier is removed in Unity 5. It was last defined in Unity 4.
  /// </summary>
  public static bool isUnity3_3 { get {
#if (UNITY_3_3)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 3.4対応版である
  /// This identifier is removed in Unity 5. It was last defined in Unity 4.
  /// </summary>
  public static bool isUnity3_4 { get {
#if (UNITY_3_4)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 3.5対応版である
  /// This identifier is removed in Unity 5. It was last defined in Unity 4.
  /// </summary>
  public static bool isUnity3_5 { get {
#if (UNITY_3_5)
      return true;
#else
      return false;
#endif
    } }
  /// <summary>
  /// Unity 4.0対応版である
  /// This identifier is removed in Unity 5.
  /// </summary>
  public static bool isUnity4_0 { get {
#if (UNITY_4_0)
      return true;
#else
      return false;
#endif
    } }
  /// <summary>
  /// Unity 4.0.1対応版である
  /// This identifier is removed in Unity 5.
  /// </summary>
  public static bool isUnity4_0_1 { get {
#if (UNITY_4_0_1)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 4.1対応版である
  /// This identifier is removed in Unity 5.
  /// </summary>
  public static bool isUnity4_1 { get {
#if (UNITY_4_1)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 4.2対応版である
  /// This identifier is removed in Unity 5.
  /// </summary>
  public static bool isUnity4_2 { get {
#if (UNITY_4_2)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 4.3対応版である
  /// This identifier is removed in Unity 5.
  /// </summary>
  public static bool isUnity4_3 { get {
#if (UNITY_4_3)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 4.5対応版である
  /// This identifier is removed in Unity 5.
  /// </summary>
  public static bool isUnity4_5 { get {
#if (UNITY_4_5)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 4.6対応版である
  /// </summary>
  public static bool isUnity4_6 { get {
#if (UNITY_4_6)
      return true;
#else
      return false;
#endif
    } }

  /// <summary>
  /// Unity 5.0対応版である
  /// </summary>
  public static bool isUnity5_0 { get {
#if (UNITY_5_0)
      return true;
#else
      return false;
#endif
    } }
}
