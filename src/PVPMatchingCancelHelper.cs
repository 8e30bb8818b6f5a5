/*
 * Remembers in PlayerPrefs, through two encrypted flags, that a tag or enemy coliseum matching
 * cancel is pending, so the state persists across restarts. CheckAndCallMatchingCancelPenalty
 * sends the matching cancel request for each set flag and clears that flag only in the response
 * callback. ClearFlags resets both flags without sending a request. The stored key and values are
 * encrypted, so the entry is not kept as plain text.
 */
using Niku.Service;
using Beltelio.Util;

public class PVPMatchingCancelHelper
{	
	private static CancelPenaltyFlag tagMatchingCancelPenaltyFlag;
    private static CancelPenaltyFlag enemyMatchingCancelPenaltyFlag;

    static PVPMatchingCancelHelper()
    {
        tagMatchingCancelPenaltyFlag = new CancelPenaltyFlag("niku_tag_matching_cancel_penalty_flag");
        enemyMatchingCancelPenaltyFlag = new CancelPenaltyFlag("niku_enemy_matching_cancel_penalty_flag");
    }
	
    public static void SetTagMatchingCancelFlag(bool isPending)
    {
        CustomLogger.CompleteLog("SetTagMatchingCancelFlag: " + isPending);
        tagMatchingCancelPenaltyFlag.SetFlag(isPending);
    }

    public static void SetEnemyMatchingCancelFlag(bool isPending)
    {
        CustomLogger.CompleteLog("SetEnemyMatchingCancelFlag: " + isPending);
        enemyMatchingCancelPenaltyFlag.SetFlag(isPending);
    }

    public static void ClearFlags()
    {
        CustomLogger.CompleteLog("ClearMatchingCancelFlags");
        tagMatchingCancelPenaltyFlag.SetFlag(false);
        enemyMatchingCancelPenaltyFlag.SetFlag(false);
    }


    // まとめて処理する必要がないので重複処理あり
    public static void CheckAndCallMatchingCancelPenalty()
    {
        if (tagMatchingCancelPenaltyFlag.IsTrue)
        {
            ColiseumServiceGenerated.New().ColiseumTagMatchingCancel(response =>
            {
                // The flag stays set until this callback runs, so a later call sends the request
                // again.
                tagMatchingCancelPenaltyFlag.SetFlag(false);
            });
        }
        if (enemyMatchingCancelPenaltyFlag.IsTrue)
        {
            ColiseumServiceGenerated.New().ColiseumEnemyMatchingCancel(response =>
            {
                enemyMatchingCancelPenaltyFlag.SetFlag(false);
            });
        }
    }

    /// <summary>
    /// 上下画面切替えボタンを押したままで連続キャンセルしたいので持ち回り対策としてpingerなどではなくPrefで保存することにした
    /// </summary>
    public class CancelPenaltyFlag
    {
        private const string encryptKey = "f86a3c24549f8b63c5e2fd26191b06e4"; // GUID

        // 暗号化されて保存されるKEY
        public string encryptedFlagKey = "";
        
        // 暗号化されて保存される値
        public string encryptedTrueValue = "";
        public string encryptedFalseValue = "";

        /// <summary>
        /// 暗号化し難読化したキーを生成する
        /// </summary>
        public CancelPenaltyFlag(string flagKey)
        {
            // A new random value for each instance changes the encrypted true and false strings;
            // IsTrue decrypts the stored value and reads only the text before '#', so the random
            // suffix does not affect the result.
            int randomValue = new System.Random().Next();

            encryptedFlagKey = EncryptUtil.EncryptString(flagKey, encryptKey);
            encryptedTrueValue = EncryptUtil.EncryptString("true#" + randomValue, encryptedFlagKey);
            encryptedFalseValue = EncryptUtil.EncryptString("false#" + randomValue, encryptedFlagKey);
        }

        /// <summary>
        /// 暗号化されているフラグ値の真偽値
        /// </summary>
        public bool IsTrue
        {
            get
            {
                // With no stored entry, the default false value is decrypted, so the flag reads
                // false.
                string tmp = PlayerPrefsX.GetString(encryptedFlagKey, encryptedFalseValue);
                tmp = EncryptUtil.DecryptString(tmp, encryptedFlagKey).Split('#') [0];
                // Any decrypted text other than "false" counts as true.
                return (tmp != "false");
            }
        }

        /// <summary>
        /// フラグのセット
        /// </summary>
        public void SetFlag(bool isTrue)
        {
            PlayerPrefsX.SetString(encryptedFlagKey, (isTrue) ? encryptedTrueValue : encryptedFalseValue);
        }
        
    }

}
