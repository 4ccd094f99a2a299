/*
 * Drives a play session around one car and the active mode controller. The public entry points
 * move the session through start, pause, win, fail, revive and mode switches, and each one touches
 * the car, the UI pages, the sound and shared context counters in a fixed order. Score, mission
 * time and game time are read through currentGameMode, so ChangeGameMode must run before those
 * properties are used. A DOTween sequence gives a timed invincibility window after a revive, and
 * KillSeq runs at the start of most transitions so that a pending window cannot outlive its round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Car;
using Control;
using game.mode;
using DG.Tweening;
using UnityEngine;
using Zenritix.Unity;
using Zenritix.Unity.UI;
using jalriNor;
using jalriNor.Cs;
using jalriNor.Excel;

namespace Control
{
	public class GameManager : SingletonScript<GameManager>
	{
		[EnumLabel("游戏模式",1,2,3,4,5)] public GameMode gameMode = GameMode.Endless;
		public AbsGameModeController currentGameMode;

		/// <summary>
		/// OnFail reads this backing flag. Writing it directly, as SetUnvincible does, skips the
		/// car blink that the Unvincible setter drives.
		/// </summary>
		[SerializeField]
		private bool unvincible = false;

		public bool Unvincible 
		{
			get{ return unvincible;}
			set
			{
				// Keeps the car's blink effect in step with invincibility, so Car must already be
				// set when this setter runs.
				unvincible = value;
				Car.blink.SetBlink(value);
			}
		}

		public ClassicLevel levelConfig;
		public CarManager Car;

		public int MissionScore{
			get{ 
				return currentGameMode.MissionScore;
			}
		}
		public float MissionTime{
			get{ 
				return currentGameMode.MissionTime;
			}
		}
		public float GameTime{
			get{ 
				return currentGameMode.GameTime;
			}
		}
		
		/// <summary>
		/// Null when no revive window is pending. ReviveStart creates it, and KillSeq kills it and
		/// sets it back to null.
		/// </summary>
		private Sequence seqUnvincible;	//无敌时间序列

		public bool isGameFinished;
		public void SetUnvincible()
		{
			unvincible = true;
		}
		public override void Awake () 
		{
			base.Awake();
			// Falls back to the object tagged "Car" when no car is assigned in the inspector.
			if (Car == null)
			{
				Car = GameObject.FindWithTag("Car").GetComponent<CarManager>();
			}
			ResetGame();
			// Any change to the road_config value re-skins the road through the current mode and
			// sets the blue theme.
			GameContext.Instance.RegisterKvListener<string>("road_config",Listener);
		}

		private static Action fb;
		private static Action fc;

		private void Listener (string key, string oldValue, string newValue, object[] messages)
		{
			currentGameMode.SetRoadSkin();
			ColorThemeManager.Instance.SetTheme(ColorState.BLUE);
		}

		/// <summary>
		/// Starts the game.
		/// </summary>
		public void StartGame()
		{
			isGameFinished = false;
			ResetGame();
			SingletonScript<SpeedCar.FingerInput.SpeedCarFingerInput>.Instance.Reset();
			Car.Play();
			SoundManager.Instance.PlaySound(SoundURL.FX_START1,false);
			SoundManager.Instance.SetBgm(true);
			TailSkinManager.Instance.Disable();
		}
		
		/// <summary>
		/// Stops the game.
		/// </summary>
		public void OnStop()
		{
			isGameFinished = true;
			Car.Stop();
			
			SoundManager.Instance.SetBgm(false);
		}
		
		/// <summary>
		/// Wins the game.
		/// </summary>
		public void OnWin()
		{
			// The invincibility window is dropped first, so a win during the grace period leaves
			// no callback to fire later.
			KillSeq();
			OnStop();
			UIManager.Instance.Close("FixedBtnPause");
			StartCoroutine(WinRestartC());
			Game.GameEventHandler.Instance.Notify(GameEvent.OnWin);
			GameContext.Instance.level_finish_count++;

			Car.apperance.WinEffect();

			Car.ClassicWinFovEffect();

			// OnFail does the same bookkeeping: the first finished run while daily_first_complete
			// is set increments login_finish_count and clears the flag.
			if (GameContext.Instance.daily_first_complete)
			{
				GameContext.Instance.login_finish_count ++;
				GameContext.Instance.daily_first_complete = false;
			}
		}
		
		/// <summary>
		/// Fails the game.
		/// </summary>
		public void OnFail(bool isTimeOut = false)
		{
			// While invincible, a fail is ignored entirely, so a crash in the post-revive window
			// neither counts nor stops the car.
			if(unvincible)
				return;
			if(gameMode == GameMode.Endless)
			    GameContext.Instance.tutor_finished = true;
			KillSeq();
			GameContext.Instance.level_finish_count++;

			if (GameContext.Instance.daily_first_complete)
			{
				GameContext.Instance.login_finish_count ++;
				GameContext.Instance.daily_first_complete = false;
			}
			
			// A time-out ends the run without the crash effect.
			if(!isTimeOut)
			{
                Car.FailedCrashEffect();
			}

			if(UIManager.Instance)
					UIManager.Instance.CloseAll();
			OnStop();
			Game.GameEventHandler.Instance.Notify(GameEvent.OnFail);
			StartCoroutine(FailRestartC());
		}
		
		private IEnumerator FailRestartC()
		{
			// The half-second wait uses scaled time, so it does not elapse while OnPause holds
			// timeScale at 0.
			yield return new WaitForSeconds(0.5f);
			SoundManager.Instance.PlaySound(SoundURL.FX_LOSE,true);
			if(gameMode == GameMode.Endless)
			{
				FlurryLogger.Instance.Endless_fail(Car.curLevelSection.transform.root.name,GameContext.Instance.level_circle.ToString(),((int) Car.follower.curDistance).ToString() );
			}
			// Endless runs are offered the revive page, and classic runs get the fail page with
			// their level config. Other modes show no page here.
			if (currentGameMode is EndlessModeController)
			{
				UIManager.Instance.Show("PageRevive");
			}
			else if (currentGameMode is ClassicModeController)
			{
				UIManager.Instance.Show("PageChallengeFail",levelConfig);
			}
		}
		
		private IEnumerator WinRestartC()
		{
			yield return new WaitForSeconds(0.5f);
			if (currentGameMode is ClassicModeController)
			{
				UIManager.Instance.Show("PageChallengeWin",levelConfig);
			}
		}
		
		/// <summary>
		/// Die And Start Again
		/// 死后重启
		/// </summary>
		public void OnRevive()
		{
			KillSeq();
			// Invincibility starts here with no timer. It lasts until ReviveStart schedules its
			// end or KillSeq clears it.
			Unvincible = true;
			UIManager.Instance.CloseAll();
			UIManager.Instance.Show("PageInGameEndless");
			UIManager.Instance.Show("FixedReviveTapToStart");
			SingletonScript<SpeedCar.FingerInput.SpeedCarFingerInput>.Instance.Reset();
			isGameFinished = false;
			Car.apperance.Reset();
		}
		
		public void ReviveStart()
		{
			SingletonScript<SpeedCar.FingerInput.SpeedCarFingerInput>.Instance.Reset();
			
			// After GameConfig.unVincibleDuration seconds (3 by default), the sequence turns
			// invincibility off through the setter, so the blink stops too.
			seqUnvincible = DOTween.Sequence()
				.AppendInterval(GameConfig.unVincibleDuration)
				.AppendCallback(()=>{Unvincible = false;});
			Car.Play();
			SoundManager.Instance.PlaySound(SoundURL.FX_START1,false);
			SoundManager.Instance.SetBgm(true);
			isGameFinished = false;
			
		}
		
		private void KillSeq()
		{
			if(seqUnvincible != null)
			{
				// The sequence is killed without completing, so its pending callback never runs,
				// and invincibility is cleared directly instead.
				seqUnvincible.Kill(false);
				seqUnvincible = null;
			}
			Unvincible = false;
		}
		
		public void OnPause()
		{
			Time.timeScale = 0;

			SoundManager.Instance.SetBgm(false);
			UIManager.Instance.Show("DlgPause");
		}
		
		/// <summary>
		/// 取消暂停恢复游戏
		/// </summary>
		public void OnContinue()
		{
			Time.timeScale = 1;
			SoundManager.Instance.SetBgm(true);
		}
		
		/// <summary>
		/// 点击 再试一次
		/// </summary>
		public void ReStart()
		{
			KillSeq();
			ResetGame();
		}
		
		public void ResetGame()
		{
			KillSeq();
			
			MessageCenter.SendMessage("speedup",new KeyValuesUpdate("hide",false));
			GameContext.Instance.ResetKv();
		}
		
		public void SpeedUpStart()
		{
			MessageCenter.SendMessage("speedup",new KeyValuesUpdate("show", true));
		}
		
		public void SpeedUpEnd()
		{
			MessageCenter.SendMessage("speedup",new KeyValuesUpdate("hide", false));
		}
		
		public bool IsTimeMode()
		{
			return gameMode == GameMode.TimeCircle || gameMode == GameMode.TimeScore;
		}
		
		public void ReturnHome()
		{
			SoundManager.Instance.SetBgm(false);
			UIManager.Instance.CloseAll();
			FixedLoadingPage loadingPage = UIManager.Instance.GetPage<FixedLoadingPage>();
			// The first callback switches back to the endless controller and the second opens the
			// main page. ReturnChallenge differs only in the page it opens.
			loadingPage.Transit(()=>{ChangeGameMode(EndlessModeController.Instance);},()=>{UIManager.Instance.Show("PageMain");});
		}

		public void ReturnChallenge()
		{
			SoundManager.Instance.SetBgm(false);
			UIManager.Instance.CloseAll();
			FixedLoadingPage loadingPage = UIManager.Instance.GetPage<FixedLoadingPage>();
			loadingPage.Transit(()=>{ChangeGameMode(EndlessModeController.Instance);},()=>{UIManager.Instance.Show("PageChallenge");});
		}
		

		/// <summary>
		/// Changes the game mode.
		/// </summary>
		/// <param name="gameMode">Game mode.</param>
		public void ChangeGameMode(AbsGameModeController gameMode,ClassicLevel level = null)
		{
			// The car is stopped before any switch. Exit runs only when a different, non-null
			// controller is being replaced, so choosing the same controller again calls Enter
			// without Exit.
			Car.Stop();
			if (currentGameMode != gameMode && currentGameMode != null)
			{
				currentGameMode.Exit();
			}
			currentGameMode = gameMode;
			levelConfig = level;
			if (currentGameMode is EndlessModeController)
			{
				this.gameMode = GameMode.Endless;
				currentGameMode.Enter(null);
			}
			else if (currentGameMode is ClassicModeController)
			{
				// Classic mode takes its GameMode from the level, so level must be non-null on
				// this path. A controller of any other type is stored but is neither entered nor
				// given a gameMode.
				this.gameMode = (GameMode)level.gameMode;
				currentGameMode.Enter(level);
			}
			else if (currentGameMode is RaceModeController)
			{
				this.gameMode = GameMode.Race;
				currentGameMode.Enter(null);
			}
		}
		
		public void StartRace()
		{
			SpeedLevel level = new SpeedLevel();
			level.gameMode = (int)GameMode.Race;
			FixedLoadingPage loadingPage = UIManager.Instance.GetPage<FixedLoadingPage>();
			// After the switch, a CarAI on the car object is given the current level section's AI
			// nodes before the race UI is shown.
			loadingPage.Transit(()=>{ChangeGameMode(RaceModeController.Instance);},()=>{
				ResetGame();
				CarAI carAI = Car.gameObject.AddMissingComponent<CarAI>();
				carAI.car = Car;
				carAI.SetAINodes(Car.curLevelSection.aiNodes);
				RaceModeController.Instance.ShowInGameUI();
			});
		}

		public void StartChallengeLevel(ClassicLevel classicLevel)
		{
			FixedLoadingPage loadingPage = UIManager.Instance.GetPage<FixedLoadingPage>();
			loadingPage.Transit(()=>{
				// firstStart is cleared and written back to the model, so the first-enter log
				// fires once per level while the enter log fires on every start.
				if (classicLevel.firstStart)
				{
					FlurryLogger.Instance.Classic_first_enter(classicLevel.name);
					classicLevel.firstStart = false;
					GameModel.Instance.model.Update(classicLevel);
				}
				FlurryLogger.Instance.Classic_enter(classicLevel.name);
				ChangeGameMode(ClassicModeController.Instance,classicLevel);
			},()=>{
				ResetGame();
				ClassicModeController.Instance.ShowInGameUI();
			});
		}
		
		[Serializable]
		public class Word
		{
			public WordState word;
			public int count;
		}
		
		public void StartSpeedLevel(SpeedLevel speedLevel)
		{
		}
	}
}
