/*
 * Supplies the level-max and status-max sprite names, each with a white flash variant, that
 * LevelMaxIcon switches between for this icon.
 */
using Beltelio.Scene;
using UnityEngine;

public class TrainHeroLevelMaxIcon : LevelMaxIcon
{
	protected override string maxImageSpriteName
	{
		get
		{
			return "txt_maxLevel";
		}
	}

	protected override string maxFlashSpriteName
	{
		get
		{
			return "txt_maxLevelWhite";
		}
	}

	protected override string statusMaxImageSpriteName
	{
		get
		{
			return "txt_maxStatusMax";
		}
	}

	protected override string statusMaxFlashSpriteName
	{
		get
		{
			return "txt_maxStatusMaxWhite";
		}
	}
}
