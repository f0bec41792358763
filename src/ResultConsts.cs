/// <summary>
/// Results numbered 0 to 8 by implicit increment from RE_SWALLOW.
/// </summary>
public enum ResultConsts
{
	RE_SWALLOW = 0,
	RE_DOVE,
	RE_PEACOCK,
	RE_GLEDE,
	RE_LION,
	RE_PANDA,
	RE_MONKEY,
	RE_RABBIT,
	RE_GOLDSHARK,

};
