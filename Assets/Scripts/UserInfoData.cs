/// <summary>
/// The logged-in user as the game hall platform reports it (the answer to "UserInfo2"). UserID
/// stays empty when nobody is logged in; IsRead turns true at the first answer.
/// </summary>
public class UserInfoData
{
	public string UserID = string.Empty;
	public string Token = string.Empty;
	public bool IsRead;
}
