/*
 * Defines two combo data classes. FossilManiaExecutionData builds its rock and hammer effects in
 * Initialize. SetRcv then binds a main target, picks a facing sign and places the rock on that
 * side, and CleanExecutionData destroys both effects. SingDemolitionWaveInfo holds onomatopoeia,
 * bear and wave effects with a lazily created bullet id set. IsPreparationFail reports whether any
 * effect failed to prepare or bullet ids are short, and CleanUp destroys the effects.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
	//====
	// データクラス
	#region QU.HOT! HAMMER
	private class FossilManiaExecutionData : AcAttackVar
	{
		#region Internal use Data member
		/// <summary>当たり判定の半径</summary>
		public virtual float Radius { get { return CoFossilMania.HitLen; } }
		#endregion

		#region Controllable data member
		public ComboSkillEffect<FossilRockController>	Rock;
		public ComboSkillEffect<UIPanel>	Hammer;
		
		/// <summary>メインターゲットのステータス。</summary>
		public ChrStatus rcvStatus;
		/// <summary>メインターゲットのボール。</summary>
		public ChrBall rcvBall;
		
		/// <summary>戦略データなどに指定が無い場合は自動追従を行うが、指定がある場合は自動追従を行わない。</summary>
		public bool isFollowingRcv;
		/// <summary>左右方向の位置増減数</summary>
		public int HorizontalModifier  = -1;
		#endregion

		#region Operational
		public override void Initialize(int _myChrId)
		{
			// The effects are built after base.Initialize because they need myBall. The rock is
			// parented to the BulletManager object and the hammer under the character base
			// transform.
			base.Initialize(_myChrId);

			//【スケールリプレイ拡張】 原画IDでインスタンス化するように変更
			//ローカル変数の定義を削除→データクラスのDefaultAssetNameを利用
			Rock = new ComboSkillEffect<FossilRockController>(BulletManager.Instance.gameObject, myBall, ComboSkillEffectPrefabType.Main);
			
			//【アセットバンドル】 原画IDでインスタンス化するように変更
			//ローカル変数の定義削除
			Hammer = new ComboSkillEffect<UIPanel>(myBall.G_TransChrBase.gameObject, myBall, ComboSkillEffectPrefabType.Other, "Hammer");
		}
		
		/// <summary>現在のRockのデフォルトスケール。``rcvStatus``が与えられない場合は既定値を返す。</summary>
		public float DefaultRockScale { get {
			// Example: a target with chrScale 2 gives 1.12. Before SetRcv has set rcvStatus, the
			// value stays 0.56.
			return (rcvStatus != null) ? 0.56f * rcvStatus.chrScale : 0.56f;
		} }
		
		public void SetRcv(int rcvId)
		{
			rcvStatus = SeqBattle.GetChrStatus(rcvId);
			rcvBall = rcvStatus.chrBall;
			// The modifier is 1 when the target is to the right, and -1 otherwise, including when
			// both x values are equal.
			HorizontalModifier = myStatus.nowpos2.x < rcvStatus.nowpos2.x ? 1 : -1;
			var dh = myStatus.sizeH;
			// The rock sits one half-height toward the target and an eighth of it downward. For
			// example, sizeH 80 facing right gives (80, -10).
			Rock.localPosition = new Vector3(dh * HorizontalModifier, dh / -8f);
		}

		public void CleanExecutionData()
		{
			Rock.SafeDestroy();
			Hammer.SafeDestroy();
		}
		#endregion
	}
	#endregion
	// Data Class：BLINK BREAK
	private class SingDemolitionWaveInfo : AcAttackVar, IHaveBulletIdSet
	{
		// small SingDemolitionWaveOnomatope:prefabファイルの参照
		public List<ComboSkillEffect<SingDemolitionWaveOnomatope>> comboEff; 
		
		// Main熊 SingDemolitionWaveMa:prefabファイルの参照
		public ComboSkillEffect<ColorObject> maEff;

		// wave SingDemolitionWaveWave:prefabファイル
		public ComboSkillEffect<SingDemolitionWaveWave> waveEff;

		HashSet<int> _bulletIdSet;
		public HashSet<int> BulletIdSet {
			// Created on first read, so BulletIdSet is never null.
			get{ return _bulletIdSet ?? (_bulletIdSet = new HashSet<int>()); }
		}

		public int OnomatopeCount { get { return 4; } }
		
		public float BulletSize { get { return 50; } }
		
		public float BulletSpeed{ get { return 600; } }
		
		public bool IsPreparationFail {
			get {
				// A null comboEff list does not count as a failure, but maEff and waveEff must be
				// assigned or this throws.
				bool comboEffFailed = comboEff != null && comboEff.Exists(_cse=>!_cse.isPreparationOk);
				bool maEffFailed = !maEff.isPreparationOk;
				bool waveEffFailed = !waveEff.isPreparationOk;
				// Having fewer bullet ids than OnomatopeCount (4) also counts as a failure.
				bool lacksBulletIds = BulletIdSet.Count < OnomatopeCount;
				return comboEffFailed || maEffFailed || waveEffFailed || lacksBulletIds;
			}
		}

		public void CleanUp()
		{
			// Unlike IsPreparationFail, this expects comboEff to be non-null.
			comboEff.ForEach(_cse=>_cse.SafeDestroy());
			comboEff.Clear();
			maEff.SafeDestroy();
			waveEff.SafeDestroy();
		}
	}
}
