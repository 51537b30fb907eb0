using UnityEngine;

namespace AssemblyCSharp
{
/// <summary>
/// Only NotReady is set explicitly; the rest take values in declaration order.
/// </summary>
public enum GameState
{
	NotReady=0,		//初始化成功前的状态
	Gameing,		//游戏过程中
	GameRestFruse,	//游戏剩余水果小于5个的状态
	GameLastStraw,	//连击只剩最后一次机会
	GameOver,		//游戏结束
	GameStart,		//游戏开始界面
	GameRanking,	//游戏排行榜界面
	SetName,		//设置姓名
	GamePuss,		//游戏暂停
	LuckDraw,		//抽奖
	byLife,			//购买生命
	byDiamonds,		//购买帮助道具
	Award,			//奖励界面
	BuyTool,		//购买帮助道具
	BackGame,		//返回游戏界面
	GameNone,		//奖励返回界面状态
	Set,			//游戏设置
	exit,			//提示是否退出
	BuyItem,		//购买道具
	cheap,          //优惠界面
	None
	
}
/// <summary>
/// Values follow declaration order, so inserting a member shifts later ones.
/// </summary>
public enum PlusType
{
	None,				//普通
	Bomb,				//所有炸弹类型共有的属性
	SmallBomb,			//单体炸弹
	BigBomb,			//十字炸弹
	BombCross,			//火花头，以十字方式向四周蔓延爆炸
	BigBombCross		//加强版十字架炸弹
}
public enum FruitType
{
	/// <summary>
	/// The numbers in the comments equal the enum values.
	/// </summary>
	Hazelnut=0,		//榛子	0
	Corn=1,			//玉米	1
	KidneyBean,		//芸豆	2
	Pea,			//豌豆	3
	BroadBean		//青豆	4
};
}
