/*
 * Shows and hides a rifle grip and a muzzle flash, with everything hidden and the flash animation
 * rewound when the component wakes.
 */
using UnityEngine;
using Beltelio.Scene;
/// <summary>
/// アサルトドライバ
/// </summary>
public class AssaultDriverEffect : BaseScript
{
    [SerializeField] private GameObject RifleGripObj;
	[SerializeField] private GameObject RifleFireObj;
	[SerializeField] private UISprite RifleFireSprite;
	[SerializeField] private UISpriteAnimation RifleFireAnimation;

    public override void Awake()
	{
		Initialize();
	}

	private void Initialize()
	{
		RifleGripObj.SetActive(false);
		RifleFireObj.SetActive(false);
		RifleFireSprite.enabled = false;
		RifleFireAnimation.enabled = false;
		
		RifleFireAnimation.Reset();
	}

	public void RifleGripOnOff(bool _dispflg)
	{
		RifleGripObj.SetActive(_dispflg);
	}

	public void RifleFireOnOff(bool _dispflg)
	{
		RifleFireObj.SetActive(_dispflg);
	}

	/// <summary>
	/// Activates the fire object whatever the flag is, then toggles only its sprite and animation,
	/// rewinding the animation so each show starts from its first frame.
	/// </summary>
	public void RifleFireAnimationOnOff(bool _dispflg)
	{
		RifleFireObj.SetActive(true);
		RifleFireSprite.enabled     = _dispflg;
		RifleFireAnimation.enabled	= _dispflg;
		RifleFireAnimation.Reset();
	}
}
