/*
 * Holds three BulletBase references and returns one by index: 0 gives main, 1 gives sub1, 2 gives
 * sub2, and any other index falls back to main.
 */
using UnityEngine;
using Beltelio.Scene;

public class Combo_7001 : BaseScript
{
	[SerializeField]
	protected BulletBase main;

	[SerializeField]
	protected BulletBase sub1;

	[SerializeField]
	protected BulletBase sub2;

	public virtual BulletBase this[int index]
	{
		get
		{
			switch(index)
			{
				case 0: return main;
				case 1: return sub1;
				case 2: return sub2;
				default: return main;
			}
		}
	}
}
