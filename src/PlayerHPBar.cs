using UnityEngine;

/// <summary>
/// プレイヤーのHPバー (PvE): the layered bar of LayerHpBar, with the calls the battle makes on it.
/// </summary>
public class PlayerHPBar : LayerHpBar
{
	/// <summary>KKDの回復演出中</summary>
	public bool _KKDAnimFlag;

	public void ResetHpBar()
	{
		ResetBar();
	}

	/// <summary>
	/// Sets the life; with _animeF the bar also plays its change at once.
	/// </summary>
	public void SetHP(int _hp, bool _animeF)
	{
		SetHP(_hp);
		if (_animeF)
		{
			Play();
		}
	}
}
