/// <summary>
/// Enable or Hide Side Shield depending on device.
/// </summary>
public class SideShieldSwitcher : AbstractTabletAdjuster
{
	public override void OnEnable()
	{
		base.OnEnable();

		//if the device is tablet, This side shield is not needed.
		if (IsTablet)
		{
			// Runs on every enable, so reactivating it on a tablet turns it off again.
			gameObject.SetActive(false);
		}
	}
}
