/*
 * Keyed to the current build's version code; Execute deletes all master data cache files through
 * ClearCache, which forces a full master data download.
 */
using System;

public class MigratorEveryVersion : IMigrator
{
    public int versionCode
    {
        get
        {
            return Config.version.ToVersionCode();
        }
    }

    public void Execute()
    {
        DebugScreen.Log("<color=red>------------------------</color>Version Up毎に強制マスター更新をかけるためにマスターデータキャッシュを削除<color=red>------------------------</color>");

        MasterDataManager.ClearCache();
    }
}
