using UnityEngine;
using UnityEngine.UI;

namespace UnityNetwork
{
	public static class MessageIdentifiers

	{

		/// <summary>
		/// Each explicit number is an identifier shared with the server. Members are not listed in
		/// numeric order, so keep every number fixed when reordering or renaming.
		/// </summary>
		public enum ID

		{

			/// <summary>
			/// Zero, so an unset identifier field reads as NULL.
			/// </summary>
			NULL = 0,

			/// <summary>
			/// Only this value is explicit. The next three members take 2, 3 and 4 by position, so
			/// inserting a member here renumbers them.
			/// </summary>
			CONNECTION_REQUEST_ACCEPTED = 1,
			/// <summary>

			/// Sent to the player when a connection request cannot be completed due to inability to connect.

			/// </summary>

			CONNECTION_ATTEMPT_FAILED,
			/// <summary>

			/// Sent a connection is broken unexpectedly.

			/// </summary>

			CONNECTION_LOST,
			/// <summary>

			/// We preset an ID_NEW_INCOMING_CONNECTION for systems that do not use our SYSTEM_ADDRESS ordering scheme 

			/// </summary>

			NEW_INCOMING_CONNECTION,
			/// <summary>
			/// Shares 116 with ID_SEND_TWO_ROUND_RESULT. A switch cannot have case labels for both,
			/// and ToString on 116 may return either name.
			/// </summary>
			ID_GET_HEAD = 116,
			/// <summary>
			/// Chat identifiers sit below the login block (9, 10). Look a value up by its number,
			/// not by its place in this list.
			/// </summary>
			ID_CHAT = 11,
			ID_CHAT2 = 12,
			/// <summary>

			/// 退出

			/// </summary>

			ID_GET_LOGIN_OUT = 9,

			/// <summary>

			/// 登录

			/// </summary>

			ID_GET_LOGIN = 10,

			/// <summary>

			/// 心跳

			/// </summary>

			ID_GET_HEART = 99,

			/// <summary>

			/// 发送玩家位置

			/// </summary>

			ID_GET_PLAY_POSITION = 21,

			/// <summary>

			/// 选择游戏

			/// </summary>

			ID_GET_SELECT_GAME = 22,

			/// <summary>

			/// 玩家退出游戏

			/// </summary>

			ID_SEND_PLAY_EXIT_GAME = 23,

			/// <summary>

			/// 捕获到鱼

			/// </summary>

			ID_GET_OUT_FISH = 24,

			/// <summary>

			/// 击中鱼

			/// </summary>

			ID_SEND_HIT_FISH = 25,

			/// <summary>

			/// 广播击中鱼

			/// </summary>

			ID_GET_HIT_FISH = 26,

			/// <summary>

			/// 发送进入玩家

			/// </summary>

			ID_SEND_ENTER_FISH = 27,

			/// <summary>

			/// 发送取消玩家

			/// </summary>

			ID_SEND_OUTER_TABLE = 28,

			/// <summary>

			/// 广播游戏异常

			/// </summary>

			ID_GET_GAME_ERROR = 29,

			/// <summary>

			/// 鱼波开始

			/// </summary>

			ID_WAVE_START = 30,

			/// <summary>

			/// 鱼波结束

			/// </summary>

			ID_WAVE_END = 31,

			/// <summary>

			/// 发炮

			/// </summary>

			ID_SEND_PLAY_FIRE = 32,

			/// <summary>

			/// 接收到公告

			/// </summary>

			ID_GET_PUBLIC_MESSAGE = 33,

			/// <summary>

			/// 增加炮

			/// </summary>

			ID_SEND_ADD_CANNON = 34,

			/// <summary>

			/// 开通炮管

			/// </summary>

			ID_GET_SEND_ENGINE_FIRE = 35,

			/// <summary>

			/// 获取所有玩家人数

			/// </summary>

			ID_SEND_GET_ALL_PLAY_COUNT = 36,

			/// <summary>

			/// 获取指定游戏桌号

			/// </summary>

			ID_SEND_GET_HLL_PLAY_TABLE = 37,

			/// <summary>

			/// 获取局部冰冻鱼

			/// </summary>

			ID_SEND_GET_PLAY_LOCK_FISH = 38,

			/// <summary>

			/// 获取快速出去鱼

			/// </summary>

			ID_GET_PLAY_FAST_OUT_FISH = 44,

			/// <summary>

			/// 获取坐下时间

			/// </summary>

			ID_SEND_GET_SIT_OUT_TIME = 10001,

			/// <summary>

			/// 请求注册

			/// </summary>

			ID_SEND_GET_PLAY_REGISTER = 39,

			/// <summary>

			/// 修改密码

			/// </summary>

			ID_SEND_GET_PLAY_PASSWORD = 40,

			/// <summary>

			/// 赠送游戏币

			/// </summary>

			ID_SEND_GET_PLAY_GIVESCORE = 41,

			/// <summary>

			/// 充值

			/// </summary>

			ID_SEND_GET_PLAY_RECHARGE = 42,

			/// <summary>

			/// 获取点卡列表

			/// </summary>

			ID_SEND_GET_PLAY_POINTSCORE = 43,

			/// <summary>

			/// 升级

			/// </summary>

			ID_SEND_GET_PLAY_UPSCORE = 45,

			ID_SEND_GET_PLAY_DOWNSCORE = 46,

			/// <summary>

			/// 系统警告

			/// </summary>

			ID_GET_PLAY_SYSTEM_WARN = 47,

			/// <summary>

			/// 锁屏

			/// </summary>

			ID_GET_PLAY_LOCK_SCREEN = 48,

			/// <summary>

			/// 玩家桌子信息

			/// </summary>

			ID_GET_PLAY_TABLE_INFOR = 49,

			/// <summary>

			/// 获取游戏列表

			/// </summary>

			ID_GET_DEFINE_GAME_LIST = 50,

			/// <summary>

			/// 游戏开始

			/// </summary>

			ID_GET_GAME_START = 100,

			/// <summary>

			/// 发送下注信息

			/// </summary>

			ID_SEND_BET_INFO = 101,

			/// <summary>

			/// 停止下注

			/// </summary>

			ID_GET_STOP_BET = 102,

			/// <summary>

			/// 游戏结果

			/// </summary>

			ID_GET_GAME_RESULT = 103,

			/// <summary>

			/// 游戏历史

			/// </summary>

			ID_GET_GAME_HISTORY = 104,

			/// <summary>

			/// 下注失败

			/// </summary>

			ID_SEND_BET_FAILD = 105,

			/// <summary>

			/// 比倍结束

			/// </summary>

			ID_SEND_SLOT_END = 106,

			/// <summary>

			/// 开始比倍

			/// </summary>

			ID_SEND_SLOT_START = 107,

			/// <summary>

			/// 猜灯动画结束

			/// </summary>

			ID_SEND_LIGHT_END = 108,

			/// <summary>

			/// 结束骰子

			/// </summary>

			ID_SEND_DICE_START = 109,

			/// <summary>

			/// 骰子结果

			/// </summary>

			ID_GET_DICE_RESULT = 110,

			/// <summary>

			/// 百家牛牛发牌

			/// </summary>

			ID_GET_CATTLE_REALLDY = 111,

			/// <summary>

			/// 百家牛牛开牌

			/// </summary>

			ID_GET_CATTLE_ENDTIME = 112,

			/// <summary>

			/// 幸运猜灯结果

			/// </summary>

			ID_GET_LIGHT_RESULT = 113,

			/// <summary>

			/// 收到二八杠结果

			/// </summary>

			ID_GET_TWO_ROUND_RESULT = 114,

			/// <summary>

			/// 发送8杠

			/// </summary>

			ID_SEND_TWO_ROUND_RESULT = 116,

			ID_SEND_DOUTYPE = 117,

			/// <summary>

			/// 发送玩家分数

			/// </summary>

			ID_SEND_ONE_PLAY_SCORE = 201,

			/// <summary>

			/// 获取玩家分数

			/// </summary>

			ID_GET_ONE_PLAY_SCORE = 200,

			/// <summary>

			/// 发送所有玩家的分数

			/// </summary>

			ID_SEND_ALL_PLAY_SCORE = 203,

			/// <summary>

			/// 获取所有玩家的分数

			/// </summary>

			ID_GET_ALL_PLAY_SCORE = 202,

			/// <summary>

			/// 获取保险箱分数

			/// </summary>

			ID_GET_GET_WAREHOUSE_SCORE = 204,

			/// <summary>

			/// 发送获取保险箱

			/// </summary>

			ID_SEND_GET_WAREHOUSE_SCORE = 205,

			/// <summary>

			/// 获取寄存保险箱分数

			/// </summary>

			ID_GET_SAVE_WAREHOUSE_SCORE = 206,

			/// <summary>

			/// 发送个寄存保险箱

			/// </summary>

			ID_SEND_SAVE_WAREHOUSE_SCORE = 207,

			/// <summary>

			/// 获取保险箱的分

			/// </summary>

			ID_GET_GET_PERSONAL_SCORE = 208,

			/// <summary>

			/// 发送保险箱分数

			/// </summary>

			ID_SEND_GET_PERSONAL_SCORE = 209,

			/// <summary>

			/// 获取保险箱总分数

			/// </summary>

			ID_GET_SAVE_ALL_SCORE = 210,

			/// <summary>

			/// 发送保险箱总分

			/// </summary>

			ID_SEND_SAVE_ALL_SCORE = 211,

			/// <summary>

			/// 测试广播

			/// </summary>

			ID_TEST_MESSAGE = 3000,

			/// <summary>

			/// 获取五子棋进入棋牌社

			/// </summary>

			ID_SEND_GET_WZQ_REALDY = 1501,

			/// <summary>

			/// 开始五子棋

			/// </summary>

			ID_SEND_GET_WZQ_START = 1502,

			/// <summary>

			/// 发送五子棋下子

			/// </summary>

			ID_SEND_GET_WZQ_DOWNCHESS = 1503,

			/// <summary>

			/// 结束五子棋

			/// </summary>

			ID_SEND_GET_WZQ_GAMEEND = 1504,

			/// <summary>

			/// 发送五子棋结束

			/// </summary>

			ID_SEND_GET_WZQ_GIVELOES = 1505,

			/// <summary>

			/// 五子棋结束

			/// </summary>

			ID_SEND_GET_WZQ_HEJU = 1508,

			/// <summary>

			/// 五子棋求和

			/// </summary>

			ID_SEND_GET_WZQ_REQUEST_PEACE = 1506,

			/// <summary>

			/// 五子棋对方和平


			/// </summary>

			ID_SEND_GET_WZQ_DEAL_PEACE = 1507,

			/// <summary>

			/// 五子棋广播进入


			/// </summary>

			ID_SEND_GET_WZQ_IN_TABLE = 1509,

			/// <summary>

			/// 五子棋超时


			/// </summary>

            ID_SEND_GET_WZQ_TIMEOUT = 1510,

		}



	}
}
namespace UnityNetwork
{
	/// <summary>
	/// Value type: reading it from a collection or assigning it copies it, so field changes on the
	/// copy are not stored back. The default has null strings and serverId 0.
	/// </summary>
	public struct SERVER_PORT
	{

        public int serverId;
		public string serverIp;

		/// <summary>
		/// The port is kept as text, so any numeric use needs a parse first.
		/// </summary>
		public string serverPort;
        public string serverXy;

	}

	/// <summary>
	/// Value type like SERVER_PORT: edits to a copy do not reach the stored instance. By default
	/// both strings are null and both ints are zero.
	/// </summary>
	public struct PLAY_SET//玩家设置
	{
        public string playset_id;
        public string niName;
		public int playset_nm ;
		public int playset_pos ;
	}


	/// <summary>
	/// A default instance has every field at zero, including both bet limits and the bet time.
	/// </summary>
	public struct PLAY_TABLE_INFO //游戏桌配置
	{

		public int table_id;//桌号

		public int m_iMinBet; //最低下注额

		public int m_iMaxBet;//最高下注额

		public int m_iAddPlus;//筹码系数

		public int m_iMaxKing;//庄上限

		public int m_iBetTime;//下注时间


		public int m_iTransScore;//换分比例 和对应比例

		public int m_iHong;//红点



	}
}
