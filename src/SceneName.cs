public enum SceneName
{
	/// <summary>
	/// Implicit values: ATTTable is 0 and game_ATT is 1, so reordering swaps them. LoadScene opens the
	/// scene of the member's name; game_ATT is also the scene the hall opens.
	/// </summary>
	ATTTable,
	game_ATT,

}
