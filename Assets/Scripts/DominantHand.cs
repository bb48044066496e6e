// PlayerData.HandType values: 0 throws with the left hand, 1 with the right.
public enum DominantHand
{
	Left = 0, Right = 1
}
