/*
 * Gives sequence classes static shortcuts to the scene, loading, player data and section data
 * managers. Each property reads its singleton or instance property again on every access and
 * caches nothing.
 */
using Beltelio;

/// <summary>
/// 参照系受領用抽象クラス
/// </summary>
public class AbstractSequenceManager {
	protected static SceneManager sceneManager{
		get {
			return Singleton<SceneManager>.Instance;
		}
	}
	
	protected static PlayerDataManager playerDataManager {
		get {
			return PlayerDataManager.instance;
		}
	}
	
	protected static SectionDataManager sectionDataManager {
		get {
			return SectionDataManager.instance;
		}
	}
	
	protected static BattleSectionData battleSectionData {
		get {
			return SectionDataManager.instance.battleSectionData;
		}
	}
	
	protected static LoadingManager loadingManager {
		get {
			return Singleton<LoadingManager>.Instance;
		}
	}	
}
