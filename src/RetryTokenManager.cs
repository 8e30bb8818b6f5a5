/*
 * Hands out two kinds of retry token. In-memory tokens are created per key as new GUID strings on
 * first request and reused until cleared. A continue token is kept in an encrypted file through
 * CryptFileUtil, so it outlives the process. GetContinueToken derives the file key from the quest
 * hash and round number, loading the stored token if the file exists and otherwise creating and
 * saving a new one.
 */
using Beltelio;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 再試行用のトークンを管理する
/// </summary>
public class RetryTokenManager
{
    /// <summary>
    /// 再試行用のトークンの辞書
    /// </summary>
    private Dictionary<string, string> retryTokenDict = new Dictionary<string, string>();

    /// <summary>
    /// コンティニュー開始用のトークンの保存ファイル名
    /// </summary>
    private string ContinueTokenFilename = "continue_token.dat";

    /// <summary>
    /// リトライtokenManagerのインスタンス
    /// </summary>
    public static RetryTokenManager instance{ get { return SingletonContainer.GetInstance<RetryTokenManager>(); } }

    /// <summary>
    /// リトライトークンを取得する
    /// </summary>
    /// <param name="key">キー</param>
    /// <returns>リトライトークン</returns>
    public string GetRetryToken(string key)
    {
        // The same key returns the same GUID on every call until ClearRetryToken removes it, after
        // which a fresh one is made.
        if (!retryTokenDict.ContainsKey(key))
        {
            retryTokenDict[key] = System.Guid.NewGuid().ToString();
        }

        return retryTokenDict[key];
    }

    /// <summary>
    /// リトライトークンをクリア
    /// </summary>
    /// <param name="key">キー</param>
    public void ClearRetryToken(string key)
    {
        retryTokenDict.Remove(key);
    }

    /// <summary>
    /// コンティニュー開始用のトークンファイルが存在するか.
    /// </summary>
    public bool HasContinueToken()
    {
        return CryptFileUtil.HasDataFile(ContinueTokenFilename);
    }

    /// <summary>
    /// コンティニュー開始用のトークンを保存
    /// </summary>
    private void SaveContinueToken(string key, string token)
    {
        byte[] data = Encoding.UTF8.GetBytes(token);
        CryptFileUtil.WriteDataFile(data, ContinueTokenFilename, key);
    }

    /// <summary>
    /// コンティニュー開始用トークンを読み込む.
    /// </summary>
    /// <returns>トークン</returns>
    private string LoadContinueToken(string key)
    {
        byte[] data = CryptFileUtil.ReadDataFile(ContinueTokenFilename, key);
        return Encoding.UTF8.GetString(data);
    }

    /// <summary>
    /// コンティニュー開始用のトークンを取得.
    /// </summary>
    /// <param name="questHash">クエストハッシュ</param>
    /// <param name="roundNo">ラウンド番号</param>
    /// <returns>トークン</returns>
    public string GetContinueToken(string questHash, int roundNo)
    {
        // Quest hash "abc" with round 2 gives the key "abc_2", which CryptFileUtil receives as the
        // file's key.
        string key = questHash + "_" + roundNo;

        string token = string.Empty;
        // The branch depends only on whether the file exists. One file holds a single token, and
        // the key built above is passed on to the read.
        if (HasContinueToken())
        {
            token = LoadContinueToken(key);
        }
        else
        {
            token = System.Guid.NewGuid().ToString();
            SaveContinueToken(key, token);
        }

        return token;
    }

    /// <summary>
    /// コンティニュー開始用のトークンファイルを削除.
    /// </summary>
    public void ClearContinueToken()
    {
        CryptFileUtil.DeleteDataFile(ContinueTokenFilename);
    }
}
