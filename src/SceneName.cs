public enum SceneName
{
	/// <summary>
	/// Implicit values: ATTTable is 0 and ATTMain is 1, so reordering swaps them.
	/// </summary>
	ATTTable,
	ATTMain,

}
