/// <summary>
/// The AI states use explicit numbers, so new states go after 17.
/// </summary>
public enum STATETYPE
{
	NullStateType = 0, // 空值
	StateWander = 1, // 漫遊
	StateToEat = 2, // 吃其他蛇
	StateAvoidance = 3, // 躲避
	StateCompeteEat = 4, 	// 競爭吃
	StateAttack = 5, //攻擊
	StateBeAttacked = 6, //被攻擊
	StateEscape = 7, //逃跑
	StatePursuit = 8, //追隨
	StatePursuitPowerUps = 9, //追隨powerUps
	StateRevenge = 10, //報復
	StateKill = 11, //殺死已經逃跑的蛇
	StateDead = 12, //正在死亡;
	StateAround = 13, //包玩攻擊;
	StateGuard = 14, //保護;
	StateApproach = 15, //接近;
	StateAssistAttack = 16, //幫助攻擊;
    StateKillBig = 17,
}
