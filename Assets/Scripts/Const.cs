using System;

/// <summary>
/// Values are stored by ordinal position; inserting or reordering entries changes any number
/// already saved or compared.
/// </summary>
public enum UIMenuType
{
	Init, Start, None, MainMenu, Setting, Shop, 
	Gaming, GamingPK, Pause, End, Result1, Result2, Result4, ResultGift, Ranking,
	ChooseMode, ChooseChallenge, ChooseHand, ChooseSex, ChooseItem,
	ChooseHand2, ChooseSex2, ChooseItem2, Device, Help,
}
public enum DrawBarStyle
{
	Left, Right, Top, Down
};
public enum enumLanguage
{
	CHS,
	ENG,
	JPN
}
public enum ItemGetWay
{
    Free,	//免费获得
    Shop,	//商店获得
    /// <summary>
    /// The percentages across Challenge1 to Challenge4 add up to 100.
    /// </summary>
    Challenge1, //挑战赛获得 - 93%
    Challenge2, //挑战赛获得 - 4%
    Challenge3, //挑战赛获得 - 2%
    /// <summary>
    /// Used sits between Challenge3 and Challenge4, so those challenge values are not consecutive
    /// integers.
    /// </summary>
    Used,		//使用中（6号球）
    Challenge4,//挑战赛获得 - 1%
}
public enum ItemDataType
{ 
    Clothing, Ball, Goal, Item, Challenge, Other,
    None
}

public enum EnumDeviceProcessType
{
	None, Single, Double,
}

public enum BallStatus
{
	/// <summary>
	/// Entries are listed in the order a ball passes through, from taken to removed.
	/// </summary>
	None, Take, Throw, ThrowUp, ThrowDown, Ground, Rebound, Die, Destory,
}


public enum enumCameraType{
	None,	//没有使用
	Focus, 	//摄影机焦点定点摄影
	Path, 	//摄影机焦点迹由设定
	PlayerFocus,	//摄影机指定玩家定点摄影
	PlayerPath,	//摄影机指定玩家移动摄影
}

public enum enumCameraStep{
	None,		//未定义		
	Menu,		//显示主菜单摄影机
	Start,		//摄影机开始运动
	Standby,	//进入等待玩家出手阶段
	Playing,	//玩家按下出手键后的流程
	End,		//跳球结束阶段
	/// <summary>
	/// Moving is the transition step shared between the Standby, Playing and End steps.
	/// </summary>
	Moving,	//每次 StandBy /playing / End 时切换到下个阶段的摄影机动画
	PKMenu,		//显示主菜单摄影机
	PKStart,		//摄影机开始运动
	PKStandby,	//进入等待玩家出手阶段
	PKPlaying,	//玩家按下出手键后的流程
	PKEnd,		//跳球结束阶段
	TrainingMenu,	//主介面
	TrainingStart,	//练习开始
	TrainingStandby,//等待出手阶段
	TrainingPlaying,//进入出手阶段
	TrainingEnd,	//出手结束阶段
}

public enum enumGameStep
{
	None,		//未定义
	Start,		//开始阶段
	StartWait,	//开始阶段的待机
	Standby,	//等待玩家出手期
	Playing,	//玩家正在出手中
	PlayingWait,//玩家出手阶段的待机
	End,		//进球结束评分
	EndWait,	//进球结束的待机
	ShowResult,	//显示结算画面
	ShowRanking,//显示排行榜画面
	ShowGift,	//显示奖励画面
 	CheckAchievement,//检查当前战绩
    ShowAchievement,//显示当前战绩
    ShowEnd, //显示结束画面
    TrainingChooseSex,//练习模式选择性别
}

/// <summary>
/// A message's MessageStyle decides which MessageResule values can come back from it.
/// </summary>
public enum MessageType{
	None,				//任何讯息
	ConformRecharge,	//确认充值（取消会转至购物画面）
	ConformBuyPK,		//确认PK挑战
	ConformBuyItem,		//确认购买物件
	ConformBuyBall,		//确认购买篮球
	ConformBuyClothing,	//确认购买服装
	ConformBuyGoal,		//确认购买篮框
	MoneyNotEnough,		//金钱不足
	ConnectServer,		//连接服务器中
	ConnectFail,		//连接服务器失败
}

public enum MessageStyle{
	None,		//后续无任何执行
	OK,			//后续等待玩家按下确认
	Cancel,		//后续等待玩家按下取消
	OKCancel,	//后续等待玩家按下确认或取消
}
public enum MessageResule{
	None,		//无点选结果
	OK,			//点选确认
	Cancel,		//点选取消
}

public enum enumTrainingStep{
    None, Conform, GetCmd, RunCmd, WaitMsg, WaitTime,
    CheckPos, CheckJump, CheckThrow, CheckFull,
}

public enum SoundType
{
	Music, LoopSound, 
	Sound1, Sound2,
	BallSound1, BallSound2,
	GoalSound1, GoalSound2,
	MenuSound,
	PlayerSound1, PlayerSound2,
    None
}

public enum enumServerResult{
	None,		//未执行
	Uploading,	//上传中
	Succeed,	//已完成
	Error,		//上传错误
}
