/// <summary>
/// One row of the achievement table: it is earned once the counter of VarName reaches Count.
/// Kind picks the cup shown in the list (1, 2 or 3).
/// </summary>
public class AchievementData
{
	public int ID;
	public string VarName = string.Empty;
	public int Count;
	public int Kind;
	public string Name = string.Empty;
	public string Description = string.Empty;
	public bool IsGet;
}
