/*
 * Holds the client's shared settings and session state. Static fields give server locations, game
 * numbers, operation codes, scene names and feature switches. One lazily created playShareData
 * instance carries login, score, table, betting and per-game round results between scenes.
 * getInstance builds it on first call, and the private constructor fills in the starting bet
 * limits, score and game list; ANIMAL3D_RESULT holds one 3D horse draw, reset by init and
 * initMulti.
 */
using UnityEngine;
using System.Collections;
using UnityNetwork;

namespace UnityNetwork
{
	/// <summary>
	/// A value type: init called on the animal_result field resets the stored value in place, but a
	/// copy taken into a local and reset leaves the field unchanged.
	/// </summary>
	public struct ANIMAL3D_RESULT 
	{
		public int animal3d_caiJing;//竞净
		public int animal3d_result_type;//开奖类型
		public int animal3d_start_pos;//开始位置
		
		public int animal3d_result_length;//开奖个数
		public int[] animal3d_result;//竞净的开奖结果
		public int[] animal3d_color;//颜色下表
		public int[] animal3d_showPos;//下表
		public int[] animal3d_multi;//倍数
		
		public int[] play_3d_animal;//(最后游戏都的结果)
		
		public int animal3d_win_count;//中奖类型的总个数
		public int animal3d_type_zhx;//中特--0x 或者 x0
		public int animal3d_win;//总计
		public int animal3d_jp_multi;//奖金池购买的倍数
		
		/// <summary>
		/// Allocates the 15-slot final result array; new int arrays already start at zero.
		/// </summary>
		public void initMulti() 
		{
			play_3d_animal = new int[15];
			for (int i = 0; i < 12; i++) 
			{
				play_3d_animal[i] = 0;
			}
		}
		/// <summary>
		/// Resets a draw. -1 marks empty result, colour and position slots and no start position,
		/// and 0 clears the multipliers and totals; each of the four arrays gets 12 slots.
		/// </summary>
		public void init() 
		{
			animal3d_caiJing=0;
			animal3d_result_type = 0;
			animal3d_start_pos=-1;
			animal3d_result_length = 0;
			animal3d_result = new int[12];
			animal3d_color = new int[12];
			animal3d_showPos = new int[12];
			animal3d_multi = new int[12];
			for (int i = 0; i < 12; i++)
			{
				animal3d_result[i] = -1;
				animal3d_color[i] = -1;
				animal3d_showPos[i] = -1;
				animal3d_multi[i] = 0;
			}
			animal3d_win_count = 0;
			animal3d_type_zhx = 0;
			animal3d_win = 0;
			animal3d_jp_multi = 0;
		}
	}

	public class playShareData
	{
		public static int GAME_LOAD_VERSION = 20;		//最新游戏版本
		/// <summary>
		/// getPublicId appends SERVER_NAME to IP_local when GAME_LOAD_TYPE is 0, and to IP_web
		/// otherwise, to locate the server-list XML. SERVER_NAME is also the file name of the copy
		/// saved under the persistent data path.
		/// </summary>
		public static string IP_local = "http://192.168.0.107:80/games/";			//内网地址
		public static string IP_web = "http://203.0.113.34:801/games/";				//外网地址
		public static string SERVER_NAME = "public9.xml";
		public static string bundleId = "94.assetbundle";

		/************游戏网络加载**************/
		public static int GAME_LOAD_TYPE = 1;		// 0是内网，1是外网
		public static int GAME_LOAD_GAME = 0;

		/// <summary>
		/// Also sets the length of gameList, so game numbers 1 to 15 fit one per slot.
		/// </summary>
		public static int GAME_MAX_GAME = 15;		//装备游戏的最大值
		
		public static int SCREEN_WIDTH = 1920;
		public static int SCREEN_HEIGHT = 1080;
		
		
		public static int GAME_FISH_JINCHAN = 1;			//金蟾捕鱼
		public static int GAME_FISH_YULEQUAN = 2;			//鱼乐圈捕鱼
		public static int GAME_FISH_3dHORSE = 3;			//3D赛马
		public static int GAME_FISH_PERSON = 4;				//一色通赔
		public static int GAME_FISH_CATTLE = 5;				//竞净
		public static int GAME_FISH_MONEY_TREE = 6;			// 金银岛		
		public static int GAME_FISH_LUCK_LION = 7;          //幸运猴王
		public static int GAME_FISH_NMW = 8;				//如意糯米鸡
		public static int GAME_FISH_SHARK = 9;				//鲨鱼盛宴
		public static int GAME_FISH_MARGIN = 10;			//水浒传
		public static int GAME_FISH_LANDLORDS = 11;			//斗地主
		public static int GAME_FISH_ATT = 12;				//森林舞会
		public static int GAME_FISH_HUNDRED = 13;			//百家乐
		public static int GAME_FISH_YLWQ = 14;				//游轮五曲
		public static int GAME_FISH_WZQ = 15;				//五子棋
		
//发送操作类型
		public static int GAME_FISH_register      = 206; 
		public static int GAME_FISH_password      = 207; 
		public static int GAME_FISH_giveScore     = 208;	
		public static int GAME_FISH_payScore      = 209;			
		public static int GAME_FISH_pointScore    = 210; 		
		public static int GAME_FISH_playUpScore   = 211;     
		public static int GAME_FISH_PlayDownScore = 212;

		//****是否打开永久服务器开关****//
		public static bool OUT_GAME = false;							
		
		//****是否打开KBEngine开关****//
		public static bool USING_KBE = false;							
		
		//****是否打开DBUG开关****//
		public static bool DEBUG_GAME = false;	
		
		//***测试游戏的临时开关***「仅修改游戏内容，不需要修改服务端的内容】
		// 当 收到 NetType error 都定义为开
		public static bool TEST_GAME = false;	
		public static bool TOURIST_LOGIN = false;			//游客登录
		
		/****************场景名字**************/
		public static string FISH_NULL_SCENE ="nullScene";		//默认场景
		public static string FISH_EXIT_GAME = "exitGame";		//退出游戏场景
		public static string FISH_LOGIN = "login";				//登陆场景
		public static string FISH_SELECT = "selectGame";		//选择场景
		public static string FISH_HALL_FROG = "hallScene";		//大厅场景
		public static string FISH_GAME_REGISTER = "register";		//玩家注册
		public static string FISH_GAME_PROGRESS = "loadProgress";
		public static string FISH_GAME_FROG = "game_fishfrog";		//极品金蟾
		public static string FISH_GAME_HAPPY = "game_fishHappy";	//欢乐鱼乐圈
		public static string FISH_GAME_3dHORSE = "game_horse";		//3D赛马
		public static string FISH_GAME_PERSON = "game_onePerson";	//一色通赔
		public static string FISH_GAME_CATTLE = "game_cattles";		//竞净
		public static string FISH_GAME_MONEYTREE = "game_moneyTree";//金银岛
		public static string FISH_GAME_LUCKLION = "game_animal";	//幸运荧火虫（猴王）
		public static string FISH_GAME_NMW = "game_nmw";			//糯米网
		public static string FISH_GAME_SHARK = "game_PRIRAVIO";		//盛宴
		public static string FISH_GAME_MARGIN = "game_shuiHu";		//水浒
		public static string FISH_GAME_LANDLORDS = "game_poker";	//牌九
		public static string FISH_GAME_ATT = "game_ATT";			//森林舞会
		public static string FISH_GAME_WZQ = "game_WZQ";			//五子棋
		
		public static string GAME_NEXT_SCENE = string.Empty;

		
		/// <summary>
		/// Private, so getInstance is the only way to create the shared object. Field initializers
		/// run before this body, so gameList already exists when the loop fills it.
		/// </summary>
		private playShareData()
		{
			play_seat = new System.Collections.ArrayList();
			play_seat.Clear ();
			table_info = new System.Collections.ArrayList();
			table_info.Clear ();

			//地址
			serverList = new System.Collections.ArrayList ();
			serverList.Clear ();
			
			// animal_result is a struct field, so these calls set up the stored draw itself.
			animal_result.init();
			animal_result.initMulti ();
			//投注相关信息
			play_bet = 10;
			play_betMin = 10;
			play_betMax = 1000;
			play_betPlus = 10;
			//玩家积分
			play_score = 10000;
			play_scoreTemp = play_score;
			
			play_currentTable = 1;
			
			play_3d_openTime = 0;
			play_3d_minBet = 1;
			play_3d_maxBet = 1000;
			play_3d_betPoints = 15;
			play_3d_endTime = 0;

			//游戏标识
			for (int i = 0; i < GAME_MAX_GAME; i++)
			{
				// Every slot starts as -1, then the first three get game numbers 2, 1 and 3.
				gameList[i] = -1;
			}
			gameList[0] = 2;
			gameList[1] = 1;
			gameList[2] = 3;
			
			
		}
		
		public static System.Collections.ArrayList sceneName=new System.Collections.ArrayList();
		
		/// <summary>
		/// Creates the instance on the first call and returns that same object on every later call.
		/// </summary>
		public static playShareData getInstance()
		{
			if(shareData == null)
			{
				shareData = new playShareData();
			}
			return shareData;
		}
		
		private static playShareData shareData;

		public bool play_loginIn;
		public bool showPublicWaring;
		public string play_phone_numer;
		public string play_password;

		public string downLoadURL = string.Empty;
		public int play_onLine;					//当前在线人数
		public int play_onLine_count;			//非站立的玩家总数
		public int play_playFishCount;			//射击炮弹数
		
		
		public int play_score;					//当前是试玩币的积分						
		public int game_show_score;				//显示的是真钱还是假钱，0表示真钱，1表示假钱
		public int play_scoreTemp;			//当前真钱的积分	
		
		public int play_win;					//一局赢了多少
		public int play_betAll;					//同一类游戏下注总数
		public int play_winAll;					//同一类游戏赢墨总数

		public int play_upAll;					//点数总上调
		public int play_downAll;				//点数总下调
		
		public int play_currentGame;			//当前游戏
		
		//登陆反馈
		public int play_has_login_error;
		
		/// <summary>
		/// Default name until replaced; button_chat puts this name in front of every chat line it
		/// sends.
		/// </summary>
		public string play_funs_name = "hello";
		public string play_ID=string.Empty;
		public int play_level = 1;				//捕鱼炮台等级
		
		/// <summary>
		/// play_currentGame, this table number and play_currentSeat are written, in that order,
		/// into every outgoing chat message by button_chat; the constructor starts the table at 1.
		/// </summary>
		public int play_currentTable;			//当前游戏桌子号
		
		public System.Collections.ArrayList play_seat;			//所有游戏的座位号
		
		
		/// <summary>
		/// Sized from the static GAME_MAX_GAME when the instance is created.
		/// </summary>
		public int[] gameList = new int[GAME_MAX_GAME];	//游戏标识
		
		public System.Collections.ArrayList table_info;			//桌子的信息
		
		
		public int play_betMin;						//投注最低倍数
		public int play_betMax;						//投注最高倍数
		public int play_betPlus;					//投注改变倍数
		
		public int play_bet;						//投注倍数
		
		public string play_currentGames=string.Empty;				//当前游戏：南京麻将，切尔西
		public int play_currentSeat = 1;				//当前座位号（锁定）
		
		public int play_setCount;					//最大桌子数普通房
		public int play_setPeople;					//玩家最大数普通房
		public int play_currentNum;				//当前人数
		
		
		//连接登陆服务器
		public string token=string.Empty;
		public string IP=string.Empty;
		public string port=string.Empty;
		
		public string GameIP=string.Empty;
		public string GamePort=string.Empty;
		
		/// <summary>
		/// Cleared and refilled by getPublicId with one SERVER_PORT per gameObject node, each
		/// holding ip, port and proxy strings.
		/// </summary>
		public System.Collections.ArrayList serverList = new System.Collections.ArrayList ();
		
		//***********捕鱼*************//
		public int play_wave_id;			//波号
		public int play_backgroundId;		//背景id
		public int play_outFishEndTime;		//退出时间
		public int play_public_message_id;
		public int play_public_message;
		public int play_fish_fire_index;	//发射鱼
		
		//3D赛马
		public int play_3d_openTime;		//开奖时间
		public int play_3d_minBet;			//投注最低倍数
		public int play_3d_maxBet;			//投注最高倍数
		public int play_3d_betPoints;		//投注点数
		/// <summary>
		/// All players' bets on each of the play_3d_betPoints spots (12 animals, 庄/和/闲).
		/// </summary>
		public int[] play_3d_betPoint = new int[15];    //所有下注点数 
		public int play_3d_endTime;			//结束下注的时间
		public int play_3d_caiJing;			//竞猜结果
		public ANIMAL3D_RESULT animal_result = new ANIMAL3D_RESULT();				//开奖结果
		
		
		//一色通赔
		public int play_op_result;			//开奖结果
		public int play_op_win;				//玩家赢得的金额
		public int play_op_maxKingBet;		//庄家上bao
		
		//竞猜
		public int play_nn_betValue;		//玩家该局下注金额
		public int play_nn_card1;			//牌1
		public int play_nn_card2;			//牌2
		public int play_nn_card3;			//牌3
		public int play_nn_card4;			//牌4
		public int play_nn_card5;			//牌5
		public int play_nn_type;			//牛的类型
		public int play_test_result;
		/// <summary>
		/// Static, so one count is shared by the class rather than kept per instance.
		/// </summary>
		public static int play_test_count = 0;
		
		//long
		public long ping_start_time;
		public long ping_recve_time;
		public long ping_time;
		
	}

}
