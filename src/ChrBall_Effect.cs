/*
 * Spawns, positions and tears down the visual effects around one character ball: back fires, combo
 * trails, shield flash, status texts, rarity and turn rings, the lock-on arrow, and charge and
 * launch effects. Each effect is instantiated from a prefab, parented under one of the ball's
 * transforms, and cached in a field that doubles as its "already exists" flag. Teardown methods
 * release any RenderQueueAdjuster before destroying the object, then null the fields.
 * Particle-based effects start and stop through coroutines that wait for fixed updates, so the
 * fields stay shared with those coroutines until they finish.
 */
using NORVIRIX;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	public void _BossBackFireOff()
	{
		// The adjuster's OnDisable runs before the object is destroyed, and both fields are nulled
		// so a later call to NextSpFireOn-style setup or this method sees no effect.
		if (G_BossBackFireObject != null)
		{
			if (G_BossBackFireRender != null)
			{
				G_BossBackFireRender.OnDisable();
				G_BossBackFireRender = null;
			}
			Object.Destroy(G_BossBackFireObject);
			G_BossBackFireObject = null;
		}
	}

	/// <summary>
	/// Only hides or shows the boss and special back fires; neither is created or destroyed, and a
	/// missing one is skipped.
	/// </summary>
	public void _DispBossFire(bool _b)
	{
		if (G_BossBackFireObject != null)
		{
			G_BossBackFireObject.SetActive(_b);
		}
		if (G_SpBackFireObject != null)
		{
			G_SpBackFireObject.SetActive(_b);
		}
	}

	public void NextSpFireOn(HeroAttribute _heroattr = HeroAttribute.Fire)
	{
		// Attribute values map to consecutive prefab slots starting at 37, e.g. an attribute whose
		// value is 1 uses slot 37, and value 3 uses slot 39.
		int index = 37 + ((int)_heroattr - 1);
		// Does nothing if a special fire already exists, so a different attribute needs
		// NextSpFireOnOff first.
		if (G_SpBackFireObject == null)
		{
			Vector3 effectPos = new Vector3(0f, -70f, 1f);
			G_SpBackFireObject = Object.Instantiate(G_EffectObjects[index], effectPos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			G_SpBackFireObject.transform.parent = G_TransChara;
			G_SpBackFireObject.transform.localScale = new Vector3(1f, 1f, 1f);
			G_SpBackFireObject.transform.localPosition = effectPos;
			G_SpBackFireObject.transform.localRotation = Quaternion.identity;
			G_SpBackFireRender = G_SpBackFireObject.GetComponentInChildren<RenderQueueAdjuster>();
			// Ties the adjuster to the body sprite so the fire's render order follows that widget.
			G_SpBackFireRender.targetWidget = G_TransBodyImg.gameObject.GetComponent<UISprite>();
			// Scale grows with character size relative to 0.56, e.g. a size of 0.56 gives 1 and a
			// size of 1.12 gives 2; z stays 1.
			float scale = 1f * (float)RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;
			G_SpBackFireObject.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}

	public void NextSpFireOnOff()
	{
		if (G_SpBackFireObject != null)
		{
			if (G_SpBackFireRender != null)
			{
				G_SpBackFireRender.OnDisable();
				G_SpBackFireRender = null;
			}
			Object.Destroy(G_SpBackFireObject);
			G_SpBackFireObject = null;
		}
	}

	public void KKDFireSOn()
	{
		// Slot 0 holds the fire rotated against the turn angle; slot 1 holds the unrotated fire
		// from KKDFireOn.
		if (G_KKDFireEfc[0] == null)
		{
			Vector3 effectPos = new Vector3(0f, 0f, 0f);
			Vector3 euler = new Vector3(0f, 0f, 0f - G_TurnAng);
			G_KKDFireEfc[0] = (Object.Instantiate(G_EffectObjects[0], effectPos, Quaternion.Euler(euler)) as GameObject);
			G_KKDFireEfc[0].transform.parent = G_TransChara;
			G_KKDFireEfc[0].transform.localScale = new Vector3(1f, 1f, 1f);
			G_KKDFireEfc[0].transform.localPosition = effectPos;
			// The rotation is set again after parenting because the spawn rotation was given in
			// world space.
			G_KKDFireEfc[0].transform.localEulerAngles = new Vector3(0f, 0f, 0f - G_TurnAng);
			// Only slot 0's particle system is cached here.
			G_KKDFireParticle = G_KKDFireEfc[0].GetComponentInChildren<ParticleSystem>();
		}
	}

	public void KKDFireOn()
	{
		if (G_KKDFireEfc[1] == null)
		{
			Vector3 effectPos = new Vector3(0f, 0f, 0f);
			G_KKDFireEfc[1] = Object.Instantiate(G_EffectObjects[1], effectPos, Quaternion.Euler(Vector3.zero)) as GameObject;
			G_KKDFireEfc[1].transform.parent = G_TransChara;
			G_KKDFireEfc[1].transform.localScale = new Vector3(1f, 1f, 1f);
			G_KKDFireEfc[1].transform.localPosition = effectPos;
		}
	}

	/// <summary>
	/// _num picks the G_KKDFireEfc slot, 0 or 1; the cached particle reference is cleared whichever
	/// slot is removed.
	/// </summary>
	public void KKDFireOff(int _num)
	{
		if (G_KKDFireEfc[_num] != null)
		{
			Object.Destroy(G_KKDFireEfc[_num]);
			G_KKDFireEfc[_num] = null;
			if (G_KKDFireParticle != null)
			{
				G_KKDFireParticle = null;
			}
		}
	}

	private void StartComboRariat(PART_EFC _efctype, double _angle)
	{
		// The angle is stored for later reads by SetAngleComboRariat and SetAngleComboPuppet.
		G_LariatAngle = _angle;
		Vector3 position = new Vector3(0f, 0f, 1f);
		G_LariatObject = (Object.Instantiate(G_EffectObjects[(int)_efctype], position, Quaternion.LookRotation(Vector3.forward)) as GameObject);
		G_LariatObject.transform.parent = G_TransChara;
		G_LariatObject.transform.localScale = new Vector3(1f, 1f, 1f);
		G_LariatObject.transform.localPosition = position;
		G_LariatObject.transform.localRotation = Quaternion.identity;
		G_LariatRender = G_LariatObject.GetComponentInChildren<RenderQueueAdjuster>();
		G_LariatPart = G_LariatObject.GetComponentInChildren<ParticleSystem>();
		// Particles emitted during spawn are cleared and the emitter and adjuster are switched
		// off, and the coroutine restarts them one fixed step later, after the object sits at its
		// local pose under the chara transform.
		G_LariatPart.Stop();
		G_LariatPart.Clear();
		G_LariatPart.gameObject.SetActive(false);
		G_LariatRender.OnDisable();
		StartCoroutine(_ComboStartRariatCoroutin());
	}

	private System.Collections.IEnumerator _ComboStartRariatCoroutin()
	{
		// Reads the fields rather than locals, so it acts on whatever lariat the fields hold after
		// the wait.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_LariatPart.gameObject.SetActive(true);
		G_LariatPart.Play();
		G_LariatPart.Clear();
		G_LariatRender.OnEnable();
	}

	private void SetAngleComboRariat(double _angle)
	{
		if (!(G_LariatObject == null))
		{
			G_LariatAngle = _angle;
			// Rotates only around z in local space; the value is kept in degrees as given.
			G_LariatObject.transform.localRotation = Quaternion.Euler(0f, 0f, (float)G_LariatAngle);
		}
	}

	private void StopComboRariat()
	{
		// Starts the stop coroutine if any of the three references is still set, so partial state
		// is also cleaned up.
		if (G_LariatPart != null || G_LariatRender != null || G_LariatObject != null)
		{
			StartCoroutine(_ComboStopLariatCoroutin());
		}
	}

	private System.Collections.IEnumerator _ComboStopLariatCoroutin()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (G_LariatPart != null)
		{
			// Turning emission off lets existing particles live out their lifetime instead of
			// vanishing at once; the object is destroyed only after the count reaches zero.
			ParticleSystem.EmissionModule emission = G_LariatPart.emission;
			emission.enabled = false;
			// The loop reads the shared field each fixed step, so it applies to whatever particle
			// system the field holds at that moment.
			while (G_LariatPart.particleCount > 0)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			G_LariatPart = null;
		}
		if (G_LariatRender != null)
		{
			G_LariatRender.OnDisable();
			G_LariatRender = null;
		}
		if (G_LariatObject != null)
		{
			Object.Destroy(G_LariatObject);
			G_LariatObject = null;
		}
	}

	private void StartComboPappetDoll(PART_EFC _efctype, double _angle, Transform _dolltrans)
	{
		Vector3 position = new Vector3(0f, 0f, 1f);
		G_PuppetObject = (Object.Instantiate(G_EffectObjects[(int)_efctype], position, Quaternion.LookRotation(Vector3.forward)) as GameObject);
		// Unlike the lariat, the puppet effect is parented to the given doll transform, not the
		// character.
		G_PuppetObject.transform.parent = _dolltrans;
		// Scale comes from StageDataManager's character size, e.g. a size of 0.8 gives x and y of
		// 0.8 with z at 1.
		float charaSize = StageDataManager.Instance.GetCharaSize(G_ObjIndex);
		G_PuppetObject.transform.localScale = new Vector3(charaSize, charaSize, 1f);
		G_PuppetObject.transform.localPosition = position;
		G_PuppetObject.transform.localRotation = Quaternion.identity;
		G_PuppetRender = G_PuppetObject.GetComponentInChildren<RenderQueueAdjuster>();
		G_PuppetPart = G_PuppetObject.GetComponentInChildren<ParticleSystem>();
		G_PuppetPart.Stop();
		G_PuppetPart.Clear();
		G_PuppetPart.gameObject.SetActive(false);
		G_PuppetRender.OnDisable();
		StartCoroutine(_ComboStartPuppetCoroutin());
	}

	private System.Collections.IEnumerator _ComboStartPuppetCoroutin()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_PuppetPart.gameObject.SetActive(true);
		G_PuppetPart.Play();
		G_PuppetPart.Clear();
		G_PuppetRender.OnEnable();
	}

	private void SetAngleComboPuppet(double _angle)
	{
		if (!(G_PuppetObject == null))
		{
			// The rotation is taken from the stored G_LariatAngle, and the _angle argument is not
			// read.
			G_PuppetObject.transform.localRotation = Quaternion.Euler(0f, 0f, (float)G_LariatAngle);
		}
	}

	private void StopComboPuppet()
	{
		if (G_PuppetPart != null || G_PuppetRender != null || G_PuppetObject != null)
		{
			StartCoroutine(_ComboStopPuppetCoroutin());
		}
	}

	private System.Collections.IEnumerator _ComboStopPuppetCoroutin()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (G_PuppetPart != null)
		{
			ParticleSystem.EmissionModule emission = G_PuppetPart.emission;
			emission.enabled = false;
			while (G_PuppetPart.particleCount > 0)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			G_PuppetPart = null;
		}
		if (G_PuppetRender != null)
		{
			G_PuppetRender.OnDisable();
			G_PuppetRender = null;
		}
		if (G_PuppetObject != null)
		{
			Object.Destroy(G_PuppetObject);
			G_PuppetObject = null;
		}
	}

	private void StartComboTrail(PART_EFC _efctype = PART_EFC.HOMINGTRAIL_FIRE)
	{
		// The whole setup runs in the coroutine, so the trail fields are still unset when this
		// method returns.
		StartCoroutine(_ComboStartTrailCoroutin(_efctype));
	}

	private System.Collections.IEnumerator _ComboStartTrailCoroutin(PART_EFC _efctype)
	{
		// Creation itself is deferred one fixed step, then the emitter is reset and restarted one
		// more step later.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 tmppos = new Vector3(0f, 0f, 1f);
		G_TrailObject = (Object.Instantiate(G_EffectObjects[(int)_efctype], tmppos, Quaternion.LookRotation(Vector3.forward)) as GameObject);
		G_TrailObject.transform.parent = G_TransChara;
		G_TrailObject.transform.localScale = new Vector3(1f, 1f, 1f);
		G_TrailObject.transform.localPosition = tmppos;
		G_TrailObject.transform.localRotation = Quaternion.identity;
		G_TrailRenderAdjuster = G_TrailObject.GetComponentInChildren<RenderQueueAdjuster>();
		G_TrailRenderAdjuster.targetWidget = G_TransBodyImg.gameObject.GetComponent<UISprite>();
		G_TrailPart = G_TrailObject.GetComponentInChildren<ParticleSystem>();
		G_TrailPart.Stop();
		G_TrailPart.Clear();
		G_TrailPart.gameObject.SetActive(false);
		G_TrailRenderAdjuster.OnDisable();
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Guards the restart in case the trail part was cleared during the wait.
		if (G_TrailPart != null)
		{
			G_TrailPart.gameObject.SetActive(true);
			G_TrailPart.Play();
			G_TrailPart.Clear();
			G_TrailRenderAdjuster.OnEnable();
		}
	}

	private void StopComboTrail()
	{
		if (G_TrailPart != null || G_TrailRenderAdjuster != null || G_TrailObject != null)
		{
			StartCoroutine(_ComboStopTrailCoroutin());
		}
	}

	private System.Collections.IEnumerator _ComboStopTrailCoroutin()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (G_TrailPart != null)
		{
			ParticleSystem.EmissionModule emission = G_TrailPart.emission;
			emission.enabled = false;
			while (G_TrailPart.particleCount > 0)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
				// Leaves the wait early if the trail part was cleared meanwhile, then continues
				// with the adjuster and object cleanup.
				if (G_TrailPart == null)
				{
					break;
				}
			}
			G_TrailPart = null;
		}
		if (G_TrailRenderAdjuster != null)
		{
			G_TrailRenderAdjuster.OnDisable();
			G_TrailRenderAdjuster = null;
		}
		if (G_TrailObject != null)
		{
			Object.Destroy(G_TrailObject);
			G_TrailObject = null;
		}
	}

	/// <summary>
	/// Needs an existing trail, since the part and adjuster are used without checks; it replays the
	/// trail from empty after one fixed step.
	/// </summary>
	private System.Collections.IEnumerator ComboTrailReset()
	{
		G_TrailPart.Stop();
		G_TrailPart.Clear();
		G_TrailPart.gameObject.SetActive(false);
		G_TrailRenderAdjuster.OnDisable();
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_TrailPart.gameObject.SetActive(true);
		G_TrailPart.Play();
		G_TrailPart.Clear();
		G_TrailRenderAdjuster.OnEnable();
	}

	public void SetShieldEffectON()
	{
		// Any shield run already in progress is cut short before a new one starts.
		StartCoroutine(ShieldEffectKick());
	}

	private System.Collections.IEnumerator ShieldEffectKick()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// While an earlier run is ACTIVE, the quit flag is held true each fixed step so its
		// stoppable fades end; UpdateShieldEffect then sets WAIT and the loop exits.
		while (G_ShieldStatus == SHIELD_STS.ACTIVE)
		{
			G_ShieldQuitF = true;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// The flag must be cleared before the new run starts, otherwise its fades would stop on
		// their first step.
		G_ShieldQuitF = false;
		StartCoroutine(UpdateShieldEffect());
	}

	private System.Collections.IEnumerator UpdateShieldEffect()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_ShieldStatus = SHIELD_STS.ACTIVE;
		// Sprite slot 4 is the shield overlay whose alpha this sequence drives.
		G_SprList[4].alpha = 0.7f;
		// Runs a 0.25 s hold at full alpha and then a 0.25 s fade, one after the other; WAIT is
		// set only when both have ended, including when stopped early.
		yield return StartCoroutine(UpdateShieldDisp());
		yield return StartCoroutine(UpdateShieldFade());
		G_ShieldStatus = SHIELD_STS.WAIT;
	}

	private System.Collections.IEnumerator UpdateShieldDisp()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Fade fade = new Fade();
		// The callback changes nothing visible; it only aborts the 0.25 s hold when a new shield
		// run asks to quit.
		yield return StartCoroutine(fade.FloatFade_Stoppable(delegate(float _t)
		{
			if (G_ShieldQuitF)
			{
				fade.StopCurrentFade();
			}
		}, 0.25f));
	}

	private System.Collections.IEnumerator UpdateShieldFade()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Fade fade = new Fade();
		yield return StartCoroutine(fade.FloatFade_Stoppable(delegate(float _t)
		{
			if (G_ShieldQuitF)
			{
				fade.StopCurrentFade();
			}
			else
			{
				// Linear fade from 0.7 to 0, e.g. at _t = 0.5 alpha is 0.35; if stopped early,
				// alpha keeps its last value until the next run resets it to 0.7.
				G_SprList[4].alpha = Fade.Lerp(0.7f, 0f, _t, Easing.Linear);
			}
		}, 0.25f));
	}

	public System.Collections.IEnumerator SetSkillChargeEffect()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Shows the charge status effect, its status text and a sound, holds them for 1.5 s of
		// fixed time, then removes text and effect.
		SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.CARGE);
		GameObject _obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.SKILLCHARGE);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26);
		yield return this.WaitForFixedSeconds(1.5f);
		TextEffectOff(_obj);
		ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.CARGE);
	}

	public System.Collections.IEnumerator HealEffectKick(NIKU_ENUMS.CHRBUFFTYPE _buffType)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Only the three heal buff types show anything; any other type ends the coroutine after
		// one fixed step with no effect.
		if (_buffType == NIKU_ENUMS.CHRBUFFTYPE.HEAL_S || _buffType == NIKU_ENUMS.CHRBUFFTYPE.HEAL_M || _buffType == NIKU_ENUMS.CHRBUFFTYPE.HEAL_L)
		{
			SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.HEAL);
			GameObject _obj = SeqBattle.ShowStatusChangeText(_buffType);
			yield return this.WaitForFixedSeconds(1.5f);
			ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.HEAL);
			TextEffectOff(_obj);
		}
	}

	public void SetRarityCircle(CIRCLE_RARITY _rarity)
	{
		// Creates the ring only if none exists yet, the rarity value is below 6, and that rarity
		// has a prefab; otherwise nothing happens.
		if (!(G_MyBottomRarityCircleObj != null) && (int)_rarity < 6 && G_BottomRarityCircleObj[(int)_rarity] != null)
		{
			Vector3 pos = new Vector3(0f, -70f, 0f);
			G_MyBottomRarityCircleObj = (Object.Instantiate(G_BottomRarityCircleObj[(int)_rarity], pos, Quaternion.LookRotation(Vector3.forward)) as GameObject);
			// Parented to the shadow transform, 70 units below its origin, so the ring sits at the
			// character's feet.
			G_MyBottomRarityCircleObj.transform.parent = G_TransShadow;
			G_MyBottomRarityCircleObj.transform.localScale = Vector3.one;
			G_MyBottomRarityCircleObj.transform.localEulerAngles = Vector3.zero;
			G_MyBottomRarityCircleObj.transform.localPosition = pos;
			G_MyBottomRarityCircleObj.transform.localRotation = Quaternion.identity;
			G_RarityCircleAnim = G_MyBottomRarityCircleObj.GetComponent<CharaRarityCircleAnimation>();
		}
	}

	public bool CheckRarityCircleInitialize()
	{
		if (G_RarityCircleAnim != null)
		{
			// False until the ring exists and its animation component reports that it has
			// initialized.
			return G_RarityCircleAnim._Initialize;
		}
		return false;
	}

	/// <summary>
	/// Requires SetRarityCircle to have created the ring, since the object and animator are used
	/// without checks.
	/// </summary>
	public void RarityCircleAnimStart()
	{
		G_MyBottomRarityCircleObj.SetActive(true);
		G_RarityCircleAnim.AnimationStart();
	}

	public void RarityCircleAnimStop()
	{
		G_RarityCircleAnim.AnimationStop();
		G_MyBottomRarityCircleObj.SetActive(false);
	}

	public void RarityCircleDelete()
	{
		if (G_MyBottomRarityCircleObj != null)
		{
			if (G_RarityCircleAnim != null)
			{
				G_RarityCircleAnim = null;
			}
			Object.Destroy(G_MyBottomRarityCircleObj);
			G_MyBottomRarityCircleObj = null;
		}
	}

	public void SetTurnAnimationCircle()
	{
		// Both rings are created once and kept hidden by default only if their prefabs start
		// inactive; _SetCursorON chooses which one to show.
		if (G_PlayerTurnAnimationObj == null)
		{
			Vector3 pos = new Vector3(0f, -70f, 0f);
			G_PlayerTurnAnimationObj = (Object.Instantiate(G_BottomTurnAnimationObj[0], pos, Quaternion.LookRotation(Vector3.forward)) as GameObject);
			G_PlayerTurnAnimationObj.transform.parent = G_TransShadow;
			// The 1.78 scale is close to the 12.5/7 used by the charge effect.
			G_PlayerTurnAnimationObj.transform.localScale = new Vector3(1.78f, 1.78f, 1f);
			G_PlayerTurnAnimationObj.transform.localEulerAngles = Vector3.zero;
			G_PlayerTurnAnimationObj.transform.localPosition = pos;
			G_PlayerTurnAnimationObj.transform.localRotation = Quaternion.identity;
		}
		if (G_PartnerTurnAnimationObj == null)
		{
			Vector3 position = new Vector3(0f, -70f, 0f);
			G_PartnerTurnAnimationObj = (Object.Instantiate(G_BottomTurnAnimationObj[1], position, Quaternion.LookRotation(Vector3.forward)) as GameObject);
			G_PartnerTurnAnimationObj.transform.parent = G_TransShadow;
			G_PartnerTurnAnimationObj.transform.localScale = new Vector3(1.78f, 1.78f, 1f);
			G_PartnerTurnAnimationObj.transform.localEulerAngles = Vector3.zero;
			G_PartnerTurnAnimationObj.transform.localPosition = position;
			G_PartnerTurnAnimationObj.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Destroys the rings but leaves the fields set, so SetTurnAnimationCircle will not recreate
	/// them afterwards.
	/// </summary>
	public void TurnAnimationDelete()
	{
		if (G_PlayerTurnAnimationObj != null)
		{
			Object.Destroy(G_PlayerTurnAnimationObj);
		}
		if (G_PartnerTurnAnimationObj != null)
		{
			Object.Destroy(G_PartnerTurnAnimationObj);
		}
	}

	public void _SetCursorON(bool _isCoop, bool _isMyturn)
	{
		// Both rings are hidden first so at most one is ever shown.
		_SetCursorOFF();
		if (G_PlayerTurnAnimationObj != null)
		{
			GameObject gameObject = G_PlayerTurnAnimationObj;
			// In co-op when it is not this player's turn the partner ring is shown; in every other
			// case the player ring is shown, e.g. solo play always shows the player ring.
			if (_isCoop && !_isMyturn)
			{
				gameObject = G_PartnerTurnAnimationObj;
			}
			gameObject.SetActive(true);
		}
	}

	public void _SetCursorOFF()
	{
		if (G_PlayerTurnAnimationObj != null)
		{
			G_PlayerTurnAnimationObj.SetActive(false);
		}
		if (G_PartnerTurnAnimationObj != null)
		{
			G_PartnerTurnAnimationObj.SetActive(false);
		}
	}

	public void SetLockonArrow(int _id)
	{
		// An id of -1 leaves the arrow untouched rather than clearing it.
		if (_id != -1)
		{
			_SetLockonArrow(SeqBattle.GetChrStatus(_id).nowpos2);
		}
	}

	public void SetLockonArrowPos(Vector2 _pos)
	{
		_SetLockonArrow(_pos);
	}

	private void _SetLockonArrow(Vector2 _pos)
	{
		if (G_LockonArrowObj == null)
		{
			G_LockonArrowObj = (Object.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.LOCKONARROW), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
			// The arrow gets this ball's layer so the same camera draws it.
			NGUITools.SetLayer(G_LockonArrowObj, base.gameObject.layer);
			G_LockonArrowObj.transform.parent = G_BaseFixIconEffectObj.transform;
			G_LockonArrowObj.transform.localScale = new Vector3(1f, 1f, 1f);
			G_LockonArrowObj.transform.localPosition = Vector3.zero;
			G_LockonArrowObj.transform.localRotation = Quaternion.identity;
			G_LockonArrow = G_LockonArrowObj.GetComponentInChildren<SkillArrow>();
		}
		int arrowLength = (int)NikuMath.GetPoint2Dist(G_Transform.localPosition, _pos);
		// The length is shortened by SHOOT_MAX_CNT only when the distance exceeds it, e.g. if that
		// constant were 50, a distance of 300 gives 250 and a distance of 40 stays 40.
		if (arrowLength - SHOOT_MAX_CNT > 0)
		{
			arrowLength -= SHOOT_MAX_CNT;
		}
		G_LockonArrow.SetArrowLength(arrowLength);
		G_LockonArrow.SetArrowDisp(_flag: true);
		double point2Ang = NikuMath.GetPoint2Ang(G_Transform.localPosition, _pos);
		// The 90 degree shift converts the angle from GetPoint2Ang into the arrow's own rotation.
		point2Ang -= 90.0;
		G_LockonArrow.SetArrowAngle((float)point2Ang);
	}

	public void ClrLockonArrow()
	{
		if (G_LockonArrowObj != null)
		{
			// Hides the arrow before destroying it, then drops both references so the next call
			// builds a fresh one.
			G_LockonArrow.SetArrowDisp(_flag: false);
			Object.Destroy(G_LockonArrowObj);
			G_LockonArrowObj = null;
			G_LockonArrow = null;
		}
	}

	public void SetChargeEffect()
	{
		if (G_ChargeEffectObj == null)
		{
			G_ChargeEffectObj = (Object.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.CHARGEEFFECT), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
			NGUITools.SetLayer(G_ChargeEffectObj, base.gameObject.layer);
			G_ChargeEffectObj.transform.parent = G_TransChara;
			// 12.5/7 is about 1.79; the effect is rotated 180 degrees around z.
			float scale = 12.5f / 7f;
			G_ChargeEffectObj.transform.localScale = new Vector3(scale, scale, 1f);
			G_ChargeEffectObj.transform.localPosition = Vector3.zero;
			G_ChargeEffectObj.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
		}
	}

	public void ClrChargeEffect()
	{
		if (G_ChargeEffectObj != null)
		{
			Object.Destroy(G_ChargeEffectObj);
			G_ChargeEffectObj = null;
		}
	}

	public void SetLaunchEffect()
	{
		if (G_LaunchEffectObj == null)
		{
			G_LaunchEffectObj = (Object.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.LAUNCHEFFECT), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
			NGUITools.SetLayer(G_LaunchEffectObj, base.gameObject.layer);
			G_LaunchEffectObj.transform.parent = G_TransHeadImg;
			// 75/28 is about 2.68; this effect follows the head image rather than the body.
			float scale = 75f / 28f;
			G_LaunchEffectObj.transform.localScale = new Vector3(scale, scale, 1f);
			G_LaunchEffectObj.transform.localPosition = Vector3.zero;
			G_LaunchEffectObj.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
		}
	}

	public void ClrLaunchEffect()
	{
		if (G_LaunchEffectObj != null)
		{
			Object.Destroy(G_LaunchEffectObj);
			G_LaunchEffectObj = null;
		}
	}

	public void NormalShotTrail()
	{
		// Reuses the combo trail path with the movement-tail prefab, so StopComboTrail also
		// removes it.
		StartComboTrail(PART_EFC.CARA_MOVE_TAIL);
	}

	/// <summary>
	/// Takes an effect made elsewhere and gives it this ball's layer, the chara transform as parent
	/// and the same 12.5/7 scale as the charge effect.
	/// </summary>
	public void SetChrBottomLayer(GameObject _efcobj)
	{
		if (_efcobj != null)
		{
			NGUITools.SetLayer(_efcobj, base.gameObject.layer);
			_efcobj.transform.parent = G_TransChara;
			float scale = 12.5f / 7f;
			_efcobj.transform.localScale = new Vector3(scale, scale, 1f);
			_efcobj.transform.localPosition = Vector3.zero;
		}
	}

	public void SetRedThunderRopeEffect()
	{
		GameObject gameObject = null;
		// No field keeps this object, so it cannot be cleared early and ends only by the timed
		// destroy.
		gameObject = (Object.Instantiate(G_EffectObjects[55], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
		gameObject.transform.parent = G_TransChara;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		if (gameObject != null)
		{
			// Destroyed after DH_SCA_1STDOWN seconds.
			Object.Destroy(gameObject, DH_SCA_1STDOWN);
		}
	}

	public System.Collections.IEnumerator SetSkillCountUpEffect()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		GameObject _obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.SKILLCOUNTUP);
		yield return this.WaitForFixedSeconds(1.5f);
		TextEffectOff(_obj);
	}

	public bool isFreezeEffectSts()
	{
		// Freeze state is read from whether status icon effect slot 5 is active, not from
		// G_FreezeState.
		return G_StatusIconEffects[5].activeSelf;
	}
}
