/*
 * Holds game-wide tuning values that other classes read directly. The consts are fixed, while the
 * static fields can be changed at runtime.
 */
using UnityEngine;


public class GameConfig {
	//全局游戏配置
	public const int InitCoin = 0;// 初始金币
	public const int InitLife = 0;// 初始生命值


	/// <summary>
	/// MoveAnimation.Play turns this into a sweep between -2.25 and 2.25.
	/// </summary>
	public static float MOVE_WIDTH = 4.5f;// 车子的可移动最大距离   // 这个值用于车道移动组件(MoveAnimation)
	public static float BARRIER_HEIGHT = 0f;
	public static float CHANGE_HEIGHT = 0f;
	public static float MOVE_BALL_HEIGHT = 0f;
	public static float SPEED_HEIGHT = 0.15f;
	/// <summary>
	/// A barrier that is hit moves its parent here, which puts the whole group far out of play.
	/// </summary>
	public static Vector3 MAX_POS = new Vector3(10000, 10000, 10000);
	public static Vector3 SPEED_ANGLE = new Vector3(0, 0.3f, 0);
	
	// //---加速
	public const float MinSpeed = 50f;// 车子最初匀速行驶速度
	public const float MaxSpeed = 75f;
	public const float SpeedUpMax = 85f;
	public const float LevelUpAddSpeed = 2.5f;//升级后增加速度
	public const float gasAddSpeed = 1f;
	public const float InitFov = 60f;
	public const float SpeedUpAdd = 15f;
	public const float SpeedUpDuration = 1f;
	/// <summary>
	/// Seconds of invincibility that ReviveStart grants after a revive.
	/// </summary>
	public const float unVincibleDuration = 3f;


	// 设计好的 ： 新手期 直到 进入常规模式 的距离
	public static float LOAD_DISTANCE = 250;
	

	//-----------------
	public static float     DecorMapLength  = 200;// 每段模块的距离
	public static float     PassReleaseDis  = 10;
	public static bool isTest = true;

	public static float Default_Move_Speed = 4.5f;
}
