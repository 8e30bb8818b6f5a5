/*
 * Decides at construction which side of the ring center the user is on and how far to offset the
 * bicycle effect.
 */
using UnityEngine;

public partial class ChrBall: UIPartsBase
{
	// バトルコンボクラス
	// 新スキル：前世紀の遺物・エンチャンティングバイシクル
	class EnchantingBicycleInfo : AcAttackVar
	{
		public bool bOnLeft;		// 画面左側ならtrueを立てる
		public float offset;		// 奥側轍の中央位置
		public ComboSkillEffect<GameObject> bike;	//「前世紀の遺物」自転車
		
		public EnchantingBicycleInfo(int _myChrId)
		{
			// This must run first, because both fields below read myStatus and mySize. Example:
			// mySize 100 and chrScale 0.5 give an offset of 100 + 75 = 175.
			Initialize(_myChrId);
			//最終配置判定は最終フレーム付近で行う前提
			this.bOnLeft = myStatus.nowpos2.x < NIKU.RingMiddleCenter.x;
			//深度と回転を勘案した配置比率と、キャラクタサイズ由来オフセット
			//描画深度は常にソート、回転はアニメーションで解決されるが、初期配置に影響する
			this.offset = mySize + (myStatus.chrScale * 150);
		}       
	}
}
