public enum CmdType
{
	Null = 0,
	KeepLive = 0x0000AA00,

	/// <summary>
	/// Every code except Null is 0xAA00 plus a low byte; for example, Login is 0xAA01.
	/// </summary>
	Login = 0x0000AA01,
	Logout = 0x0000AA02,
	Regist = 0x0000AA03,
	SitDown = 0x0000AA04,
	ReqTable = 0x0000AA05,
	SitUp = 0x0000AA06,
	CoinToScore = 0x0000AA07,
	ScoreToCoin = 0x0000AA08,
	ExchangeEnd = 0x0000AA09,

	FishFire = 0x0000AA60,
	FishCollide = 0x0000AA61,
	FishAddFish = 0x0000AA62,
	FishPreChange = 0x0000AA63,
	FishChangeScene = 0x0000AA64,
	FishArrayEnd = 0x0000AA65,
	FishEnergyGun = 0x0000AA66,

	OnceCard = 0x0000AA90,
	TwiceCard = 0x0000AA91,
	DouType = 0x0000AA92,
	DouOpen = 0x0000AA93,
	WinScore = 0x0000AA94,

	// A reply carries the code of its request.
	LoginBack = Login,
	BackTable = ReqTable,
	SitDownBack = SitDown,
	SitUpBack = SitUp,
	CoinToScoreBack = CoinToScore,
	ScoreToCoinBack = ScoreToCoin,
	OnceCardBack = OnceCard,
	TwiceCardBack = TwiceCard,
	DouTypeBack = DouType,
	DouOpenBack = DouOpen,
	WinScoreBack = WinScore,
}

public static class COMMAND_ID
{
	/// <summary>
	/// What GetCmdType gives when no command is waiting; GetCmdType logs every other command.
	/// </summary>
	public const CmdType IDLE = CmdType.KeepLive;
}
