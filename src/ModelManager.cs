using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton holding AuthModel and the battle object table; later copies destroy
/// themselves in Awake.
/// </summary>
public class ModelManager : MonoBehaviour
{

	/*==================================================
		{
			内容 : バトル用に作成したゲームオブジェクトのリスト
			合わないと実行されないので注意
		}
	==================================================*/
	public enum BATTLEOBJID//作成する番号
	{
		/// <summary>
		/// Values index G_BattleGameObjects directly, so the inspector array must follow this order
		/// and be at least CNT long.
		/// </summary>
		LOCKONARROW = 0,//ロック用矢印
		CHARGEEFFECT,//チャージ攻撃時のエフェクト
		LAUNCHEFFECT,//射出時のエフェクト
		DEBBOTTON,//ダブル攻撃ボタン
		KUMOROPE,//クモロープ
		SDPICTURE,
		FLASHFADE,
		DHFLASH,
		SMPUNCHFLASH,//サーバントスマッシュパンチ攻撃演出用
		STOPTIMEBG,//ストップタイム時の背景
		REDREIN,
		SP_HELLCANNONBALL_SHELL,
		SP_HELLCANNONBALL_SHELL_SMOKE,
		SP_HELLCANNONBALL_BOMB,
		SP_HELLCANNONBALL_SHOT_SMOKE,
		SUMMONS_ENEMY_EFFECT,
		NIKUCUTAIN_EFFECT, //肉カーテンのLvごとのエフェクト
        SP_CANVASPRESSER_47_48_1,	// 吊り照明 出現エフェクト
        SP_CANVASPRESSER_47_48_1_CANVAS,  // 吊り照明用の拡大キャンバス
        PVPGIMICIN,         // PVG用ギミック
        PVPKOEFFECT,        // PVG用ギミック
		BOMBEFFECT01,
		BOMBEFFECT02,
		BOMBEFFECT03,
		BOMBEFFECT04,
		JELLYBODY,			// ｼﾞｪﾘｰ処理用
		SANDHELL,			// 砂地獄処理用
		CNT
	};
	protected static Transform _Transform;

	/*==================================================
	{
		内容 : AuthModel
			認証処理の処理クラス
	}
	==================================================*/
	public static AuthModel ModelAuth;

	/*==================================================
	{
		内容 : バトル時に作成するゲームオブジェクトへの参照
		GetBattleGameObje(BATTLEOBJID)でゲットんでtくだちぃ :)
	}
	==================================================*/
	public GameObject[] G_BattleGameObjects;

	/*==================================================
	{
		内容 : シングルトン
		使用法
			ModelManager. Instance.[メンバ/メソッド]へのアクセス
	}
	==================================================*/
	private static ModelManager _instance = null;
	public static ModelManager Instance {
		get {
			return _instance;
		}
	}

	/*==================================================
		{
			内容 : 起動直後に実行される処理、シングルトン化
		}
	==================================================*/
	void Awake()
	{
		// A duplicate is destroyed before it can replace the instance or create a second
		// AuthModel.
		if( _instance != null){Destroy(gameObject);return;}
		_instance = this;//シングルトンのインスタンス
		_Transform = transform;//こいつへのトランスフォームをキープ
		DontDestroyOnLoad(gameObject);//他のシーンに行っても生きてくれる

		ModelAuth = new AuthModel();
	}
	/*==================================================
		{
			内容 : Start

		}
	==================================================*/
	IEnumerator Start()
	{
		yield break;
	}
	/*==================================================
		{
			内容 : Update

		}
	==================================================*/
	void Update()
	{
	}

	/*==================================================
		{
			内容 : LateUpdate

		}
	==================================================*/
	void LateUpdate()
	{

	}
	/*==================================================
		{
			内容 : OnEnable
				activeにされた時の処理

		}
	==================================================*/
	void OnEnable()
	{

	}
	/*==================================================
		{
			内容 : OnDisable
				非activeにされた時の処理

		}
	==================================================*/
	void OnDisable()
	{

	}
	/*==================================================
		{
			内容 : OnDestroy
				ゲームオブジェクト削除信号受信時処理?
		}
	==================================================*/
	void OnDestroy()
	{
		// Destroyed duplicates also run this, because their Awake returns before setting
		// ModelAuth, so only the live instance releases and nulls the shared AuthModel.
		if( _instance != this ){return;}
		ModelAuth.Release();
		ModelAuth = null;
	}

	/*==================================================
	{
		内容 : 指定したIDのバトルオブジェクトを返す
	}
	==================================================*/
	public GameObject GetBattleGameObje( BATTLEOBJID _objid )
	{
		// No bounds check: an id beyond the array length throws.
		return G_BattleGameObjects[ (int)_objid ];
	}

	/*==================================================
	{
		内容 : 指定したコルーチンのstartcルーチンを起動
	}
	==================================================*/
	public static Coroutine SetCoroutine( IEnumerator _routine )
	{
		// Coroutines run on the singleton, so they survive scene loads but stop if it is
		// destroyed; calling before Awake throws.
		return _instance.StartCoroutine( _routine );
	}

	/*==================================================
	{
		内容 : 指定したコルーチン名を停止
	}
	==================================================*/
	public static void StopCoroutineWithName( string _name )
	{
		// Only stops coroutines started by name string; ones started from an IEnumerator, as
		// SetCoroutine does, are not matched.
		_instance.StopCoroutine( _name );
	}

	/*==================================================
	{
		内容 : モノビヘいべいすについてるコルーチンを全て止めるｗｗ
	}
	==================================================*/
	public static void StopCoroutineAll()
	{
		_instance.StopAllCoroutines();
	}
}
