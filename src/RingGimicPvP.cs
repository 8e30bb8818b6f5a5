//+++++++++++++++++++++++++++++++++++++++++++++++++++++
// リングPvP用ギミック管理クラス
// 起動処理など
//+++++++++++++++++++++++++++++++++++++++++++++++++++++
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

/// <summary>
/// Runs a PvP round's trap gimmick. SetGimicAct checks the stage data, then PlayPvPGimicAnimation
/// waits for the cut-in, places the round's traps and waits for their animations before returning
/// to READY. Other code reads ChkGimicReady and GetGimicValue.
/// </summary>
public class RingGimicPvP : MonoBehaviour
{
	//============== [ define 定義定数 ] ===============
	public enum PVPGIMICSTS
	{
		INIT,
		READY,
		EXEC,
		CNT
	};

	//==================== [ インスタンス ] ==================
	public static RingGimicPvP Instance
	{
		get
		{
			return _instance;
		}
	}
	/// <summary>
	/// Awake overwrites this, so the last instance to wake replaces any earlier one.
	/// </summary>
	private static RingGimicPvP _instance = null;	// インスタンス
    public bool PvPGimicInitialize
    {
	    get
        {
            return G_Initialized;
        }
    }

    //==============[ プロパティ変数 ]===============
    private bool G_Initialized;							// 初期化完了フラグ
	/// <summary>
	/// The default value is INIT, so ChkGimicReady returns false until the first FixedUpdate runs
	/// Initialize.
	/// </summary>
	private PVPGIMICSTS G_GimicSts;						// ギミックの状態

	//==================== [ 初期化 ] ==================
	private bool Initialize()
	{
		// Initialize always returns true, so it runs on the first FixedUpdate only; an EXEC set by
		// SetGimicAct before that step would be replaced with READY.
		G_GimicSts = PVPGIMICSTS.READY;							// 準備状態へ

		return true;
	}

	//===================================================
	// 自オブジェクトがマップにアタッチされた際の初期化
	//===================================================
	private void Awake()
	{
		_instance = this;									// インスタンス取得

		G_Initialized = false;
	}

	//=======================////////////////////【初期化】
	void Start()
	{


	}

	//============= [ Update:FixedUpdate ] ==============
	void FixedUpdate()
	{
		// 初期化されたか？
		if (!G_Initialized) {

			// 組込み処理(初期化完了したか)
			G_Initialized = Initialize();
			if( G_Initialized == false ){
				return;
			}
		}

		// No case acts, so FixedUpdate only initializes; the state changes only through
		// Initialize, SetGimicAct and the coroutine.
		switch (G_GimicSts) {
			case PVPGIMICSTS.INIT:		// 初期化

                break;

            case PVPGIMICSTS.READY:     // 演出の準備が完了している

                break;

            case PVPGIMICSTS.EXEC:      // 演出実行状態

                break;
        }
	}

    /// <summary>
    /// PVPに持たせたギミックの動作開始
    /// </summary>
    /// <param name="_round_turn"></param>
    public bool SetGimicAct(int _round_turn)
    {
        // ギミックの使用判定が無い場合は戻る
        if (!StageDataManager.Instance.ChkGimicActivePvP(_round_turn))
        {
            // When StageDataManager reports no gimmick for this round, the state is unchanged and
            // no coroutine starts.
            return false;
        }

        G_GimicSts = PVPGIMICSTS.EXEC;   // 演出実行開始

        // Callers can watch ChkGimicReady, which turns true again when the coroutine ends.
        StartCoroutine(PlayPvPGimicAnimation(_round_turn));

        return true;
    }

    /// <summary>
    /// ギミック用キーの生成処理
    /// </summary>
    /// <param name="_round_turn"></param>
    /// <param name="_trap_type"></param>
    /// <returns></returns>
    public int GetTurnType2Key(int _round_turn, int _trap_type)
    {
        // Packs the round above the low 8 bits: round 3 and type 5 give 3<<8 | 5 = 768 + 5 = 773.
        // The pair decodes back correctly only when the type is within 0–255.
        return (_round_turn << 8 | _trap_type);
    }

    /// <summary>
    /// ギミック用キーから生成要素を抽出
    /// </summary>
    /// <param name="_round_turn"></param>
    /// <param name="_trap_type"></param>
    public void GetKey2TurnType(int _key, ref int _round_turn, ref int _trap_type)
    {
        // Reverses GetTurnType2Key: 773 >> 8 = 3 and 773 & 0xFF = 5.
        _round_turn = (_key >> 8);
        _trap_type = (_key & (byte)0xFF);
    }

    /// <summary>
    /// 演出完了処理
    /// </summary>
    IEnumerator PlayPvPGimicAnimation(int _round_turn)
    {
        // 演出用の吹き出し出す
        PvPGimicKinkotsuMan.Instance.StartAnimation();

        // Polls once per fixed step until the cut-in clears NowFading.
        while (PvPGimicKinkotsuMan.Instance.NowFading)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //round_turnからギミック召喚したトラップ情報引き抜き
        var turndt = StageDataManager.Instance.GetColiseumDataListPvP(_round_turn);
        // Missing turn data, or an empty trap list below, ends the coroutine early but still
        // returns the state to READY.
        if (turndt == null)
        {
            G_GimicSts = PVPGIMICSTS.READY;
            yield break;
        }

        var trapdatalst = turndt.trapDataList;
        if ((trapdatalst == null) || (trapdatalst.Count <= 0))
        {
            G_GimicSts = PVPGIMICSTS.READY;
            yield break;
        }

        // Every placed trap starts from this one fixed point (380, 85) and travels to its own
        // block position.
        var GIMIC_FIRST_POS = new Vector2(GIMIC_POS_SX, GIMIC_POS_SY);

        //召喚オブジェクト作成
        List<int>   _setkeychk = new List<int>();
        _setkeychk.Clear();

        Niku.Models.Data.EnemyTrapData.Type _placeTrapType = (Niku.Models.Data.EnemyTrapData.Type)turndt.type;
        // The sound is chosen from the base type, while keys and placement use the placed type.
        Niku.Models.Data.EnemyTrapData.Type _baseTrapType = _placeTrapType.GetParam().baseTrapType;

        int _trapIndex = turndt.trapType;
        foreach (Niku.Models.Data.TrapData trapData in trapdatalst)
        {
            // Only entries whose trapType matches the turn's trapType are placed.
            if (trapData.trapType != _trapIndex)
            {
                continue;
            }

            //SEを鳴らす
            if (_baseTrapType == Niku.Models.Data.EnemyTrapData.Type.Tatumaki)
            {
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_45, 1.0f);
            }
            else if (_baseTrapType == Niku.Models.Data.EnemyTrapData.Type.Makibishi)
            {
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_46, 1.0f);
            }

            // 罠オブジェインスタンスを召喚
            int _trapkey = GetTurnType2Key(_round_turn, (int)_placeTrapType);
            Vector2 _place_pos = NikuMath.StageBlocktoPos(trapData.x, trapData.y);

            // 座標に既に他のトラップが設置されていた場合は削除する（罠の同一IDで置き換え処理をする）
            RingExObjManager.DeleteObject(_placeTrapType, _place_pos);

            // 罠インスタンスを生成して実行
            int _key_cren = RingExObjManager.SetExObjIn(_trapkey, _placeTrapType, GIMIC_FIRST_POS, _place_pos, trapData.turn);
            // Only results other than -1 are kept for the wait below.
            if (_key_cren != -1)
            {
                _setkeychk.Add(_key_cren);
            }
        }

        //最初の位置 ⇒ センターギミック位置
        bool _exec_check = true;
        // Each pass checks every kept key and repeats after one fixed step while any key still
        // reports its animation running; even an empty list costs one fixed step.
        while (_exec_check)
        {
            _exec_check = false;
            foreach (int key in _setkeychk)
            {
                if (key == -1)
                {
                    continue;
                }

                // アニメ実行チェック
                if (RingExObjManager.ChkAnimeFlag(key))
                {
                    _exec_check = true;
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        G_GimicSts = PVPGIMICSTS.READY;   // 演出実行終
    }

    ////////////////////////////////////
    // ギミック演出の準備ができているか
    ////////////////////////////////////
    public bool ChkGimicReady()
    {
        if (G_GimicSts == PVPGIMICSTS.READY)
        {
            return true;
        }

        return false;
    }

    /////////////////////////////////
    // ギミックキーからデータ引き抜き
    /////////////////////////////////
    public shielded_int GetGimicValue(int _keyid)
    {
        int _get_round = 0;
        int _get_type = 0;

        GetKey2TurnType(_keyid, ref _get_round, ref _get_type);

        // The value is looked up by the round decoded from the key.
        return StageDataManager.Instance.GetTrapValue(_get_round);
    }

    private enum FACE_CUTIN_MODE
    {
        NONE,
        CUTIN_BACK_FADEIN,   // 顔カットイン：背景フェードイン
        CUTIN_FACE_FADEIN,   // 顔カットイン：顔画像フェードイン
        CUTIN_STOP,          // 顔カットイン：カットインストップ
        CUTIN_FADEOUT,       // 顔カットイン：フェードアウト
        CUTIN_FINISH,        // 顔カットイン：終了
    }
    /// <summary>
    /// This is the start point shared by every trap placed in PlayPvPGimicAnimation.
    /// </summary>
    private const float GIMIC_POS_SX = 380.0f;
    private const float GIMIC_POS_SY = 85.0f;
}
