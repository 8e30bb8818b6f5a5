/// <summary>
/// Asset version numbers per category plus an installed flag; Reset zeroes all five numbers and
/// clears the flag.
/// </summary>
public class _VersionData
{
	public int all_as_version;  
	public int bgm_as_version;  
	public int se_as_version;   
	public int game_as_version; 
	public int menu_as_version; 
	public bool is_as_installed ; 
	
	public _VersionData()
	{
	}
	
	public void Reset()
	{
		this.all_as_version = 0;  
		this.bgm_as_version = 0;  
		this.se_as_version = 0;   
		this.game_as_version = 0; 
		this.menu_as_version = 0; 
		this.is_as_installed = false;
	}
	
}
