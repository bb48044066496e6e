using UnityEngine;

/// <summary>
/// One entry of an avatar's action table, keyed by ActionName. LeftActionName is the clip of a
/// left-handed player; AnimNames, when it holds more than one name, are variants picked at random.
/// </summary>
public class PlayerAction {
	public string ActionName = string.Empty;
	public string LeftActionName = string.Empty;
	public string NextAction = string.Empty;
	public string[] AnimNames = new string[0];
	public int ActionLayer = 0;
	public int ActionType = (int)TypePlayerAction.AnimLoop;
	public float PlaySpeed = 1.0f;

	public int GetAnimNameIndex() {
		return Random.Range(0, AnimNames.Length);
	}
}
