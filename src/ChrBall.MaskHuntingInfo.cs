/*
 * Holds the state of one mask hunting combo use. It keeps an arm effect with its start position,
 * the handles of running mask coroutines, two lists of body-double effects, and the x and y range
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス
	#region 内部クラス：小野コックウフィーバー
	private class MaskHuntingInfo : AcAttackVar
	{
		//ComboSkillEffect<GameObject>：prefabファイルのオブジェクトを格納する。
		//ComboSkillEffect<T>.script   ：オブジェクトのコントローラへの参照
		//ComboSkillEffect<T>.skillObj ：オブジェクトへの参照
		
		//オールフロントエンド稲垣専用のクラス
		public ComboSkillEffect<GameObject> Arm;
		public Vector3 startPos;

		/// <summary>
		/// Coroutine handles are kept so they can be passed to StopCoroutine.
		/// </summary>
		public List<Coroutine> maskMovement = new List<Coroutine>();	// なんとかハンテッドJr.のmaskAnime_field()を格納しておくリスト
		public List<ComboSkillEffect<CommonBodyDouble>> FaceHumanList = new List<ComboSkillEffect<CommonBodyDouble>>();	// を格納しておくリスト
		public List<ComboSkillEffect<CommonBodyDouble>> FaceList = new List<ComboSkillEffect<CommonBodyDouble>>();	// を格納しておくリスト
		public float yRange = 550;
		public float xRange = 500;

		/// <summary>
		/// The lists come from field initializers, so they already exist when Initialize runs.
		/// </summary>
		public MaskHuntingInfo(int _myChrId)
		{
			Initialize(_myChrId);
		}
	}
	#endregion
}
