/// <summary>
/// 付加効果データを表すインターフェース。
/// </summary>

public interface IAddStatusData
{
	/// <summary>
	/// 付加効果種別を取得する。
	/// </summary>

	int addStatusType { get; }

	/// <summary>
	/// 付加効果値を取得する。
	/// </summary>
	/// <remarks>
	/// 内部で整数型に変換されてから返される。
	/// </remarks>

	int addStatusTurn { get; }

	/// <summary>
	/// This sits after the remark saying the value is returned as an integer, so that remark
	/// appears to refer to this value.
	/// </summary>
	int addStatusValue { get; }
}
