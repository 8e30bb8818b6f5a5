/*
 * Supplies the detail-style sprite names that LevelMaxIcon switches between for the normal max
 * state and the status-max state, each with a white flash variant.
 */
using Beltelio.Scene;
using UnityEngine;

public class HeroDetailLevelMaxIcon : LevelMaxIcon
{
	protected override string maxImageSpriteName
	{
		get
		{
			return "txt_maxDetail";
		}
	}

	protected override string maxFlashSpriteName
	{
		get
		{
			return "txt_maxDetailWhite";
		}
	}

	protected override string statusMaxImageSpriteName
	{
		get
		{
			return "txt_maxStatusDetail";
		}
	}

	protected override string statusMaxFlashSpriteName
	{
		get
		{
			return "txt_maxStatusDetailWhite";
		}
	}
}
