public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス
	//===========
	#region 淫乱ソープストリームフィーバー
	
	class PromiscuousHipAttackExecutionData : AcAttackVar
	{
		/*---- Internal use Data member ----*/
		public const float TRAVEL_SPEED = 900f;
		
		//コントローラ
		public ComboSkillEffect<PromiscuousHipAttackController> Body;
		
		/*---- Operational Member ----*/
		public int rcvId;
		public ChrStatus rcvStatus;
		public ChrBall rcvBall;
		public TargetAim target;

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			
			//エフェクトの発生処理
			Body = new ComboSkillEffect<PromiscuousHipAttackController>(
				myBall.G_TransChrBase.gameObject, myBall, ComboSkillEffectPrefabType.Main);
			// The controller's Init runs right after creation, still inside Initialize, so Body is
			// initialized before SetRcv can be called.
			Body.script.Init();
		}

		public void SetRcv(int targetId)
		{
			rcvId = targetId;
			// A negative id updates rcvId only; rcvStatus and rcvBall keep whatever an earlier
			// call set.
			if(rcvId >= 0){
				rcvStatus = SeqBattle.GetChrStatus(rcvId);
				rcvBall = rcvStatus.chrBall;
			}
		}
		
		public void ClearEffects()
		{
			Body.SafeDestroy();
		}
		
	}
	
	#endregion
	//===========
}
