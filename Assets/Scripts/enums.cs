/// <summary>
/// Declares serializable enums for four movement directions and two color pairings.
/// </summary>
[System.Serializable]
public enum Direction
{
	up,
	down,
	left,
	right,
}

[System.Serializable]
public enum ColorSet
{
	RedBlue,
	RedGreen,
}
