/// <summary>
/// Two game kinds, each identified by a fixed hexadecimal code.
/// </summary>
public enum GameType
{
	ATT = 0x00002379,
	ZuanShiDaHeng = 0x0000235C,
}
