using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 二対(なし)で処理を行うエフェクト定義クラス
/// </summary>
/// <remarks>
/// 行動者二人で処理を行う必殺技はこれを継承する。
/// </remarks>
public abstract class SpAttackVar2vsNone : SpAttackVar2vsBase
{	/// <summary>
	/// SpAttackVar2vsNoneの初期化
	/// </summary>
	/// <param name="_atkMainId">必殺技行動者メインID</param>
	/// <param name="_atkSubId">必殺技行動者サブID</param>
	public override void Initialize(int _atkMainId, int _atkSubId)
	{
		// Passes straight through; it exists so subclasses can chain to it.
		base.Initialize(_atkMainId, _atkSubId);
	}

	/// <summary>
	/// SpAttackVar2vsNoneの初期化
	/// </summary>
	/// <param name="_sklUseId">必殺技行動者ID</param>
	/// <param name="_tagRunId">同時行動者ID</param>
	public override void Initialize(int _sklUseId, int _tagRunId, TagSpecialData.Type tagType)
	{
		// Passes straight through to the tag-move initializer.
		base.Initialize(_sklUseId, _tagRunId, tagType);
	}
}
