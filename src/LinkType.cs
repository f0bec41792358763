/// <summary>
/// Link shapes numbered 0 to 5, where Null is zero.
/// </summary>
public enum LinkType
{
	Null = 0,
	left3 = 1,
	left4 = 2,
	right3 = 3,
	right4 = 4,
	five = 5,
}
