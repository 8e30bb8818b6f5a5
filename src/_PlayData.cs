/// <summary>
/// Mutable battle state with no logic beyond Reset. It holds a boot mode, cut-in fields including
/// an effect type and a hero attribute, and a run of int status fields for outcomes and animation
/// stages such as win, lose, draw, time-up and round animation. It also holds stage, turn, side and
/// level numbers, pause and menu flags, tutorial enable flags and several end-of-stage flags. Reset
/// sets the ints to 0, the flags it touches to false and both enum fields to None. AuthModel resets
/// it before LoadPlay and saves it as one object under its play key.
/// </summary>
public class _PlayData
{
	public	int 			btl_boot_mode;							//	boot flag
	public	int				over_cutinsts ;							// cutin
	public  CutinEffectType over_cutinpara;
	public	int				over_cutinrare ;
	public	HeroAttribute	over_cutinheroattri ;
	public	bool			over_cutintag;
	public	bool			over_cutinplay ;
	
	public	int				over_winsts ;							// win
	public	int				over_losests ;							// lose
	public	int				over_drawsts ;
	public	int				over_timeupsts ;
	public	int				over_bosslosests ;
	public	int				over_pvplosests ;
	public	int				over_gameoversts ;
	public	int				over_kosts ;
	public	int				over_transitionsts ;
	public	int				over_startsts ;
	public	int				over_bosssts ;

	public	int				over_meatsts ;
	public	int				over_kkdsts ;
	public	int				over_bodysts ;
	public	int				over_missionsts ;
	public	int				over_episodests ;
	public	int				over_roundanimsts ;
	
	public	bool		    over_body_break_flag ;					// Wall Break welct value
	
	public	int				stage ;									// stage
	public	int				turn ;
	public	int				side ;
	public	bool			pause_F ;
	public	bool			menu_push_F ;
	public	int				level ;
	
	public	bool				turorial_enable_special_F ;					// special
	public	bool				turorial_enable_tag_F ;						// tag
	
	public	bool				stageEndFlag;
	public	bool				roundMoveFlag;
	public	bool				smashFinishFlag;
	public	bool				serifCutInFlag;

	/// <summary>
	/// Before Reset, every field holds its type default: 0, false, or the enum value 0.
	/// </summary>
	public _PlayData()
	{
	}
	
	public void Reset()
	{
		this.btl_boot_mode = 0;

		this.over_cutinsts = 0;
		this.over_cutinpara = CutinEffectType.None;
		this.over_cutinrare = 0;
		this.over_cutinheroattri = HeroAttribute.None;
		this.over_cutintag = false;
		this.over_cutinplay = false;
		
		this.over_winsts = 0;
		this.over_losests = 0;
		this.over_drawsts = 0;
		this.over_timeupsts = 0;
		this.over_bosslosests = 0;
		this.over_pvplosests = 0;
		this.over_gameoversts = 0;
		this.over_kosts = 0;
		this.over_transitionsts = 0;
		this.over_startsts = 0;
		this.over_bosssts = 0;

		this.over_meatsts = 0;
		this.over_kkdsts = 0;
		this.over_bodysts = 0;
		this.over_missionsts = 0;
		this.over_episodests = 0;
		this.over_roundanimsts = 0;

		this.over_body_break_flag = false ;
		
		this.stage = 0 ;
		this.turn = 0 ;
		this.side = 0 ;

		this.pause_F = false ;
		this.menu_push_F = false ;
		
		this.level = 0;
		
		this.turorial_enable_special_F = false ;
		
		this.stageEndFlag = false;
		this.roundMoveFlag = false;
		this.smashFinishFlag = false;
		this.serifCutInFlag = false;
	}
	
	

	
}
