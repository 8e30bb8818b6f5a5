/// <summary>
/// 1人のみで処理を行うエフェクト定義クラス
/// </summary>
/// <remarks>
/// 行動者一人で処理を行う必殺技はこれを継承する。
/// </remarks>
public abstract class SpAttackVar1vsNone : SpAttackVar1vsBase
{
	/// <summary>
	/// SPAttackVar1vsNoneの初期化
	/// </summary>
	/// <param name="_atkId">必殺技行動者ID</param>
	public virtual void Initialize(int _atkId)
	{
		// The attacker is the only participant, so there is no receiver to set up.
		this.InitializeAtk(_atkId);
	}
}
