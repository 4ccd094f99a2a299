/*
 * Gates game audio on the player's music and sound settings and maps gameplay events to sound
 * effects and device vibration. SoundURL holds the effect names and builds color-specific names.
 * SoundManager reads both settings from GameContext in Awake, keeps them current through key-value
 * listeners that OnDestroy removes, and checks them in its PlayMusic and PlaySound overrides.
 * OnGameEvent picks the vibration and the clip for each event; plain color hits play a numbered
 * clip that climbs with each consecutive hit of the same color.
 */
using UnityEngine;
using game.mode;
using Zenritix.Unity.Sound;
using Zenritix.Unity;
using Control;
using Zenritix.Unity.GameObjects;


public class SoundURL
{


    #region BGM
    //背景音乐
    public static string BGM_MAIN = "m_bgm";
    #endregion

    #region SOUND

    // menu button press
    public static string FX_BUTTON = "fx_button";
    // 获得钻石
    public static string FX_COIN = "fx_coin";
    // 失败
    public static string FX_LOSE = "fx_lose";
    // 3s后，giro开启
    public static string FX_NEWROUND = "fx_newround";
    // 吃到行
    public static string FX_SPEEDUP = "fx_speedup";
    // 超级行
    public static string FX_LITTLE_SPEEDUP = "fx_little_speedup";

    // speed up to fly
    public static string FX_FLY = "fx_fly";

    // 通关特别分数快递
    public static string FX_SPSCORE = "fx_spscore";

    public static string FX_START1 = "fx_start1";
    // loading跳转的时候
    public static string FX_START2 = "fx_start2";
    // 赢
    public static string FX_WIN = "fx_win";

    // 得分
    public static string FX_SCORE = "fx_score";
    public static string FX_SCORE1 = "fx_score1";
    public static string FX_SCORE2 = "fx_score2";
    public static string FX_SCORE3 = "fx_score3";
    public static string FX_SCORE4 = "fx_score4";
    public static string FX_SCORE5 = "fx_score5";
    public static string FX_SCORE6 = "fx_score6";

    public static string FX_REWARD = "fx_reward";

    // 撞碎拦路虎， 和变红，变黄，变蓝声音
    public static string FX_BOOM = "fx_boom";
    #endregion

    /// <summary>
    /// Any state other than RED or BLUE falls through to yellow, e.g. RED gives "fx_change_red" and
    /// YELLOW gives "fx_change_yellow".
    /// </summary>
    public static string GetChangeURL(ColorState color)
    {
        string result = "fx_change_";
        if (color == ColorState.RED)
        {
            result += "red";
        }
        else if (color == ColorState.BLUE)
        {
            result += "blue";
        }
        else
        {
            result += "yellow";
        }

        return result;
    }
}


public class SoundManager : AbsSoundManager<SoundManager>
{
    /// <summary>
    /// Seven entries; OnGameEvent uses only its length, to wrap the hit counter, so the numbered
    /// clips run from 1 to 7.
    /// </summary>
    private string[] collideSounds = {  SoundURL.FX_SCORE,
                                       SoundURL.FX_SCORE1,
                                       SoundURL.FX_SCORE2,
                                       SoundURL.FX_SCORE3,
                                       SoundURL.FX_SCORE4,
                                       SoundURL.FX_SCORE5,
                                       SoundURL.FX_SCORE6};
    /// <summary>
    /// These mirror the music and sound settings and are updated by OnToggle, so the overrides
    /// below do not have to read GameContext on every call.
    /// </summary>
    public bool canPlayMusic;
    public bool canPlaySound;
    private int collideIndex = 0;

    /// <summary>
    /// Starts as None, so the first color hit of a session always counts as a new streak.
    /// </summary>
    public GameEvent curColorEnt = GameEvent.None;

    public override void Awake()
    {
        base.Awake();

        canPlayMusic = GameContext.Instance.setting_music;

        canPlaySound = GameContext.Instance.setting_sound;

        // Both keys share one handler, which switches on the key; the same pair must be
        // unregistered in OnDestroy so GameContext keeps no callback to a destroyed manager.
        GameContext.Instance.RegisterKvListener<bool>("setting_music", OnToggle);
        GameContext.Instance.RegisterKvListener<bool>("setting_sound", OnToggle);
    }

    private void OnDestroy()
    {
        GameContext.Instance.UnregisterKvListener<bool>("setting_music", OnToggle);
        GameContext.Instance.UnregisterKvListener<bool>("setting_sound", OnToggle);
    }

    void OnToggle(string key, bool oldValue, bool newValue, params object[] messages)
    {
        switch (key)
        {
            case "setting_music":
                // Turning music off stops the main BGM at once, but turning it on does not restart
                // it; SetBgm has to be called for that.
                canPlayMusic = newValue;
                if (!canPlayMusic)
                {
                    StopMusic(SoundURL.BGM_MAIN);
                }
                break;
            case "setting_sound":
                canPlaySound = newValue;
                break;
        }
    }

    /// <summary>
    /// Every music request is dropped while music is off, including requests from SetBgm.
    /// </summary>
    public override void PlayMusic(string name)
    {
        if (canPlayMusic)
        {
            base.PlayMusic(name);
        }
    }

    /// <summary>
    /// Sound is gated here rather than in OnGameEvent, so the vibrations there still fire when
    /// sound is off.
    /// </summary>
    public override void PlaySound(string name, bool restart = false)
    {
        if (canPlaySound)
        {
            base.PlaySound(name, restart);
        }
    }

    /// <summary>
    /// Vibration strength rises with the event's weight: light for ordinary pickups, medium for a
    /// color change, heavy for special hits, and a long heavy buzz on fail.
    /// </summary>
    public void OnGameEvent(GameEvent ent)
    {
        switch (ent)
        {
            case GameEvent.ChangeColor:
                DoodlePlatform.Vibrate(DoodlePlatform.VibrateLevel.Medium);
                // The clip is chosen from the car's color after the change, read through
                // GameManager.
                PlaySound(SoundURL.GetChangeURL(SingletonScript<GameManager>.Instance.Car.apperance.ColorState),true);
                break;
            case GameEvent.CollideSpecialBlue:
            case GameEvent.CollideSpecialRed:
            case GameEvent.CollideSpecialYellow:
                PlaySound(SoundURL.FX_SPSCORE,true);
                DoodlePlatform.Vibrate(DoodlePlatform.VibrateLevel.Heavy);
                break;
            case GameEvent.OnFail:
                DoodlePlatform.Vibrate(DoodlePlatform.VibrateLevel.HeavyLong);
                PlaySound(SoundURL.FX_BOOM);
                break;
            case GameEvent.OnWin:
                PlaySound(SoundURL.FX_WIN,true);
                break;
            case GameEvent.CollideBlue:
            case GameEvent.CollideRed:
            case GameEvent.CollideYellow:
                DoodlePlatform.Vibrate(DoodlePlatform.VibrateLevel.Light);
                // A hit of a different color restarts the numbering, e.g. blue, blue, red plays
                // fx_blue1, fx_blue2, fx_red1.
                if (curColorEnt != ent)
                {
                    collideIndex = 0;
                }
                curColorEnt = ent;
                PlaySound(GetScoreSound(ent, collideIndex), true);
                // Wraps after the seventh clip: seven straight blue hits play fx_blue1 to
                // fx_blue7, and the eighth plays fx_blue1 again.
                collideIndex = (collideIndex + 1) % collideSounds.Length;
                break;
            case GameEvent.CollideGas:
                DoodlePlatform.Vibrate(DoodlePlatform.VibrateLevel.Light);
                PlaySound(SoundURL.FX_LITTLE_SPEEDUP,true);
                break;
            case GameEvent.CollideScoreEmtpy:
                DoodlePlatform.Vibrate(DoodlePlatform.VibrateLevel.Light);
                break;
            case GameEvent.CollideCoin:
                DoodlePlatform.Vibrate(DoodlePlatform.VibrateLevel.Light);
                break;
            case GameEvent.OnNewRoad:
                DoodlePlatform.VibrateWithTime(110);
                PlaySound(SoundURL.FX_NEWROUND, true);
                break;
            case GameEvent.SpeedUp:
                PlaySound(SoundURL.FX_SPEEDUP, true);
                break;
            case GameEvent.Miss:
                break;
        }
    }

    /// <summary>
    /// 获取分数对应的声音
    /// </summary>
    public string GetScoreSound(GameEvent ent, int idx)
    {
        // Any event other than CollideBlue or CollideYellow, CollideRed included, gets the red
        // prefix.
        string postFix = string.Empty;
        if (ent == GameEvent.CollideBlue)
        {
            postFix = "fx_blue";
        }
        else if (ent == GameEvent.CollideYellow)
        {
            postFix = "fx_yellow";
        }
        else
        {
            postFix = "fx_red";
        }
        // The index is zero-based and the clip names start at 1, e.g. CollideYellow with idx 2
        // gives "fx_yellow3".
        return string.Format("{0}{1}", postFix, idx + 1);
    }

    /// <summary>
    /// Plays only if the stored music setting and the flag are both true, and PlayMusic checks
    /// canPlayMusic again; in every other case the main BGM is stopped.
    /// </summary>
    public void SetBgm(bool flag)
    {
        if (GameContext.Instance.setting_music && flag)
        {
            PlayMusic(SoundURL.BGM_MAIN);
        }
        else
        {
            StopMusic(SoundURL.BGM_MAIN);
        }
    }

    /// <summary>
    /// Only the numbering is reset; curColorEnt keeps its value, so the next hit of that same color
    /// plays clip 1 without being treated as a new streak.
    /// </summary>
    public void ResetGame()
    {
        collideIndex = 0;
    }
}
