/// <summary>
/// Play kinds numbered 0 to 13, where _kong, _NoDrop and _bukejue all share zero.
/// </summary>
public enum DropCardKind
{
    _kong = 0,
    _NoDrop = _kong,
    _bukejue = _kong,
    _danzhang = 1,
    _duizi = 2,
	_3dai1dui = 3,
	_3daidanzhang = 4,
	_3budai = 5,
	_4dai2dui = 6,
	_shunzi = 7,
	_liandui = 8,
	_feijidaiduizi = 9,
	_feijidaidanzhang = 10,
	_4dai2zhang = 11,
	_4zhangzhadan = 12,
	_shuangwangzha = 13,
}
