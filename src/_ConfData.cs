/// <summary>
/// One sound flag; Reset turns it on, while a new instance starts with false.
/// </summary>
public class _ConfData
{
	public	bool			sound_F;
	
	public _ConfData()
	{
	}
	
	public void Reset()
	{
		this.sound_F = true;
	}

	
}
