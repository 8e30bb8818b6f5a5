/*
 * Sets the length, rotation and visibility of a skill arrow built from a base and a shadow that
 * always change together.
 */
using UnityEngine;

public class SkillArrow : MonoBehaviour
{
	private const int BASE_TILE_WIDTH	= 14;
	private const int BASE_TILE_HEIGHT	= 28;
	private const int BASE_ARROW_LEN	= 64;

	[SerializeField] private RingArrow	G_ArrowBase	 = null;
	[SerializeField] private UISprite	G_ArrowShadow= null;

	[SerializeField] private int		G_ArrowSize		= 100;
	private int							G_ArrowSizeBackup = 100;
	
	void Start()
	{
	}

	void Update()
	{
		if(G_ArrowSizeBackup != G_ArrowSize)
		{
			G_ArrowSizeBackup = G_ArrowSize;
		}
	}

	public void SetArrowLength(int _len)
	{
		// Both parts get the fixed width 14 and take the given length as their height, so the
		// shadow always matches the base.
		this.G_ArrowBase.SetDimensions(BASE_TILE_WIDTH, _len);
		this.G_ArrowShadow.SetDimensions(BASE_TILE_WIDTH, _len);
	}

	public void SetArrowAngle(float _ang)
	{
		this.transform.localRotation = Quaternion.Euler(0, 0, _ang);
	}

	public void SetArrowDisp(bool _flag)
	{
		this.G_ArrowBase.enabled = _flag;
		this.G_ArrowShadow.enabled= _flag;
	}
}
