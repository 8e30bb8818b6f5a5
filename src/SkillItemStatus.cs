using UnityEngine;

/// <summary>
/// 必殺玉アイテムステータス (PVP): throws skill balls (SkillItem, kept by RingSkillItemManager) in
/// and finds the one a character reaches.
/// </summary>
public class SkillItemStatus
{
	/// <summary>
	/// A coordinate this large means "no place given": the ball goes to a random place instead.
	/// </summary>
	private const float NO_POS = 12345f;

	public void StageInit()
	{
		for (int ii = 0; ii < RingSkillItemManager.ItemCount; ii++)
		{
			RingSkillItemManager.SkillItemList[ii].Clear(false);
		}
	}

	/// <summary>
	/// 必殺玉投入: thrown in to (_x, _y), or to a random place on the ring (logic random) when the
	/// place is NO_POS; with _popUp the ball appears there instead of being thrown in.
	/// </summary>
	public void RingInSkillItem(bool _popUp, float _x, float _y)
	{
		Vector3 pos = (_x == NO_POS || _y == NO_POS) ? NikuMath.GetRandPosInRing() : new Vector3(_x, _y, 0f);
		if (_popUp)
		{
			RingSkillItemManager.PopUpItem(pos);
		}
		else
		{
			RingSkillItemManager.ThrowInItem(pos);
		}
	}

	/// <summary>
	/// 必殺玉取得: the ID of the first ball within reach of the character, or -1.
	/// </summary>
	public int ChkSkillItemGet(Vector2 _pos, float _size, int _chrid)
	{
		foreach (SkillItem aItem in RingSkillItemManager.GetCanCatchItemList(_pos, _size))
		{
			return aItem.ID;
		}
		return -1;
	}

	public void ClearResorce()
	{
		RingSkillItemManager.ClearResorce();
	}

	public void SaveState(ByteStream writeOnlyData)
	{
		RingSkillItemManager.SkillItemList.ForEach(aItem => aItem.SaveState(writeOnlyData));
	}

	public void LoadState(ByteStream readOnlyData)
	{
		RingSkillItemManager.SkillItemList.ForEach(aItem => aItem.LoadState(readOnlyData));
	}
}
