/// <summary>
/// サインアップフローに利用するデータ
/// </summary>
public class SignupSectionData : AbstractSectionData {

	public string username{ get; set;}

	public SignupSectionData ()
	{
		// Starts as an empty string rather than null.
		username = string.Empty;
	}
}
