/*
 * Shared cut-in base driven by a FixedUpdate state machine. Nothing happens until _CutinEffectInit
 * is true; a subclass sets it, or InitializeEffectForMyPage does. In INIT, CutinEffectInit picks a
 * texture source and rarity. In my-page mode the source is a dictionary loaded from an asset
 * bundle by special id; otherwise StageDataManager and PlayData supply it. SetUpTexture applies
 * the image chosen by CutinEffectSetting and marks sprites ready. FixedUpdate then starts the
 * subclass's CoPlayAnimation once and idles in WAIT until the coroutine sets EXIT. On EXIT it
 * calls the finish callback or writes a PlayData flag, then destroys the GameObject.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// カットイン演出.
/// </summary>
public class CutinEffectBase : UIBase
{
	/// <summary>
	/// FixedUpdate moves INIT → START → WAIT, then subclasses set EXIT. CNT has no case and falls
	/// into default.
	/// </summary>
	protected enum CUTINEF_CONF_STS{ INIT, WAIT, START, EXIT, CNT }
	
	//-------------------------------------------
	#region エディター制御プロパティ

	[SerializeField]
	protected MotionObject chara;
	[SerializeField]
	protected ColorObject charaAlpha;
	[SerializeField]
	protected MotionObject charaShake;
	[SerializeField]
	protected MotionObject[] bg;

	[SerializeField]
	protected MotionObject name;

	[SerializeField]
	protected ParticleSystem bgEffect;

    [SerializeField]
    protected UIPanel CutinEffectPanel;

  [SerializeField]
    protected UITexture CharaTexture;

    [SerializeField]
    protected UITexture CharaAlpahTexture;

    [SerializeField]
    protected UITexture SkillNameTexture;



    [SerializeField]
    protected MotionObject whitePlate;





    #endregion

    //-------------------------------------------
    #region プロパティ

    protected bool _CutinEffectInit;
	protected Transform _Transform;
	protected CUTINEF_CONF_STS _CutinEffectConf;
	protected float _WaitFrame;

    protected TextureDictionary HeroHoldTextureDict = null;

    /// <summary>
    /// SpriteSetupDone and IsOnLoadingAtlas together keep CutinEffectInit from running again while
    /// an asset-bundle load is pending or after setup.
    /// </summary>
    protected bool SpriteSetupDone = false;
    protected bool IsOnLoadingAtlas = false;

    protected bool IsCutinTag = false;

    protected int SkillRarity = 0;

    protected Niku.Models.Data.PlayerHeroData playerHeroData = null;
    /// <summary>
    /// This callback runs only in my-page mode on EXIT. Outside my page, EXIT writes to PlayData
    /// instead.
    /// </summary>
    protected System.Action OnCutinAnimationFinished = null;
    protected bool OnMyPage = false;

    protected Color CutinLabelColor = Color.white;
  #endregion





  //-------------------------------------------
  #region 公開メソッド

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// The transform is cached here because subclasses such as the OnOpenUI initializer use
		// _Transform.
		_Transform = transform;
		_CutinEffectInit = false;
		_CutinEffectConf = CUTINEF_CONF_STS.INIT;
    } 
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		// The body is empty, with no base.Start() call, so the inherited Start never runs for
		// cut-ins.
		return;
	}
	
	/// <summary>
	/// Fixeds the update.
	/// </summary>
	protected override void FixedUpdate()
	{
        if ( !_CutinEffectInit )
        return;
    
    switch ( _CutinEffectConf ) {
      case CUTINEF_CONF_STS.INIT :
    
       // In the non-my-page path, init finishes synchronously, so INIT reaches START in the same
       // tick. In my-page mode it waits across ticks for LoadAtlasesForMyPage.
       if (!SpriteSetupDone && !IsOnLoadingAtlas)
        {
          CutinEffectInit();
        } 

         if (SpriteSetupDone)
        {     
          _CutinEffectConf = CUTINEF_CONF_STS.START;
        }
      break;

      case CUTINEF_CONF_STS.WAIT :
      break;

      case CUTINEF_CONF_STS.START :
          // The state moves to WAIT right away, so the animation coroutine starts exactly once.
          StartCoroutine(CoPlayAnimation());
          _CutinEffectConf = CUTINEF_CONF_STS.WAIT;
      break;
       
       case CUTINEF_CONF_STS.EXIT :
         if (OnMyPage)
            {
                if(OnCutinAnimationFinished != null)
                {
                    OnCutinAnimationFinished.Call();
                }
            }
            else
            {
              // Outside my page, the animation's end is reported by setting over_cutinsts to 1.
              AuthModel.PlayData.over_cutinsts = 1;
            }
      
        // The object is destroyed in the same tick that handles EXIT, after the callback or flag.
        Destroy(gameObject);
      break;
       
       default :
       break;
    }

	}
	#endregion

	/// <summary>
	/// The default does nothing and never sets EXIT. A subclass must override it and set EXIT, or
	/// the object stays in WAIT.
	/// </summary>
	protected virtual IEnumerator CoPlayAnimation(){ yield return null; }

    protected virtual void CutinEffectInit( )
    {
        if(OnMyPage)
        {
            // Rarity comes from the hero's special rank; in the other path it comes from PlayData.
            SkillRarity = playerHeroData.specialData.rank;

            SpriteSetupDone = false;
            IsOnLoadingAtlas = true;
            IsCutinTag = false;

      		CutinLabelColor = playerHeroData.heroAttribute.GetCutinLabelColor();
            // IsOnLoadingAtlas stays true until SetUpTexture runs after the load, which blocks
            // repeated init calls.
            StartCoroutine(LoadAtlasesForMyPage());
        }
        else
        {
          SkillRarity = AuthModel.PlayData.over_cutinrare;
          IsCutinTag = AuthModel.PlayData.over_cutintag;

          // The tag flag picks which stage dictionary supplies the pictures. PlaySound reads the
          // same flag to choose the sound effect.
          if (IsCutinTag)
          {
              HeroHoldTextureDict = StageDataManager.Instance.NowTagSpecialHeroHoldTextureDict;
          }
          else
          {
                  HeroHoldTextureDict = StageDataManager.Instance.NowSpecialHeroHoldTextureDict;
          }

          CutinLabelColor = AuthModel.PlayData.over_cutinheroattri.GetCutinLabelColor();

          SetUpTexture();
        }
    }

    protected void SetUpTexture()
    {
        // With no dictionary, all texture work is skipped, but setup is still marked done so the
        // animation plays with the existing textures.
        if (HeroHoldTextureDict != null)
        {
            var imageName = CutinEffectSetting.instance.imageName;


            CharaTexture.mainTexture = HeroHoldTextureDict.GetTexture(subImage: imageName);
            CharaTexture.MakePixelPerfect();
            // The character and its alpha copy get the same image and scale, so the afterimage
            // lines up with the character.
            CharaTexture.transform.localScale = Config.specialScale;

            CharaAlpahTexture.mainTexture = HeroHoldTextureDict.GetTexture(subImage: imageName);
            CharaAlpahTexture.MakePixelPerfect();
            CharaAlpahTexture.transform.localScale = Config.specialScale;

            var isShowLabel = CutinEffectSetting.instance.isShowLabel;
            if (isShowLabel)
            {
                SkillNameTexture.mainTexture = HeroHoldTextureDict.GetTexture(subImage: "label");
                SkillNameTexture.MakePixelPerfect();
                SkillNameTexture.transform.localScale = Config.specialScale;
                SkillNameTexture.color = CutinLabelColor;
            }
            // The label object's visibility always follows isShowLabel, even when the label
            // texture wasn't replaced.
            SkillNameTexture.gameObject.SetActive(isShowLabel);
        }
        SpriteSetupDone = true;
        IsOnLoadingAtlas = false;
        
    }


    protected virtual void PlaySound()
    {
        if (IsCutinTag)
        {
              // Tag cut-ins play SE_49 and the rest play SE_47. In my-page mode IsCutinTag is
              // reset to false, so SE_47 plays.
              SoundManagerUI.Instance.PlaySE(SeId.SE_49);
        }
        else
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_47);
        }
    }

    /// <summary>
    /// CutinEffectSetting is reset to image 0 with the label shown, so any earlier SetCutinSetting
    /// choice doesn't carry into my-page playback.
    /// </summary>
    public void InitializeEffectForMyPage(Niku.Models.Data.PlayerHeroData heroData , Action onCutinAnimationFinished)
    {
        CutinEffectSetting.instance.Reset();
        OnMyPage = true;
        this.playerHeroData = heroData;
        this.OnCutinAnimationFinished = onCutinAnimationFinished;
        // This enables the state machine directly, so the next FixedUpdate begins INIT without
        // going through OnOpenUI.
        this._CutinEffectInit = true;
        CutinEffectPanel.depth = 30;

    }

    
    private IEnumerator LoadAtlasesForMyPage()
    {
        int id = playerHeroData.specialId;
        // The coroutine's callback stores the dictionary; this line waits for the load before
        // textures are applied.
        yield return StartCoroutine(AssetBundleManager.Instance.GetBattleSpecialHoldTextureDictionaryCo(id , textureDict =>{
            HeroHoldTextureDict = textureDict;
        }));
        // This runs even if the callback never set a dictionary, which still ends the loading
        // state.
        SetUpTexture();
    }
  
}
