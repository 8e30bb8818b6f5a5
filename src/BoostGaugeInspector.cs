/// <summary>
/// BoostGauge 情報表示クラス
/// </summary>
public class BoostGaugeInspector : BattleDataInspector
{

	public override string title
	{
		get
		{
			return "BoostGauge";
		}
	}

	public override string configText
	{
		get
		{
			var text = string.Empty;

			// Shows only DamageRate= followed by GetDamageRate's value, and is empty when no
			// BoostGauge exists.
			if (BoostGauge.instance != null)
			{
				text = "DamageRate=" + BoostGauge.instance.GetDamageRate();
			}
			return text.ToString();
		}
	}

}
