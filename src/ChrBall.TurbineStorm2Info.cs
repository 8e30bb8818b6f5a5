/*
 * Derives the tornado and shockwave sizes from comboRank and character scale through virtual
 * properties, and holds the tornado effect and the list of shockwave effects.
 */
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
	//バトルコンボクラス
	private class TurbineStorm2Info : AcAttackVar
	{
		/*---- Internal use Data member ----*/
		public virtual int shockWaveNum { get { return comboRank + 2; } }
		public virtual float shockWaveRange { get { return DH_BULLETSTART_HEIGHT; } }

		public virtual UnityEngine.Vector3 tatsumakiScale { get { var result = UnityEngine.Vector3.one; return result; } }
		/// <summary>
		/// The range scales with the character; for example, chrScale 1.5 gives 180.
		/// </summary>
		public virtual float tatsumakiRange { get { var result = 120 * myStatus.chrScale; return result; } }
		public virtual float tatsumakiStartScale { get { var result = 1.5f; return result; } }
		/// <summary>
		/// The last scale grows by 0.35 per rank above 1: rank 1 gives 3.0 and rank 4 gives 3.0 +
		/// 1.05 = 4.05.
		/// </summary>
		public virtual float tatsumakiLastScale { get { var result = 3.0f + 1.0f * ((comboRank - 1) * (0.35f)); return result; } }

		public virtual float shockWaveScale { get { return 1; } }
		/// <summary>
		/// The size follows shockWaveScale, so overriding the scale changes the size too.
		/// </summary>
		public virtual float shockWaveSize { get { return 50 * shockWaveScale; } }

		/*---- Controllable data member ----*/

		public TurbineStorm2Info(int _myChrId)
		{
			Initialize(_myChrId);
			// Only the shockwave list is created here; TornadoEffect starts null.
			ShockwaveList = new List<ComboSkillEffect<TurbineStorm2_ShockWave>>();
		}

		//CmGameObjectを保持しているController 配列
		public ComboSkillEffect<TurbineStorm2_Tatsumaki> TornadoEffect;
		public List<ComboSkillEffect<TurbineStorm2_ShockWave>> ShockwaveList;
	}
}
