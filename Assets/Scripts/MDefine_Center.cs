// Settings shared by the whole game: which parts are on and where the game server is.
public class MDefine_Center
{
	private static MDefine_Center mInstance = null;

	// The achievement system (counting, pop-ups, the list on the main menu)
	public bool mUseAchivement = true;
	// The game server; ServerProcess adds the encrypted request to it
	public string mServerUrl = "http://gameserver.example/game/Server.aspx?data=";
	// The promotion message from the message server (DYMsgManager)
	public bool mShowDYMSN = true;
	// Show the CES exhibition words on the main menu
	public static bool sShowCESWord = false;

	public static MDefine_Center Instance()
	{
		if(mInstance == null)
		{
			mInstance = new MDefine_Center();
		}
		return mInstance;
	}
}
