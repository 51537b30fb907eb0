/*
 * Holds shared player and round data in a lazily created singleton. Settings, currencies, lives
 * and pack counts are read and written straight through PlayerPrefs, while tools, the chain count,
 * tool timers and purchase details live only in memory. startWithTools spends a pack, starts or
 * resumes play through Game, then grants the pack's tools with setTools. With no pack left, it
 * stores the purchase details and switches Game to BuyItem.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;
/**
 * 数据管理类
 * */
public class DataManager
{
    public bool IfAddUserData = true;
    public GameState StateBeforeBuy =  GameState.GameNone;
    /// <summary>
    /// Three pack rows of five flags each, read by setTools in the order bomb, cross bomb, time,
    /// three-type, score up; refreshToolsData fills them.
    /// </summary>
    public bool[][] static_tools = new bool[3][];

    private DataManager()
    {
        RankList = new List<RankItem>();
    }
    /// <summary>
    /// 对应服务器唯一key
    /// </summary>
    public string key { get; set; }
    /// <summary>
    /// 服务器地址
    /// </summary>
    public string gameserver
    {
        get
        {
            return PlayerPrefs.GetString("gameserver");
        }
        set
        {
            PlayerPrefs.SetString("gameserver", value);
        }
    }
    public string scoreVersion { get; set; }
    public string roomVersion { get; set; }
    public string goodsVersion { get; set; }
    public string pveVersion { get; set; }

    //比赛奖品ID  0 第一名 1 第二名 2 第三名
    public int AwardID { get; set; }

    public int myScore { get; set; }

    public string myName { get; set; }

    public int myRank
    {
        get
        {
            // myRank, Music and Effect write their default of 1 on the first read, so the key
            // exists afterward.
            if (!PlayerPrefs.HasKey("MyRank"))
            {
                PlayerPrefs.SetInt("MyRank", 1 );
            }
            return PlayerPrefs.GetInt("MyRank");
        } set
        {
            PlayerPrefs.SetInt("MyRank", value);
        }
    }

    public bool Music
    {
        get
        {
            if (!PlayerPrefs.HasKey("Music"))
            {
                PlayerPrefs.SetInt("Music", 1);
            }
            // Any stored value other than 0 reads as true.
            if (PlayerPrefs.GetInt("Music") == 0)
                return false;
            else
                return true;
        }
        set
        {
            if(value)
            PlayerPrefs.SetInt("Music", 1);
            else PlayerPrefs.SetInt("Music", 0);

        }
    }

    public bool Effect
    {
        get
        {
            if (!PlayerPrefs.HasKey("Effect"))
            {
                PlayerPrefs.SetInt("Effect", 1 );
            }
            if (PlayerPrefs.GetInt("Effect") == 0)
                return false;
            else
                return true;
        }
        set
        {
            if(value)
            PlayerPrefs.SetInt("Effect", 1);
            else PlayerPrefs.SetInt("Effect", 0);

        }
    }

    /// <summary>
    /// One-shot flag: InitGame sets it, and Game.Update clears it when the idle hint fires.
    /// </summary>
    public bool UpdataInterval { get; set; }

    //每四次发送一次
    public int SendUserData { get; set; }
    /// <summary>
    /// 我的钻石
    /// </summary>
    public int Diamonds
    {
        get
        {
            return PlayerPrefs.GetInt("Diamonds");
        }
        set
        {
            PlayerPrefs.SetInt("Diamonds", value);

        }
    }


    /// <summary>
    /// 上次消除时间
    /// </summary>
    public float Interval { get; set; }

    /// <summary>
    /// 生命值
    /// </summary>
    public int myLifeTime
    {
        get
        {
            return PlayerPrefs.GetInt("myLifeTime");
        }
        set
        {
            PlayerPrefs.SetInt("myLifeTime", value);
        }
    }

    /// <summary>
    /// 我购买的声明周期
    /// </summary>
    public int myLifeBuy
    {
        get
        {
            return PlayerPrefs.GetInt("myLifeBuy");
        }
        set
        {
            PlayerPrefs.SetInt("myLifeBuy", value);
        }
    }

    /// <summary>
    /// 一元礼包剩余物品个数
    /// </summary>
    public int packageNum1
    {
        get
        {
            return PlayerPrefs.GetInt("packageNum1");
        }
        set
        {
            PlayerPrefs.SetInt("packageNum1", value);
        }
    }
    /// <summary>
    /// 两元礼包剩余物品个数
    /// </summary>
    public int packageNum2
    {
        get
        {
            return PlayerPrefs.GetInt("packageNum2");
        }
        set
        {
            PlayerPrefs.SetInt("packageNum2", value);
        }
    }
    /// <summary>
    /// 三元礼包剩余物品个数
    /// </summary>
    public int packageNum3
    {
        get
        {
            return PlayerPrefs.GetInt("packageNum3");
        }
        set
        {
            PlayerPrefs.SetInt("packageNum3", value);
        }
    }

    #region Buy Data

    public string ItemKey
    {
        get;
        set;
    }

    public string OrderNo
    {
        get;
        set;
    }

    public string BillingNo
    {
        get;
        set;
    }

    public string TradeMoney
    {
        get;
        set;
    }

    public string TradeState
    {
        get;
        set;
    }

    public string TradeResult
    {
        get;
        set;
    }

    #endregion

    public string IMEI
    {
        get;
        set;
    }

    public string GUID
    {
        get
        {
            return PlayerPrefs.GetString("GUID");
        }
        set
        {
            PlayerPrefs.SetString("GUID", value);
        }
    }

    //失败 10s 3炸弹 当次 首次
    //成功 10s 3炸弹 当次 首次
    public int TimeFai { get; set;}

    public int TimeSuc { get; set;}

    public int BombFai { get; set;}

    public int BombSuc { get; set;}

    public int AllFai { get; set;}

    public int AllSuc { get; set;}

    public int FirstFai { get; set;}

    public int FirstSuc { get; set;}

    public int SecondFai { get; set;}

    public int SecondSuc { get; set;}

    public int ThirdFai { get; set;}

    public int ThirdSuc { get; set;}

    /// <summary>
    /// Zeroes every success and failure counter and turns off IfAddUserData.
    /// </summary>
    public void ClearData()
    {
        TimeFai = 0;
        TimeSuc = 0;
        BombFai = 0;
        BombSuc = 0;
        AllFai = 0;
        AllSuc = 0;
        FirstFai = 0;
        FirstSuc = 0;
        SecondFai = 0;
        SecondSuc = 0;
        ThirdFai = 0;
        ThirdSuc = 0;
        IfAddUserData = false;
    }

    /// <summary>
    /// 我现有的生命周期（免费+购买）
    /// </summary>
    public int myLife
    {
        get
        {
            // Sum of free and bought lives, both read from PlayerPrefs.
            return myLifeTime + myLifeBuy;
        }
    }

	

    // 我持有的道具
    #region tools
    /// <summary>
    /// 爆炸道具个数
    /// </summary>
    public int toolsBomb
    {
        get;
        set;

    }
    /// <summary>
    /// 十字炸弹个数
    /// </summary>
    public int toolsCrossBomb
    {
        get;
        set;
    }
    /// <summary>
    /// 增加时间道具
    /// </summary>
    public int toolsTime
    {
        get;
        set;
    }
    /// <summary>
    /// 三倍道具
    /// </summary>
    public int toolsThreeType
    {
        get;
        set;
    }
    /// <summary>
    /// 分数加成
    /// </summary>
    public int toolsScoreUp
    {
        get;
        set;
    }
    #endregion

    /// <summary>
    /// 连击次数
    /// </summary>
    public int Carom
    {
        get;
        set;
    }
    /// <summary>
    /// 三种水果消失的时间
    /// </summary>
    public float ThreeTypeTime
    {
        get;
        set;
    }
    /// <summary>
    /// 道具开始的时间
    /// </summary>
    public float ThreeTypeStart
    {
        get;
        set;
    }
    public List<RankItem> RankList { get; set; }

    public string nick { get; set; }

    public void refreshToolsData()
    {
        toolsBomb = 0;
        toolsCrossBomb = 0;
        toolsTime = 0;
        toolsThreeType = 0;
        toolsScoreUp = 0;

        // Each refresh replaces the rows: pack 0 grants bomb and cross bomb, pack 1 grants bomb,
        // time and three-type, and pack 2 grants all five.
        static_tools [0] = new bool[]{ true, true, false, false, false };
        static_tools [1] = new bool[]{ true, false, true, true, false };
        static_tools [2] = new bool[]{ true, true, true, true, true };
    }

    public int ToolsID
    {
        get;
        set;
    }
	
    public void startWithTools(bool[] tools)//获取5种道具后选择的技能
    {
        // Only the first three flags are read, one per pack. Each true flag is handled in turn, so
        // one call can spend or request several packs, and shorter arrays are ignored.
        if (tools.Length < 3)
        {
            return;
        }
        for (int i = 0; i < 3; i++)
        {
            if (tools [i])
            {
                switch (i)
                {
                    case 0:
                        if (Instance.packageNum1 > 0)
                        {
                            Instance.packageNum1--;
                            // The state changes before the tools are granted, because NotReady
                            // resets TIME_LIMIT and ThreeTypeTime and would undo them.
                            StartOrContinue();
                            setTools(static_tools [i]);
                        }
                        else
                        {        
                            // With no pack left, ToolsID records the requested pack alongside the
                            // purchase details before Game switches to BuyItem.
                            ItemKey = "bomb";
                            Instance.BillingNo = "BILLING_CODE_1";
                            Instance.TradeMoney = "6";
                            ToolsID = 0;
                            Game.Instance.ChangeState(GameState.BuyItem);
                        }
                        break;
                    case 1:
                        if (Instance.packageNum2 > 0)
                        {
                            Instance.packageNum2--;
                            StartOrContinue();
                            setTools(static_tools [i]);
                        }
                        else
                        {
                            ItemKey = "time";
                            Instance.BillingNo = "BILLING_CODE_2";
                            Instance.TradeMoney = "9";
                            ToolsID = 1;
                            Game.Instance.ChangeState(GameState.BuyItem);
                        }
                        break;
                    case 2:
                        if (Instance.packageNum3 > 0)
                        {
                            Instance.packageNum3--;
                            StartOrContinue();
                            setTools(static_tools [i]);
                        }
                        else
                        {
                            ItemKey = "all";
                            Instance.BillingNo = "BILLING_CODE_3";
                            Instance.TradeMoney = "20";
                            ToolsID = 2;
                            Game.Instance.ChangeState(GameState.BuyItem);
                        }
                        break;
                    default:
                        break;
                }

            }
        }

    }

    /// <summary>
    /// From the round's tool menu play goes on, as after a bought pack; from the start screen the
    /// countdown of a new round begins.
    /// </summary>
    void StartOrContinue()
    {
        if (Game.Instance.GameNowState == GameState.BuyTool)
            Game.Instance.BuyToolContinue();
        else
            Game.Instance.ChangeState(GameState.NotReady);
    }

    public bool Reset
    {
        get;
        set;
    }

    public void setTools(bool[] toolsType)
    {
        // The flags need at least five entries; each true flag adds one to its tool count.
        toolsBomb = toolsType [0] ? toolsBomb + 1 : toolsBomb;
        toolsCrossBomb = toolsType [1] ? toolsCrossBomb + 1 : toolsCrossBomb;
        if (toolsType [3])
        {
            // This check runs before toolsThreeType is raised below. An active three-type tool
            // gains 10 more seconds; otherwise its timer starts now with 10 s and Reset is set.
            // Two packs with the flag therefore give 20 s from the first start.
            if (toolsThreeType > 0)
            {
                instance.ThreeTypeTime += 10;
            }
            else
            {
                instance.ThreeTypeStart = Time.time;
                instance.ThreeTypeTime += 10;
                Reset = true;
            }
        }
        if (toolsType [2])
        {
            // Raises the limit for this round only, since ChangeState to NotReady restores the
            // base value. Clearing m_onLastFive lets the last-five warning fire again.
            GlobalVars.TIME_LIMIT += GlobalVars.TIME_LIMITUp;
            Game.Instance.m_onLastFive = false;
        }
        toolsThreeType = toolsType [3] ? toolsThreeType + 1 : toolsThreeType;
        toolsScoreUp = toolsType [4] ? toolsScoreUp + 1 : toolsScoreUp;
    }

    public class RankItem
    {
        public string name{ get; set; }

        public int score{ get; set; }

        public int index{ get; set; }
    }
	
    #region singleton
    private static DataManager instance = null;
    public static DataManager Instance
    {
        get
        {
            // Created on first access, with the pack table filled before it is returned.
            if (instance == null)
            {
                instance = new DataManager();
                instance.refreshToolsData();
            }
            return instance;
        }
    }
    #endregion
}
