/*
 * Assembles the PvP battle stage and answers the battle's per-character queries. SetPvPPlayerHp
 * totals hero HP per team from GetPvPDeckHerosListData, and SetPvPHitPoint copies those totals
 * into RingStatus from one side's point of view. The Get…PvP coroutines fill shared caches such as
 * IconTextureList, sdChrAtlasList, RopeAtlasList and HeroFullTexture, plus single fields such as
 * PvPRingAtlas and BattleBgAtlasAtlas, from assetBundleManager callbacks. Slot index 0–3 of the
 * deck list is team A and 4 onward is team B. Ring helpers read GetColiseumStageData.canvasData
 * and fall back to neutral values, while most ability helpers read RingStatus.Instance.ChrList by
 * character id, so that list must already hold the character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using Valtetec.Models.Data;
using RoundEnemyData = Valtetec.Models.Data.RoundEnemyData;

/// <summary>
/// ゲームステージの組み立てを行う
/// </summary>
public partial class StageDataManager : MonoBehaviour
{
    private const int _ob_after_slot_num = 19;

    /// <summary>
    /// Team totals written by SetPvPPlayerHp after scaling by ColiseumValueData.totalHPRate;
    /// SetPvPHitPoint reads them, so they must be set before it runs.
    /// </summary>
    public shielded_int TeamATotalPlayerHp;
    public shielded_int TeamBTotalPlayerHp;
    public List<PlayerHeroData> GetPvPDeckHerosListData;
    public ColiseumStageData GetColiseumStageData;
    public int NomalBgm;
    public int KkdBgm;

    /// <summary>
    /// Used as a set of drop turns, with each turn stored as both key and value; AddHdDropTurnList
    /// rebuilds it from scratch on every call.
    /// </summary>
    private Dictionary<int, int> HdDropTurnList = new Dictionary<int, int>();

    #region PvP only
    public UIAtlas PvPRingAtlas;
    public int[] LotRingItemTypeTblPvP;
    public int[] LotHearItemTblPvP;
    public int[] LotRingItemTblPvP;
    public int[] LotKizunaRingItemTypeTblPvP;
    public int[] LotKizunaHearItemTblPvP;
    public int[] LotKizunaRingItemTblPvP;
    public AttackAction G_EnemyAttackAction;
    #endregion

    public int[] LotRingItemTypeTbl;
    public int[] LotHearItemTbl;
    public int[] LotRingItemTbl;
    public int[] LotSkillCountItemTbl;

    private readonly List<int> _kinnikuManIds = new List<int>
    {
        1013,
        1014,
        1015,
        1025,
        1026,
        1035,
        1036,
    };

    /// <summary>
    /// 存在すれば、長押しスタートガチャを覚醒済みとする
    /// </summary>
    public bool turorial_awake_flag = false;

    /// <summary>
    /// チュートリアルでポーズを停止して会話パートにする
    /// </summary>
    private bool turorialPauseFlag = false;

    // 爆弾男スキルエフェクト敵撃破自分死亡エフェクト爆発範囲
    private static readonly Dictionary<int, float> SuicideBombArea = new Dictionary<int, float>
    {
        {1, 100f}, {2, 150f}, {3, 200f}, {4, 2000f}
    };

    #region Private instance

    // シングルトン
    private static StageDataManager _instance;

    /// <summary>
    /// Read-through to the SectionDataManager singleton, so it reflects whatever section data is
    /// current at the moment of access rather than a copy taken here.
    /// </summary>
    private PVPSectionData pvpSectionData
    {
        get { return SectionDataManager.instance.pvpSectionData; }
    }
    #endregion

    private bool G_Initialized;
    public StageData GetStageData;
    public shielded_int TotalPlayerHp;
    public List<PlayerHeroData> GetBattleDeckHerosListData;
    public int HeroDataListCnt;
    public List<RoundData> GetRoundListData;
    public int NowRoundInt;
    public int TotalRoundInt;
    public Dictionary<int, RoundData> RoundDataList;
    public Dictionary<int, PlayerHeroData> PlayerHeroDataHeroIdIndexList;
    public Dictionary<int, List<RoundEnemyData>> RoundEnemyDataList;
    public List<DropKizunaData> RoundKizunaBoxDataList;
    public Dictionary<int, float> EnmChrSizeList;
    public BattleAnalyticData battleAnalyticData;
    public PvpBattleAnalyticData pvpBattleAnalyticData;
    private int kizunaDropPlayerHeroIdsCnt;
    public shielded_int TotalEnemyHp;
    public Dictionary<int, UIAtlas> RingAtlasList;
    public Dictionary<int, Texture> IconTextureList;
    public Dictionary<int, UIAtlas> sdChrAtlasList;
    public Dictionary<RopePatternData.RopePosition, UIAtlas> RopeAtlasList;
    public TextureDictionary NowSpecialHeroHoldTextureDict;
    public TextureDictionary NowTagSpecialHeroHoldTextureDict;
    public Dictionary<int, Texture> HeroFullTexture;
    public UIAtlas BattleBgAtlasAtlas;
    public GameObject SpecialEffectObj;
    public GameObject TagSpecialEffectObj;
    public GameObject SpecialOnomatopoeiaObj;
    public GameObject TagSpecialOnomatopoeiaObj;
    public Dictionary<int, GameObject> ComboAtackObjList;
    public Dictionary<int, GameObject> EnemyComboAtackObjList;
    public bool AssetBundleCompleteFlag;

    #region Helper Methods
    /// <summary>
    /// Maps a deck slot to its team: slots 0 to 3 give TEAM_A and any higher slot gives TEAM_B; for
    /// example slot 3 is A and slot 4 is B. Negative slots also fall to TEAM_A.
    /// </summary>
    private NIKU_ENUMS.BTL_TEAM _GetBattleTeamOf(int _slot)
    {
        if (3 < _slot)
        {
            return NIKU_ENUMS.BTL_TEAM.TEAM_B;
        }
        else
        {
            return NIKU_ENUMS.BTL_TEAM.TEAM_A;
        }
    }
    #endregion

    /// <summary>
    /// ヒトデドロップリストの作成
    /// </summary>
    private void AddHdDropTurnList()
    {
        // Replacing the dictionary instead of appending keeps turns from an earlier stage from
        // leaking into this one.
        HdDropTurnList = new Dictionary<int, int>();

        // Only positive turns are kept, and the ContainsKey check makes equal turns collapse:
        // hdDropTurn1 = 10 and hdDropTurn2 = 10 yield a single entry 10, while 10 and 0 yield only
        // 10.
        if (ColiseumValueData.hdDropTurn1 > 0 && HdDropTurnList.ContainsKey(ColiseumValueData.hdDropTurn1) == false)
        {
            HdDropTurnList.Add(ColiseumValueData.hdDropTurn1, ColiseumValueData.hdDropTurn1);
        }

        if (ColiseumValueData.hdDropTurn2 > 0 && HdDropTurnList.ContainsKey(ColiseumValueData.hdDropTurn2) == false)
        {
            HdDropTurnList.Add(ColiseumValueData.hdDropTurn2, ColiseumValueData.hdDropTurn2);
        }

        // ひとつも作られていない場合はデフォルト26ターンを作る
        if (HdDropTurnList.Count <= 0)
        {
            HdDropTurnList.Add(26, 26);
        }
    }

    /// <summary>
    /// PvPプレイヤーのHPをセットする
    /// </summary>
    public void SetPvPPlayerHp()
    {
        // Team membership comes from list position alone, so the deck list must be ordered with
        // team A's heroes first; a list of eight puts entries 0–3 in A and 4–7 in B.
        var herosCnt = GetPvPDeckHerosListData.Count;
        var tempTeamAHp = 0;
        var tempTeamBHp = 0;

        // With fewer than four entries every hero lands in team A and team B's sum stays 0, which
        // SetPvPHitPoint later replaces with its fallback constant.
        for (var cnt = 0; cnt < herosCnt; cnt++)
        {
            if (_GetBattleTeamOf(cnt) == NIKU_ENUMS.BTL_TEAM.TEAM_A)
            {
                tempTeamAHp += GetPvPDeckHerosListData[cnt].hp;
            }
            else
            {
                tempTeamBHp += GetPvPDeckHerosListData[cnt].hp;
            }
        }
        // Raw sums are kept as plain ints while looping and only converted into shielded_int once,
        // after NikuMath.MulIntFloat applies the coliseum HP rate to each team's sum.
        TeamATotalPlayerHp = NikuMath.MulIntFloat(tempTeamAHp, ColiseumValueData.totalHPRate);
        TeamBTotalPlayerHp = NikuMath.MulIntFloat(tempTeamBHp, ColiseumValueData.totalHPRate);
    }

    /// <summary>
    /// PvPリングマットデータ取得
    /// </summary>
    public IEnumerator GetRingMatAtlasPvP()
    {
        // Loads are collected here so they can be started first and awaited afterwards in the loop
        // at the end.
        var crList = new List<Coroutine>();

        var tmpCPD = GetColiseumStageData;

        // バトル画面：リングマット背景の取得
        crList.Add(StartCoroutine(assetBundleManager.GetBattleCanvasAtlasCo(tmpCPD.canvasData.imageNumber,
            (Atlas) =>
            {
                Debug.LogWarning("PvPマットID:" + tmpCPD.canvasData.canvasType + "アトラス：" + Atlas);

                // A null atlas leaves PvPRingAtlas at its previous value instead of clearing it.
                if (Atlas != null)
                {
                    PvPRingAtlas = Atlas;
                }
            })));

        // PvPのマットパターンデータを入れる
        var tmpCPL = tmpCPD.canvasData.canvasPatternDataList;

        // Yielding each stored Coroutine makes this coroutine finish only after every load it
        // started has finished.
        foreach (var cr in crList)
        {
            yield return cr;
        }
    }

    /// <summary>
    /// 超人アイコンの読み込み
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetHeroIconTexturePvP()
    {
        var heroId = 0;

        var tmpPHDL = GetPvPDeckHerosListData;

        // Loads run one after another: each StartCoroutine is yielded before the next hero is
        // looked at.
        foreach (var list in tmpPHDL)
        {
            heroId = list.heroId;
            var type = list.attackTypeEnum;

            Debug.LogWarning("PvP 超人ID:" + heroId);

            // Heroes with id 0 or below are skipped, and ids already in IconTextureList are not
            // loaded again, which also covers a hero appearing twice in the deck once its first
            // load has added it.
            if (heroId > 0 && IconTextureList.ContainsKey(heroId) == false)
            {
                yield return StartCoroutine(assetBundleManager.GetHeroIconTextureCo(heroId,
                (Texture texture) =>
                {
                    if (texture != null)
                    {
                        // A null texture adds nothing, so a failed load leaves the id absent and a
                        // later call will try it again.
                        IconTextureList.Add(heroId, texture);
                    }
                }));
            }
        }
    }

    /// <summary>
    /// 超人頭部分のアトラスの読み込み
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetHerosdChrAtlasPvP()
    {
        var heroId = 0;

        var tmpPHDL = GetPvPDeckHerosListData;

        foreach (var list in tmpPHDL)
        {
            heroId = list.heroId;

            Debug.LogWarning("PvP 超人ID:" + heroId);

            // Same rule as the icon loader: id must be positive and not yet cached in
            // sdChrAtlasList, and a null atlas is simply not stored.
            if (heroId > 0 && sdChrAtlasList.ContainsKey(heroId) == false)
            {
                yield return StartCoroutine(assetBundleManager.GetSdCharacterAtlasCo(heroId,
                (UIAtlas sdChrAtlas) =>
                {
                    if (sdChrAtlas != null)
                    {
                        sdChrAtlasList.Add(heroId, sdChrAtlas);
                    }
                }));
            }
        }
    }

    /// <summary>
    /// リング配線 - Atlasの読み込み
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetRingRopeAtlasPvP()
    {
        // ４つのコーナーが存在、そして、中立配線も入ってるから、繰り返す回数は＋１にする
        for (var cnt = 0; cnt <= (int)RopePatternData.RopePosition.Right; cnt++)
        {
            // The loop counter is cast straight to RopePatternData.RopePosition, so it relies on
            // the enum's values running contiguously from 0 up to Right.
            var ropePosition = (RopePatternData.RopePosition)cnt;
            // Each position loads the rope of the stage's first turn. Dictionary.Add throws on a
            // duplicate key, so this runs once per battle.
            yield return StartCoroutine(assetBundleManager.GetBattleRopeAtlasCo(GetColiseumStageData.GetRopeData(1, ropePosition), (atlas) =>
            {
                // A null atlas leaves that position missing from RopeAtlasList, so readers must
                // handle an absent key.
                if (atlas != null)
                {
                    RopeAtlasList.Add(ropePosition, atlas);
                }
            }));
        }
    }

    /// <summary>
    /// ドーナツマットに超人の画像を追加
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetHeroFullTexturePvP()
    {
        var heroId = 0;

        var tmpPHDL = GetPvPDeckHerosListData;

        foreach (var list in tmpPHDL)
        {
            heroId = list.heroId;

            Debug.LogWarning("PvP 超人ID:" + heroId);

            // Same skip rules as the other per-hero loaders: positive id, not already in
            // HeroFullTexture, and null results are dropped.
            if (heroId > 0 && HeroFullTexture.ContainsKey(heroId) == false)
            {
                yield return StartCoroutine(assetBundleManager.GetHeroFullTextureCo(heroId,
                (Texture texture) =>
                {
                    if (texture != null)
                    {
                        HeroFullTexture.Add(heroId, texture);
                    }
                }));
            }
        }
    }

    /// <summary>
    /// 奥義アセットの持ち帰り
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetSpecialHoldAtlasPvP(int _chrid)
    {
        // Both ids come from the character's live status in RingStatus, not from the deck list, so
        // _chrid is a RingStatus character index.
        var tmpSkillId = GetSkillIdPvP(_chrid, false);
        var tmpTagSkillId = GetSkillIdPvP(_chrid, true);
        var crList = new List<Coroutine>();

        // An id of 0 or below skips the load and leaves NowSpecialHeroHoldTextureDict holding
        // whatever the previous character loaded.
        if (tmpSkillId > 0)
        {
            crList.Add(StartCoroutine(assetBundleManager
                .GetBattleSpecialHoldTextureDictionaryCo(tmpSkillId, (textureDict) =>
                {
                    NowSpecialHeroHoldTextureDict = textureDict;
                })));
        }

        if (tmpTagSkillId > 0)
        {
            crList.Add(StartCoroutine(assetBundleManager
                .GetBattleTagHoldTextureDictionaryCo(tmpTagSkillId, (textureDict) =>
                {
                    NowTagSpecialHeroHoldTextureDict = textureDict;
                })));
        }

        // The normal and tag loads run at the same time and are only awaited here, so either
        // dictionary may be assigned first.
        foreach (var cr in crList)
        {
            yield return cr;
        }
    }
    /// <summary>
    /// スキルIDを返す
    /// </summary>
    /// <param name="_chrid"></param>
    /// <param name="_SkillTagFlag"></param>
    /// <returns></returns>
    private int GetSkillIdPvP(int _chrid, bool _SkillTagFlag)
    {
        // Reads from the same RingStatus character list used by the ability helpers; _SkillTagFlag
        // false picks specialData, true picks tagSpecialData.
        var tmpchr = RingStatus.Instance.ChrList[_chrid];
        var tmpId = 0;
        if (_SkillTagFlag == false)
        {
            tmpId = tmpchr.specialData.id;
        }
        else
        {
            tmpId = tmpchr.tagSpecialData.id;
        }
        return tmpId;
    }
    /// <summary>
    /// スキルの演出関係のファイルを持ってくる
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    public IEnumerator GetSkillEffectPrefabPvP(int _chrid)
    {
        // Ids come from the RingStatus character entry, as in GetSkillIdPvP.
        var tmpchr = RingStatus.Instance.ChrList[_chrid];
        var tmpId = tmpchr.specialData.id;
        var tmpTagId = tmpchr.tagSpecialData.id;

        // The four asset requests are plain calls with callbacks rather than awaited coroutines;
        // each only assigns its field when invoked, and a skipped id leaves the older object in
        // place.
        if (tmpId > 0)
        {
            assetBundleManager.GetSpecialEffectPrefab(tmpId, (GameObject) =>
            {
                SpecialEffectObj = GameObject;
            });
            assetBundleManager.GetOnomatopeiaPrefabBySpecialId(tmpId, (GameObject) =>
            {
                SpecialOnomatopoeiaObj = GameObject;
            });
        }

        if (tmpTagId > 0)
        {
            assetBundleManager.GetTagSpecialEffectPrefab(tmpTagId, (GameObject) =>
            {
                TagSpecialEffectObj = GameObject;
            });
            assetBundleManager.GetOnomatopeiaPrefabByTagSpecialId(tmpTagId, (GameObject) =>
            {
                TagSpecialOnomatopoeiaObj = GameObject;
            });
        }

        // The coroutine yields a single fixed update after issuing the requests.
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// バトル背景取得PvP
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetBattleBgAtlasPvP()
    {
        var tmpCSD = GetColiseumStageData;

        // A backgroundId of 0 or below skips loading, so BattleBgAtlasAtlas keeps its earlier
        // value; when loading runs, the callback assigns even a null atlas.
        if (tmpCSD.backgroundId > 0)
        {
            yield return
                StartCoroutine(assetBundleManager.GetBattleBgAtlasCo(tmpCSD.backgroundId, (Atlas) =>
                {
                    BattleBgAtlasAtlas = Atlas;
                }));
        }
    }

    /// <summary>
    /// コンボアタックの取得
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetComboAssetPrefabPvP()
    {
        // Combo objects are stored by deck slot index, not by hero or combo id, so
        // ComboAtackObjList[slot] lines up with GetPvPDeckHerosListData[slot].
        var tmpPHD = GetPvPDeckHerosListData;

        var heroCnt = tmpPHD.Count;
        var comboId = 0;

        for (var cnt = 0; cnt < heroCnt; cnt++)
        {
            if (cnt >= 0 && heroCnt > cnt)
            {
                var tmpH = tmpPHD[cnt];
                // A null combo entry skips straight to the next slot without the fixed-update wait
                // below.
                if (tmpH.comboData.isNull)
                {
                    continue;
                }
                comboId = tmpH.comboData.id;

                if (comboId > 0)
                {
                    yield return StartCoroutine(assetBundleManager.GetComboAssetPrefabCo(comboId, (GameObject) =>
                    {
                        // The indexer assignment overwrites any object already stored for that
                        // slot instead of throwing as Add would.
                        ComboAtackObjList[cnt] = GameObject;
                    }));
                }
                // A slot with combo data waits one fixed update even when its comboId is 0 or
                // below and no load happened.
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }
    }
    /// <summary>
    /// PvPプレイヤーのHPをリングステータスにセットする
    /// </summary>
    public void SetPvPHitPoint(NIKU_ENUMS.BTL_TEAM _team)
    {
        // _team is the side being viewed: its total fills the PC fields and the opposing total
        // fills the EN fields, so TEAM_B swaps the two compared with TEAM_A.
        if (_team == NIKU_ENUMS.BTL_TEAM.TEAM_A)
        {
            // A total of 0 or below is replaced with the constant, so both current and maximum
            // life start from the same positive number.
            RingStatus.Instance.G_LifePCNOW = TeamATotalPlayerHp > 0 ? (int)TeamATotalPlayerHp : 292929;
            RingStatus.Instance.G_LifePCMAX = TeamATotalPlayerHp > 0 ? (int)TeamATotalPlayerHp : 292929;
            RingStatus.Instance.G_LifeENNOW = TeamBTotalPlayerHp > 0 ? (int)TeamBTotalPlayerHp : 292929;
            RingStatus.Instance.G_LifeENMAX = TeamBTotalPlayerHp > 0 ? (int)TeamBTotalPlayerHp : 292929;
        }
        else
        {
            RingStatus.Instance.G_LifePCNOW = TeamBTotalPlayerHp > 0 ? (int)TeamBTotalPlayerHp : 292929;
            RingStatus.Instance.G_LifePCMAX = TeamBTotalPlayerHp > 0 ? (int)TeamBTotalPlayerHp : 292929;
            RingStatus.Instance.G_LifeENNOW = TeamATotalPlayerHp > 0 ? (int)TeamATotalPlayerHp : 292929;
            RingStatus.Instance.G_LifeENMAX = TeamATotalPlayerHp > 0 ? (int)TeamATotalPlayerHp : 292929;
        }
    }

    /// <summary>
    /// プレイヤー位置の定義をPvP用に上書き
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    public Vector2 GetPlayerStartPos2PvP(int _slotno)
    {
        var tmpV2 = Vector2.zero;

        int tempBlockX;
        int tempBlockY;
        // Team A reads PlayerStartBlockTbl by the slot itself; each row gives a lower bound in
        // column 0 and upper bound in column 1 for X, and columns 2 and 3 for Y, with the upper
        // value passed plus one.
        if (_GetBattleTeamOf(_slotno) == NIKU_ENUMS.BTL_TEAM.TEAM_A)
        {
            tempBlockX = (int)NikuMath.GetRandLogic(NIKU_DATA.PlayerStartBlockTbl[_slotno][1] + 1,
                NIKU_DATA.PlayerStartBlockTbl[_slotno][0], true);
            tempBlockY = (int)NikuMath.GetRandLogic(NIKU_DATA.PlayerStartBlockTbl[_slotno][3] + 1,
                NIKU_DATA.PlayerStartBlockTbl[_slotno][2], true);
        }
        else
        {
            // Team B slots start at 4, so subtracting 4 maps them onto rows 0 upward of the PvP
            // team B table; for example slot 6 reads row 2.
            var slotNumber = _slotno - 4;
            tempBlockX = (int)NikuMath.GetRandLogic(NIKU_DATA.PlayerStartBlockPvPTeamBTbl[slotNumber][1] + 1,
                NIKU_DATA.PlayerStartBlockPvPTeamBTbl[slotNumber][0], true);
            tempBlockY = (int)NikuMath.GetRandLogic(NIKU_DATA.PlayerStartBlockPvPTeamBTbl[slotNumber][3] + 1,
                NIKU_DATA.PlayerStartBlockPvPTeamBTbl[slotNumber][2], true);
        }

        // The random block coordinates are converted to a stage position only once, after both
        // axes are chosen.
        tmpV2 = NikuMath.StageBlocktoPos(tempBlockX, tempBlockY);

        return tmpV2;
    }

    #region Ability Methods


    /// <summary>
    /// 基本情報群 speed取得
    /// </summary>
    /// <returns></returns>
    private shielded_float getSpeedPvP(int _chrid)
    {
        // Falls back to 1.0 when _chrid is outside the deck list.
        var tmpSpeed = 1.0f;
        var tmpPHD = GetPvPDeckHerosListData;
        if (_chrid >= 0 && tmpPHD.Count > _chrid)
        {
            tmpSpeed = tmpPHD[_chrid].speedFloat;
        }
        return tmpSpeed;
    }

    /// <summary>
    /// 基本情報群 weight取得
    /// </summary>
    /// <returns></returns>
    private shielded_float getWeightPvP(int _chrid)
    {
        // Default 1.0 is used when _chrid is outside the deck list, and the result is then clamped
        // to the range 0.2 to 3.0.
        var tmpWait = 1.0f;
        var tmpPHD = GetPvPDeckHerosListData;
        if (_chrid >= 0 && tmpPHD.Count > _chrid)
        {
            tmpWait = tmpPHD[_chrid].knockbackWeightFloat;
        }

        // Clamp example: 5.0 becomes 3.0, 0.1 becomes 0.2, and 1.4 passes unchanged.
        if (tmpWait > 3.0f)
        {
            tmpWait = 3.0f;
        }
        else if (tmpWait < 0.2f)
        {
            tmpWait = 0.2f;
        }
        return tmpWait;
    }

    /// <summary>
    /// 属性補正係数取得
    /// </summary>
    /// <param name="_atkChrId"></param>
    /// <param name="_rcvChrId"></param>
    /// <returns></returns>
    private shielded_float GetAttributeRatePvP(int _atkChrId, int _rcvChrId)
    {
        // Both characters' battle data feed GetAttributeDamageRatePvP, which gives the base rate
        // before the attacker's buff is applied.
        var tmpIBCDAtk = GetBattleCharacterDataPvP(_atkChrId);
        var tmpIBCDRcv = GetBattleCharacterDataPvP(_rcvChrId);
        var tmpAttributeRate = GetAttributeDamageRatePvP(tmpIBCDAtk, tmpIBCDRcv);

        var tmpStat = RingStatus.Instance.ChrList[_atkChrId];

        // Only an advantage rate above 1.0 is scaled by the attacker's buff_attrcoef_coef; for
        // example 1.5 with a coefficient of 1.2 gives 1.8, while a rate of 1.0 or less is left
        // alone.
        if (tmpAttributeRate > 1.0f)
        {
            tmpAttributeRate *= tmpStat.buff_attrcoef_coef;
        }

        // This check runs after the buff step, so any non-positive result, whether from the base
        // rate or from a zero coefficient, turns into the neutral 1.0.
        if (tmpAttributeRate <= 0.0f)
        {
            tmpAttributeRate = 1.0f;
        }
        return tmpAttributeRate;
    }

    /// <summary>
    /// 該当キャラの防御力を返す
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private shielded_int GetChrDefencePvP(int _chrid)
    {
        var tmpDef = 0;

        return tmpDef;
    }

    /// <summary>
    /// 攻撃防御属性をセット
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private AttackType GetAttackTypePvP(int _chrid)
    {
        // Returns AttackType.None when _chrid is outside the deck list.
        var tmpAtkType = AttackType.None;
        var tmpPHD = GetPvPDeckHerosListData;
        if (_chrid >= 0 && tmpPHD.Count > _chrid)
        {
            tmpAtkType = tmpPHD[_chrid].attackTypeEnum;
        }
        return tmpAtkType;
    }

    #region リング

    /// <summary>
    /// 配線関連取得 - ダメメージ
    /// </summary>
    /// <returns></returns>
    private double GetRingDmagePvP()
    {
        // 1.0 is the neutral multiplier returned when there is no stage data or the canvas has a
        // different gimmick.
        double tmpVal = 1.0;

        var tmpCSD = GetColiseumStageData;

        if (tmpCSD != null)
        {
            var tmpCanvas = tmpCSD.canvasData;

            // Only a canvas whose gimmickType equals 1 supplies gimmickValueRate; any other value
            // keeps 1.0.
            if (tmpCanvas.gimmickType == 1)
            {
                tmpVal = tmpCanvas.gimmickValueRate;
            }
        }

        return tmpVal;
    }

    /// <summary>
    /// 配線関連取得 - 摩擦率
    /// </summary>
    /// <returns></returns>
    private double GetRingFrictPvP()
    {
        // Falls back to 1.0 both when stage data is missing and when the canvas friction is 0 or
        // negative.
        var tmpVal = 1.0;

        var tmpCSD = GetColiseumStageData;

        if (tmpCSD != null)
        {
            var tmpCanvas = tmpCSD.canvasData;

            tmpVal = (double)tmpCanvas.frictionFloat;
        }

        // Example: a friction of 0 gives 1.0, while 0.8 is returned as is.
        if (tmpVal <= 0)
        {
            tmpVal = 1.0;
        }

        return tmpVal;
    }

    /// <summary>
    /// 配線関連取得 - バウンドによる減速具合
    /// </summary>
    /// <returns></returns>
    private double GetRingBoundPvP()
    {
        // Unlike friction, a bound value of 0 or below is passed through unchanged, and only
        // missing stage data gives 1.0.
        var tmpVal = 1.0;

        var tmpCSD = GetColiseumStageData;

        if (tmpCSD != null)
        {
            var tmpCanvas = tmpCSD.canvasData;

            tmpVal = (double)tmpCanvas.knockbackFrictionFloat;
        }

        return tmpVal;
    }

    /// <summary>
    /// Only canvasData is null-checked here; GetColiseumStageData itself must already be set, and a
    /// missing canvas gives CanvasData.Type.None.
    /// </summary>
    public CanvasData.Type GetRingTypePvP()
    {
        var type = CanvasData.Type.None;

        var canvasData = GetColiseumStageData.canvasData;
        if (canvasData != null)
        {
            type = canvasData.canvasType;
        }

        return type;
    }

    /// <summary>
    /// 使用マットの取得PvP
    /// </summary>
    /// <returns></returns>
    private CanvasData GetCanvasDataPvP()
    {
        // Returns the canvas object itself without any null check on the stage data.
        return GetColiseumStageData.canvasData;
    }

    /// <summary>
    /// 火山の威力
    /// </summary>
    /// <returns></returns>
    private shielded_int GetRingVolcanoGimmickValuePvP()
    {
        // Returns 0 when the canvas is missing or its gimmick is not Eruption.
        var gimmickValue = 0;

        var tmpCD = GetColiseumStageData.canvasData;

        if (tmpCD != null)
        {
            if (tmpCD.gimmickTypeEnum == CanvasData.GimmickType.Eruption)
            {
                gimmickValue = tmpCD.gimmickValue;
            }
        }

        return gimmickValue;
    }

    /// <summary>
    /// PvP火山発生数取得
    /// </summary>
    /// <param name="_timing">タイミング（-1：開始時、0以上：ターン毎）</param>
    /// <returns>発生数</returns>
    private int GetRingVolcanoNumPvP(int _timing)
    {
        // Timing -1 asks for positions at battle start and 0 or above for a given turn, as
        // GetRingVolcanoPositionListByTiming is keyed by it.
        var canvas = GetColiseumStageData.canvasData;
        var validElementCount = canvas.GetVolcanoPositionListByTiming(_timing).Count;
        // At least one volcano is always reported: no positions for the timing gives 1, while
        // three positions gives 3.
        return 0 == validElementCount ? 1 : validElementCount;
    }

    /// <summary>
    /// 火山によるダメージの属性
    /// </summary>
    /// <returns></returns>
    private CanvasData.Type GetRingVolcanoTypePvP(int _index)
    {
        // The initial Volcano value is overwritten by the canvas type below, so the result is
        // whatever type the current canvas has.
        var type = CanvasData.Type.Volcano;
        // 個別の属性が必要になった場合ここの修正
        var tmpCD = GetColiseumStageData.canvasData;

        type = tmpCD.canvasType;

        return type;
    }

    /// <summary>
    /// 火山が出現した位置を取得
    /// </summary>
    /// <param name="_index">煙表示数に表示位置決定数を計算する</param>
    /// <param name="_timing">-1始まりJump, 0以降ターン</param>
    /// <returns></returns>
    private CanvasPatternData.Position GetRingVolcanoPosPvP(int _index, int _timing)
    {
        // UpperLeft is returned when the position list for the timing is null or shorter than
        // _index + 1.
        var pos = CanvasPatternData.Position.UpperLeft;
        var tmpCD = GetColiseumStageData.canvasData;

        // A Volcano canvas ignores _index and _timing and picks a position at random from
        // GetRandLogic(4, 1, true), cast to the Position enum.
        if (tmpCD.canvasType == CanvasData.Type.Volcano)
        {
            var r = (int)NikuMath.GetRandLogic(4, 1, true);
            pos = (CanvasPatternData.Position)r;
        }
        else
        {
            // 火山カードの場合
            var posList = tmpCD.GetVolcanoPositionListByTiming(_timing);
            // For other canvases, _index selects from the positions listed for the timing; with
            // two positions, index 1 is valid and index 2 falls back to UpperLeft.
            if (posList != null && posList.Count > _index)
            {
                pos = posList[_index];
            }
        }

        return pos;
    }

    /// <summary>
    /// ペナルティエックスの威力
    /// </summary>
    /// <returns></returns>
    private shielded_int GetRingPniXGimmickValuePvP()
    {
        var gimmickValue = 0;
        var tmpCD = GetColiseumStageData.canvasData;
        // The check compares canvasType with PanishmentX, unlike the eruption helper which
        // compares gimmickTypeEnum.
        var isPniX = tmpCD.canvasType == CanvasData.Type.PanishmentX;

        if (isPniX)
        {
            gimmickValue = tmpCD.gimmickValue;
        }

        return gimmickValue;
    }

    #endregion

    #region Rope

    /// <summary>
    /// ロープギミックに対し、該当するアビリティを保有しているかチェック
    /// </summary>
    /// <param name="_chrid">キャラID</param>
    /// <param name="_retsts">ロープ方向</param>
    /// <returns></returns>
    private bool CheckRopeGuardPvP(int _chrid, NIKU_ENUMS.NIKUDIR _retsts)
    {
        // When no rope gimmick applies in that direction the method returns false before touching
        // the character list.
        var ropeType = RingCashManager.ChkGimicRope(_retsts);
        if (RopeData.Type.None == ropeType)
            return false;

        var isIgnored = false;
        var chrStatus = RingStatus.Instance.ChrList[_chrid];
        isIgnored = chrStatus.IsNRopeGuard(ropeType);

        return isIgnored;
    }

    /// <summary>
    /// ペナルティエックスギミックに対し、該当するアビリティを保有しているかチェック
    /// </summary>
    /// <param name="_chrid">キャラID</param>
    /// <returns></returns>
    private bool CheckPniXGuardPvP(int _chrid)
    {
        // Only the first matching NRopeGuard ability with valueA 4 matters; its valueB is not
        // read.
        var isIgnored = false;
        var chrStatus = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in chrStatus.abilityDataList)
        {
            if (ability.isNull) continue;
            if (ability.abilityType != AbilityData.Type.NRopeGuard) continue;
            if (4 != ability.valueA) continue; // PenaltyXでなければ

            isIgnored = true;
            break; // valueBの値でギミック効果を軽減する処理はできてないため太綱を保有しているだけでfor文を抜けます
        }

        return isIgnored;
    }

    /// <summary>
    /// ロープギミックの回復系チェック
    /// </summary>
    /// <param name="_chrid">キャラID</param>
    /// <param name="_retsts">ロープ方向</param>
    /// <param name="_recoverVal"></param>
    /// <returns>true：回復系</returns>
    private bool CheckRopeRecoverPvP(int _chrid, NIKU_ENUMS.NIKUDIR _retsts, ref int _recoverVal)
    {
        // When there is no rope gimmick the method returns before _recoverVal is reset, so the
        // caller's value is left untouched in that case.
        var ropeType = RingCashManager.ChkGimicRope(_retsts);
        if (RopeData.Type.None == ropeType)
            return false;

        var check = false;
        _recoverVal = 0;

        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            if (ability.abilityType != AbilityData.Type.NRopeRecover) continue; // 配線回復じゃなければ

            // Matching is by the rope's gimmick category: the ability's valueA is read as a
            // RopeData.Type and both sides are reduced with GetRopeGimickType before comparing.
            if (ropeType.GetRopeGimickType() != ((RopeData.Type)ability.valueA).GetRopeGimickType()) continue; // 配線判定が違えば

            check = true;
            // The first matching ability wins; its valueB becomes the recovery amount and later
            // abilities are not checked.
            _recoverVal = ability.valueB;
            break;
        }

        return check;
    }

    /// <summary>
    /// ロープギミック受けるときのバフ
    /// </summary>
    /// <param name="_chrid">キャラID</param>
    /// <param name="_retsts">ロープ方向</param>
    /// <param name="_boostVal"></param>
    /// <returns>true：バフ</returns>
    private bool CheckRopeBoostPvP(int _chrid, NIKU_ENUMS.NIKUDIR _retsts, ref int _boostVal)
    {
        var ropeType = RingCashManager.ChkGimicRope(_retsts);
        if (RopeData.Type.None == ropeType)
            return false;

        var check = false;
        // As with recovery, _boostVal is only reset once a rope gimmick is known to exist.
        _boostVal = 0;

        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            // IsRopeBoost decides both the ability kind and the gimmick category, and the first
            // ability that passes supplies valueB.
            if (!ability.IsRopeBoost(ropeType.GetRopeGimickType())) continue; // 配線判定が違うか、配線ダメージ受けバフじゃなかったら
            check = true;
            _boostVal = ability.valueB;
            break;
        }

        return check;
    }

    #endregion

    #region Volcano

    /// <summary>
    /// 火山に対して無効化アビリティを保有しているか
    /// </summary>
    /// <param name="_chrid">キャラID</param>
    /// <returns></returns>
    private bool CheckVolcanoGuardPvP(int _chrid)
    {
        // True as soon as any non-null VolcanoGuard ability is found; no value on the ability is
        // read.
        var isIgnored = false;

        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            if (ability.isNull) continue;
            if (ability.abilityType != AbilityData.Type.VolcanoGuard) continue;
            isIgnored = true;
            break;
        }

        return isIgnored;
    }

    /// <summary>
    /// 火山回復のアビリティ
    /// </summary>
    /// <returns></returns>
    private int CheckVolcanoRecoverPvP(int _chrid)
    {
        // Returns the valueB of the first non-null VolcanoRecover ability, or 0 when there is
        // none.
        var recoverValue = 0;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];

        foreach (var ability in tmpStat.abilityDataList)
        {
            if (ability.isNull) continue;
            if (ability.abilityType != AbilityData.Type.VolcanoRecover) continue;
            recoverValue = ability.valueB;
            break;
        }

        return recoverValue;
    }

    #endregion

    /// <summary>
    /// アンチギミック系はここからReturnで取ってこれるようにしていく
    /// </summary>
    /// <param name="_chrid"></param>
    /// <param name="enemyTrapType"></param>
    /// <returns></returns>
    private bool CheckAntiGimmickPvP(int _chrid, EnemyTrapData.Type enemyTrapType, ref bool canRemove)
    {
        // Delegates to the character status; canRemove is passed through by reference for
        // HasAntiGimmick to set.
        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        var isCanAntiGimmick = tmpStat.HasAntiGimmick(enemyTrapType, ref canRemove);

        return isCanAntiGimmick;
    }

    /// <summary>
    /// リングマットによる効果を無視するアビリティ
    /// </summary>
    /// <returns></returns>
    private bool CheckCanvasGuardPvP(CanvasData.Type _RingType, int _chrid)
    {
        // True only for an NCanvasGuard ability whose valueA equals the numeric value of the given
        // canvas type.
        var check = false;

        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            if (ability.abilityType != AbilityData.Type.NCanvasGuard) continue;
            if (ability.isNull) continue;
            if ((int)_RingType != ability.valueA) continue;

            check = true;
            break;
        }

        return check;
    }

    /// <summary>
    /// ターン開始時に回復
    /// </summary>
    /// <returns></returns>
    private shielded_int GetTurnStartHealPvP(int _chrid)
    {
        // Unlike the first-match helpers, every turn-start recovery ability adds its valueA, so
        // abilities of 100 and 50 give 150.
        var val = 0;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];

        foreach (var ability in tmpStat.abilityDataList)
        {
            if (ability.abilityType.IsTurnStartRecover())
            {
                val += ability.valueA;
            }
        }

        return val;
    }

    /// <summary>
    /// 毒息吹対象かどうか
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private bool IsAntiPoisonPvP(int _chrid)
    {
        // Delegates the list scan to _isHaveAbility, looking for PoisonGuard.
        var check = false;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        check = _isHaveAbility(tmpStat.abilityDataList, AbilityData.Type.PoisonGuard);
        return check;
    }

    /// <summary>
    /// ロープギミックによる影響を無視するかどうか
    /// </summary>
    /// <param name="_chrid"></param>
    /// <param name="_hitdir"></param>
    /// <returns></returns>
    private bool CanInvalidatedRopeSlowPvp(int _chrid, NIKU_ENUMS.NIKUDIR _hitdir)
    {
        // Returns false immediately when the direction has no rope gimmick.
        var ropeType = RingCashManager.ChkGimicRope(_hitdir);
        if (RopeData.Type.None == ropeType)
        {
            return false;
        }

        var isIgnored = false;
        var chrStatus = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in chrStatus.abilityDataList)
        {
            // Any ability whose type counts as a rope guard is compared by bound type, the
            // ability's valueA read as a RopeData.Type; the first match ends the scan.
            if (!ability.abilityType.ContainsRopeGuard()) continue;
            if (ropeType.GetRopeBoundType() != ((RopeData.Type)ability.valueA).GetRopeBoundType()) continue; // 配線判定が違うか、バウンド失速無効じゃなかったら
            isIgnored = true;
            break;
        }

        return isIgnored;
    }

    /// <summary>
    /// 回避の発動する確率をセットする
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private shielded_float GetEvasionRatePvP(int _chrid, ref AbilityData.Type _ability_type)
    {
        // Returns 0 and leaves _ability_type untouched when no ability passes
        // _checkAbilityEvasion.
        var tmpPer = 0.0f;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            // 回避系アビリティが適応されているか
            if (_checkAbilityEvasion(ability))
            {
                // The first qualifying ability supplies both the rate from valueARate and the
                // ability type reported to the caller.
                tmpPer = ability.valueARate;
                _ability_type = ability.abilityType;
                break;
            }
        }

        return tmpPer;
    }

    /// <summary>
    /// 回避の発動回数の上限をセットする
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private shielded_int GetEvasionUsageLimitPvP(int _chrid, ref AbilityData.Type _ability_type)
    {
        // Uses the same first-match rule as GetEvasionRatePvP, so both calls report the same
        // ability; the limit comes from its valueB and is 0 when none qualifies.
        var usageLimit = 0;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            // 回避系アビリティが適応されているか
            if (_checkAbilityEvasion(ability))
            {
                usageLimit = ability.valueB;
                _ability_type = ability.abilityType;
                break;
            }
        }

        return usageLimit;
    }

    /// <summary>
    /// スタン回避系アビリティ保有しているか
    /// </summary>
    /// <returns></returns>
    private bool IsStunEvasionPVP(int _chrid)
    {
        // Delegates to _isHaveAbility with AntiStun; the rate and limit come from the two helpers
        // below.
        var check = false;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        check = _isHaveAbility(tmpStat.abilityDataList, AbilityData.Type.AntiStun);
        return check;
    }

    /// <summary>
    /// スタン回避確率
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private shielded_float GetStunEvasionRatePvP(int _chrid)
    {
        // The first AntiStun ability's valueARate is returned, or 0 when there is none.
        var tmpPer = 0.0f;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            if (ability.abilityType == AbilityData.Type.AntiStun)
            {
                tmpPer = ability.valueARate;
                break;
            }
        }

        return tmpPer;
    }

    /// <summary>
    /// 残りスタン回避回数
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private shielded_int GetStunEvasionUsageLimitPvP(int _chrid)
    {
        // The first AntiStun ability's valueB is returned, or 0 when there is none, matching the
        // ability GetStunEvasionRatePvP reads.
        var tmpVal = 0;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            if (ability.abilityType == AbilityData.Type.AntiStun)
            {
                tmpVal = ability.valueB;
                break;
            }
        }

        return tmpVal;
    }


    /// <summary>
    /// キャラクター固有のアビリティの取得
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private AbilityData.Type GetStopAbilityPvP(int _chrid)
    {
        // The first JellyBody or SunaJigoku ability in list order is returned, or None.
        var type = AbilityData.Type.None;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            if (ability.abilityType == AbilityData.Type.JellyBody ||
                ability.abilityType == AbilityData.Type.SunaJigoku)
            {
                type = ability.abilityType;
                break;
            }
        }

        return type;
    }

    /// <summary>
    /// ゼリー男、スナジゴク男のチェンジアビリティパラメーターを取得
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private int GetStopAbilityParamPvP(int _chrid)
    {
        // Scans in the same order and with the same test as GetStopAbilityPvP, so the valueA
        // returned belongs to the ability that method reports; 0 when there is none.
        var val = 0;
        var tmpStat = RingStatus.Instance.ChrList[_chrid];
        foreach (var ability in tmpStat.abilityDataList)
        {
            if (ability.abilityType == AbilityData.Type.JellyBody ||
                ability.abilityType == AbilityData.Type.SunaJigoku)
            {
                val = ability.valueA;
                break;
            }
        }
        return val;
    }

    /// <summary>
    /// バトル開始時点で攻撃に使用するアビリティを返す
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private AbilityData.Type GetInitialAttackBuffAbilityPvP(int _chrid)
    {
        // Reads the deck list rather than RingStatus, so _chrid here is a deck slot index.
        var type = AbilityData.Type.None;
        var tmpPHD = GetPvPDeckHerosListData;

        // An index outside the list or a hero with no abilities returns None without scanning.
        if (!tmpPHD.IsValidIndex(_chrid) || tmpPHD[_chrid].abilityDataList.Count <= 0)
        {
            return type;
        }

        // The first ability accepted by _checkAbilityinitialAttackBuff decides the result; later
        // ones are ignored.
        foreach (var ability in tmpPHD[_chrid].abilityDataList)
        {
            if (_checkAbilityinitialAttackBuff(ability))
            {
                type = ability.abilityType;
                break;
            }
        }

        return type;
    }
    #endregion
}
