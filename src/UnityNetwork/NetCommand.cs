namespace UnityNetwork
{
	/// <summary>
	/// Commands the card table sends, by their message ids.
	/// </summary>
	public enum NetCommand
	{
		CS_SM_LEAVEFROMTABLE = MessageIdentifiers.ID.ID_SEND_OUTER_TABLE,
	}
}
