/// <summary>
/// Supplies the LevelMaxIcon base with the sprite names for the level-max and status-max images and
/// their flash frames; both flash frames use the same sprite.
/// </summary>
public class TrainHeroResultLevelMaxIcon : LevelMaxIcon
{
	#region NINIKU3_IGNORE
	protected override string maxImageSpriteName { get { return "txt_lvMax"; } }
	protected override string maxFlashSpriteName { get { return "txt_lvMaxWhite"; } }
	protected override string statusMaxImageSpriteName { get { return "txt_stMax"; } }
	protected override string statusMaxFlashSpriteName { get { return "txt_lvMaxWhite"; } }
	#endregion NINIKU3_IGNORE
}
