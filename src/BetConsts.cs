/// <summary>
/// Members count up from 0, so inserting one shifts every later value.
/// </summary>
public enum BetConsts
{
	BP_SWALLOW = 0,
	BP_DOVE,
	BP_PEACOCK,	//孔雀
	BP_GLEDE,	//秃鹰
	BP_LION,	//狮子
	BP_PANDA,	//熊猫
	BP_MONKEY,	//猴子
	BP_RABBIT,	//兔子
	BP_FOWL,	//公鸡
	BP_GOLDSHARK,	//金鲨
	BP_QUADRUPED,	//走兽

};
