/*
 * Declares the atlas references, freeze and shout state, and icon atlas arrays that the other
 * ChrBall parts share.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ChrBall : UIPartsBase
{
	[SerializeField]
	public UIAtlas SYS_AT_CARAICON_01;

	[SerializeField]
	public UIAtlas SYS_AT_COMMON_MENU_01;

	[SerializeField]
	public UIAtlas SYS_AT_CARAICON_03;

	public FreezeState? G_FreezeState;

	public bool G_FixedShoutFlag;

	public UIAtlas[] G_Atlas_CaraStatus;

	public UIAtlas[] G_SkillMarkIcon;

	public UIAtlas[] G_StatusIcon;





}
