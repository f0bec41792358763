public enum DoorWinRate
{
	/// <summary>
	/// notWin is 0, so any nonzero value names a door.
	/// </summary>
	notWin = 0x00,
	none = notWin,
	left = 0x01,
	mid = 0x02,	//中
	right = 0x03,	//右
};
