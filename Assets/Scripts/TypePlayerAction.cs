// How an action's clip runs: held on its last frame, looped, or followed by its NextAction.
public enum TypePlayerAction
{
	AnimEND, AnimLoop, AnimChange
}
