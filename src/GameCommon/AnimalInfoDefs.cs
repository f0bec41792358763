/*
 * Enums for animal colors, animal kinds and animation states, grouped under GameCommon.
 */
using UnityEngine;

namespace GameCommon
{
	public enum AnimalColor
	{
		Animal_Red = 0,
		Animal_Green = 1,
		Animal_Yellow = 2,
		/// <summary>
		/// Equals the number of real colors before it, so it serves as a count, not a color.
		/// </summary>
		All_Animal_Color_Number = 3,
	}

	public enum AnimalType
	{
		Rabbit = 0,
		Monkey = 1,
		Panda = 2,
		Lion = 3,
		All_Animal_Number = 4,
	}

	public enum Animal_Action_State
	{
		Animal_Wait = 0,		// 等待状态
		Animal_Spin = 1,		// 快速转圈
		Animal_Bounce = 2,	//缓慢转圈
		Animal_Bounce_And_GoCenter = 3,	//从d进入中间

		Animal_Play_Win = 4,	//播放获胜动画
	}
}
