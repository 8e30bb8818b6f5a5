
//1.9.50で男の娘の性別を9に変更修正を行ったため、マスター強制更新をかける
public class Migrator1_9_50 : IMigrator
{
	public int versionCode
	{
		get
		{
			return "1.9.50".ToVersionCode();
		}
	}
	
	public void Execute()
	{
		// Deleting every master cache file forces a full download at the next update check.
		MasterDataManager.ClearCache();
	}
}
