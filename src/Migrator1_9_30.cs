
// 1.9.30で追加した「マッチング中キャンセルでペナルティ」をなかったことにするための対応
public class Migrator1_9_30 : IMigrator
{
    public int versionCode
    {
        get
        {
            return "1.9.30".ToVersionCode();
        }
    }

    public void Execute()
    {
        // Deleting the stored flag clears any penalty state kept on the device.
        PlayerPrefsX.DeleteKey("niku_pvp_matching_cancel_penalty_flag");
    }
}
