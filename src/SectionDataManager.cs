/// <summary> ステージ、それから各先アトリビュートごとの状態のデータ管理 </summary>


public class SectionDataManager : AbstractDataManager {

	/// <summary>
	/// One shared instance comes from SingletonContainer, which creates every section data object
	/// through the constructor below.
	/// </summary>
	public static SectionDataManager instance {
		get {
			return SingletonContainer.GetInstance<SectionDataManager>();
		}
	}

	#region Fields
	public SignupSectionData signupSectionData {
		get;
		set;
	}

	public BattleSectionData battleSectionData{
		get;
		set;
	}

	public HeroTrainSectionData heroTrainSectionData{
		get;
		set;
	}

	public HeroAwakeSectionData heroAwakeSectionData{
		get;
		set;
	}

	public PVPSectionData pvpSectionData{
		get;
		set;
	}

	public GachaSectionData gachaSectionData {
		get;
		set;
	}

	public OperationSectionData operationSectionData {
		get;
		set;
	}

	public HeroKizunaAwakeSectionData heroKizunaAwakeSectionData {
		get;
		set;
	}
	#endregion

	public SectionDataManager ()
	{
		// Every section property starts with a new object here. The public setters let callers
		// swap one out and reset that flow's state.
		signupSectionData = new SignupSectionData ();
		battleSectionData = new BattleSectionData ();
		heroTrainSectionData = new HeroTrainSectionData ();
		heroAwakeSectionData = new HeroAwakeSectionData ();
		pvpSectionData = new PVPSectionData ();
		gachaSectionData = new GachaSectionData ();
		operationSectionData = new OperationSectionData ();
		heroKizunaAwakeSectionData = new HeroKizunaAwakeSectionData ();
	}
}
