/*
 * Applies a full-screen background image chosen by enum to the UITexture on the same object. The
 * image is sized 640×1136, or 780 wide for Bg_kksmaterial. Start applies the type set in the
 * inspector and only then sets IsInit. OnEnable also lets an optional BattleBackgroundChanger run
 * its update coroutine with this component. SetTexture can be called again with a new type.
 * Passing None keeps the current type, and while the type is None nothing is applied.
 */
using System;
using UnityEngine;
using Beltelio.Scene;

[RequireComponent( typeof( UITexture ) )]
public class BackgroundTexture : BaseScript
{
    private const int defaultWidth = 640;
    private const int materialPageWidth = 780;
    private const int defaultHeight = 1136;

    public enum BackgroundTextureEnum
    {   
        /// <summary>
        /// None is the enum default; SetTexture treats it as "no change" and skips drawing while it
        /// is the stored type.
        /// </summary>
        None = 0,
        FriendGachaAnimationBG_01,
        FriendGachaAnimationBG_02,
        SpecialGachaAnimationBG_01,
        SpecialGachaAnimationBG_02,
        Bg_gch_result,
        Bg_home,
        Bg_kizunaAwake,
        Bg_kks,
        Bg_battle,
        Bg_kks_02,
        Bg_battleResult,
        Bg_kksmaterial,
        Bg_battle_multi,
        Bg_limt_break_01,
        Bg_choujin,
        Bg_limt_break_02,
        Bg_detail1,
        Bg_detail3,
        Bg_detail5,
        Bg_pvp,
        Bg_shp,
        Bg_training,
        Bg_gch,
        Bg_ope,
        Bg_wars_tower,
    }

    [SerializeField]
    BattleBackgroundChanger backgroundChanger;

    UITexture backgroundTexture;

    public bool IsInit { get; private set; }
    public BackgroundTextureEnum backgroundType;

    public override void Awake()
    {
        base.Awake();
        IsInit = false;
    }

    public override void Start()
    {
        base.Start();

        SetTexture();

        IsInit = true;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        if ( backgroundChanger != null )
        {
            StartCoroutine( backgroundChanger.UpdateBackgroundTexture( this ) );
        }
    }

    public void SetTexture( BackgroundTextureEnum type = BackgroundTextureEnum.None )
    {
        // Fetched on every call, so SetTexture works even if it is called before Start.
        backgroundTexture = GetComponent<UITexture>();

        if ( type != default( BackgroundTextureEnum ) )
        {
            backgroundType = type;
        }

        DebugScreen.Log( "1 SetTexture : SetBackgroundTextures" + backgroundType );

        if ( backgroundTexture != null && backgroundType != default( BackgroundTextureEnum ) )
        {
            DebugScreen.Log( "2 SetTexture : SetBackgroundTextures" + backgroundType );
            backgroundTexture.SetBackgroundTextures( backgroundType );
            SetTextureSize();
        }
    }

    void SetTextureSize()
    {
        // Bg_kksmaterial is the only type that gets the wider 780 width.
        backgroundTexture.width = backgroundType == BackgroundTextureEnum.Bg_kksmaterial ? materialPageWidth : defaultWidth;
        backgroundTexture.height = defaultHeight;
    }

    /// <summary>
    /// Lowercases just the first character of the enum name, e.g. Bg_home becomes "bg_home" and
    /// FriendGachaAnimationBG_01 becomes "friendGachaAnimationBG_01".
    /// </summary>
    public static string GetAssetbundleName( BackgroundTextureEnum backgroundEnum )
    {
        var enumStr = backgroundEnum.ToString();
        return char.ToLowerInvariant( enumStr[ 0 ] ) + enumStr.Substring( 1 );
    }
}
