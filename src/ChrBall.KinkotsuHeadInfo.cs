using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// KinkotsuHeadInfo
	/// </summary>
	private class KinkotsuHeadInfo : AcAttackVar
	{
		/// <summary>
		/// CmGameObjectを保持している : Damィィィィ
		/// </summary>
		public ComboSkillEffect<GameObject> HeadEffect;
		public UISpriteAnimation HeadEffectAnimation;

		/// <summary>
		/// KinkotsuHeadInfo
		/// </summary>
		/// <param name="_myChrId">This chrid.</param>
		public KinkotsuHeadInfo(int _myChrId)
		{
			// HeadEffect and HeadEffectAnimation are left unset here.
			Initialize(_myChrId);
		}
	}
}
