/// <summary>
/// Mutable result record of awake and success flags with time, heal, attack-up rate and turn
/// values.
/// </summary>
public class KkdResultData
{
	public bool isAwake { get; set; }

	public bool isSuccess { get; set; }

	public float canScrubTime { get; set; }

	public float hpHealRate { get; set; }

	public float attackUpRate { get; set; }

	public int attackUpTurns { get; set; }
}
