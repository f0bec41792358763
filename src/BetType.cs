/// <summary>
/// Four bet choices with fixed values zero through three, marked serializable.
/// </summary>
[System.Serializable]
public enum BetType
{
	xiao = 0,
	he = 1,
	da = 2,
	wu = 3,
}
