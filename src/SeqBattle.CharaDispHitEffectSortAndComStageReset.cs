/*
 * Keeps the battle's on-screen objects in step with the ring simulation held in G_Ring.ChrList. It
 * shows or hides the 20 character slots and their life gauges, and it turns hits into sounds,
 * floating effects, damage numbers and hit-stop. Depth sorting is deferred: position updates only
 * raise a flag, and LateUpdate then ranks characters, items, objects and bombs by y into draw
 * priorities. For the stage-reset paths, the Setup methods write every subsystem into one
 * ByteStream in a fixed order. The matching Update methods read it back in that same order, and
 * PvP adds skill items and a PvP-specific kizuna manager to both.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Rebuilds the display of all 20 character slots from the ring state. A slot is hidden and its
	/// bomb object cleared if the character is unused, not alive, dead or leaving. Every other slot
	/// is re-initialised with its display pattern, position and zero Z rotation.
	/// </summary>
	public void charaDispInit()
	{
		int i = 0;
		while (i < 20)
		{
			if (!this.G_Ring.ChrList[i].chkUseChara() || !this.G_Ring.ChrList[i].chkAliveChara(true) || this.G_Ring.ChrList[i].chkDeadChara(true) || this.G_Ring.ChrList[i].chkLeaveChara())
			{
				this.SetCharaDispOFF(i);
				this.G_ChrBall[i].ClrBombObject();
			}
			else
			{
				this.G_ChrBall[i].InitChara(this.G_Ring.ChrList[i].getDispPat());
				this.G_ChrBall[i].SetPos(this.G_Ring.ChrList[i].nowpos);
				this.G_ChrBall[i].SetOffsetRotZ(0f, false);
				this.G_ChrLife[i].FriendComboIconInitialize();
				// The ring's hit maximum sizes the enemy gauge in SetCharaDispON; it is read even
				// for summons, which are initialised but left hidden.
				int hitMax = (int)this.G_Ring.ChrList[i].hitmax;
				if (!this.G_Ring.ChrList[i].chkSummonsChara())
				{
					this.SetCharaDispON(i, hitMax);
				}
				else
				{
					this.SetCharaDispOFF(i);
				}
				// When this status flag is set, the ball shows a bomb using the character's
				// BombCount and the stage's bomber rank for the slot; otherwise any leftover bomb
				// object is removed.
				if (this.G_Ring.ChrList[i].chkStatusFlag(1099511627776uL))
				{
					this.G_ChrBall[i].SetSuicideBomb((int)this.G_Ring.ChrList[i].BombCount, StageDataManager.Instance.GetBomberRank(i));
				}
				else
				{
					this.G_ChrBall[i].ClrBombObject();
				}
				this.G_Ring.ChrList[i].UpdateGankyouIfNeeded();
				this.G_ChrBall[i].StartKnockedDownEffect();
			}
			i++;
		}
	}

	/// <summary>
	/// Re-applies the boss's over-body parameters only when a boss is in use, the boss slot is
	/// valid (not -1) and that boss has isBreakOn set.
	/// </summary>
	private void RestoreSetOverBodyAfterStatus()
	{
		int bossSlot = RingCashManager.GetBossSlot();
		if (RingCashManager.ChkBossUse(-1, false) && bossSlot != -1 && this.G_Ring.ChrList[bossSlot].isBreakOn)
		{
			this.RestoreSetOverBodyChrParame(bossSlot, true);
		}
	}

	/// <summary>
	/// Turns on a character's ball and gauge, sizing the gauge with the cached character size.
	/// Enemies of this client get a gauge set up with the given HP; every other character gets the
	/// player-style gauge.
	/// </summary>
	public void SetCharaDispON(int chid, int _hp)
	{
		float charaSize = RingCashManager.GetCharaSize(chid);
		this.G_ChrBall[chid].SetCharaDispON();
		if (ChkMyClientEnemy(chid))
		{
			this.G_ChrLife[chid].EnemyGuageSetUp(charaSize, _hp);
		}
		else
		{
			this.G_ChrLife[chid].PlayerGuageSetUp(charaSize);
		}
	}

	/// <summary>
	/// Hides both the ball and its life gauge so the two never drift apart in visibility.
	/// </summary>
	public void SetCharaDispOFF(int chid)
	{
		this.G_ChrBall[chid].SetCharaDispOFF();
		this.G_ChrLife[chid].SetGuageDispOFF();
	}

	/// <summary>
	/// Pushes the ring's current hitpoint into the gauge; the false argument is passed unchanged to
	/// SetGuageValue.
	/// </summary>
	public void UpdateGuage(int chid)
	{
		int hitpoint = this.G_Ring.ChrList[chid].getHitpoint();
		this.G_ChrLife[chid].SetGuageValue(hitpoint, false);
	}

	/// <summary>
	/// Clears the skill display for the four skill slots, indices 0 to 3.
	/// </summary>
	private void resetSkillAct()
	{
		for (int i = 0; i < 4; i++)
		{
			this.SetSkillDispOFF(i);
		}
	}

	/// <summary>
	/// Moves each used, non-leaving character's ball and gauge to its current ring position, then
	/// requests a depth re-sort. The sort itself runs later in LateUpdate.
	/// </summary>
	public void charaDispUpdate()
	{
		for (int i = 0; i < 20; i++)
		{
			if (this.G_Ring.ChrList[i].chkUseChara())
			{
				if (!this.G_Ring.ChrList[i].chkLeaveChara())
				{
					this.G_ChrBall[i].SetPos(this.G_Ring.ChrList[i].nowpos);
					this.G_ChrLife[i].SetPos(this.G_Ring.ChrList[i].nowpos);
				}
			}
		}
		this._SortChrBall();
	}

	/// <summary>
	/// Plays one hit: picks damage, sound and onomatopoeia, applies damage through UpdateDmage and
	/// SetHitDmagePos, knocks the defender back, and draws the impact effect at the midpoint
	/// between defender and attacker. An id of -1 on either side uses Vector2.zero as that side's
	/// position.
	/// </summary>
	private void SetHitEffect(int defid, int atkid, HitEffectManager.HIT_TYPE_STS _hittype = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, float _wait = 0.15f, int _setdmage = 100, bool _hitweak = false, int _sklmode = 0, bool _CounterFlag = false, ComboData.Type _combotype = default(ComboData.Type), bool _IgnoreKnockBack = false)
	{
		int damage = 0;
		float d = 0f;
		float d2 = 0f;
		NIKU_ENUMS.BOSS_KO_TYPE boss_KO_TYPE = NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
		// Killer state is derived from both sides' isBreakOn; a negative id counts as false. The
		// result selects the special onomatopoeia and the killer impact effect below.
		bool isKiller = (atkid >= 0) ? this.G_Ring.ChrList[atkid].isBreakOn : false;
		bool isKillerActive = RingCashManager.IsActiveAnyKiller(atkid, defid, isKiller, (defid >= 0) ? this.G_Ring.ChrList[defid].isBreakOn : false);
		Vector2 p_pos = (defid != -1) ? this.G_Ring.ChrList[defid].nowpos2 : Vector2.zero;
		Vector2 p_pos2 = (atkid != -1) ? this.G_Ring.ChrList[atkid].nowpos2 : Vector2.zero;
		Vector2 medPoint = NikuMath.GetMedPoint(p_pos, p_pos2);
		HitEffectHelper.ShowReductionHitEffectIfNeeded(atkid, defid, 0.5f);
		// For the two basic hit types, damage is computed unless this is a counter, which uses
		// _setdmage as given. GetAtackDmage can also set _hitweak through its ref parameter, which
		// later switches to the weak-point effect.
		if (_hittype == HitEffectManager.HIT_TYPE_STS.HITEFFECT_02 || _hittype == HitEffectManager.HIT_TYPE_STS.HITEFFECT_01)
		{
			if (_CounterFlag)
			{
				damage = _setdmage;
			}
			else
			{
				damage = (int)this.GetAtackDmage(atkid, defid, ref _hitweak, false);
			}
			// The onomatopoeia is offset up and right of the midpoint; for a midpoint of (100,
			// 200) it lands with x between 160 and 180 and y between 280 and 300.
			d = medPoint.x + (float)NikuMath.GetRandFloat(60f, 80f);
			d2 = medPoint.y + (float)NikuMath.GetRandFloat(80f, 100f);
			if (_hittype == HitEffectManager.HIT_TYPE_STS.HITEFFECT_02)
			{
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21, 1f);
				if (isKillerActive)
				{
					HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_10, d, d2, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
				}
				else
				{
					// A random value above 50 picks the first of the two normal onomatopoeia and
					// anything else picks the second; ONOMATOPE_10 replaces both when a killer is
					// active.
					int rand = (int)NikuMath.GetRand(KIZUNA_DROPITEM_ROTVAL, 0, true);
					if (rand > 50)
					{
						HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_03, d, d2, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
					}
					else
					{
						HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_04, d, d2, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
					}
				}
			}
			else
			{
				// HITEFFECT_01 plays a different sound depending on whether the attacker belongs
				// to this client's player.
				if (ChkMyClientPlayer(atkid))
				{
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
				}
				else
				{
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_38, 1f);
				}
				if (isKillerActive)
				{
					HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_10, d, d2, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
				}
				else
				{
					int rand2 = (int)NikuMath.GetRand(KIZUNA_DROPITEM_ROTVAL, 0, true);
					if (rand2 > 50)
					{
						HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_01, d, d2, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
					}
					else
					{
						HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_02, d, d2, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
					}
				}
			}
			boss_KO_TYPE = NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
		}
		else
		{
			// Any other hit type is combo damage: _setdmage is used as given and the boss KO type
			// comes from the combo type. Only the flying-attack and AztecaRush combos also show
			// ONOMATOPE_05.
			if (_combotype == ComboData.Type.FlyingAttack || _combotype == ComboData.Type.FlyingAttackB || _combotype == ComboData.Type.AztecaRush)
			{
				d = medPoint.x + (float)NikuMath.GetRandFloat(60f, 80f);
				d2 = medPoint.y + (float)NikuMath.GetRandFloat(80f, 100f);
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_05, d, d2, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
			}
			boss_KO_TYPE = this._GetComboBossKoType(_combotype);
			damage = _setdmage;
		}
		// UpdateDmage turns the raw damage into the final applied value, taking the KO type chosen
		// above into account. That returned value is what the damage display receives.
		damage = (int)this.UpdateDmage(defid, atkid, damage, false, 1, 0, _sklmode, boss_KO_TYPE, NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE);
		this.SetHitDmagePos(defid, atkid, damage, false, false, true);
		// Counters, hits with no defender (-1) and callers passing _IgnoreKnockBack leave the
		// defender in place.
		if (!_CounterFlag && defid != -1 && !_IgnoreKnockBack)
		{
			this.G_ChrBall[defid].SetKnockBack();
		}
		if (_hitweak)
		{
			if (isKillerActive)
			{
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, medPoint.x, medPoint.y, 0.5f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
			}
			// The rotation is the attacker's move direction minus 90 degrees; a move direction of
			// 180 gives 90. Without an attacker the rotation is 0.
			float atkAngle = (atkid != -1) ? (float)(this.G_Ring.ChrList[atkid].getMoveDir() - 90.0) : 0f;
			this.CallWeakPointHitEffect(atkid, defid, medPoint.x, medPoint.y, _wait, atkAngle, 0f, 1f, 1f);
		}
		else if (isKillerActive)
		{
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, medPoint.x, medPoint.y, 0.5f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}
		else if (_hittype == HitEffectManager.HIT_TYPE_STS.HITEFFECT_02)
		{
			float rot = (atkid != -1) ? (float)(this.G_Ring.ChrList[atkid].getMoveDir() - 90.0) : 0f;
			HitEffectManager.Instance.SetHitEffectPos(_hittype, medPoint.x, medPoint.y, _wait, rot, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}
		else
		{
			HitEffectManager.Instance.SetHitEffectPos(_hittype, medPoint.x, medPoint.y, _wait, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}
	}

	/// <summary>
	/// A reduced hit variant. It plays only the basic-hit sound and passes a base damage of 0 to
	/// UpdateDmage with a DOWN KO type. It draws the impact effect, rotated only for HITEFFECT_02,
	/// and applies no knockback.
	/// </summary>
	private void SetGankyouHitEffect(int defid, int atkid, HitEffectManager.HIT_TYPE_STS _hittype = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, float _wait = 0.15f)
	{
		NIKU_ENUMS.BOSS_KO_TYPE boss_KO_TYPE = NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
		bool isKiller = (atkid >= 0) ? this.G_Ring.ChrList[atkid].isBreakOn : false;
		bool isKillerActive = RingCashManager.IsActiveAnyKiller(atkid, defid, isKiller, (defid >= 0) ? this.G_Ring.ChrList[defid].isBreakOn : false);
		Vector2 p_pos = (defid != -1) ? this.G_Ring.ChrList[defid].nowpos2 : Vector2.zero;
		Vector2 p_pos2 = (atkid != -1) ? this.G_Ring.ChrList[atkid].nowpos2 : Vector2.zero;
		Vector2 medPoint = NikuMath.GetMedPoint(p_pos, p_pos2);
		HitEffectHelper.ShowReductionHitEffectIfNeeded(atkid, defid, 0.5f);
		if (_hittype == HitEffectManager.HIT_TYPE_STS.HITEFFECT_02 || _hittype == HitEffectManager.HIT_TYPE_STS.HITEFFECT_01)
		{
			float posX = medPoint.x + (float)NikuMath.GetRandFloat(60f, 80f);
			float posY = medPoint.y + (float)NikuMath.GetRandFloat(80f, 100f);
			if (_hittype == HitEffectManager.HIT_TYPE_STS.HITEFFECT_02)
			{
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21, 1f);
			}
			else
			{
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
			}
		}
		// The damage number shown is whatever UpdateDmage returns for a zero base, so any value
		// here comes entirely from that call.
		this.SetHitDmagePos(defid, atkid, (int)this.UpdateDmage(defid, atkid, 0, false, 1, 0, 0, NIKU_ENUMS.BOSS_KO_TYPE.DOWN, NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE), false, false, true);
		if (_hittype == HitEffectManager.HIT_TYPE_STS.HITEFFECT_02)
		{
			float rot = (atkid != -1) ? (float)(this.G_Ring.ChrList[atkid].getMoveDir() - 90.0) : 0f;
			HitEffectManager.Instance.SetHitEffectPos(_hittype, medPoint.x, medPoint.y, _wait, rot, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}
		else
		{
			HitEffectManager.Instance.SetHitEffectPos(_hittype, medPoint.x, medPoint.y, _wait, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}
	}

	/// <summary>
	/// Applies the after-effects of a damage value. Either it performs the last-hit cleanup when a
	/// kill check passes, or it starts hit-stop on both fighters. Then it animates the receiver's
	/// gauge unless the receiver is a bomber.
	/// </summary>
	public void SetHitDmagePos(int _rcvid, int _atkid, int _damage, bool _nonstop = false, bool _exdmage = false, bool _disp = true)
	{
		// killState is 1 when _ChkAllKill(0) passes, 2 when only _ChkAllKill(1) passes, and 0 when
		// neither does.
		int killState = 1;
		float value = (float)NIKU_DATA.G_NomalSpeed2MovTbl[0].Speed;
		if (!this._ChkAllKill(0))
		{
			killState = 0;
		}
		if (killState == 0 && this._ChkAllKill(1))
		{
			killState = 2;
		}
		// Hit-stop speed defaults to the first entry of the normal speed table and is replaced by
		// the attacker's move-speed value when there is an attacker.
		if (_atkid != -1)
		{
			value = (float)this.G_Ring.ChrList[_atkid].getMoveSpd2Val(0, 0.0);
		}
		if (killState != 0)
		{
			// With a boss in use and the boss carrying this status flag, a kill result runs a
			// one-time sweep. G_LastHitFlag makes it happen at most once, and the sweep kills
			// every used, non-summon, non-leaving, alive character in slots 4 to 19.
			if (RingCashManager.ChkBossUse(-1, false) && this.G_Ring.ChrList[RingCashManager.GetBossSlot()].chkStatusFlag(8uL) && !this.G_LastHitFlag)
			{
				this.G_LastHitFlag = true;
				for (int i = 4; i < 20; i++)
				{
					if (this.G_Ring.ChrList[i].chkUseChara())
					{
						if (!this.G_Ring.ChrList[i].chkSummonsChara())
						{
							if (!this.G_Ring.ChrList[i].chkLeaveChara())
							{
								if (this.G_Ring.ChrList[i].chkAliveChara(false))
								{
									this.G_Ring.ChrList[i].deadChara();
								}
							}
						}
					}
				}
			}
		}
		else if (!_exdmage && !_nonstop)
		{
			if (_atkid != -1)
			{
				HitStop.Instance.SetHitStop(_atkid, NIKU_ENUMS.HITTYPE.ATACK, true, value);
				this.G_Ring.ChrList[_atkid].setStatusFlag(8192uL);
			}
			HitStop.Instance.SetHitStop(_rcvid, NIKU_ENUMS.HITTYPE.ATACK, true, value);
			this.G_Ring.ChrList[_rcvid].setStatusFlag(8192uL);
		}
		if (!this.G_Ring.ChrList[_rcvid].IsBomberChara())
		{
			this.G_ChrLife[_rcvid].SetDamegeAnime(_damage, _disp);
		}
	}

	/// <summary>
	/// Copies the ring's current and maximum player-side life into the in-game UI, then moves the
	/// HP bar if one exists; _animeF is passed to SetHP to choose animated or immediate.
	/// </summary>
	private void _UpdateLifePC(bool _animeF = true)
	{
		int currentHP = (int)this.G_Ring.G_LifePCNOW;
		this.G_IngameUIManager.SetCurrentHpNum(currentHP);
		int maxHp = (int)this.G_Ring.G_LifePCMAX;
		this.G_IngameUIManager.SetMaxHpNum(maxHp);
		currentHP = (int)this.G_Ring.G_LifePCNOW;
		if (this.G_IngameUIManager.G_PlayerHpBar != null)
		{
			this.G_IngameUIManager.G_PlayerHpBar.SetHP(currentHP, _animeF);
		}
	}

	/// <summary>
	/// Adds life to the boss, capping at its hit maximum: 900 + 200 with a maximum of 1000 stores
	/// 1000. The capped value is written to both the ring and the boss HP display.
	/// </summary>
	private void _RecoverLifeBoss(int _addlife)
	{
		int bossSlot = RingCashManager.GetBossSlot();
		int newHitpoint = this.G_Ring.ChrList[bossSlot].getHitpoint() + _addlife;
		if (newHitpoint >= this.G_Ring.ChrList[bossSlot].getHitmax())
		{
			newHitpoint = this.G_Ring.ChrList[bossSlot].getHitmax();
		}
		this.G_Ring.ChrList[bossSlot].setHitpoint((shielded_int)newHitpoint);
		this.G_IngameUIManager.SetBossHp(newHitpoint);
	}

	/// <summary>
	/// Runs at most one deferred sort per frame. The flag is cleared before sorting, so any number
	/// of _SortChrBall requests in one frame collapse into a single sort.
	/// </summary>
	protected override void LateUpdate()
	{
		if (this._delaySortChrBall)
		{
			this._delaySortChrBall = false;
			this._DelayedSortChrBall();
		}
	}

	/// <summary>
	/// Only requests a sort, and only when SortFlag is set; the work happens in LateUpdate after
	/// all positions for the frame have moved.
	/// </summary>
	private void _SortChrBall()
	{
		if (this.SortFlag)
		{
			this._delaySortChrBall = true;
		}
	}

	private void _DelayedSortChrBall()
	{
		if (GetBattleMode() == SeqBattle.SessionMode.PVP)
		{
			this._DelayedSortChrBallPvP();
		}
		else
		{
			this._DelayedSortChrBallPvE();
		}
	}

	/// <summary>
	/// Ranks every drawable in the PvE battle by y and turns rank into draw priority. Each entry is
	/// packed into one id range: 0-19 characters, 20-39 items, 40-59 stage objects, 60-63 kizuna
	/// objects, 64-67 bombs and 68-87 player objects. The id is then decoded after sorting.
	/// </summary>
	private void _DelayedSortChrBallPvE()
	{
		int entryCount = 0;
		// Every id slot starts at -1 so that slots not filled this frame are skipped after
		// sorting.
		for (int i = 0; i < 88; i++)
		{
			this.G_ChrIDTBL[i] = -1;
		}
		List<RingItem> activeItemList = RingItemManager.GetActiveItemList();
		List<RingExObj> activieExObjList = RingExObjManager.GetActieExObjList();
		List<RingKizunaObj> activeRingKizunaObjList = RingKizunaObjManager.GetActiveRingKizunaObjList();
		List<RingBomb> activeBombList = RingBombManager.Instance.GetActiveBombList();
		List<RingPlayerExObj> activeExObjList = RingPlayerExObjManager.GetActiveExObjList();
		for (int j = 0; j < 20; j++)
		{
			if (this.G_Ring.ChrList[j].chkUseChara())
			{
				this.G_ChrIDTBL[entryCount] = j;
				this.G_ChrSortTBL[entryCount] = this.G_Ring.ChrList[j].nowpos.y;
				entryCount++;
			}
		}
		for (int k = 0; k < activeItemList.Count; k++)
		{
			this.G_ChrIDTBL[entryCount] = 20 + k;
			this.G_ChrSortTBL[entryCount] = activeItemList[k].Position.y;
			entryCount++;
		}
		for (int l = 0; l < activieExObjList.Count; l++)
		{
			this.G_ChrIDTBL[entryCount] = 40 + l;
			this.G_ChrSortTBL[entryCount] = activieExObjList[l].G_Position.y;
			entryCount++;
		}
		for (int m = 0; m < activeRingKizunaObjList.Count; m++)
		{
			this.G_ChrIDTBL[entryCount] = 60 + m;
			// Kizuna objects sort by their y plus hit radius rather than by centre y.
			this.G_ChrSortTBL[entryCount] = activeRingKizunaObjList[m].G_Position.y + activeRingKizunaObjList[m].G_HitRadius;
			entryCount++;
		}
		for (int n = 0; n < activeBombList.Count; n++)
		{
			this.G_ChrIDTBL[entryCount] = 64 + n;
			this.G_ChrSortTBL[entryCount] = activeBombList[n].Position.y;
			entryCount++;
		}
		for (int exObjIndex = 0; exObjIndex < activeExObjList.Count; exObjIndex++)
		{
			this.G_ChrIDTBL[entryCount] = 68 + exObjIndex;
			this.G_ChrSortTBL[entryCount] = activeExObjList[exObjIndex].G_Position.y;
			entryCount++;
		}
		// Sorts the y keys ascending and carries the ids along; sortIndex 0 is the lowest y.
		Array.Sort<float, int>(this.G_ChrSortTBL, this.G_ChrIDTBL);
		// sortIndex counts all 88 slots, including skipped -1 entries, so ranks are relative to
		// the whole table. The usual priority 4 * (88 - sortIndex) gives 352 at index 0 and 4 at
		// index 87.
		for (int sortIndex = 0; sortIndex < 88; sortIndex++)
		{
			int objId;
			if ((objId = this.G_ChrIDTBL[sortIndex]) != -1)
			{
				if (objId < 20)
				{
					// The acting phase character, outside input-init and without this flag, is
					// pinned at 852 with gauge 40. A character with the next flag is pinned higher
					// at 856 with gauge 42.
					if (objId == this.G_Ring.G_PhaseID && this.G_PhaseSts != SeqBattle.PHASE_STS.INPUTINIT && !this.G_Ring.ChrList[objId].chkStatusFlag(268435456uL))
					{
						this.G_ChrBall[objId].SetPriority(852);
						this.G_ChrLife[objId].SetPriority(40);
					}
					else if (this.G_Ring.ChrList[objId].chkStatusFlag(134217728uL))
					{
						this.G_ChrBall[objId].SetPriority(856);
						this.G_ChrLife[objId].SetPriority(42);
					}
					else if (this.G_Ring.ChrList[objId].chkStatusFlag(131072uL) || this.G_Ring.ChrList[objId].chkStatusFlag(33554432uL))
					{
						// These flags lift the ball by 500 but keep its y order, giving a range of
						// 504 to 852. The gauge uses 2 * (20 - sortIndex), e.g. 34 at index 3.
						this.G_ChrBall[objId].SetPriority(500 + 4 * (88 - sortIndex));
						this.G_ChrLife[objId].SetPriority(2 * (20 - sortIndex));
					}
					else
					{
						this.G_ChrBall[objId].SetPriority(4 * (88 - sortIndex));
						if (ChkSpFilter())
						{
							// With the special filter active, gauges are pushed 700 lower so they
							// sit beneath it.
							this.G_ChrLife[objId].SetPriority(2 * (20 - sortIndex) - 700);
						}
						else
						{
							this.G_ChrLife[objId].SetPriority(2 * (20 - sortIndex));
						}
					}
				}
				else if (objId < 40)
				{
					objId -= 20;
					activeItemList[objId].SetPriority(4 * (88 - sortIndex));
				}
				else if (objId < 60)
				{
					objId -= 40;
					// High-priority stage objects are pinned at 856. Objects with a fixed priority
					// are left untouched. Other sortable objects follow y order only if their type
					// enables sort depth, and otherwise take 4; non-sortable ones take 0.
					if (activieExObjList[objId].HighPriorityFlag)
					{
						activieExObjList[objId].SetPriority(856);
					}
					else if (!StageDataManager.Instance.GetExobjFixPriorityFlag(activieExObjList[objId].G_ObjType))
					{
						if (StageDataManager.Instance.GetExobjSortF(activieExObjList[objId].G_ObjType))
						{
							if (activieExObjList[objId].G_ObjType.GetParam().enableSortDepth)
							{
								activieExObjList[objId].SetPriority(4 * (88 - sortIndex));
							}
							else
							{
								activieExObjList[objId].SetPriority(4);
							}
						}
						else
						{
							activieExObjList[objId].SetPriority(0);
						}
					}
				}
				else if (objId < 64)
				{
					objId -= 60;
					if (!RingKizunaObjManager.Priority_flg)
					{
						activeRingKizunaObjList[objId].SetPriority(4 * (88 - sortIndex));
					}
					else
					{
						activeRingKizunaObjList[objId].SetPriority(856);
					}
				}
				else if (objId < 68)
				{
					objId -= 64;
					// High-priority bombs take 892, above every other value set here.
					if (activeBombList[objId].HighPriority)
					{
						activeBombList[objId].SetPriority(892);
					}
					else
					{
						activeBombList[objId].SetPriority(4 * (88 - sortIndex));
					}
				}
				else
				{
					objId -= 68;
					if (StageDataManager.Instance.GetExobjSortF(activeExObjList[objId].G_ObjType))
					{
						if (activeExObjList[objId].G_ObjType.GetParam().enableSortDepth)
						{
							activeExObjList[objId].SetPriority(4 * (88 - sortIndex));
						}
						else
						{
							activeExObjList[objId].SetPriority(4);
						}
					}
					else
					{
						activeExObjList[objId].SetPriority(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// PvP version of the depth sort. It uses the same id ranges, except that 60-63 hold PvP kizuna
	/// objects and 64-67 hold skill items instead of bombs. Stage and player objects get y-ordered
	/// depth by type (Tatumaki or PanishmentX) instead of by the sort-depth parameter.
	/// </summary>
	private void _DelayedSortChrBallPvP()
	{
		int entryCount = 0;
		for (int i = 0; i < 88; i++)
		{
			this.G_ChrIDTBL[i] = -1;
		}
		List<RingItem> activeItemList = RingItemManager.GetActiveItemList();
		List<SkillItem> activeItemList2 = RingSkillItemManager.GetActiveItemList();
		List<RingExObj> activieExObjList = RingExObjManager.GetActieExObjList();
		List<RingKizunaObjPvP> activeRingKizunaObjList = RingKizunaObjManagerPvP.GetActiveRingKizunaObjList();
		List<RingPlayerExObj> activeExObjList = RingPlayerExObjManager.GetActiveExObjList();
		for (int j = 0; j < 20; j++)
		{
			if (this.G_Ring.ChrList[j].chkUseChara())
			{
				this.G_ChrIDTBL[entryCount] = j;
				this.G_ChrSortTBL[entryCount] = this.G_Ring.ChrList[j].nowpos.y;
				entryCount++;
			}
		}
		for (int k = 0; k < activeItemList.Count; k++)
		{
			this.G_ChrIDTBL[entryCount] = 20 + k;
			this.G_ChrSortTBL[entryCount] = activeItemList[k].Position.y;
			entryCount++;
		}
		for (int l = 0; l < activieExObjList.Count; l++)
		{
			this.G_ChrIDTBL[entryCount] = 40 + l;
			this.G_ChrSortTBL[entryCount] = activieExObjList[l].G_Position.y;
			entryCount++;
		}
		for (int m = 0; m < activeRingKizunaObjList.Count; m++)
		{
			this.G_ChrIDTBL[entryCount] = 60 + m;
			// PvP kizuna objects add their box type's radius times the stage kizuna scale to y,
			// matching the radius offset used in PvE.
			this.G_ChrSortTBL[entryCount] = activeRingKizunaObjList[m].G_Position.y + StageDataManager.Instance.GetKizunaobjRadious((RingKizunaObj.KIZUNABOX_TYPE)activeRingKizunaObjList[m].G_KizunaBoxType) * StageDataManager.Instance.GetKizunaobjScale();
			entryCount++;
		}
		for (int n = 0; n < activeItemList2.Count; n++)
		{
			this.G_ChrIDTBL[entryCount] = 64 + n;
			this.G_ChrSortTBL[entryCount] = activeItemList2[n].Position.y;
			entryCount++;
		}
		for (int exObjIndex = 0; exObjIndex < activeExObjList.Count; exObjIndex++)
		{
			this.G_ChrIDTBL[entryCount] = 68 + exObjIndex;
			this.G_ChrSortTBL[entryCount] = activeExObjList[exObjIndex].G_Position.y;
			entryCount++;
		}
		Array.Sort<float, int>(this.G_ChrSortTBL, this.G_ChrIDTBL);
		for (int sortIndex = 0; sortIndex < 88; sortIndex++)
		{
			int objId;
			if ((objId = this.G_ChrIDTBL[sortIndex]) != -1)
			{
				if (objId < 20)
				{
					if (objId == this.G_Ring.G_PhaseID && this.G_PhaseSts != SeqBattle.PHASE_STS.INPUTINIT && !this.G_Ring.ChrList[objId].chkStatusFlag(268435456uL))
					{
						this.G_ChrBall[objId].SetPriority(852);
						this.G_ChrLife[objId].SetPriority(40);
					}
					else if (this.G_Ring.ChrList[objId].chkStatusFlag(134217728uL))
					{
						this.G_ChrBall[objId].SetPriority(856);
						this.G_ChrLife[objId].SetPriority(42);
					}
					else if (this.G_Ring.ChrList[objId].chkStatusFlag(131072uL) || this.G_Ring.ChrList[objId].chkStatusFlag(33554432uL))
					{
						this.G_ChrBall[objId].SetPriority(500 + 4 * (88 - sortIndex));
						this.G_ChrLife[objId].SetPriority(2 * (20 - sortIndex));
					}
					else
					{
						this.G_ChrBall[objId].SetPriority(4 * (88 - sortIndex));
						if (ChkSpFilter())
						{
							this.G_ChrLife[objId].SetPriority(2 * (20 - sortIndex) - 700);
						}
						else
						{
							this.G_ChrLife[objId].SetPriority(2 * (20 - sortIndex));
						}
					}
				}
				else if (objId < 40)
				{
					objId -= 20;
					activeItemList[objId].SetPriority(4 * (88 - sortIndex));
				}
				else if (objId < 60)
				{
					objId -= 40;
					if (activieExObjList[objId].HighPriorityFlag)
					{
						activieExObjList[objId].SetPriority(856);
					}
					else if (!StageDataManager.Instance.GetExobjFixPriorityFlag(activieExObjList[objId].G_ObjType))
					{
						if (StageDataManager.Instance.GetExobjSortF(activieExObjList[objId].G_ObjType))
						{
							// Only these two trap types keep y-ordered depth in PvP; other
							// sortable objects are flattened to priority 4.
							if (activieExObjList[objId].G_ObjType == EnemyTrapData.Type.Tatumaki || activieExObjList[objId].G_ObjType == EnemyTrapData.Type.PanishmentX)
							{
								activieExObjList[objId].SetPriority(4 * (88 - sortIndex));
							}
							else
							{
								activieExObjList[objId].SetPriority(4);
							}
						}
						else
						{
							activieExObjList[objId].SetPriority(0);
						}
					}
				}
				else if (objId < 64)
				{
					objId -= 60;
					if (!RingKizunaObjManagerPvP.Priority_flg)
					{
						activeRingKizunaObjList[objId].SetPriority(4 * (88 - sortIndex));
					}
					else
					{
						activeRingKizunaObjList[objId].SetPriority(856);
					}
				}
				else if (objId < 68)
				{
					objId -= 64;
					if (activeItemList2[objId].HighPriority)
					{
						activeItemList2[objId].SetPriority(892);
					}
					else
					{
						activeItemList2[objId].SetPriority(4 * (88 - sortIndex));
					}
				}
				else if (objId < 88)
				{
					objId -= 68;
					if (StageDataManager.Instance.GetExobjSortF(activeExObjList[objId].G_ObjType))
					{
						if (activeExObjList[objId].G_ObjType == EnemyTrapData.Type.Tatumaki || activeExObjList[objId].G_ObjType == EnemyTrapData.Type.PanishmentX)
						{
							activeExObjList[objId].SetPriority(4 * (88 - sortIndex));
						}
						else
						{
							activeExObjList[objId].SetPriority(4);
						}
					}
					else
					{
						activeExObjList[objId].SetPriority(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays BGM_9 when _kkd is set, otherwise the stage's round BGM; both cross-fade with a 0.5
	/// value.
	/// </summary>
	public void _PlayRoundBGM(bool _kkd = false)
	{
		if (_kkd)
		{
			Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_9, SoundManagerUI.CrossFadeTypes.FadeOutWhilePlay, 0.5f, 0f);
		}
		else
		{
			int roundBgm = StageDataManager.Instance.GetRoundBgm();
			Singleton<SoundManagerUI>.Instance.PlayBGM(roundBgm, SoundManagerUI.CrossFadeTypes.FadeOutWhilePlay, 0.5f, 0f);
		}
	}

	/// <summary>
	/// Captures the whole battle state for a stage reset, choosing the layout by battle mode; the
	/// same mode must be used when reading it back.
	/// </summary>
	private ByteStream ComStageResetDataSetup()
	{
		if (GetBattleMode() == SeqBattle.SessionMode.PVP)
		{
			return this.ComStageResetDataSetupPVP();
		}
		return this.ComStageResetDataSetupPVE();
	}

	/// <summary>
	/// Writes each subsystem in a fixed order that ComStageResetDataUpdatePVE reads back in exactly
	/// the same order; adding or moving one call here needs the matching change there. The
	/// seed/value history is written last.
	/// </summary>
	private ByteStream ComStageResetDataSetupPVE()
	{
		ByteStream byteStream = new ByteStream();
		StageDataManager.Instance.SaveState(byteStream);
		this._SaveState(byteStream);
		this.G_Ring.SaveState(byteStream);
		this.G_Item.SaveState(byteStream);
		RingKizunaObjManager.Instance.SaveState(byteStream);
		RingExObjManager.Instance.SaveState(byteStream);
		RingPlayerExObjManager.Instance.SaveState(byteStream);
		GimicManager.Instance.SaveState(byteStream);
		StageObject.Instance.SaveState(byteStream);
		BattleLogger.SaveSeedValuePairHistory(byteStream);
		return byteStream;
	}

	/// <summary>
	/// Same layout as PvE with skill items inserted after the item manager and the PvP kizuna
	/// manager in place of the PvE one; ComStageResetDataUpdatePVP mirrors this order.
	/// </summary>
	private ByteStream ComStageResetDataSetupPVP()
	{
		ByteStream byteStream = new ByteStream();
		StageDataManager.Instance.SaveState(byteStream);
		this._SaveState(byteStream);
		this.G_Ring.SaveState(byteStream);
		this.G_Item.SaveState(byteStream);
		this.G_SkillItem.SaveState(byteStream);
		RingKizunaObjManagerPvP.Instance.SaveState(byteStream);
		RingExObjManager.Instance.SaveState(byteStream);
		RingPlayerExObjManager.Instance.SaveState(byteStream);
		GimicManager.Instance.SaveState(byteStream);
		StageObject.Instance.SaveState(byteStream);
		BattleLogger.SaveSeedValuePairHistory(byteStream);
		return byteStream;
	}

	private void ComStageResetDataUpdate(ByteStream byteStream, bool _comsync = true)
	{
		if (GetBattleMode() == SeqBattle.SessionMode.PVP)
		{
			this.ComStageResetDataUpdatePVP(byteStream, _comsync);
		}
		else
		{
			this.ComStageResetDataUpdatePVE(byteStream, _comsync);
		}
	}

	private void ComStageResetDataUpdatePVE(ByteStream byteStream, bool _comsync)
	{
		// Assert mode follows _comsync while loading and is switched off at the end. The seed
		// history is checked only when syncing, and the scene is rebuilt from the loaded state
		// before returning.
		byteStream.EnableAssertMode = _comsync;
		StageDataManager.Instance.LoadState(byteStream);
		this._LoadState(byteStream);
		this.G_Ring.LoadState(byteStream);
		this.G_Item.LoadState(byteStream);
		RingKizunaObjManager.Instance.LoadState(byteStream);
		RingExObjManager.Instance.LoadState(byteStream);
		RingPlayerExObjManager.Instance.LoadState(byteStream);
		GimicManager.Instance.LoadState(byteStream);
		StageObject.Instance.LoadState(byteStream);
		if (_comsync)
		{
			BattleLogger.AssertSeedValuePairHistory(byteStream);
		}
		this.RestoreBattleScene(_comsync);
		byteStream.EnableAssertMode = false;
	}

	private void ComStageResetDataUpdatePVP(ByteStream byteStream, bool _comsync)
	{
		byteStream.EnableAssertMode = _comsync;
		StageDataManager.Instance.LoadState(byteStream);
		this._LoadState(byteStream);
		this.G_Ring.LoadState(byteStream);
		this.G_Item.LoadState(byteStream);
		this.G_SkillItem.LoadState(byteStream);
		RingKizunaObjManagerPvP.Instance.LoadState(byteStream);
		RingExObjManager.Instance.LoadState(byteStream);
		RingPlayerExObjManager.Instance.LoadState(byteStream);
		GimicManager.Instance.LoadState(byteStream);
		StageObject.Instance.LoadState(byteStream);
		if (_comsync)
		{
			BattleLogger.AssertSeedValuePairHistory(byteStream);
		}
		this.RestoreBattleScene(_comsync);
		byteStream.EnableAssertMode = false;
	}

	/// <summary>
	/// Reads only the first two sections of the reset stream, stage data and this sequence's own
	/// state, so the stream is left positioned at the ring state.
	/// </summary>
	private void ComStageReset1stUpdate(ByteStream byteStream)
	{
		StageDataManager.Instance.LoadState(byteStream);
		this._LoadState(byteStream);
	}

	/// <summary>
	/// Reads the ring section and so expects ComStageReset1stUpdate to have already consumed the
	/// sections before it on the same stream.
	/// </summary>
	private void ComStageReset2ndUpdate(ByteStream byteStream)
	{
		this.G_Ring.LoadState(byteStream);
	}

	/// <summary>
	/// Refreshes skill icon highlights and link lines for this client's team. All lines are cleared
	/// first, and nothing more is drawn when there is no phase character or it is an enemy of this
	/// client.
	/// </summary>
	private void _SetupLinkBlight(bool _tonedown = true)
	{
		this._SetLinkLineAllOFF();
		if (this.G_Ring.G_PhaseID == -1)
		{
			return;
		}
		if (ChkMyClientEnemy(this.G_Ring.G_PhaseID))
		{
			return;
		}
		int linkLineIndex = 0;
		for (int i = 0; i < 4; i++)
		{
			// Each of the four info slots maps to a character on this client's team; its icon is
			// first lit purely by whether that character is in a skill.
			int chrId = GetINFO2CHR(i, GetMyClientTeam());
			if (this.G_Ring.ChrList[chrId].isInSkill)
			{
				SetIconBlightON(i);
			}
			else
			{
				SetIconBlightOFF(i);
			}
			if (chrId != this.G_Ring.G_PhaseID)
			{
				// A teammate other than the phase character is re-judged only while the phase
				// character is in a skill. In PvE it links when its tag check passes and its skill
				// count is 0. In PvP it links when the tag check passes and it holds a special or
				// KKD ball. Otherwise its icon is turned off.
				if (this._ChkSkillActTag(chrId, true, true) && this.G_Ring.ChrList[this.G_Ring.G_PhaseID].isInSkill)
				{
					if ((SeqBattle.isNotPvpMode && this._ChkSkillActTag(chrId, false, false) && this.G_Ring.ChrList[chrId].getSkillCnt(false) == 0) || (SeqBattle.isPvpMode && this._ChkSkillActTag(chrId, false, false) && (this.G_Ring.ChrList[chrId].chkSpecialBall() || this.G_Ring.ChrList[chrId].chkKKDBall())))
					{
						SetIconBlightON(i);
						// linkLineIndex numbers the link lines in the order they are turned on.
						this._SetLinkLineON(this.G_Ring.G_PhaseID, chrId, linkLineIndex++, true);
					}
					else
					{
						SetIconBlightOFF(i);
					}
				}
			}
		}
	}
}
