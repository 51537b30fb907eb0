/*
 * Runs one round of a fruit-linking game as a Unity component whose instance is stored in Awake.
 * ChangeState moves the round between states and passes each one to UIMgr. Update ticks the
 * countdown, the fever timeout and the idle hint, but only while the state is Gameing. A
 * successful link goes through ActionSuccessed into scoring, fever energy, sound and fruit
 * removal, and EliminateComplete later unlocks touches and checks the board. Pauses record a time
 * that the resume methods use to shift the round's start stamps, while DataManager carries the
 * shared tool, chain and timing values.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
    public class Game : MonoBehaviour
    {
        public Game()
        {

        }
            
        /// <summary>
        /// Set in Awake, so other components can reach it through Instance from their Start methods
        /// onward.
        /// </summary>
        private static Game instance;
        private GameState m_state;
        private GameState m_oldState;
        /// <summary>
        /// Time.time at which the round counts as started; the remaining time is derived from it,
        /// so moving this stamp later adds playing time.
        /// </summary>
        private float m_gameStartTiming;	// 游戏开始计时
        private uint m_comboCount;
        /// <summary>
        /// Time.time of the last successful link, compared by ComboCheck against a 2 second window.
        /// </summary>
        private float m_comboTimer;
        private int m_score;
        private float m_countDown;
        /// <summary>
        /// Runs from 0 up to m_MaxEnergy; reaching the maximum while not in fever starts fever
        /// mode.
        /// </summary>
        private float m_feverEnergy;		// 体力值
        private bool m_onFeverMode;			// 是否在fevermode状态
        public bool m_onLastFive; //最后5秒
        private float m_feverStartTiming;
        /// <summary>
        /// Energy granted by the latest link; PlusAddFeverEnergy may add it once more until
        /// EliminateComplete clears it.
        /// </summary>
        private float m_CurrentAddFeverEnergy;
        /// <summary>
        /// True once the latest link's energy has been added a second time, which blocks further
        /// additions for that link.
        /// </summary>
        private bool m_HaveEnergy;
        private Camera m_camera;
        private Transform m_board;
        // 连击增加后台显示
        private int m_CurrentScore;

        // 爆炸效果
        public int m_BombEffect;
        private bool m_HaveAdvertising;
        private NumberShow_up m_showScore;

        #region
        /// <summary>
        /// Fever energy cap, and also the value energy is clamped to when fever starts.
        /// </summary>
        private float m_MaxEnergy = 1;
        /// <summary>
        /// Together with m_ExtraEnergy per fruit beyond three and the m_offsetEnergy scale, a link
        /// of n fruits grants ((n - 3) * 0.1 + 0.3) * 0.5, so a three-fruit link grants 0.15.
        /// </summary>
        private float m_PerEnergy = 0.3f;
        private float m_ExtraEnergy = 0.1f;
        #endregion

        float m_offsetEnergy = 0.5f;
        public static Game Instance {get {return instance;}}
        private float pauseTime;
        /// <summary>
        /// When false, the next EliminateComplete during Gameing sets it back to true.
        /// </summary>
        private bool m_isCanPlay = true;

        public bool CanPlay
        {
            get { return m_isCanPlay; }
            set { m_isCanPlay = value; }
        }

        void Awake()
        {
            instance = this;
        }
		
        // Use this for initialization
        void Start()
        {
            // DeleteData parses LoginTime, so on the first launch the current time is stored
            // before that call.
            if(!PlayerPrefs.HasKey("LoginTime"))
            {
                PlayerPrefs.SetString("LoginTime",DateTime.Now.ToString());
            }
            DeleteData();
            m_camera = transform.Find("Camera").GetComponent<Camera>();
            m_board = transform.Find("Board");
            m_board.gameObject.SetActive(false);
            m_showScore = new NumberShow_up ();
            m_showScore.setObject(GameObject.Find("ShowNumber"),GameObject.Find("ShowNumber_big"));
			
            // Grid positions are set up before any state change can spawn fruit.
            GridPositions.Init();
            // A replay starts the round directly, while a fresh scene opens on LuckDraw first.
            if (UIMgr.Instance.is_runAgain) {
                ChangeState (GameState.GameStart);

            } else {
				
                ChangeState (GameState.LuckDraw);
            }
            Debug.Log ("gameStart---------------");
            UIMgr.Instance.NoNetSetRank();
        }

        /// <summary>
        /// Clears the stored highest score once per Monday-to-Sunday week, and rewrites LoginTime
        /// only when it clears. Because LoginTime is not updated otherwise, every check compares
        /// against the last reset or the first launch, not the last open.
        /// </summary>
        public void DeleteData()
        {
            DateTime dateNow = DateTime.Now;//当天·
            DateTime dateOneU =DateTime.Parse(PlayerPrefs.GetString("LoginTime"));//上一次打开
            int timeSub = (int)(dateNow - DateTime.Parse(PlayerPrefs.GetString("LoginTime"))).TotalSeconds;
            // 604800 seconds is seven days, so any gap of more than a week resets.
            if(timeSub > 604800)
            {
                HighestScore = 0;
                PlayerPrefs.SetString("LoginTime",DateTime.Now.ToString());
            }
            else if(dateNow.DayOfWeek < dateOneU.DayOfWeek && dateNow.DayOfWeek!=DayOfWeek.Sunday){
              
                // Today's weekday number is below the stored one and today is not Sunday. For
                // example, stored Friday (5) and now Tuesday (2) means a Monday was crossed.
                // Sunday is 0 in DayOfWeek, so it is excluded and treated as the last day of a
                // week.
                HighestScore = 0;
                PlayerPrefs.SetString("LoginTime",DateTime.Now.ToString());
            }
            else if(dateNow.DayOfWeek == dateOneU.DayOfWeek && timeSub > 24*3600)
            {
                // Same weekday but more than a day apart, within a week, means the same weekday of
                // the next week.
                HighestScore = 0;
                PlayerPrefs.SetString("LoginTime",DateTime.Now.ToString());
            }
            else if(dateOneU.DayOfWeek == DayOfWeek.Sunday && dateNow.DayOfWeek>DayOfWeek.Sunday)
            {
                // A stored Sunday, the last day of a week, followed by any other weekday means a
                // new week has begun.
                HighestScore = 0;
                PlayerPrefs.SetString("LoginTime",DateTime.Now.ToString());
            }
        }

        public void ChangeState(GameState newState)
        {
            // Interval marks entry into play; Update waits 3 seconds from it before its one-shot
            // hint and idle penalty.
            if (newState == GameState.Gameing)
            {
                // 如果刚开始游戏计时
                DataManager.Instance.Interval = Time.time;
            }
            Debug.Log("改变状态" + newState);
            // The previous state is kept for GameoldState readers.
            m_oldState = m_state;

            GameNowState = newState;
            switch (GameNowState)
            {
                // NotReady restores the base time limit, which setTools may have raised, clears
                // the three-type duration, zeroes the score on screen and removes all fruit.
                case GameState.NotReady:
                    GlobalVars.TIME_LIMIT = GlobalVars.TIME_LIMIT_PUBLIC;
                    DataManager.Instance.ThreeTypeTime = 0;

                    m_score = 0;
                    UIMgr.Instance.UpdateScore();
                    UIMgr.Instance.m_uiGame.showscore.m_ShowUI.text = m_score.ToString();
                    GameRestart();
                    break;
                case GameState.GameRestFruse:
                    break;
                case GameState.Gameing:
                    if (!m_HaveAdvertising)
                    {
                    
                        m_HaveAdvertising = true;
                    }
                    InitGame();
                    break;
                // GameOver ends fever, hides the score popup, pins the countdown at zero, blocks
                // fruit touches and clears all tool counts.
                case GameState.GameOver:
                    StopFeverMode();
                    m_showScore.setShowScore(0);
                    m_countDown = 0;
                    SoundMgr.Instance.PlaySound(GameDefine.SOUND_TIMEOVER);
                    Fruit.UNTOUCHABLE = true;
                    DataManager.Instance.refreshToolsData();
                    break;
                case GameState.LuckDraw:
                    break;
            }
            // Every state, including those without a case above, is passed on to UIMgr.
            UIMgr.Instance.ChangeState(GameNowState);

        }
        public void HideScore()
        {
            m_showScore.setShowScore(0);
        }

        /// <summary>
        /// Only a running round moves to GamePuss and records the pause time, but UIMgr receives
        /// the current state either way.
        /// </summary>
        public void GamePause()
        {
            if (GameNowState == GameState.Gameing)
            {
                GameNowState = GameState.GamePuss;

                // 记录下暂停时间
                setPauseTime();

                SoundMgr.Instance.PauseMusic(m_onFeverMode);
                SoundMgr.Instance.SetLastFiveSound(false);

            }

            Debug.Log("" + pauseTime);
            UIMgr.Instance.ChangeState(GameNowState);
        }

        /// <summary>
        /// Works like GamePause but enters exit and does not notify UIMgr.
        /// </summary>
        public void PauseGame()
        {
            if (GameNowState == GameState.Gameing)
            {
                GameNowState = GameState.exit;

                // 记录下暂停时间
                setPauseTime();
                SoundMgr.Instance.PauseMusic(m_onFeverMode);
                SoundMgr.Instance.SetLastFiveSound(false);
            }
        }

        public void setPauseTime()
        {
            // Stored 3 seconds early, so each resume adds 3 seconds more than the real pause to
            // the clock.
            pauseTime = Time.time-3;
        }
        public void AddPauseTime()
        {
        }
        public void BuyToolContinue()
        {
            instance.ChangeState(GameState.BackGame);
            // pauseTime - Time.time is negative, so subtracting it moves the start time later; a 10
            // s pause plus the 3 s offset adds 13 s.
            m_gameStartTiming -= (pauseTime - Time.time);
            DataManager.Instance.ThreeTypeStart -= (pauseTime - Time.time);
            if (m_onFeverMode)
                m_feverStartTiming -= (pauseTime - Time.time);
            SoundMgr.Instance.ContinueMusic(m_onFeverMode);
        }

        /// <summary>
        /// Shifts the same start stamps as BuyToolContinue, so the remaining round time, tool time
        /// and fever time stay frozen during the pause. The fever start is only moved while fever
        /// is on.
        /// </summary>
        public void GameContinue()
        {
            instance.ChangeState(GameState.BackGame);
            m_gameStartTiming -= (pauseTime - Time.time);
            DataManager.Instance.ThreeTypeStart -= (pauseTime - Time.time);
            if (m_onFeverMode)
                m_feverStartTiming -= (pauseTime - Time.time);

            SoundMgr.Instance.ContinueMusic(m_onFeverMode);
        }

        private void SetCamera()
        {
            Debug.Log(Screen.width + " .. " + Screen.height);
            // Scales the orthographic size relative to a 640 pixel width and doubles it, so at
            // 1280 pixels wide the size is multiplied by 4.
            m_camera.orthographicSize *= (Screen.width / 640.0f) * 2;
        }

        /// <summary>
        /// The destroy list is cleared before the board is refilled, the start stamps are then set,
        /// and UpdataInterval is armed so that Update shows one hint.
        /// </summary>
        private void InitGame()
        {
            m_score = 0;
            UIMgr.Instance.UpdateScore();
            DataManager.Instance.UpdataInterval = true;
            m_countDown = GlobalVars.TIME_LIMIT;
            m_feverEnergy = 0;
            FruitMgr.Instance.m_DestroyFruits.Clear();
            InitFruits();

            m_gameStartTiming = Time.time;
            DataManager.Instance.ThreeTypeStart = Time.time;

            // Unlocks fruit input that GameOver or ActionSuccessed may have left locked.
            Fruit.UNTOUCHABLE = false;

            m_BombEffect = 0;
            StopFeverMode();
            m_onLastFive = false;
        }
        #region parameters
        public GameState GameNowState
        {
            get { return m_state; }
            set { m_state = value; }
        }
        public GameState GameoldState
        {
            get { return m_oldState; }
            set { m_oldState = value; }
        }
        #endregion
        /// <summary>
        /// Spawns one random fruit per cell, passing the row index y first and the column index x
        /// second to Coord.
        /// </summary>
        public void InitFruits()
        {
            for (int x = 0; x < GridPositions.MAX_COORD.Column; x++)
            {
                for (int y = 0; y < GridPositions.MAX_COORD.Row; y++)
                {
                    FruitMgr.Instance.SpawnRandomFruit(new Coord(y, x));
                }
            }
        }
        /*成功*/
        public void ActionSuccessed()
        {
            // Carom is raised before CountScore uses it as an exponent, so the first link of a
            // chain scores with a factor of 1.05^0 = 1.
            DataManager.Instance.Carom++;
            UIMgr.Instance.PlayCombo(true);


            // Touches stay blocked until EliminateComplete re-enables them.
            Fruit.UNTOUCHABLE = true;
            FruitMgr.Instance.OnSpawnSPFruit = true;
            // Scoring, energy and sound all read LinkCount, so they run before DestroyFruits.
            CountScore();
            PlusFeverEnergy();
            // just play sound (based on combo count)
            PlayEliminateSoundEffect();
			
            // The popup is placed at the last fruit before DestroyFruits removes the selection.
            m_showScore.setShowScorePos(FruitMgr.Instance.LastFruit.transform.position);
            // destroy selected fruits
            FruitMgr.Instance.DestroyFruits();
			
            // The popup shows only the points earned in this success; the sum is then zeroed for
            // the next one.
            m_showScore.setShowScore(m_CurrentScore);
            m_CurrentScore = 0;
			
            m_comboTimer = Time.time;
        }

        public void ActionFailed()
        {
            // A failed link breaks the chain. It then either ends fever, which also zeroes energy,
            // or costs 0.05 energy with a floor of 0.
            DataManager.Instance.Carom = 0;
            // reset current links --> (highlight)
            FruitMgr.Instance.ResetSelectedFruits(true);

            if (m_onFeverMode)
            {
                StopFeverMode();
            } else {
                //减少体力
                m_feverEnergy -= 0.05f;
                if (m_feverEnergy < 0)
                    m_feverEnergy = 0;
            }
        }
		
		
        public void SetGray(bool b)
        {
            FruitMgr.Instance.ResetGrayFruits(b);
        }
		
        public void EliminateComplete()
        {
            // Clears the pending link energy, so neither PlusFeverEnergy nor PlusAddFeverEnergy
            // adds anything more for this link.
            PlusResetAddFeverEnergy();
			
            FruitMgr.Instance.ResetSelectedFruits(false);
            Fruit.UNTOUCHABLE = false;

            switch (GameNowState)
            {
                case GameState.NotReady:
                    break;
                case GameState.Gameing:
                    if (!CanPlay)
                    {
                        CanPlay = true;
                    }

                    // Only the value 1 shakes the camera; m_BombEffect is zeroed after every
                    // completion.
                    if (m_BombEffect == 1)
                    {
                        CameraScripts.Instance.StartShake();
                    }
				
                    FruitMgr.Instance.CheckPlayable();
                    break;
                // A board refill returns to Gameing by direct assignment rather than ChangeState,
                // so InitGame and the UI update do not run.
                case GameState.GameRestFruse:
                    InitFruits();
                    GameNowState = GameState.Gameing;
                    break;
            }
            m_BombEffect = 0;


        }// end of func.

        private void ComboCheck()
        {
            // Within 2 seconds of the last success the combo grows; otherwise it restarts at 1.
            if ((Time.time - m_comboTimer) < 2.0f)
            {
                m_comboCount++;
            } else {
                m_comboCount = 1;
            }
        }

        /// play eliminate sound effect
        private void PlayEliminateSoundEffect()
        {
            if (m_onFeverMode)
            {
                SoundMgr.Instance.PlaySound(GameDefine.SOUND_COMBO_5);
            } else {
                // Links under 7 fruits pick a numbered sound from LinkCount - 2, so 3 fruits play
                // Sound_Combo1 and 6 play Sound_Combo4. Longer links and fever use the fixed combo
                // sound.
                if (FruitMgr.Instance.LinkCount < 7)
                {
                    int combo = FruitMgr.Instance.LinkCount - 2;
                    SoundMgr.Instance.PlaySound("Sound_Combo" + combo);
                } else {
                    SoundMgr.Instance.PlaySound(GameDefine.SOUND_COMBO_5);
                }
            }
        }
        /// count score
        private void CountScore()
        {
            // For example, 4 fruits, no fever, one score-up tool and Carom 3: 4*40 = 160, plus
            // 160*0.2 = 32 gives 192, times 5 gives 960, and times 1.05^2 gives 1058.4, truncated
            // to 1058.
            int multiplier = (m_onFeverMode) ? 2 : 1;

            int linkFruitScore = FruitMgr.Instance.LinkCount * 40 * multiplier;

            // 使用道具增加分数
            if (DataManager.Instance.toolsScoreUp > 0)
            {
                // Each score-up tool adds 20% of the base, truncated to an int.
                linkFruitScore += (int)(linkFruitScore * 0.2 * DataManager.Instance.toolsScoreUp);

            }
			
            linkFruitScore *= 5;
		
            // Each link beyond the first in an unbroken chain compounds a further 5%.
            linkFruitScore =(int)(linkFruitScore*Math.Pow(1.05,DataManager.Instance.Carom-1));
		
            m_score += linkFruitScore;
            m_CurrentScore += linkFruitScore;
            UIMgr.Instance.UpdateScore();
        }

        public void PlusGameTime(float time)
        {
            // Adds time by moving the start stamp later; the call is ignored outside Gameing and
            // BackGame.
            if (m_state == GameState.Gameing || m_state == GameState.BackGame)
            {
                m_gameStartTiming += time;
            }
        }

        public void PlusAddFeverEnergy()
        {
            // Adds the latest link's energy a second time, at most once per link. The flag is set
            // here and cleared only by PlusFeverEnergy or PlusResetAddFeverEnergy.
            if(m_HaveEnergy)
            	return ;
            m_feverEnergy += m_CurrentAddFeverEnergy;

            if (m_feverEnergy >= m_MaxEnergy && !m_onFeverMode)
            {
                m_feverEnergy = m_MaxEnergy;
                StartFeverMode();
            }
            m_HaveEnergy = true;
        }

        public void PlusResetAddFeverEnergy()
        {
            m_CurrentAddFeverEnergy = 0;
            m_HaveEnergy = false;

        }

        private void PlusFeverEnergy()
        {
		
            // Energy still pending from the previous link is banked first; it is 0 if
            // EliminateComplete ran in between.
            m_feverEnergy += m_CurrentAddFeverEnergy;

            // For example, LinkCount 5 gives ((5 - 3) * 0.1 + 0.3) * 0.5 = 0.25.
            m_CurrentAddFeverEnergy = (((FruitMgr.Instance.LinkCount - 3) * m_ExtraEnergy) + m_PerEnergy)*m_offsetEnergy;

            m_feverEnergy += m_CurrentAddFeverEnergy;
		

            m_HaveEnergy = false;

            // Energy is capped at the maximum, and fever starts only if it is not already running.
            if (m_feverEnergy >= m_MaxEnergy && !m_onFeverMode)
            {
                m_feverEnergy = m_MaxEnergy;
                StartFeverMode();
            }


		
        }

        private void StartFeverMode()
        {
            m_onFeverMode = true;
            SoundMgr.Instance.ChangeBGM(m_onFeverMode);
            FeverEffect();
            // CheckFeverTimeOut measures the fever duration from this stamp.
            m_feverStartTiming = Time.time;
        }

        private void FeverEffect()
        {
            if (m_onFeverMode)
            {
                transform.Find("Particle System_01").gameObject.SetActive(true);
                transform.Find("Particle System_02").gameObject.SetActive(true);
            } else {
                transform.Find("Particle System_01").gameObject.SetActive(false);
                transform.Find("Particle System_02").gameObject.SetActive(false);
            }
        }
		

        private void CheckFeverTimeOut()
        {
            // Fever ends once FEVER_DURATION seconds have passed since it started. The resume
            // methods move the start stamp, so paused time does not count.
            if ((Time.time - m_feverStartTiming) > GlobalVars.FEVER_DURATION && m_onFeverMode)
            {
                StopFeverMode();
            }
        }
        private void StopFeverMode()
        {
            m_onFeverMode = false;
            SoundMgr.Instance.ChangeBGM(m_onFeverMode);
            FeverEffect();
            // Leaving fever always empties the energy bar, so the next fever has to be earned from
            // 0.
            m_feverEnergy = 0.0f;
            m_feverStartTiming = 0.0f;
        }
		
        private void TimeCountDown()
        {
            // Remaining time is the limit minus the time elapsed since the start; a limit of 60
            // and a start 20 s ago gives 40.
            m_countDown = GlobalVars.TIME_LIMIT - (Time.time - m_gameStartTiming);
			
            // The three-type tool expires when its elapsed time exceeds ThreeTypeTime, which
            // clears both its count and its duration.
            if (Time.time - DataManager.Instance.ThreeTypeStart > DataManager.Instance.ThreeTypeTime && DataManager.Instance.toolsThreeType > 0)
            {
                DataManager.Instance.toolsThreeType = 0;
                DataManager.Instance.ThreeTypeTime = 0;
            }

            // A start stamp moved into the future by PlusGameTime or the resume offset can push
            // the value over the limit; for example, a limit of 60 with the start 5 s ahead gives
            // 65, clamped to 60.
            if (m_countDown > GlobalVars.TIME_LIMIT)
                m_countDown = GlobalVars.TIME_LIMIT;

            // The last-five sound starts only once per crossing; setTools clears m_onLastFive when
            // time is added, so it can fire again.
            if (m_countDown<5&&!m_onLastFive)
            {
                m_onLastFive = true;
                SoundMgr.Instance.SetLastFiveSound(true);
            }

            // Running out of time leads to GameLastStraw rather than straight to GameOver.
            if (m_countDown < 0  && m_state != GameState.GameOver)
            {
                m_onLastFive = false;
                SoundMgr.Instance.SetLastFiveSound(false);
                Debug.Log("-------------------------------------------"+"时间到");
                Instance.HideScore();
                ChangeState(GameState.GameLastStraw);
            }
        }

        public void GameRestart()
        {
            FruitMgr.Instance.DestroyAllFruits();
		
        }
        // Update is called once per frame
        void Update()
        {
            // Only Gameing does per-frame work.
            switch (GameNowState)
            {
                case GameState.Gameing:
                    //倒计时
                    TimeCountDown();
                    CheckFeverTimeOut();
                    m_showScore.updateShowScore();

                    /*开始后三秒后进入自动检测以及更换水果*/
                    if (Time.time - DataManager.Instance.Interval >= 3.0f)
                    {
                        // UpdataInterval makes the hint and idle penalty fire once per round,
                        // since only InitGame sets it.
                        if(!DataManager.Instance.UpdataInterval)
                        {
                            return ;
                        }
                        DataManager.Instance.UpdataInterval = false;
                        // FruitMgr is asked to find a playable fruit only when none is known yet.
                        if (FruitMgr.Instance.CanTouchFruit == null)
                        {
                            FruitMgr.Instance.CheckPlayable();
                        }
                        // A board with no move has just been cleared for a refill: nothing to hint.
                        if (FruitMgr.Instance.CanTouchFruit == null)
                            return;

                        // Highlights the found fruit as a hint.
                        FruitMgr.Instance.AddCanTouchFruit(FruitMgr.Instance.CanTouchFruit);

                        FruitMgr.Instance.Twinkle();

                        // Idling past the wait is treated like a failed link: the chain resets,
                        // and either fever ends or energy drops by 0.05.
                        DataManager.Instance.Carom = 0;

                        //减少体力
                        if (m_onFeverMode)
                        {
                            StopFeverMode();
                        } else {
                            //减少体力
                            m_feverEnergy -= 0.05f;
                            if (m_feverEnergy < 0)
                                m_feverEnergy = 0;
                        }
                    }
                    break;
                default:
                    break;
            }
        }// end of func.

#region properties
        public uint ComboCount { get { return m_comboCount; } }
        public int Score { get { return m_score; } }
        /// <summary>
        /// Reads 0 after GameOver whatever m_countDown holds.
        /// </summary>
        public float CountDown { get { return (m_state == GameState.GameOver) ? 0.0f : m_countDown; } }
        public float FeverEnergy { get { return m_feverEnergy; } }

        public void PlugAddScore(int Count)
        {
            // Adds 40 points per fruit, doubled in fever, without the tool, ×5 or chain factors
            // that CountScore applies.
            int multiplier = (m_onFeverMode) ? 2 : 1;
            int linkFruitScore = Count * 40 * multiplier;
			
            m_score += linkFruitScore;
            m_CurrentScore += linkFruitScore;
            UIMgr.Instance.UpdateScore();
        }

#endregion
		
        public int HighestScore
        {
            // Stored in PlayerPrefs, so it persists across launches; an unset key reads as 0.
            get { return PlayerPrefs.GetInt("HighestScore"); }
            set { 
                PlayerPrefs.SetInt("HighestScore", value); 
            }
        }
    }
}
