/// <summary>
/// Two counters that Reset sets to 5; a new instance starts both at 0.
/// </summary>
public class _UserData
{
	public	int				ene_cnt;
	public	int				use_cnt;
	
	public _UserData()
	{
	}
	
	public void Reset()
	{
		this.ene_cnt = 5;
		this.use_cnt = 5;
	}
}
