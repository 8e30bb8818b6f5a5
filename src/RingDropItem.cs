/*
 * Animates one dropped reward from where an enemy fell to a per-type collection point on the stage
 * UI, then records the new item count for that type. SetDropItem places and shows the item and
 * starts DropItemGetCoroutine. That coroutine runs a fixed chain of tween phases, each waiting for
 * the previous one: pop up, pop down, bounce up, bounce down, a pause, rise, then the move to the
 * collection point. Each phase tweens three things at once: the whole item's scale, the reward
 * icon's height and the shadow's scale. When the chain ends, the item is reset and hidden and
 * IsActive goes back to false.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using Beltelio;
using NORVIRIX;
using System.Collections.Generic;
using Niku.Models.Data;

/// <summary>
/// One drop slot; IsActive is true from SetDropItem until the end of DropItemGetCoroutine.
/// </summary>
public class RingDropItem : MonoBehaviour
{
	[SerializeField] private Transform MyTrans;
	[SerializeField] private GameObject MyObject;
	
	[SerializeField] private Transform ShadowTrans;
	[SerializeField] private UISprite ShadowSprite;
	
	[SerializeField] private Transform RewardIconTrans;
	[SerializeField] private GameObject RewardIconObject;
	[SerializeField] private RewardIcon RewardIcon;

	[SerializeField] private Transform capsuleIcon;
	[SerializeField] private Transform materialIcon;
	[SerializeField] private Transform otherIcon;
	[SerializeField] private GameObject DropEffectObj;
	
	/// <summary>
	/// Start and end of the final move. ItemGetMove fills these before its tween lambdas read them
	/// each frame.
	/// </summary>
	Vector3 G_MoveSrc;
	Vector3 G_MoveDst;
	/// <summary>
	/// Item count given to SetDropItem, written to StageObject only after the whole animation has
	/// finished.
	/// </summary>
	int G_ItmeNum;
	
	public bool IsActive{ get; private set; }
	public int ID{ get; private set; }
	public NIKU_ENUMS.DROPTYPE ItemType{ get; private set; }
	
	public Vector3 Position{
		get { return MyTrans.localPosition; }
		set { MyTrans.localPosition = value; }
	}
	/// <summary>
	/// Shadow position under the item per drop type. There is no fallback, so any type passed to
	/// SetDropItem must be a key here.
	/// </summary>
	readonly Dictionary<NIKU_ENUMS.DROPTYPE, Vector3> SHADOW_OFFSET = new Dictionary<NIKU_ENUMS.DROPTYPE, Vector3>() {
		{ NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE, new Vector3(0f, -20f, 1f) },
		{ NIKU_ENUMS.DROPTYPE.CHARA_BATTLE, new Vector3(0f, -20f, 1f) },
		{ NIKU_ENUMS.DROPTYPE.MEDAL, new Vector3(0f, -10f, 1f) },
		{ NIKU_ENUMS.DROPTYPE.MONEY, new Vector3(0f, -10f, 1f) },
		{ NIKU_ENUMS.DROPTYPE.TICKET, new Vector3(0f, -10f, 1f) },
	};	
	/// <summary>
	/// Local target of the final move per type. MEDAL and TICKET share a point, and a type without
	/// an entry cannot finish ItemGetMove.
	/// </summary>
	readonly Dictionary<NIKU_ENUMS.DROPTYPE, Vector3> DROPGET_POS = new Dictionary<NIKU_ENUMS.DROPTYPE, Vector3>() {
		{ NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE, new Vector3(-60f, -310f, 0f) },
		{ NIKU_ENUMS.DROPTYPE.CHARA_BATTLE, new Vector3(21f, -310f, 0f) },
		{ NIKU_ENUMS.DROPTYPE.MEDAL, new Vector3(96f, -310f, 0f) },
		{ NIKU_ENUMS.DROPTYPE.MONEY, new Vector3(221f, -310f, 0f) },
		{ NIKU_ENUMS.DROPTYPE.TICKET, new Vector3(96f, -310f, 0f) },
	};
	/// <summary>
	/// Resting shadow scale per type. Each tween phase shrinks the shadow from or toward this
	/// value, with (1,1,1) used when a type has no entry.
	/// </summary>
	readonly Dictionary<NIKU_ENUMS.DROPTYPE, Vector3> SHADOW_SCALE = new Dictionary<NIKU_ENUMS.DROPTYPE, Vector3>() {
		{ NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE, new Vector3(1f, 1f, 1f) },
		{ NIKU_ENUMS.DROPTYPE.CHARA_BATTLE, new Vector3(1f, 1f, 1f) },
		{ NIKU_ENUMS.DROPTYPE.MEDAL, new Vector3(1f, 0.8f, 1f) },
		{ NIKU_ENUMS.DROPTYPE.MONEY, new Vector3(1f, 1f, 1f) },
		{ NIKU_ENUMS.DROPTYPE.TICKET, new Vector3(1f, 1f, 1f) },
	};

	void Awake()
	{
		G_MoveSrc = new Vector3(0f, 0f, 0f);
		G_MoveDst = new Vector3(0f, 0f, 0f);
		// The sparkle starts hidden; DropItemGetCoroutine turns it on only for types outside
		// nonBattleDropTypeSet.
		DropEffectObj.SetActive(false);
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Runs on every frame of each scale tween, so a cut-in that starts mid-animation hides the
	/// icon and shadow at once. Nothing here shows them again; the next SetDropItem does that.
	/// </summary>
	void _CutinCheck(){
		if( AuthModel.PlayData.over_cutinplay ){
			RewardIconObject.SetActive(false);
			ShadowSprite.alpha = 0;
		}
	}
	
	/// <summary>
	/// Starts one drop. _slotno only chooses the reward data shown on the icon, and _itemNum is the
	/// count stored at the end. Calling this again while a drop is still running starts a second
	/// coroutine on the same transforms.
	/// </summary>
	public void SetDropItem( NIKU_ENUMS.DROPTYPE _type, Vector3 _pos, int _itemNum, int _slotno )
	{
		G_ItmeNum = _itemNum;
		GimicManager.Instance.SetItemDropSmoke(_pos);
		ItemType = _type;
		MyObject.SetActive(true);
		RewardIconObject.SetActive(true);
		IsActive = true;
		
		// With no data for the slot the icon is left as it was, still showing what it was last
		// given.
		var rewardData = StageDataManager.Instance.GetEnemyDropItemData( _slotno );
		if (rewardData != null) {
			this.RewardIcon.SetRewardData(rewardData, false);
		}
		
		// Only the icon transform that fits the type is scaled, and the rest keep whatever scale
		// they had.
		setItemScale();
		// Alpha goes back to 1 here because _CutinCheck may have set it to 0 during the previous
		// drop.
		ShadowSprite.MakePixelPerfect();
		ShadowSprite.alpha = 1f;
		
		// This also undoes the shadow shrink that ItemReturnUP leaves behind at the end of the
		// last drop.
		if( SHADOW_SCALE.ContainsKey( ItemType ) ) ShadowTrans.localScale = SHADOW_SCALE[ ItemType ];
		else ShadowTrans.localScale = new Vector3(1f, 1f, 1f);
		
		ShadowTrans.localPosition = SHADOW_OFFSET[ ItemType ];
		
		MyTrans.localPosition = _pos;
		
		// Runs on this component, so disabling it stops the chain before the count is recorded and
		// before IsActive is cleared.
		StartCoroutine( DropItemGetCoroutine( ItemType ) );
	}

	/// <summary>
	/// リングで既にアニメーションを行っているためにドロップ用の星が必要ない.
	/// </summary>
	private static readonly HashSet<NIKU_ENUMS.DROPTYPE> nonBattleDropTypeSet = new HashSet<NIKU_ENUMS.DROPTYPE> ()
	{
		NIKU_ENUMS.DROPTYPE.CHARA_BATTLE,
		NIKU_ENUMS.DROPTYPE.MONEY,
		NIKU_ENUMS.DROPTYPE.TICKET
	};	
	
	/// <summary>
	/// Icon z scale is set to 0; MEDAL gets 0.8 while the other types get 0.5.
	/// </summary>
	private void setItemScale ()
	{
		switch (this.ItemType) {
		case NIKU_ENUMS.DROPTYPE.CHARA_BATTLE:
		case NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE:
			capsuleIcon.localScale = new Vector3 (0.5f, 0.5f, 0f);
			break;
		case NIKU_ENUMS.DROPTYPE.MONEY:
		case NIKU_ENUMS.DROPTYPE.TICKET:
			otherIcon.localScale = new Vector3 (0.5f, 0.5f, 0f);
			break;
		case NIKU_ENUMS.DROPTYPE.MEDAL:
			materialIcon.localScale = new Vector3 (0.8f, 0.8f, 0f);
			break;
		}
	}
	
	/// <summary>
	/// The item's scale runs 1→2→1.2→1.44→1.2, waits, then goes →1.7→0.4. The icon's height runs
	/// 0→40→16→19.2→16→40. Phase times are 0.12+0.09+0.05+0.05+0.3+0.2+0.2, about 1.01 s, plus one
	/// fixed-update wait per phase.
	/// </summary>
	public IEnumerator DropItemGetCoroutine( NIKU_ENUMS.DROPTYPE _type )
	{
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_70, 1f);
		
		//リングでアニメーションを行って以下の条件のドロップしかないのでキラキラさせないように
		if (!nonBattleDropTypeSet.Contains (_type)) {
			// Of the listed types, only CHARA_NONBATTLE and MEDAL reach this line.
			DropEffectObj.SetActive(true);
		}
		
		yield return StartCoroutine(ItemPopUP());
		yield return StartCoroutine(ItemPopDW());
		// Bounce arguments: base scale 1.2, base icon height 16, factor 1.2 and 0.05 s, so the
		// peaks are 1.44 and 19.2.
		yield return StartCoroutine(ItemBoundUP(1.2f, 16f, 1.2f, 0.05f));
		yield return StartCoroutine(ItemBoundDW(1.2f, 16f, 1.2f, 0.05f));

		yield return this.WaitForFixedSeconds(0.3f);
		yield return StartCoroutine(ItemReturnUP());
		yield return StartCoroutine(ItemGetMove());
			
			
		// The count is written to StageObject's static field and then passed to its setter. MEDAL
		// and TICKET both go to the awake count.
		switch( _type ){
		case NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE:
			StageObject.NowCapsuleNonBattleNum = G_ItmeNum;
			StageObject.Instance.SetCapsuleNonBattleNum( StageObject.NowCapsuleNonBattleNum, true );
			break;
		case NIKU_ENUMS.DROPTYPE.CHARA_BATTLE:
			StageObject.NowCapsuleBattleNum = G_ItmeNum;
			StageObject.Instance.SetCapsuleBattleNum( StageObject.NowCapsuleBattleNum, true );
			break;
		case NIKU_ENUMS.DROPTYPE.MEDAL:
		case NIKU_ENUMS.DROPTYPE.TICKET:
			StageObject.NowAwakeNum = G_ItmeNum;
			StageObject.Instance.SetAwakeNum( StageObject.NowAwakeNum, true );
			break;
		case NIKU_ENUMS.DROPTYPE.MONEY:
			StageObject.NowMoneyNum = G_ItmeNum;
			StageObject.Instance.SetMoneyNum( StageObject.NowMoneyNum, true );
			break;
		}
		
		// Resets the tweened transforms so the next SetDropItem starts from the rest pose. Shadow
		// scale is left shrunk until SetDropItem sets it again.
		MyObject.transform.localScale = new Vector3(1f, 1f, 1f);
		MyObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		RewardIconTrans.localPosition = new Vector3(RewardIconTrans.localPosition.x, 0f, RewardIconTrans.localPosition.z);
		RewardIconTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
		
		ShadowTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
		
		DropEffectObj.SetActive(false);
		MyObject.SetActive(false);
		// Cleared last, only after the count is stored and the object is hidden.
		IsActive = false;
		
		yield break;
	}
	
	
	/// <summary>
	/// Every phase below has the same shape. It waits one fixed update, starts three FloatFade
	/// tweens of equal length, then yields each in turn, so the phase ends only when all three have
	/// finished.
	/// </summary>
	private IEnumerator ItemPopUP() 
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Coroutine[] retwk = new Coroutine[3];
		float tmptm = 0.12f;
		
		retwk[0] = StartCoroutine(Fade.FloatFade(__ =>
		{
			_CutinCheck();
			MyObject.transform.localScale = new Vector3(
				Fade.Lerp(1f, 2f, __, Easing.QuadOut),
				Fade.Lerp(1f, 2f, __, Easing.QuadOut),
				1f
				);
		}, tmptm, false));

		retwk[1] = StartCoroutine(Fade.FloatFade(__ =>
		{
			RewardIconTrans.localPosition = new Vector3(
				RewardIconTrans.localPosition.x,
				Fade.Lerp(0f, 40f, __, Easing.QuadOut),
				RewardIconTrans.localPosition.z
				);
		}, tmptm, false));
		
		Vector3 _startV;
		if(SHADOW_SCALE.ContainsKey( ItemType ) )
			_startV = SHADOW_SCALE[ ItemType ];
		else
			_startV = Vector3.one;
		
		retwk[2] = StartCoroutine(Fade.FloatFade(__ =>
		{
			ShadowTrans.localScale = new Vector3(
				Fade.Lerp(_startV.x, _startV.x-0.3f, __, Easing.QuadOut),
				Fade.Lerp(_startV.y, _startV.y-0.3f, __, Easing.QuadOut),
				ShadowTrans.localScale.z
				);
		}, tmptm, false));
		
		
		for (int ii = 0; ii < retwk.Length; ++ii) {
			yield return retwk[ii];
		}
	}
	
	private IEnumerator ItemPopDW() 
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Coroutine[] retwk = new Coroutine[3];
		float tmptm = 0.09f;
		
		retwk[0] = StartCoroutine(Fade.FloatFade(__ =>
		{
			_CutinCheck();
			MyObject.transform.localScale = new Vector3(
				Fade.Lerp(2f, 1.2f, __, Easing.QuadIn),
				Fade.Lerp(2f, 1.2f, __, Easing.QuadIn),
				1f
				);
		}, tmptm, false));

		retwk[1] = StartCoroutine(Fade.FloatFade(__ =>
		{
			RewardIconTrans.localPosition = new Vector3(
				RewardIconTrans.localPosition.x,
				Fade.Lerp(40f, 16f, __, Easing.QuadIn),
				RewardIconTrans.localPosition.z
				);
		}, tmptm, false));

		Vector3 _endV;
		if(SHADOW_SCALE.ContainsKey( ItemType ) )
			_endV = SHADOW_SCALE[ ItemType ];
		else
			_endV = Vector3.one;
		
		retwk[2] = StartCoroutine(Fade.FloatFade(__ =>
		{
			ShadowTrans.localScale = new Vector3(
				Fade.Lerp(_endV.x-0.3f, _endV.x, __, Easing.QuadIn),
				Fade.Lerp(_endV.y-0.3f, _endV.y, __, Easing.QuadIn),
				ShadowTrans.localScale.z
				);
		}, tmptm, false));

		for (int ii = 0; ii < retwk.Length; ++ii) {
			yield return retwk[ii];
		}
	}
	
	/// <summary>
	/// _val scales both ends, so with the arguments given the item grows 1.2→1.44 and the icon
	/// rises 16→19.2, both on a SinIn ease.
	/// </summary>
	private IEnumerator ItemBoundUP( float _basesc, float _basepy, float _val, float _tm ) 
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Coroutine[] retwk = new Coroutine[3];

		retwk[0] = StartCoroutine(Fade.FloatFade(__ =>
		{
			_CutinCheck();
			MyObject.transform.localScale = new Vector3(
				Fade.Lerp(_basesc, _basesc*_val, __, Easing.SinIn),
				Fade.Lerp(_basesc, _basesc*_val, __, Easing.SinIn),
				MyObject.transform.localScale.z
				);
		}, _tm, false));
		
		retwk[1] = StartCoroutine(Fade.FloatFade(__ =>
		{
			RewardIconTrans.localPosition = new Vector3(
				RewardIconTrans.localPosition.x,
				Fade.Lerp(_basepy, _basepy*_val, __, Easing.SinIn),
				RewardIconTrans.localPosition.z
				);
		}, _tm, false));

		Vector3 _startV;
		if(SHADOW_SCALE.ContainsKey( ItemType ) )
			_startV = SHADOW_SCALE[ ItemType ];
		else
			_startV = Vector3.one;

		retwk[2] = StartCoroutine(Fade.FloatFade(__ =>
		{
			ShadowTrans.localScale = new Vector3(
				Fade.Lerp(_startV.x, _startV.x-0.1f, __, Easing.SinIn),
				Fade.Lerp(_startV.y, _startV.y-0.1f, __, Easing.SinIn),
				ShadowTrans.localScale.z
				);
		}, _tm, false));


		for (int ii = 0; ii < retwk.Length; ++ii) {
			yield return retwk[ii];
		}
	}
	
	/// <summary>
	/// The mirror of ItemBoundUP. It must get the same arguments to land back exactly on _basesc
	/// and _basepy.
	/// </summary>
	private IEnumerator ItemBoundDW( float _basesc, float _basepy, float _val, float _tm ) 
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Coroutine[] retwk = new Coroutine[3];

		retwk[0] = StartCoroutine(Fade.FloatFade(__ =>
		{
			_CutinCheck();
			MyObject.transform.localScale = new Vector3(
				Fade.Lerp(_basesc*_val, _basesc, __, Easing.SinOut),
				Fade.Lerp(_basesc*_val, _basesc, __, Easing.SinOut),
				MyObject.transform.localScale.z
				);
		}, _tm, false));
		
		retwk[1] = StartCoroutine(Fade.FloatFade(__ =>
		{
			RewardIconTrans.localPosition = new Vector3(
				RewardIconTrans.localPosition.x,
				Fade.Lerp(_basepy*_val, _basepy, __, Easing.SinOut),
				RewardIconTrans.localPosition.z
				);
		}, _tm, false));

		Vector3 _endV;
		if(SHADOW_SCALE.ContainsKey( ItemType ) )
			_endV = SHADOW_SCALE[ ItemType ];
		else
			_endV = Vector3.one;
		
		retwk[2] = StartCoroutine(Fade.FloatFade(__ =>
		{
			ShadowTrans.localScale = new Vector3(
				Fade.Lerp(_endV.x-0.1f, _endV.x, __, Easing.SinOut),
				Fade.Lerp(_endV.y-0.1f, _endV.y, __, Easing.SinOut),
				ShadowTrans.localScale.z
				);
		}, _tm, false));

		for (int ii = 0; ii < retwk.Length; ++ii) {
			yield return retwk[ii];
		}
	}

	/// <summary>
	/// Grows the item to 1.7, which is where ItemGetMove's scale tween starts, and lifts the icon
	/// back to 40.
	/// </summary>
	private IEnumerator ItemReturnUP() 
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Coroutine[] retwk = new Coroutine[3];
		float tmpscst = 1.2f;
		float tmpsced = 1.7f;
		float tmptm = 0.2f;
		
		retwk[0] = StartCoroutine(Fade.FloatFade(__ =>
		{
			_CutinCheck();
			MyObject.transform.localScale = new Vector3(
				Fade.Lerp(tmpscst, tmpsced, __, Easing.QuadOut),
				Fade.Lerp(tmpscst, tmpsced, __, Easing.QuadOut),
				MyObject.transform.localScale.z
				);
		}, tmptm, false));

		retwk[1] = StartCoroutine(Fade.FloatFade(__ =>
		{
			RewardIconTrans.localPosition = new Vector3(
				RewardIconTrans.localPosition.x,
				Fade.Lerp(16f, 40f, __, Easing.QuadOut),
				RewardIconTrans.localPosition.z
				);
		}, tmptm, false));
		
		Vector3 _startV;
		if(SHADOW_SCALE.ContainsKey( ItemType ) )
			_startV = SHADOW_SCALE[ ItemType ];
		else
			_startV = Vector3.one;
		
		retwk[2] = StartCoroutine(Fade.FloatFade(__ =>
		{
			ShadowTrans.localScale = new Vector3(
				Fade.Lerp(_startV.x, _startV.x-0.3f, __, Easing.QuadOut),
				Fade.Lerp(_startV.y, _startV.y-0.3f, __, Easing.QuadOut),
				ShadowTrans.localScale.z
				);
		}, tmptm, false));
		
		
		for (int ii = 0; ii < retwk.Length; ++ii) {
			yield return retwk[ii];
		}
	}
	
	/// <summary>
	/// Shrinks the item from 1.7 to 0.4 while it flies to DROPGET_POS, with the icon tilting 70° as
	/// it goes.
	/// </summary>
	private IEnumerator ItemGetMove() 
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Coroutine[] retwk = new Coroutine[3];
		float tmptm = 0.2f;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_69, 1f);

		retwk[0] = StartCoroutine(Fade.FloatFade(__ =>
		{
			_CutinCheck();
			MyObject.transform.localScale = new Vector3(
				Fade.Lerp(1.7f, 0.4f, __, Easing.QuadOut),
				Fade.Lerp(1.7f, 0.4f, __, Easing.QuadOut),
				1f
				);
		}, tmptm, false));

		// Captured once, before the tween starts, so the lerp has a fixed starting point while
		// localPosition changes under it.
		G_MoveSrc = MyObject.transform.localPosition;
		G_MoveDst = DROPGET_POS[ ItemType ];
		retwk[1] = StartCoroutine(Fade.FloatFade(__ =>
		{
			MyObject.transform.localPosition = new Vector3(
				Fade.Lerp(G_MoveSrc.x, G_MoveDst.x, __, Easing.SinIn),
				Fade.Lerp(G_MoveSrc.y, G_MoveDst.y, __, Easing.SinOut),
				MyObject.transform.localPosition.z
				);
		}, tmptm, false));

		// An item starting at x ≤ 0 tilts by +70°, and one starting to the right tilts by -70°;
		// the sign depends only on the start position.
		if( G_MoveSrc.x <= 0f ){
			retwk[2] = StartCoroutine(Fade.FloatFade(__ =>
			{
				RewardIconTrans.localRotation = Quaternion.Euler ( 0f, 0f, Fade.Lerp(0, 70f, __, Easing.Linear));
			}, tmptm, false));
		}else{
			retwk[2] = StartCoroutine(Fade.FloatFade(__ =>
			{
				RewardIconTrans.localRotation = Quaternion.Euler ( 0f, 0f, -Fade.Lerp(0, 70f, __, Easing.Linear));
			}, tmptm, false));
		}

		for (int ii = 0; ii < retwk.Length; ++ii) {
			yield return retwk[ii];
		}
	}
}
