/*
 * Slides a battle hero detail panel, built from six stacked parts, on and off screen.
 * SetHeroDetailPanel loads a slot's hero data into the HeroDetailPanel component and records
 * whether that hero has a tag special. CallHeroDetailPanel then shows the root object and runs one
 * of two open animations, and ClrHeroDetailPanel runs the close animation. The open and close
 * coroutines share _OpenFlag and _CloseFlag, which each fade callback checks, so a newer open or
 * close stops an older animation where it is. One instance is kept in a static field, and Start
 * puts every part into its hidden start layout.
 */
using UnityEngine;
using System.Collections;

public class HeroDetail : MonoBehaviour {
	[SerializeField]
	private GameObject		G_BattleHeroDetailPanel;
	[SerializeField]
	private Transform		G_PartsName;
	[SerializeField]
	private Transform		G_PartsParameter;
	[SerializeField]
	private Transform		G_PartsSpecial;
	[SerializeField]
	private Transform		G_PartsTagSpecial;
	[SerializeField]
	private Transform		G_PartsCombo;
	[SerializeField]
	private Transform		G_PartsEquipment;

	[SerializeField]
	private HeroDetailPanel	G_HeroDetailPanel;

	[SerializeField]
	private UIPanel			G_PartsNamePanel;
	[SerializeField]
	private UIPanel			G_PartsParameterPanel;
	[SerializeField]
	private UIPanel			G_PartsSpecialPanel;
	[SerializeField]
	private UIPanel			G_PartsTagSpecialPanel;
	[SerializeField]
	private UIPanel			G_PartsComboPanel;
	[SerializeField]
	private UIPanel			G_PartsEquipmentPanel;

	/// <summary>
	/// Set by SetHeroDetailPanel from the hero data; true picks OpenPanelMove and false picks
	/// OpenPanelNoTagMove. An out-of-range slot leaves the previous hero's value in place.
	/// </summary>
	private bool			_TagSpecial;
	/// <summary>
	/// Hidden start Y of each part, set by Initialize and restored by the close; the open first
	/// raises each by 150 (Name from -625 to -475) and then slides it to 0.
	/// </summary>
	private const float		_StNamePosY = -625;
	private const float		_StParameterPosY = -490;
	private const float		_StSpecialPosY = -370;
	private const float		_StTagSpecialPosY = -260;
	private const float		_StComboPosY = -150;
	private const float		_StEquipmentPosY = -65;
	/// <summary>
	/// End Y for Combo and Equipment when there is no tag special: 220 - 65 - 10 = 145 for Combo
	/// and 220 for Equipment, instead of 0 in the tag version.
	/// </summary>
	private const float		_EdNoTagComboPosY = 220-65-10;
	private const float		_EdNoTagEquipmentPosY = 220;
	/// <summary>
	/// Depths rise by 10 from Name to Equipment, so in NGUI each later part draws over the earlier
	/// ones where they overlap.
	/// </summary>
	private const int		_NameDepth = 1000;
	private const int		_ParameterDepth = 1010;
	private const int		_SpecialDepth = 1020;
	private const int		_TagSpecialDepth = 1030;
	private const int		_ComboDepth = 1040;
	private const int		_EquipmentDepth = 1050;
	
	/// <summary>
	/// _OpenFlag is true from CallHeroDetailPanel until ClrHeroDetailPanel, and _CloseFlag from
	/// ClrHeroDetailPanel until the next CallHeroDetailPanel; a coroutine's fade callbacks stop
	/// moving parts once its flag is false.
	/// </summary>
	private bool			_OpenFlag;
	private bool			_CloseFlag;
	
	public HeroDetail() {
	}

	public static HeroDetail Instance{
		get{ return _instance; }
	}
	
	private static HeroDetail _instance = null;
	/// <summary>
	/// Keeps the first instance as the static one; any later copy destroys its whole GameObject.
	/// </summary>
	void Awake()
	{
		if( _instance != null ){
			Destroy( this.gameObject );
			return;
		}
		_instance = this;
	}
	
	/// <summary>
	/// Resets to the hidden state: both flags off, every part transparent, depths set, parts at
	/// their start Y and the root inactive. Always returns true.
	/// </summary>
	private bool Initialize(){

		_TagSpecial = false;
		_OpenFlag = false;
		_CloseFlag = false;

		// Initialize Alpha(0.f)
		G_PartsNamePanel.alpha = 0;
		G_PartsParameterPanel.alpha = 0;
		G_PartsSpecialPanel.alpha = 0;
		G_PartsTagSpecialPanel.alpha = 0;
		G_PartsComboPanel.alpha = 0;
		G_PartsEquipmentPanel.alpha = 0;

		// Initialize Depth
		G_PartsNamePanel.depth = _NameDepth;
		G_PartsParameterPanel.depth = _ParameterDepth;
		G_PartsSpecialPanel.depth = _SpecialDepth;
		G_PartsTagSpecialPanel.depth = _TagSpecialDepth;
		G_PartsComboPanel.depth = _ComboDepth;
		G_PartsEquipmentPanel.depth = _EquipmentDepth;
		
		// Set Position
		G_PartsName.localPosition = new Vector3 { y = _StNamePosY, x = 0, z = 0, };
		G_PartsParameter.localPosition = new Vector3 { y = _StParameterPosY, x = 0, z = 0, };
		G_PartsSpecial.localPosition = new Vector3 { y = _StSpecialPosY, x = 0, z = 0, };
		G_PartsTagSpecial.localPosition = new Vector3 { y = _StTagSpecialPosY, x = 0, z = 0, };
		G_PartsCombo.localPosition = new Vector3 { y = _StComboPosY, x = 0, z = 0, };
		G_PartsEquipment.localPosition = new Vector3 { y = _StEquipmentPosY, x = 0, z = 0, };
		
		G_BattleHeroDetailPanel.SetActive(false);
		
		return true;
	}

	// Use this for initialization
	void Start () {
		if(!Initialize()){
			Debug.LogError("Initialize error :" + GetType().FullName);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	
	/// <summary>
	/// OnDestroy this instance.
	/// </summary>
	void OnDestroy()
	{
		// This also runs for a destroyed duplicate, so only the instance held in the static clears it.
		if( _instance == this ){
			_instance = null;
		}
	}
	
	
	//******************************************************************************
	// HeroDetail関連
	//******************************************************************************
	public		bool		CheckHeroDetailPanelRunning(){
		if( _OpenFlag == true ){
			return false;
		}
		return true;
	}
	/// <summary>
	/// Hides five of the parts and loads the hero for _slotNo. The root is active only during the
	/// load and inactive again on return, so nothing shows until CallHeroDetailPanel. Equipment
	/// alpha is left as it is.
	/// </summary>
	public		void		SetHeroDetailPanel( int _slotNo ){

		G_PartsNamePanel.alpha = 0;
		G_PartsParameterPanel.alpha = 0;
		G_PartsSpecialPanel.alpha = 0;
		G_PartsTagSpecialPanel.alpha = 0;
		G_PartsComboPanel.alpha = 0;

		G_BattleHeroDetailPanel.SetActive(true);

		Niku.Models.Data.PlayerHeroData	data;
		// Slots at or past HeroDataListCnt load nothing and leave both the view and _TagSpecial
		// unchanged.
		if ( StageDataManager.Instance.HeroDataListCnt > _slotNo ){
			if( SeqBattle.isNotPvpMode == true ){
				data = StageDataManager.Instance.GetBattleDeckHerosListData[_slotNo];
			}else{
				// In PvP the slot is first mapped, for this client's team, to an index in the PvP
				// deck list; outside PvP the slot indexes the battle deck list directly.
				int _heroNo = SeqBattle.GetINFO2CHR( _slotNo, SeqBattle.GetMyClientTeam() );
				data = StageDataManager.Instance.GetPvPDeckHerosListData[_heroNo];
			}
			G_HeroDetailPanel.SetPlayerHeroData( data , true );
			_TagSpecial = data.hasTagSpecialPotential;
		}

		G_BattleHeroDetailPanel.SetActive(false);


		return;
	}

	/// <summary>
	/// Clearing _CloseFlag makes a running ClosePanelMove stop its slide and skip hiding the parts,
	/// so an open during a close carries on from wherever the parts are.
	/// </summary>
	public		void		CallHeroDetailPanel(){
		G_BattleHeroDetailPanel.SetActive(true);
		_OpenFlag = true;
		_CloseFlag = false;
		if( _TagSpecial == true ){
			StartCoroutine( OpenPanelMove() );
		}else{
			StartCoroutine( OpenPanelNoTagMove() );
		}
		return;
	}
	
	/// <summary>
	/// Clearing _OpenFlag stops a running open coroutine at its next fade callback; the close then
	/// slides the parts back from their current positions.
	/// </summary>
	public		void		ClrHeroDetailPanel(){
		_OpenFlag = false;
		_CloseFlag = true;
		StartCoroutine( ClosePanelMove() );
		return;
	}

	//******************************************************************************
	// パラメータ関連
	//******************************************************************************
	
	
	private IEnumerator OpenPanelMove() {
		
		G_PartsNamePanel.alpha = 1;
		G_PartsParameterPanel.alpha = 1;
		G_PartsComboPanel.alpha = 1;
		G_PartsSpecialPanel.alpha = 1;
		G_PartsTagSpecialPanel.alpha = 1;
		G_PartsEquipmentPanel.alpha = 1;

		// One Fade object serves all three steps, so StopCurrentFade in any callback stops
		// whichever step is running.
		NORVIRIX.Fade tmpfade = new NORVIRIX.Fade();
		
		// Starting from the captured positions lets an open that interrupts a close begin where
		// the parts are now, instead of snapping to start Y.
		Vector3 _NamePos = G_PartsName.localPosition;
		Vector3 _ParameterPos = G_PartsParameter.localPosition;
		Vector3 _SpecialPos = G_PartsSpecial.localPosition;
		Vector3 _TagSpecialPos = G_PartsTagSpecial.localPosition;
		Vector3 _ComboPos = G_PartsCombo.localPosition;
		Vector3 _EquipmentPos = G_PartsEquipment.localPosition;

		yield return StartCoroutine( tmpfade.FloatFade_Stoppable(
			(float _t )=>{
				// While _OpenFlag is false the callback moves nothing, so once a close begins,
				// this step and the later ones leave the parts to ClosePanelMove.
				if( _OpenFlag == false ){
					tmpfade.StopCurrentFade();
				}else{
					G_PartsName.localPosition  = NORVIRIX.Fade.Lerp( _NamePos,  new Vector3 { y = _StNamePosY + 150, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear );
					G_PartsParameter.localPosition = NORVIRIX.Fade.Lerp( _ParameterPos, new Vector3 { y = _StParameterPosY + 150, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear );
					G_PartsSpecial.localPosition = NORVIRIX.Fade.Lerp( _SpecialPos, new Vector3 { y = _StSpecialPosY + 150, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
					G_PartsTagSpecial.localPosition = NORVIRIX.Fade.Lerp( _TagSpecialPos, new Vector3 { y = _StTagSpecialPosY + 150, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear );
					G_PartsCombo.localPosition = NORVIRIX.Fade.Lerp( _ComboPos, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
					G_PartsEquipment.localPosition = NORVIRIX.Fade.Lerp( _EquipmentPos, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
				}
			}
		,0.05f));
		
		yield return StartCoroutine( tmpfade.FloatFade_Stoppable(
			(float _t )=>{
				if( _OpenFlag == false ){
					tmpfade.StopCurrentFade();
				}else{
					// The second step starts from fixed start Y + 150 values, which match where
					// the first step ends when it runs to completion.
					G_PartsName.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = _StNamePosY + 150, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, } , _t, NORVIRIX.Easing.Linear);
					G_PartsParameter.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = _StParameterPosY + 150, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
					G_PartsSpecial.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = _StSpecialPosY + 150, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
					G_PartsTagSpecial.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = _StTagSpecialPosY + 150, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
				}
			}
		,0.05f));
		
		yield return StartCoroutine( tmpfade.FloatFade_Stoppable(
			(float _t )=>{
				if( _OpenFlag == false ){
					tmpfade.StopCurrentFade();
				}else{
					G_PartsParameter.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = - 30, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
				}
			}
		,0.05f));
		
		yield break;
	}

	/// <summary>
	/// Same three steps as OpenPanelMove, but TagSpecial stays transparent, and Combo and Equipment
	/// end at 145 and 220 instead of 0. TagSpecial is still moved although it cannot be seen.
	/// </summary>
	private IEnumerator OpenPanelNoTagMove() {
		
		G_PartsNamePanel.alpha = 1;
		G_PartsParameterPanel.alpha = 1;
		G_PartsComboPanel.alpha = 1;
		G_PartsSpecialPanel.alpha = 1;
		G_PartsTagSpecialPanel.alpha = 0;
		G_PartsEquipmentPanel.alpha = 1;
		
		NORVIRIX.Fade tmpfade = new NORVIRIX.Fade();
		
		Vector3 _NamePos = G_PartsName.localPosition;
		Vector3 _ParameterPos = G_PartsParameter.localPosition;
		Vector3 _SpecialPos = G_PartsSpecial.localPosition;
		Vector3 _TagSpecialPos = G_PartsTagSpecial.localPosition;
		Vector3 _ComboPos = G_PartsCombo.localPosition;
		Vector3 _EquipmentPos = G_PartsEquipment.localPosition;

		yield return StartCoroutine( tmpfade.FloatFade_Stoppable(
			(float _t )=>{
				if( _OpenFlag == false ){
					tmpfade.StopCurrentFade();
				}else{
					G_PartsName.localPosition  = NORVIRIX.Fade.Lerp( _NamePos,  new Vector3 { y = _StNamePosY + 150, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear );
					G_PartsParameter.localPosition = NORVIRIX.Fade.Lerp( _ParameterPos, new Vector3 { y = _StParameterPosY + 150, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear );
					G_PartsSpecial.localPosition = NORVIRIX.Fade.Lerp( _SpecialPos, new Vector3 { y = _StSpecialPosY + 150, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
					G_PartsTagSpecial.localPosition = NORVIRIX.Fade.Lerp( _TagSpecialPos, new Vector3 { y = _StTagSpecialPosY + 150, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear );
					G_PartsCombo.localPosition = NORVIRIX.Fade.Lerp( _ComboPos, new Vector3 { y = _EdNoTagComboPosY, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
					// Equipment starts from its own position captured above and ends at its own
					// end Y.
					G_PartsEquipment.localPosition = NORVIRIX.Fade.Lerp( _EquipmentPos, new Vector3 { y = _EdNoTagEquipmentPosY, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
				}
			}
		,0.05f));
		
		yield return StartCoroutine( tmpfade.FloatFade_Stoppable(
			(float _t )=>{
				if( _OpenFlag == false ){
					tmpfade.StopCurrentFade();
				}else{
					G_PartsName.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = _StNamePosY + 150, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, } , _t, NORVIRIX.Easing.Linear);
					G_PartsParameter.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = _StParameterPosY + 150, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
					G_PartsSpecial.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = _StSpecialPosY + 150, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
					G_PartsTagSpecial.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = _StTagSpecialPosY + 150, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
				}
			}
		,0.05f));
		
		yield return StartCoroutine( tmpfade.FloatFade_Stoppable(
			(float _t )=>{
				if( _OpenFlag == false ){
					tmpfade.StopCurrentFade();
				}else{
					G_PartsParameter.localPosition = NORVIRIX.Fade.Lerp( new Vector3 { y = - 30, x = 0, z = 0, }, new Vector3 { y = 0, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
				}
			}
		,0.05f));
		
		yield break;
	}
	
	/// <summary>
	/// Slides Name, Parameter, Special, TagSpecial and Combo from where they are back to their
	/// start Y. If no open has come in meanwhile, it then makes those five transparent and
	/// deactivates the root. Equipment is neither moved nor faded here; it disappears only with the
	/// root object.
	/// </summary>
	private IEnumerator ClosePanelMove() {
		
		NORVIRIX.Fade tmpfade = new NORVIRIX.Fade();
		
		Vector3 _NamePos = G_PartsName.localPosition;
		Vector3 _ParameterPos = G_PartsParameter.localPosition;
		Vector3 _SpecialPos = G_PartsSpecial.localPosition;
		Vector3 _TagSpecialPos = G_PartsTagSpecial.localPosition;
		Vector3 _ComboPos = G_PartsCombo.localPosition;
		
		yield return StartCoroutine( tmpfade.FloatFade_Stoppable(
			(float _t )=>{
				if( _CloseFlag == false ){
					tmpfade.StopCurrentFade();
				}else{
					G_PartsName.localPosition  = NORVIRIX.Fade.Lerp( _NamePos,  new Vector3 { y = _StNamePosY, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear );
					G_PartsParameter.localPosition = NORVIRIX.Fade.Lerp( _ParameterPos, new Vector3 { y = _StParameterPosY, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear );
					G_PartsSpecial.localPosition = NORVIRIX.Fade.Lerp( _SpecialPos, new Vector3 { y = _StSpecialPosY, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
					G_PartsTagSpecial.localPosition = NORVIRIX.Fade.Lerp( _TagSpecialPos, new Vector3 { y = _StTagSpecialPosY, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear );
					G_PartsCombo.localPosition = NORVIRIX.Fade.Lerp( _ComboPos, new Vector3 { y = _StComboPosY, x = 0, z = 0, }, _t, NORVIRIX.Easing.Linear);
				}
			}
		,0.15f));
		
		// These are skipped when a new open stopped the slide early, so an open that starts during a
		// close stays visible.
		if( _CloseFlag == false ){
			yield break;
		}
		G_PartsNamePanel.alpha = 0;
		G_PartsParameterPanel.alpha = 0;
		G_PartsComboPanel.alpha = 0;
		G_PartsSpecialPanel.alpha = 0;
		G_PartsTagSpecialPanel.alpha = 0;

		G_BattleHeroDetailPanel.SetActive(false);

		yield break;
	}


}
