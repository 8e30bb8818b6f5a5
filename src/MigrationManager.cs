/*
 * Runs one-time data migrations after an app update. The last version that ran migrations is kept
 * in player prefs, defaulting to 0. When the current Config.versionInt is higher, every IMigrator
 * class found by reflection is created and sorted by versionCode. Each migrator newer than the
 * stored version then runs, and the stored version is set to the current one afterwards.
 */
using System.Collections.Generic;

public class MigrationManager {
	public static MigrationManager instance
	{
		get
		{
			return SingletonContainer.GetInstance<MigrationManager>() ;
		}
	}

	public int lastMigrationRunVersionInt
	{
		get
		{
			return PlayerPrefsX.GetInt( "niku_last_migration_run_version_int" , 0 ) ;
		}
		
		set
		{
			PlayerPrefsX.SetIntAndSave( "niku_last_migration_run_version_int" , value ) ;
		}
	}

	public void MigrateIfNeeded()
	{
		if( lastMigrationRunVersionInt < Config.versionInt )
		{
			ExecuteMigration() ;
			SetLastMigrationRunVersionInt() ;
		}	
	}

	public void ClearLastMigrationRunVersionCode()
	{
		PlayerPrefsX.DeleteKey( "niku_last_migration_run_version_int" ) ;
	}

	void ExecuteMigration()
	{
		GetMigrators().ForEach( aMigrator =>
							   {
				// The stored version is updated only after the loop, so all migrators compare
				// against the same old value. Example: stored 100, migrators 90, 110 and 120 means
				// 110 and 120 run.
				if( lastMigrationRunVersionInt < aMigrator.versionCode )
				{
					aMigrator.Execute() ;
				}
			} ) ;
	}

	void SetLastMigrationRunVersionInt()
	{
		lastMigrationRunVersionInt = Config.versionInt ;
	}

	List<IMigrator> GetMigrators()
	{
		List<IMigrator> aMigratorList = ReflectionHelper.GetConcreteClassInstanceList<IMigrator>() ;
		// Subtracting the codes sorts migrators in ascending versionCode order, so older
		// migrations run first.
		aMigratorList.Sort( (objA , objB) => objA.versionCode - objB.versionCode ) ;
		return aMigratorList ;
	}
}
