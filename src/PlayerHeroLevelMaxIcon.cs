/*
 * Supplies the list-style sprite names that LevelMaxIcon shows for the normal max and status-max
 * states, each with a white variant used by the flash sprite.
 */
using Beltelio.Scene;
using UnityEngine;

public class PlayerHeroLevelMaxIcon : LevelMaxIcon
{
	protected override string maxImageSpriteName
	{
		get
		{
			return "txt_MAX_list";
		}
	}

	protected override string maxFlashSpriteName
	{
		get
		{
			return "txt_MAX_listWhite";
		}
	}

	protected override string statusMaxImageSpriteName
	{
		get
		{
			return "txt_statusMAX_list";
		}
	}

	protected override string statusMaxFlashSpriteName
	{
		get
		{
			return "txt_statusMAX_listWhite";
		}
	}
}
